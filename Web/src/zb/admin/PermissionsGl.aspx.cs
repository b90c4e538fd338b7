/*
 * Lists, adds and deletes permission entries for one fixed role string, shown in the grid `gv`.
 * The first request binds the grid through `SelectPermission`. After that, `BtAddClick` inserts
 * the staff code typed in `tbAdd` for that role, and `GvRowDeleting` removes a row by the key in
 * its first cell. Each of these rebinds the grid on success. A non-null `StrException` on the
 * returned `TransitInfo` becomes a browser alert and stops the handler.
 */
using System;

namespace Web.zb.admin
{
    public partial class PermissionsGl : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();
        readonly GARTATRO.BLL.LSPermission LsPermissionBLL = new GARTATRO.BLL.LSPermission();
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// Role used by both listing and inserting, so added entries appear in the list.
        /// `Page_Load` passes the same literal to `PermissionsAdmin` separately.
        /// </summary>
        private readonly string strRole = "资金指标";

        protected void Page_Load(object sender, EventArgs e)
        {
            // `Response.Redirect(string)` ends the response, so the cast below is not reached when
            // the session entry is missing.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Runs on every request, postbacks included, before any event handler.
            LsC.PermissionsAdmin(Page, "资金指标", mg.MgLogin, mg.MgRank);
            // Bind only on the first load; on postbacks the grid rows come from view state, which
            // lets `GvRowDeleting` read `Rows[e.RowIndex]`.
            if (!Page.IsPostBack)
            {
                ShowGv();
            }
        }
        void ShowGv()
        {
            gv.DataSource = LsPermissionBLL.SelectPermission(strRole, "所有");
            gv.DataBind();
        }
        #region gv
        protected void GvRowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // The first cell's text is the key handed to `Del`; `GvRowCreated` hides that cell
            // from view.
            trinfo = LsPermissionBLL.Del(gv.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // The grid is rebound only when a row was removed; zero affected rows leaves the grid
            // unchanged and shows no message.
            if (trinfo.SuccessRows > 0)
            {
                ShowGv();
            }
        }
        #endregion
        protected void GvRowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division splits the width evenly, counting the hidden first cell: 4 cells
            // give 25% each, while 3 cells give 33% each and the last 1% goes unassigned.
            int cellsUnit = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellsUnit.ToString(mg.Cu()) + "%");
            }
        }

        protected void BtAddClick(object sender, EventArgs e)
        {
            // Blank or whitespace-only input is rejected before calling the insert; the trimmed
            // text is what gets stored.
            if (string.IsNullOrWhiteSpace(tbAdd.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入人员编号')</script>");
                return;
            }
            trinfo = LsPermissionBLL.Ins(tbAdd.Text.Trim(), strRole, "所有");
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ShowGv();
            // Cleared only after a successful insert, so on error the typed code stays for
            // correction.
            tbAdd.Text = "";
            Page.SetFocus(tbAdd);
        }

        protected void DdlDepartmentSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowGv();
        }
    }
}
