/*
 * Lists, adds and removes holders of the "采购" role for the chosen department, using LSPermission
 * for writes and LsClass.ShowPermission for the grid rather than the CG classes. Page_Load
 * redirects requests without a "mg" session value to the admin default page and runs the admin
 * check. On the first request it fills the department list before showing the grid, because
 * ShowPermission reads its selected value. Deletes, successful adds and department changes each
 * redraw the grid with strRole and that selected value.
 */
using GARTATRO.BLL;
using System;

namespace Web.cg.admin.permissions
{
    public partial class PermissionsGl : System.Web.UI.Page
    {
        private readonly LSPermission lsPermissionBLL = new LSPermission();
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

            LsC.PermissionsAdmin(Page, "采购", mg.MgLogin, mg.MgRank);

            if (!Page.IsPostBack)
            {
                LsC.SetDepAll(ddlDepartment);
                LsC.ShowPermission(strRole, ddlDepartment.SelectedItem.Value, gv);
            }
        }

        protected void GvRowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // The first column, hidden in GvRowCreated, still carries the value Del uses to find
            // the record.
            lsPermissionBLL.Del(gv.Rows[e.RowIndex].Cells[0].Text);
            LsC.ShowPermission(strRole, ddlDepartment.SelectedItem.Value, gv);
        }

        protected void GvRowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;

            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division: 8 cells give 12 each, 96% in all, counting the hidden first cell.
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
            // Both the insert and the redraw use SelectedItem.Value, so the new row falls under
            // the department being viewed.
            trinfo = lsPermissionBLL.Ins(tbAdd.Text.Trim(), strRole, ddlDepartment.SelectedItem.Value);
            if (trinfo.StrException != null)
            {

                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }

            LsC.ShowPermission(strRole, ddlDepartment.SelectedItem.Value, gv);

            // Only reached after a successful add; on failure the typed value stays for
            // correction.
            tbAdd.Text = "";
            Page.SetFocus(tbAdd);
        }



        protected void DdlDepartmentSelectedIndexChanged(object sender, EventArgs e)
        {
            LsC.ShowPermission(strRole, ddlDepartment.SelectedItem.Value, gv);
        }
    }
}
