/*
 * Manages which staff hold the 维修 role in each department. On every request the session user's
 * rank must be the super-admin rank or contain the role's admin rank; anyone else gets a script
 * alert and a redirect. The grid is bound from LSPermission for the selected department. A staff
 * number typed in tbAdd can be looked up through LSStaff and then added, and grid rows can be
 * deleted. Each successful change rebinds the grid through ShowGv, which also clears the lookup
 * area.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Web.UI;

namespace Web.wx.admin
{
    public partial class LPermissionsGL : Page
    {
        private readonly LsClass LsC = new LsClass();
        private readonly LSStaff staffBLL = new LSStaff();
        private readonly LSPermission lsPermissionBLL = new LSPermission();
        TransitInfo trinfo = new TransitInfo();
        Mg mg = new Mg();

        /// <summary>
        /// Role key used both in the permission queries and to build the required admin rank: 维修
        /// plus 管理员 gives 维修管理员.
        /// </summary>
        private readonly string strRole = "维修";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Contains rather than equality lets any rank string that includes 维修管理员 pass, not
            // only one equal to it.
            if (mg.MgRank != "超级管理员" && !mg.MgRank.Contains(strRole + "管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/Main.aspx'</script>");
                // End stops the rest of the page from running, so no grid binding or handler runs
                // for an unauthorised user.
                Response.End();
                return;
            }
            if (!IsPostBack)
            {
                // Departments must be filled before ShowGv, because the grid query reads
                // ddlDepartment.Text.
                LsC.SetDepAll(ddlDepartment);
                ShowGv();
            }
        }
        private void ShowGv()
        {
            gv.DataSource = lsPermissionBLL.SelectPermission(strRole, ddlDepartment.Text);
            gv.DataBind();
            // Every rebind also clears the staff lookup, so after an add or a delete the input is
            // empty and focus returns to tbAdd.
            RestStaff();
        }

        protected void GvRowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // The record key is read from the first cell's text; GvRowCreated hides that cell, so
            // the key is not displayed to the user.
            trinfo = lsPermissionBLL.Del(gv.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            // The grid is rebound only when at least one row was removed; zero affected rows
            // leaves the grid as it was.
            if (trinfo.SuccessRows > 0)
            {
                ShowGv();
            }
        }
        protected void GvRowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division: with 6 cells each gets 16%, and the hidden first cell is still
            // counted.
            int width = 100 / e.Row.Cells.Count;
            for (int a = 0; a < e.Row.Cells.Count; a++)
            {
                e.Row.Cells[a].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
        protected void DdlDepartmentSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowGv();
        }
        protected void LbtGLClick(object sender, EventArgs e)
        {
            System.Web.UI.WebControls.LinkButton linkButton = (System.Web.UI.WebControls.LinkButton)sender;
            if (linkButton != null && linkButton.ID.Length > 3)
            {
                // The target page is built from the button ID after its first three characters;
                // for example, an ID of lbtGL gives LPermissionsGL.aspx. IDs of three characters
                // or fewer do nothing.
                Response.Redirect("LPermissions" + linkButton.ID.Substring(3, linkButton.ID.Length - 3) + ".aspx");
            }
        }
        protected void BtCheckerGradeClick(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tbAdd.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入人员编号')</script>");
                return;
            }
            // Adds the trimmed number directly, so it does not depend on a prior successful lookup
            // through BtSearchStaffClick.
            trinfo = lsPermissionBLL.Ins(tbAdd.Text.Trim(), strRole, ddlDepartment.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            ShowGv();
        }
        protected void BtSearchStaffClick(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(tbAdd.Text))
            {
                string strName = staffBLL.GetStaffName(tbAdd.Text.Trim());
                // A found name shows the number and name and moves focus to the add button; an
                // unknown number resets the lookup without any alert.
                if (!string.IsNullOrWhiteSpace(strName))
                {
                    lbStaffnumbernote.Text = "人员编号：";
                    lbStaffnumber.Text = tbAdd.Text.Trim();
                    lbStaffnamenote.Text = "员工姓名：";
                    lbStaffname.Text = strName;
                    spaninfo.Visible = true;
                    Page.SetFocus(btCheckergrade);
                }
                else
                {
                    RestStaff();
                }
            }
            else
            {
                // The not-found alert appears only for blank input; a non-blank number that
                // matches nobody goes through RestStaff instead.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有查到此员工。')</script>");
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
