/*
 * Manages which staff hold the "教务" permission in a selected department: it lists the current
 * holders, adds one by staff number and removes one from the grid. Only a user ranked "超级管理员", or
 * whose rank contains "教务管理员", gets past Page_Load. A staff number can be looked up first to show
 * the name before it is added. ShowGv refreshes the grid after each change and always resets that
 * lookup panel.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.sy.admin
{
    public partial class LPermissionsGL : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();
        readonly LSStaff staffBLL = new LSStaff();
        readonly LSPermission lsPermissionBLL = new LSPermission();
        TransitInfo trinfo = new TransitInfo();
        Mg mg = new Mg();
        /// <summary>
        /// The one role name used in the rank check and in every permission query and insert.
        /// </summary>
        readonly string strRole="教务";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/admin/Default.aspx"); }
            mg = (Mg)Session["mg"];
            // "超级管理员" must match exactly by ordinal comparison, while strRole plus "管理员" only has
            // to appear somewhere in the rank, so a rank naming several roles also passes.
            if (!string.Equals(mg.MgRank, "超级管理员", StringComparison.Ordinal) && !mg.MgRank.Contains(strRole + "管理员"))
            {
                // On a postback the alert is written directly and Response.End stops the request,
                // so no event handler runs. On the first load the script is queued and the return
                // skips all binding.
                if (Page.IsPostBack)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/Main.aspx'</script>");
                    Response.End();
                }
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/Main.aspx'</script>");
                return;
            }
            if (!Page.IsPostBack)
            {
                // The department list is filled by LsC.SetDepAll before ShowGv reads
                // ddlDepartment.Text.
                LsC.SetDepAll(ddlDepartment);
                ShowGv();
            }
        }

        //显示成绩审核人
        private void ShowGv()
        {
            // Binds the holders of strRole in the selected department. RestStaff then clears the
            // lookup fields and returns focus to the input box.
            gv.DataSource = lsPermissionBLL.SelectPermission(strRole, ddlDepartment.Text);
            gv.DataBind();
            RestStaff();
        }

        protected void GvRowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Cell 0, hidden by GvRowCreated, supplies the key passed to Del.
            trinfo = lsPermissionBLL.Del(gv.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // The grid is refreshed only when at least one row was removed.
            if (trinfo.SuccessRows > 0)
            {
                ShowGv();
            }
        }

        protected void GvRowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Hidden cell 0 is included in the count; for example, 4 cells give 25% each.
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
            LinkButton l = (LinkButton)sender;
            // The first three characters of the link ID are dropped to build the target page, for
            // example "lbtGL" gives "LPermissionsGL.aspx". An ID of three characters or fewer does
            // nothing.
            if (l != null && l.ID.Length > 3)
            {
                Response.Redirect("LPermissions" + l.ID.Substring(3, l.ID.Length - 3) + ".aspx");
            }
        }

        //添加成绩审核员
        protected void BtCheckerGradeClick(object sender, EventArgs e)
        {
            // A blank number is rejected before Ins is called. The number is trimmed before the
            // insert.
            if (string.IsNullOrWhiteSpace(tbAdd.Text))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入人员编号')</script>");
                return;
            }
            trinfo = lsPermissionBLL.Ins(tbAdd.Text.Trim(), strRole, ddlDepartment.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // A successful add refreshes the grid, and ShowGv also clears the input box.
            ShowGv();
        }

        //查找员工
        protected void BtSearchStaffClick(object sender, EventArgs e)
        {
            // A found name fills the labels, shows spaninfo and moves focus to the add button. An
            // unknown number resets the panel without an alert. The alert at the end is reached
            // only when the box is blank.
            if (!string.IsNullOrWhiteSpace(tbAdd.Text))
            {
                string t = staffBLL.GetStaffName(tbAdd.Text.Trim());
                if (!string.IsNullOrWhiteSpace(t))
                {
                    lbStaffnumbernote.Text = "人员编号：";
                    lbStaffnumber.Text = tbAdd.Text.Trim();
                    lbStaffnamenote.Text = "员工姓名：";
                    lbStaffname.Text = t;
                    spaninfo.Visible = true;
                    Page.SetFocus(btCheckergrade);
                    return;
                }
                else
                {
                    RestStaff();
                    return;
                }
            }
            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有查到此员工。')</script>");
        }

        private void RestStaff()
        {
            // Empties the input box and all four labels, and hides spaninfo so no stale lookup
            // stays visible.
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
