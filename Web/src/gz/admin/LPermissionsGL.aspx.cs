/*
 * Lists, adds and removes staff entries in the permission table for the fixed role "工资", one
 * department at a time, and only for sessions whose rank is "超级管理员". Page_Load checks the session
 * and, on the first request only, fills the department list and binds the grid. Every later change
 * ends in ShowGv, which rebinds the grid and then clears the staff-entry area. Adding takes two
 * steps: BtSearchStaffClick shows the name for a typed number, then BtCheckerGradeClick inserts
 * it.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using LS;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.gz.admin
{
    public partial class LPermissionsGL : Page
    {
        private readonly LsClass LsC = new LsClass();

        private readonly LSStaff StaffBLL = new LSStaff();

        private readonly LSPermission LsPermissionBLL = new LSPermission();

        private TransitInfo trinfo = new TransitInfo();

        private Mg mg = new Mg();

        /// <summary>
        /// Role key sent with every select and insert, so this page only reads and writes rows for
        /// that role.
        /// </summary>
        private readonly string Role = "工资";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect ends the request, so the cast below runs only when a session value
            // is present.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            if (!string.Equals(mg.MgRank, "超级管理员"))
            {
                Response.Write("<script>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/Main.aspx'</script>");
                Response.End();
                return;
            }

            // Data is loaded only on the first request; postbacks rely on view state and the
            // handlers below.
            if (Page.IsPostBack) return;

            LsC.SetDepAll(ddlDepartment);

            ShowGv();

        }

        private void ShowGv()
        {
            gv.DataSource = LsPermissionBLL.SelectPermission(Role, ddlDepartment.Text);
            gv.DataBind();

            RestStaff();
        }

        protected void GvRowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Cell 0 holds the row key; GvRowCreated hides it from display, but its text is read
            // here.
            trinfo = LsPermissionBLL.Del(gv.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.StrException != null)
            {
                // On failure the grid is left unchanged and is not rebound.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            ShowGv();
        }

        protected void GvRowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;

            e.Row.Style.Add("word-break", "overflow-wrap");
            var cellcount = e.Row.Cells.Count;
            // Integer share of 100 across all cells, the hidden one included: 4 cells give 25%
            // each, so the three visible cells fill 75%.
            var lengthOfTd = 100 / cellcount;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + lengthOfTd.ToString(mg.Cu()) + "%");
            }
        }

        protected void DdlDepartmentSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowGv();
        }

        protected void LbtGLClick(object sender, EventArgs e)
        {
            var lbt = (LinkButton)sender;
            // Shared handler for several link buttons. The ID after its first three characters
            // names the target page, so ID "lbtGL" goes to LPermissionsGL.aspx. IDs of three
            // characters or fewer do nothing.
            if (lbt != null && lbt.ID.Length > 3)
            {
                Response.Redirect("LPermissions" + lbt.ID.Substring(3, lbt.ID.Length - 3) + ".aspx");
            }
        }

        protected void BtCheckerGradeClick(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tbAdd.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入人员编号')</script>");
                return;
            }

            trinfo = LsPermissionBLL.Ins(tbAdd.Text.Trim(), Role, ddlDepartment.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            ShowGv();
        }

        protected void BtSearchStaffClick(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(tbAdd.Text))
            {
                var staffname = StaffBLL.GetStaffName(tbAdd.Text.Trim());
                // A blank name means no match, and the entry area is reset without an alert. The
                // not-found alert below is reached only when the box itself is blank.
                if (!string.IsNullOrWhiteSpace(staffname))
                {
                    lbStaffnumbernote.Text = "人员编号：";
                    lbStaffnumber.Text = tbAdd.Text.Trim();
                    lbStaffnamenote.Text = "员工姓名：";
                    lbStaffname.Text = staffname;
                    spaninfo.Visible = true;

                    Page.SetFocus(btCheckergrade);
                    return;
                }

                RestStaff();
                return;
            }

            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有查到此员工。')</script>");
        }

        /// <summary>
        /// Clears the number box and both label pairs, hides the name panel and puts focus back in
        /// the box for the next search.
        /// </summary>
        private void RestStaff()
        {
            tbAdd.Text = "";
            lbStaffnumbernote.Text = "";
            lbStaffnumber.Text = "";
            lbStaffnamenote.Text = "";
            lbStaffname.Text = "";
            Page.SetFocus(tbAdd);
            spaninfo.Visible = false;
        }
    }
}
