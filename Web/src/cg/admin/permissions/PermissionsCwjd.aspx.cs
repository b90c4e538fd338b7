/*
 * Lists, adds and removes holders of the "财务监督" role, always under the fixed department "所有"
 * instead of a chosen one. Page_Load redirects requests without a "mg" session value to the admin
 * default page and runs the admin check. The grid is shown through CgClass.ShowPermission on the
 * first request and redrawn after each delete and each successful add.
 */
using GARTATRO.BLL;
using System;
using CG.BLL;

namespace Web.cg.admin.permissions
{
    public partial class PermissionsCwjd : System.Web.UI.Page
    {
        private readonly LsClass LsC = new LsClass();
        private readonly CgClass CgC = new CgClass();
        private readonly CGPermissioncCategories cgPermissionBLL = new CGPermissioncCategories();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly string strRole = "财务监督";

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
                CgC.ShowPermission(strRole, "所有", gv);

            }
        }

        protected void GvRowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // The first column, hidden in GvRowCreated, carries the value Del uses to find the
            // record.
            cgPermissionBLL.Del(gv.Rows[e.RowIndex].Cells[0].Text);
            CgC.ShowPermission(strRole, "所有", gv);
        }

        protected void GvRowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;

            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division: 3 cells give 33 each, 99% in all.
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
            // Stored under "所有", the department every redraw here requests, so the new holder
            // shows up at once.
            trinfo = cgPermissionBLL.Ins(tbAdd.Text.Trim(), strRole, "所有");
            if (trinfo.StrException != null)
            {

                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            CgC.ShowPermission(strRole, "所有", gv);

            // Only reached when Ins reports no exception; the box is then cleared and focused for
            // the next staff number.
            tbAdd.Text = "";
            Page.SetFocus(tbAdd);
        }

        protected void DdlDepartmentSelectedIndexChanged(object sender, EventArgs e)
        {
            CgC.ShowPermission(strRole, "所有", gv);
        }
    }
}
