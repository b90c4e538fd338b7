/*
 * Lists and edits staff entries for one management role across all departments, with no rank or
 * quota. Page_Load redirects when the "mg" session object is absent, runs the access check and
 * fills the grid only on the first request. The delete and add handlers call cgPermissionBLL and
 * rebuild the grid only when StrException is null; otherwise they show it in an alert.
 */
using System;
using System.Web;
using System.Web.UI;

namespace Web.cg.admin.permissions
{
    public partial class PermissionsZbgl : Page
    {
        private readonly LsClass LsC = new LsClass();
        private readonly CgClass CgC = new CgClass();
        private readonly CG.BLL.CGPermissioncCategories cgPermissionBLL = new CG.BLL.CGPermissioncCategories();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly string strRole = "竞争性采购管理";

        protected void Page_Load(object sender, EventArgs e)
        {
            // The one-argument Redirect stops the request, so the cast below runs only with a
            // session object.
            if (Session["mg"] == null)
                Response.Redirect("/admin/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "采购", mg.MgLogin, mg.MgRank);
            if (!IsPostBack)
            {
                // On postbacks the grid is not rebound here: its rows come back from view state,
                // and the handlers rebind after a change.
                CgC.ShowPermission(strRole, "所有", gv);
            }
        }

        protected void GvRowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            trinfo = cgPermissionBLL.Del(gv.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.StrException != null)
            {
                // JavaScriptStringEncode escapes quotes and line breaks in the message so they
                // cannot end the alert's string literal early.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            CgC.ShowPermission(strRole, "所有", gv);
        }

        protected void GvRowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // For example, 2 cells give 50% each, one of them hidden.
            int nWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
                e.Row.Cells[i].Attributes.Add("style", "width:" + nWidth.ToString(mg.Cu()) + "%");
        }

        protected void BtAddClick(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tbAdd.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入人员编号')</script>");
                return;
            }
            // The three-argument overload takes staff number, role and scope, with no rank or
            // quota.
            trinfo = cgPermissionBLL.Ins(tbAdd.Text.Trim(), strRole, "所有");
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            CgC.ShowPermission(strRole, "所有", gv);
            tbAdd.Text = "";
            Page.SetFocus(tbAdd);
        }

        /// <summary>
        /// Reloads with the fixed scope "所有", so the result does not depend on any selection.
        /// </summary>
        protected void DdlDepartmentSelectedIndexChanged(object sender, EventArgs e)
        {
            CgC.ShowPermission(strRole, "所有", gv);
        }
    }
}
