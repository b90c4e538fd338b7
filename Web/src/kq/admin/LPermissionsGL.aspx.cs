/*
 * Manages which staff hold the fixed role in strRole within a chosen department. The grid lists
 * current holders for the department selected in ddlDepartment, and every change (add, delete,
 * department switch) rebinds it through ShowGv. Adding is a two-step flow: BtSearchStaffClick
 * looks up the typed staff number and shows the name beside it, then BtCheckerGradeClick inserts
 * the permission for the number still in tbAdd. ShowGv also calls RestStaff, so each rebind clears
 * the search box and hides the staff info panel.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.kq.admin
{
    public class LPermissionsGL : Page
    {
        private readonly LsClass LsC = new LsClass();
        private readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        private readonly GARTATRO.BLL.LSPermission lsPermissionBLL = new GARTATRO.BLL.LSPermission();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// Role name passed to every permission listing and insert on this page.
        /// </summary>
        private readonly string strRole = "考勤";

        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.DropDownList ddlDepartment;
        protected System.Web.UI.WebControls.TextBox tbAdd;
        protected System.Web.UI.WebControls.Button btsearchStaff;
        protected System.Web.UI.HtmlControls.HtmlGenericControl spaninfo;
        protected System.Web.UI.WebControls.Label lbStaffnumbernote;
        protected System.Web.UI.WebControls.Label lbStaffnumber;
        protected System.Web.UI.WebControls.Label lbStaffnamenote;
        protected System.Web.UI.WebControls.Label lbStaffname;
        protected System.Web.UI.WebControls.Button btCheckergrade;
        protected System.Web.UI.WebControls.GridView gv;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "考勤", mg.MgLogin, mg.MgRank);
            if (!Page.IsPostBack)
            {
                // The department list is filled before ShowGv so the first query filters by its
                // initial selection.
                LsC.SetDepAll(ddlDepartment);
                ShowGv();
            }
        }

        private void ShowGv()
        {
            gv.DataSource = lsPermissionBLL.SelectPermission(strRole, ddlDepartment.Text);
            gv.DataBind();

            RestStaff();
        }

        protected void GvRowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Column 0 holds the key passed to Del; GvRowCreated only hides that cell from output,
            // so its text is still read here. The grid is rebound only when at least one row was
            // removed.
            trinfo = lsPermissionBLL.Del(gv.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                ShowGv();
            }
        }

        protected void GvRowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer share of 100 per cell, counting the hidden first cell: 4 cells give 25%
            // each, while 3 cells give 33% each, leaving 1% unassigned.
            int num = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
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
            LinkButton lbt = (LinkButton)sender;
            // The first three characters of the link button's ID are dropped to build the target
            // page: an ID of "lbtAdd" redirects to LPermissionsAdd.aspx. IDs of three characters
            // or fewer do nothing.
            if (lbt != null && lbt.ID.Length > 3) Response.Redirect("LPermissions" + lbt.ID.Substring(3, lbt.ID.Length - 3) + ".aspx");
        }

        protected void BtCheckerGradeClick(object sender, EventArgs e)
        {
            // A blank staff number is rejected before calling Ins. The number is trimmed for the
            // insert, and the department comes from the current dropdown selection.
            if (string.IsNullOrWhiteSpace(tbAdd.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入人员编号')</script>");
                return;
            }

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
            // Only a non-blank number is looked up. A blank box shows the not-found alert, while a
            // number that yields no name clears the form via RestStaff without an alert.
            if (!string.IsNullOrWhiteSpace(tbAdd.Text))
            {
                string strStaffName = staffBLL.GetStaffName(tbAdd.Text.Trim());
                if (!string.IsNullOrWhiteSpace(strStaffName))
                {
                    lbStaffnumbernote.Text = "人员编号：";
                    lbStaffnumber.Text = tbAdd.Text.Trim();
                    lbStaffnamenote.Text = "员工姓名：";
                    lbStaffname.Text = strStaffName;
                    spaninfo.Visible = true;
                    // Focus moves to the confirm button, which triggers BtCheckerGradeClick for
                    // the number just shown.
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
            }
        }

        /// <summary>
        /// Clears the staff number box and lookup labels, hides spaninfo and puts focus back on
        /// tbAdd; called after every grid rebind and on a lookup that finds no name.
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
