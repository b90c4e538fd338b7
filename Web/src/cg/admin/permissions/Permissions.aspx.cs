/*
 * Shows three permission grids, each filtered by its own controls. Page_Load sends requests
 * without a "mg" session value to the admin default page, runs the admin check for "采购" and, on
 * the first request only, fills both department lists and loads every grid. Each loader passes its
 * current filter values to a BLL search. It then either binds the returned data set or, when
 * StrException is set, shows that text in a browser alert and leaves the grid as it was. Each
 * search button reruns only its own grid's loader.
 */
#region

using System;
using GARTATRO.BLL;
using CG.BLL;

#endregion

namespace Web.cg.admin.permissions
{
    public partial class Permissions : System.Web.UI.Page
    {
        private readonly CGPermissioncCategories cgPermissionBLL = new CGPermissioncCategories();
        private readonly LSPermission lsPermissionBLL = new LSPermission();
        /// <summary>
        /// Shared by all three loaders; each reads it straight after its own search call.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly LsClass LsC = new LsClass();
        


        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with one argument ends the response, so the cast below runs only
            // when the session holds a value.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            LsC.PermissionsAdmin(Page, "采购", mg.MgLogin, mg.MgRank);

            if (!Page.IsPostBack)
            {
                // The lists must be filled before the loaders run, because the loaders read
                // SelectedItem.Value from them.
                LsC.SetDepAll(ddlDepartment);
                LsC.SetDepAll(DdlDepartmentYw);
                ShowGv();
                ShowGvYw();
                ShowGvYwGl();
            }
        }
        #region 行政模块
        private void ShowGv()
        {
            dsinfo = lsPermissionBLL.SelectPermission("采购", ddlDepartment.SelectedItem.Value, TbGl.Text.Trim());
            if (dsinfo.StrException != null)
            {
                // All three loaders register under the same type and empty key, so when several
                // fail in one request only the first alert reaches the browser.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            gv.DataSource = dsinfo.Ds;
            gv.DataBind();
        }
        #endregion
        #region 业务员
        private void ShowGvYw()
        {
            dsinfo = cgPermissionBLL.SelectPermission(TbStaffYw.Text.Trim(),
               DdlRoleYw.SelectedItem.Value, DdlDepartmentYw.SelectedItem.Value);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            GvYw.DataSource = dsinfo.Ds;
            GvYw.DataBind();
        }
        #endregion
        #region 业务人员管理
        private void ShowGvYwGl()
        {
            dsinfo = cgPermissionBLL.SelectPermissionG(tbStaffGl.Text.Trim(), DdlRoleGl.SelectedItem.Value);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            GvGl.DataSource = dsinfo.Ds;
            GvGl.DataBind();
        }
        #endregion 业务人员管理
    
        protected void GvRowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division: 7 cells give 14 each, so the widths total 98%; the hidden first
            // cell is still counted.
            int i = 100 / e.Row.Cells.Count;
            for (int j = 0; j < e.Row.Cells.Count; j++)
            {
                // The number is formatted with mg.Cu().
                e.Row.Cells[j].Attributes.Add("style", "width:" + i.ToString(mg.Cu()) + "%");
            }
        }
        #region 行政模块
        //行政模块

        protected void BtGlSearchClick(object sender, EventArgs e)
        {
            ShowGv();
        }
        #endregion

       
        #region 业务员

        protected void BtYwSearchClick(object sender, EventArgs e)
        {
            ShowGvYw();
        }
        #endregion 业务员
        #region 业务人员管理
        protected void BtYWGlSearchClick(object sender, EventArgs e)
        {
            ShowGvYwGl();
        }
        #endregion 业务人员管理

    }
}
