/*
 * Lists, adds and removes holders of the "财务" role for the department chosen in ddlDepartment.
 * Page_Load redirects requests without a "mg" session value to the admin default page, runs the
 * admin check and, on the first request, fills the department list before showing the grid.
 * Deletes, successful adds and department changes each end by redrawing the grid through
 * CgClass.ShowPermission with strRole and the selected department.
 */
using GARTATRO.BLL;
using System;
using CG.BLL;

namespace Web.cg.admin.permissions
{
    public partial class PermissionsCw : System.Web.UI.Page
    {
        private readonly CgClass CgC = new CgClass();
        private readonly CGPermissioncCategories cgPermissionBLL = new CGPermissioncCategories();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly string strRole = "财务";
        private readonly LsClass LsC = new LsClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            // The admin check is made with the fixed role "采购", not with strRole.
            LsC.PermissionsAdmin(Page, "采购", mg.MgLogin, mg.MgRank);

            if (!Page.IsPostBack)
            {
                LsC.SetDepAll(ddlDepartment);

                CgC.ShowPermission(strRole, ddlDepartment.SelectedItem.Value, gv);

            }
        }

        protected void GvRowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            cgPermissionBLL.Del(gv.Rows[e.RowIndex].Cells[0].Text);
            CgC.ShowPermission(strRole, ddlDepartment.SelectedItem.Value, gv);
        }

        protected void GvRowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;

            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division: 6 cells give 16 each, 96% in all, counting the hidden first cell.
            int i = 100 / e.Row.Cells.Count;
            for (int j = 0; j < e.Row.Cells.Count; j++)
            {
                e.Row.Cells[j].Attributes.Add("style", "width:" + i.ToString(mg.Cu()) + "%");
            }
        }

        protected void BtAddClick(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tbAdd.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入人员编号')</script>");
                return;
            }
            // Ins gets the trimmed staff number, strRole and the selected department value, which
            // ddlDepartment.Text returns.
            trinfo = cgPermissionBLL.Ins(tbAdd.Text.Trim(), strRole, ddlDepartment.Text);
            if (trinfo.StrException != null)
            {

                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            CgC.ShowPermission(strRole, ddlDepartment.SelectedItem.Value, gv);

            // Runs only after a successful add, so a rejected value stays in the box.
            tbAdd.Text = "";
            Page.SetFocus(tbAdd);
        }

        protected void DdlDepartmentSelectedIndexChanged(object sender, EventArgs e)
        {
            CgC.ShowPermission(strRole, ddlDepartment.SelectedItem.Value, gv);
        }
    }
}
