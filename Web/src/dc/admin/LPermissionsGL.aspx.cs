/*
 * Manages which staff members hold the survey ("问卷") admin role in a chosen department. A grid
 * lists the current holders, and rows can be deleted. A staff number can be looked up to show its
 * name first, and then added. Each change rebinds the grid through ShowGv, which also resets the
 * staff lookup area.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.dc.admin
{
    public partial class LPermissionsGL : Page
    {
        readonly LsClass LsC = new LsClass();
        readonly LSStaff staffBLL = new LSStaff();
        readonly LSPermission lsPermissionBLL = new LSPermission();
        TransitInfo trinfo = new TransitInfo();
        Mg mg = new Mg();
        /// <summary>
        /// Role name that every list, insert and delete on this page works with.
        /// </summary>
        readonly string strRole = "问卷";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }

            mg = (Mg) Session["mg"];

            // Checked on every request before any control is filled.
            LsC.PermissionsAdmin(Page, "问卷", mg.MgLogin, mg.MgRank);

            if (!Page.IsPostBack)
            {
                // The department list must be filled before ShowGv, because the grid is filtered
                // by its text.
                LsC.SetDepAll(ddlDepartment);

                ShowGv();
            }
        }

        private void ShowGv()
        {
            gv.DataSource = lsPermissionBLL.SelectPermission(strRole, ddlDepartment.Text);
            gv.DataBind();

            // Clears the lookup box and labels after each refresh, including right after a
            // successful insert.
            RestStaff();
        }

        protected void GvRowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Cell 0 holds the permission record key passed to Del; the grid refreshes only when
            // at least one row was removed.
            trinfo = lsPermissionBLL.Del(gv.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
            }
            else
            {
                if (trinfo.SuccessRows > 0)
                {
                    ShowGv();
                }
            }
        }

        protected void GvRowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the key column from view while keeping it as the first cell.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            
            // Integer share of 100 across all cells, the hidden one included, so four cells give
            // 25% each and three give 33%.
            int width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }

        protected void DdlDepartmentSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowGv();
        }

        protected void LbtGLClick(object sender, EventArgs e)
        {
            LinkButton lbt = (LinkButton) sender;
            if (lbt != null)
            {
                // Drops the first three characters of the button ID and links to the matching
                // page, so an ID of lbtGL opens LPermissionsGL.aspx; IDs of three characters or
                // fewer do nothing.
                if (lbt.ID.Length > 3)
                {
                    Response.Redirect("LPermissions" + lbt.ID.Substring(3, lbt.ID.Length - 3) + ".aspx");
                }
            }
        }

        protected void BtCheckerGradeClick(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tbAdd.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入人员编号')</script>");
                return;
            }

            // Inserts the trimmed staff number as a role holder in the selected department; the
            // lookup step is not required before this.
            trinfo = lsPermissionBLL.Ins(tbAdd.Text.Trim(), strRole, ddlDepartment.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            ShowGv();
        }

        protected void BtSearchStaffClick(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tbAdd.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有查到此员工。')</script>");
                return;
            }

            // A found name is shown and focus moves to the add button; an unknown number resets
            // the lookup area.
            string name = staffBLL.GetStaffName(tbAdd.Text.Trim());
            if (!string.IsNullOrWhiteSpace(name))
            {
                lbStaffnumbernote.Text = "人员编号：";
                lbStaffnumber.Text = tbAdd.Text.Trim();
                lbStaffnamenote.Text = "员工姓名：";
                lbStaffname.Text = name;
                spaninfo.Visible = true;
                Page.SetFocus(btCheckergrade);
            }
            else
            {
                RestStaff();
            }
        }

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
