/*
 * Maintains the entries for one management role across all departments, each with a quota, and
 * offers a quota edit by role. ShowGv is the one refresh path: it reloads the grid and shows
 * divEdit only when at least one entry exists, so the edit area is hidden while the list is empty.
 * Add, delete and quota edit each call cgPermissionBLL. On failure they show StrException as an
 * alert and stop; they call ShowGv only on success.
 */
using System;
using System.Web;
using System.Web.UI;

namespace Web.cg.admin.permissions
{
    public partial class PermissionsSqgl : Page
    {
        private readonly LsClass LsC = new LsClass();
        private readonly CgClass CgC = new CgClass();
        private readonly CG.BLL.CGPermissioncCategories cgPermissionBLL = new CG.BLL.CGPermissioncCategories();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly string strRole = "申请管理";
        /// <summary>
        /// Holds the parsed quota from the add form for the current request only.
        /// </summary>
        private int nQuota;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
                Response.Redirect("/admin/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "采购", mg.MgLogin, mg.MgRank);
            if (!IsPostBack)
            {
                ShowGv();
            }
        }

        private void ShowGv()
        {
            CgC.ShowPermission(strRole, "所有", gv);
            // Visibility is recomputed on every refresh, so deleting the last row hides the edit
            // area and adding the first row shows it again.
            if (gv.Rows.Count > 0)
                divEdit.Visible = true;
            else
                divEdit.Visible = false;
        }

        protected void GvRowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // Deletes by the hidden key in the first column; on failure ShowGv is skipped and the
            // grid keeps its posted rows.
            trinfo = cgPermissionBLL.Del(gv.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            ShowGv();
        }

        protected void GvRowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // For example, 3 cells give 33% each, which adds up to 99%.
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
            if (!string.IsNullOrWhiteSpace(tbQuotaApp.Text))
            {
                try
                {
                    // Blank input never gets here because it takes the else branch. Text such as
                    // "1e3", or a value above Int32.MaxValue, throws and is caught.
                    nQuota = Convert.ToInt32(tbQuotaApp.Text.Trim(), mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请在额度框内输入数字')</script>");
                    return;
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入额度')</script>");
                return;
            }
            // Rank "0" and scope "所有" are fixed here. On the department-scoped pages both come
            // from drop-down lists.
            trinfo = cgPermissionBLL.Ins(tbAdd.Text.Trim(), "0", strRole, "所有", nQuota);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            ShowGv();
            tbAdd.Text = "";
            Page.SetFocus(tbAdd);
        }

        /// <summary>
        /// There is no blank check first: Convert.ToInt32 throws FormatException on "", so an empty
        /// box shows the same numeric alert as bad text.
        /// </summary>
        protected void BtQuotaEditClick(object sender, EventArgs e)
        {
            int nEditQuota;
            try
            {
                nEditQuota = Convert.ToInt32(tbQuotaEdit.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请在额度框内输入数字')</script>");
                return;
            }
            // Only the role and the new quota are passed, with no row key, so the change is
            // addressed by role rather than by a grid row.
            trinfo = cgPermissionBLL.Up(strRole, nEditQuota);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            ShowGv();
        }
    }
}
