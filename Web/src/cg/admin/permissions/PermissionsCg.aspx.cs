/*
 * Lists, adds and removes the holders of the "采购" role for the department chosen in ddlDepartment.
 * Page_Load sends requests without a "mg" session value to the admin default page and runs the
 * admin check with strRole. On the first request it fills the department list before showing the
 * grid, since ShowPermission reads its selected value. Deletes, successful adds and department
 * changes each end by redrawing the grid through CgClass.ShowPermission with the same role and
 * department.
 */
using GARTATRO.BLL;
using System;
using CG.BLL;

namespace Web.cg.admin.permissions
{
    public partial class PermissionsCg : System.Web.UI.Page
    {
        private readonly CgClass CgC = new CgClass();
        private readonly CGPermissioncCategories cgPermissionBLL = new CGPermissioncCategories();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly string strRole = "采购";
        private readonly LsClass LsC = new LsClass();
      

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            LsC.PermissionsAdmin(Page, strRole, mg.MgLogin, mg.MgRank);

            if (!Page.IsPostBack)
            {
                LsC.SetDepAll(ddlDepartment);

                CgC.ShowPermission(strRole, ddlDepartment.SelectedItem.Value, gv);

            }
        }

        protected void GvRowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // The first column, hidden in GvRowCreated, still carries the value Del uses to find
            // the record.
            cgPermissionBLL.Del(gv.Rows[e.RowIndex].Cells[0].Text);
            CgC.ShowPermission(strRole, ddlDepartment.SelectedItem.Value, gv);
        }

        protected void GvRowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;

            e.Row.Style.Add("word-break", "overflow-wrap");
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
            // ddlDepartment.Text returns the selected value, the same one the redraw reads through
            // SelectedItem.Value.
            trinfo = cgPermissionBLL.Ins(tbAdd.Text.Trim(), strRole, ddlDepartment.Text);
            if (trinfo.StrException != null)
            {

                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            CgC.ShowPermission(strRole, ddlDepartment.SelectedItem.Value, gv);

            // Cleared and refocused only after a successful add; on failure the typed value stays
            // in the box.
            tbAdd.Text = "";
            Page.SetFocus(tbAdd);
        }

        protected void DdlDepartmentSelectedIndexChanged(object sender, EventArgs e)
        {
            CgC.ShowPermission(strRole, ddlDepartment.SelectedItem.Value, gv);
        }
    }
}
