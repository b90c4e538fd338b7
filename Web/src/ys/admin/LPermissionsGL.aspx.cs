/*
 * Maintains per-department permission records for the fixed role in strRole. Page_Load checks the
 * rank on every request, fills the department list once and shows the grid. ShowGv reloads the
 * grid for the selected department and always calls RestStaff, so each insert, delete or
 * department change also clears the staff entry area. Staff lookup only previews a name, while
 * insertion uses whatever is in tbAdd.
 */
using System;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.ys.admin
{
    public partial class LPermissionsGL : System.Web.UI.Page
    {
        private readonly LsClass LsC = new LsClass();
        private readonly LSStaff staffBLL = new LSStaff();
        private readonly LSPermission lsPermissionBLL = new LSPermission();
        private TransitInfo trinfo = new TransitInfo();
        private Mg mg = new Mg();
        private readonly string strRole = "文印";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg) Session["mg"];
            // Passes for the exact super-admin rank or any rank containing strRole followed by
            // 管理员, such as one holding 文印管理员. This runs before the postback test, so it also
            // guards postbacks.
            if (string.Equals(mg.MgRank, "超级管理员", StringComparison.Ordinal) || mg.MgRank.Contains(strRole + "管理员"))
            {
            }
            else
            {
                // Alerts, sends the parent window to the admin main page, then ends the response
                // so nothing below runs.
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/Main.aspx'</script>");
                Response.End();
                return;
            }
            if (Page.IsPostBack) return;
            LsC.SetDepAll(ddlDepartment);
            //部门权限 管理员
            ShowGv();
        }

        private void ShowGv()
        {
            // Filters by the drop-down's selected value, so ddlDepartment must be filled before
            // the first call.
            gv.DataSource = lsPermissionBLL.SelectPermission(strRole, ddlDepartment.Text);
            gv.DataBind();
            RestStaff();
        }

        /// <summary>
        ///     删除选中的记录
        /// </summary>
        protected void GvRowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Column 0 holds the record key; GvRowCreated hides it from display.
            trinfo = lsPermissionBLL.Del(gv.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // The grid reloads only when a row was actually removed.
            if (trinfo.SuccessRows > 0)
            {
                ShowGv();
            }
        }

        /// <summary>
        ///     设置隐藏列
        /// </summary>
        protected void GvRowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            //自动换行
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Cells.Count includes the hidden column: with 5 cells each gets 20%, so the 4 visible
            // ones fill 80%.
            int num = 100/e.Row.Cells.Count; //计算列宽百分比
            for (int i = 0; i < e.Row.Cells.Count; i++) //遍历每一列，设置宽度
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + num.ToString(mg.Cu()) + "%");
            }
        }

        protected void DdlDepartmentSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowGv();
        }

        protected void LbtGLClick(object sender, EventArgs e)
        {
            var lbt = (LinkButton) sender;
            if (lbt != null && lbt.ID.Length > 3)
            {
                // The first three characters of the ID are dropped to build the page name, e.g. an
                // ID lbtXY leads to LPermissionsXY.aspx; IDs of three characters or fewer do
                // nothing.
                Response.Redirect("LPermissions" + lbt.ID.Substring(3, lbt.ID.Length - 3) + ".aspx");
            }
        }

        /// <summary>
        ///     增加新权限
        /// </summary>
        protected void BtCheckerGradeClick(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tbAdd.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入人员编号')</script>");
                return;
            }
            // Uses the trimmed text of tbAdd, not the previewed labels, so this code does not
            // require a search first.
            trinfo = lsPermissionBLL.Ins(tbAdd.Text.Trim(), strRole, ddlDepartment.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ShowGv();
        }

        protected void BtSearchStaffClick(object sender, EventArgs e)
        {
            // Blank input gets the not-found alert, while an unknown non-blank number silently
            // resets the entry area through RestStaff.
            if (!string.IsNullOrWhiteSpace(tbAdd.Text))
            {
                string strStaffname = staffBLL.GetStaffName(tbAdd.Text.Trim());
                if (!string.IsNullOrWhiteSpace(strStaffname))
                {
                    lbStaffnumbernote.Text = "人员编号：";
                    lbStaffnumber.Text = tbAdd.Text.Trim();
                    lbStaffnamenote.Text = "员工姓名：";
                    lbStaffname.Text = strStaffname;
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
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有查到此员工。')</script>");
                return;
            }
        }

        private void RestStaff()
        {
            // Clears the input and preview, hides the preview span and focuses tbAdd; runs after
            // every grid reload.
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
