/*
 * Keeps a list of code-and-name records in one GridView, read through SelectDisbursetype and
 * changed through the matching insert, update and delete BLL calls. Page_Load requires a "mg"
 * session entry and binds only on the first request; each handler that changes data or the edit
 * row re-binds through Show. A set StrException on a BLL result is shown as an alert and ends the
 * handler, and only SuccessRows above zero counts as success. A code in column 1 cannot be deleted
 * while zb_quota rows still refer to it through disbursetypecode.
 */
using GARTATRO.Model;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.zb.admin
{
    /// <summary>
    /// 经济用途
    /// </summary>
    public partial class LDisbursetype : Page
    {
        private readonly LsClass LsC = new LsClass();
        private readonly GARTATRO.BLL.LSPublic LSPublicBLL = new GARTATRO.BLL.LSPublic();
        private readonly ZB.BLL.ZBSystem ZBSystemBLL = new ZB.BLL.ZBSystem();
        /// <summary>
        /// Overwritten by each insert, update or delete.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Filled by Show with the latest query result.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                // The one-argument Redirect ends the response, so the cast below does not run
                // without the session entry.
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page,"资金指标", mg.MgLogin, mg.MgRank);
            // Postbacks restore the grid from view state, so the data is loaded here only once.
            if (!Page.IsPostBack)
            {
                Show();
            }
        }
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtAddClick(object sender, EventArgs e)
        {
            trinfo = ZBSystemBLL.InsDsbursetype(TbCode.Text.Trim(), TbName.Text.Trim());
            // An error goes to an alert, and the text boxes keep what was typed.
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Zero affected rows without an error shows nothing and keeps the inputs.
            if (trinfo.SuccessRows > 0)
            {
                Show();
                lbMessage.Text = " 添加成功！";
                TbCode.Text = "";
                TbName.Text = "";
                Page.SetFocus(TbCode);
            }
        }

        protected void GvRowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The code in column 1 is looked up in zb_quota; any match blocks the delete.
            if (LSPublicBLL.Rows("zb_quota", "disbursetypecode", gv.Rows[e.RowIndex].Cells[1].Text) > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('该项已经使用，不能删除。')</script>");
                return;
            }
            trinfo = ZBSystemBLL.DelDsbursetype(gv.Rows[e.RowIndex].Cells[1].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                lbMessage.Text = "删除成功。";
                Show();
                Page.SetFocus(TbCode);
            }
        }

        protected void GvRowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // The edited name is read from TextBox1 in column 2, and the key code from column 1.
            var nm = ((TextBox)gv.Rows[e.RowIndex].Cells[2].FindControl("TextBox1")).Text.Trim();
            trinfo = ZBSystemBLL.UpdateDsbursetype(gv.Rows[e.RowIndex].Cells[1].Text, nm);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Leaving edit mode only after success keeps a failed row open for correction.
            if (trinfo.SuccessRows > 0)
            {
                lbMessage.Text = "修改成功。";
                gv.EditIndex = -1;
                Show();
                Page.SetFocus(TbCode);
            }
        }

        protected void GvRowEditing(object sender, GridViewEditEventArgs e)
        {
            // The new EditIndex takes effect only when the grid is bound again.
            gv.EditIndex = e.NewEditIndex;
            Show();
        }

        protected void GvRowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            gv.EditIndex = -1;
            Show();
            Page.SetFocus(TbCode);
        }

        private void Show()
        {
            dsinfo = ZBSystemBLL.SelectDisbursetype();
            // An error leaves the grid unbound, still showing its previous content.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            gv.DataSource = dsinfo.Ds;
            gv.DataBind();
        }

        protected void GvRowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The original background is kept in the script variable c, which onmouseout puts
                // back.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void GvRowCreated(object sender, GridViewRowEventArgs e)
        {
            // This handler runs for header, data and other rows alike, hiding column 0 in each.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // The hidden cell still counts in the integer division: 5 cells give 20% each, 3 cells
            // give 33% each, for a total of 99%.
            int fcellWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + (fcellWidth).ToString(mg.Cu()) + "%");
            }
        }
    }
}
