/*
 * Keeps a table of code/name entries, which the summary calls functional categories, listed in a
 * GridView where they can be added, renamed or removed. Page_Load first requires the "mg" session
 * object and the "资金指标" permission, and binds the grid only on the first request. After that,
 * every handler that alters data or the edit row calls Show to re-query ZBSystemBLL and rebind. A
 * ZBSystemBLL result whose StrException is set has that text shown in an alert, and the handler
 * returns. GvRowCreated hides the leading column and sets equal column widths.
 */
using System.Data;
using System;


namespace Web.zb.show.@set
{
    /// <summary>
    /// 功能科目设定
    /// </summary>
    public class FunctionalCategory : System.Web.UI.Page
    {
        /// <summary>
        /// Its only use is in GvRowDeleting, counting the quota rows that still hold a code.
        /// </summary>
        readonly GARTATRO.BLL.LSPublic LSPublicBLL = new GARTATRO.BLL.LSPublic();
        readonly GARTATRO.BLL.LSPermission LSPermissionBLL = new GARTATRO.BLL.LSPermission();
        /// <summary>
        /// Keeps the outcome of the last insert, update or delete. Error text is checked before the
        /// affected-row count.
        /// </summary>
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Query result for the list; Show checks its StrException before binding Ds.
        /// </summary>
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Page_Load overwrites this with the session object. GvRowCreated reads it for width
        /// formatting.
        /// </summary>
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly ZB.BLL.ZBSystem ZBSystemBLL = new ZB.BLL.ZBSystem();

        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm fom;
        protected System.Web.UI.WebControls.GridView gv;
        protected System.Web.UI.WebControls.TextBox TbCode;
        protected System.Web.UI.WebControls.TextBox TbName;
        protected System.Web.UI.WebControls.Button btAdd;
        protected System.Web.UI.WebControls.Label lbMessage;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator3;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator7;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator12;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator15;

        #region 事件
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // A missing "mg" session entry sends the user to the root page. The cast below expects
            // that entry to be a Mg.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            //验证权限-先取mgid然后检验权限
            if (LSPermissionBLL.ExistStaff(mg.MgId, "资金指标") == false)
            {
                // Without the "资金指标" permission, the user gets an alert and goes to the desk page.
                // Response.End stops the request, so nothing is bound.
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/zb/show/desk.aspx'</script>");
                Response.End();
            }
            // The first request binds the list. Later postbacks keep the grid's saved rows unless
            // a handler rebinds.
            if (this.Page.IsPostBack == false)
            {
                Show();
            }
        }

        /// <summary>
        /// Adds the trimmed code and name. After an error the typed values remain in the boxes.
        /// Zero rows with no error produce no message.
        /// </summary>
        protected void BtAddClick(object sender, System.EventArgs e)
        {
            //添加
            trinfo = ZBSystemBLL.InsFunctionalCategory(TbCode.Text.Trim(), TbName.Text.Trim());
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                // The grid is rebound before the inputs are cleared, so the new row is visible
                // right away. Focus goes back to the code box.
                Show();
                this.lbMessage.Text = " 添加成功！";
                TbCode.Text = "";
                TbName.Text = "";
                //将光标定位到指定控件
                this.Page.SetFocus(TbCode);
            }
        }

        /// <summary>
        /// The hidden cell 0 is skipped, and cell 1 supplies the code. It is used as the key for
        /// both the usage lookup and the delete.
        /// </summary>
        protected void GvRowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            //删除
            //如果使用，就不能删除
            if (LSPublicBLL.Rows("zb_quota", "functionalcategorycode", this.gv.Rows[e.RowIndex].Cells[1].Text) > 0)
            {
                // A code that appears in zb_quota.functionalcategorycode on any row cannot be
                // deleted, so quotas keep what they point to.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('该项已经使用，不能删除。')</script>");
                return;
            }
            trinfo = ZBSystemBLL.DelFunctionalCategory(this.gv.Rows[e.RowIndex].Cells[1].Text);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                this.lbMessage.Text = "删除成功。";
                Show();
                //将光标定位到指定控件
                this.Page.SetFocus(TbCode);
            }
        }

        /// <summary>
        /// The edited name comes from TextBox1 in cell 2. The code in cell 1 only identifies the
        /// row and is not editable.
        /// </summary>
        protected void GvRowUpdating(object sender, System.Web.UI.WebControls.GridViewUpdateEventArgs e)
        {
            //修改
            string name = ((System.Web.UI.WebControls.TextBox)this.gv.Rows[e.RowIndex].Cells[2].FindControl("TextBox1")).Text.Trim();
            trinfo = ZBSystemBLL.UpdateFunctionalCategory(this.gv.Rows[e.RowIndex].Cells[1].Text, name);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                this.lbMessage.Text = "修改成功。";
                // EditIndex is cleared before Show so the row comes back read-only. On an error or
                // zero rows it stays in edit mode with the user's text.
                this.gv.EditIndex = -1;
                Show();
                //将光标定位到指定控件
                this.Page.SetFocus(TbCode);
            }
        }

        /// <summary>
        /// A grid does not redraw on an EditIndex change alone; Show rebinds so the row appears
        /// with its edit template.
        /// </summary>
        protected void GvRowEditing(object sender, System.Web.UI.WebControls.GridViewEditEventArgs e)
        {
            //编辑
            this.gv.EditIndex = e.NewEditIndex;
            Show();
        }

        /// <summary>
        /// Setting -1 leaves no row in edit mode, and the rebind discards the unsaved text.
        /// </summary>
        protected void GvRowCancelingEdit(object sender, System.Web.UI.WebControls.GridViewCancelEditEventArgs e)
        {
            //编辑取消
            this.gv.EditIndex = -1;
            Show();
            //将光标定位到指定控件
            this.Page.SetFocus(TbCode);
        }

        /// <summary>
        /// 显示
        /// </summary>
        private void Show()
        {
            // If the query reports an error, the alert is shown and the grid is not rebound, so it
            // keeps its previous rows.
            dsinfo = ZBSystemBLL.SelectFunctionalCategory();
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            this.gv.DataSource = dsinfo.Ds;
            this.gv.DataBind();
        }

        /// <summary>
        /// 绑定数据后
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GvRowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            //当鼠标停留时更改背景色  
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                // Only data rows get the hover colour. The original background is kept in the
                // page-global variable c and put back on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void GvRowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Because this also runs for the header, the code column is hidden everywhere. The
            // handlers still read the code from cell 1.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");//自动换行 
            // Whole-number percent over every cell, the hidden one too. With 4 cells each gets 100
            // / 4 = 25%; with 3 cells each gets 33%, so the row totals 99%.
            int td = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                // The width is formatted through mg.Cu() before it goes into the inline style.
                e.Row.Cells[i].Attributes.Add("style", "width:" + td.ToString(mg.Cu()) + "%");
            }
        }
    }
    #endregion
}
