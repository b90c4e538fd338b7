/*
 * Builds a dashboard of four lists from the lend and get business objects: requests in state "预借",
 * get requests in state "预领", returns in state "待还", and the rows SelectLendStateDay returns for
 * "已借". Page_Load has no postback check, so it calls ClearPreLend and reruns all four queries on
 * every request. Each list has a panel that is hidden, with an explanatory label, when its query
 * returns no rows. Three RowDataBound handlers share the same logic: a hover highlight, and
 * cutting the configuration and lendnote text to 10 characters with the full text kept in a
 * tooltip.
 */
using System;
using GARTATRO.Model;
using SB.BLL;

namespace Web.sb.admin
{
    public class LOverView : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Panel pnPreLend;
        protected System.Web.UI.WebControls.GridView gvPreLend;
        protected System.Web.UI.WebControls.Panel pnPreGet;
        protected System.Web.UI.WebControls.GridView gvpreGet;
        protected System.Web.UI.WebControls.Panel pnPreReturn;
        protected System.Web.UI.WebControls.GridView gvPreReturn;
        protected System.Web.UI.WebControls.Panel pnLendexpire;
        protected System.Web.UI.WebControls.GridView gvLendexpire;
        protected System.Web.UI.WebControls.Label lbPreLend;
        protected System.Web.UI.WebControls.Label lbPreGet;
        protected System.Web.UI.WebControls.Label lbPreReturn;
        protected System.Web.UI.WebControls.Label lbLendexpire;

        /// <summary>
        /// mg is replaced from the session in Page_Load, and its Cu() then formats cell widths in
        /// GvPreLendRowCreated.
        /// </summary>
        private readonly LsClass LsC = new LsClass();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly SBLendandreturn lendandreturnBLL = new SBLendandreturn();
        private readonly SBGet getBLL = new SBGet();
        private Mg mg = new Mg();

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);
            // ClearPreLend is called before the "预借" query, so the first list reflects whatever it
            // changes.
            lendandreturnBLL.ClearPreLend();
            // dsinfo is reused for all four queries; each result is bound before the next query
            // overwrites it.
            dsinfo = lendandreturnBLL.SelectLendState("预借");
            // No StrException check is made here; each block reads Tables[0] directly to decide
            // between binding and showing the empty message.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                gvPreLend.DataSource = dsinfo.Ds;
                gvPreLend.DataBind();
            }
            else
            {
                // Hiding the panel removes the empty grid, and the label explains why the section
                // is blank.
                pnPreLend.Visible = false;
                lbPreLend.Text = "没有借用申请记录。";
            }
            dsinfo = getBLL.SelectGetState("预领");
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                gvpreGet.DataSource = dsinfo.Ds;
                gvpreGet.DataBind();
            }
            else
            {
                pnPreGet.Visible = false;
                lbPreGet.Text = "没有领用申请记录。";
            }
            dsinfo = lendandreturnBLL.SelectReturnState("待还");
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                gvPreReturn.DataSource = dsinfo.Ds;
                gvPreReturn.DataBind();
            }
            else
            {
                pnPreReturn.Visible = false;
                lbPreReturn.Text = "没有正在归还中的设备记录。";
            }
            // This result fills gvLendexpire, and its empty-state label is "没有过期未还的记录。".
            dsinfo = lendandreturnBLL.SelectLendStateDay("已借", 0);
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                gvLendexpire.DataSource = dsinfo.Ds;
                gvLendexpire.DataBind();
            }
            else
            {
                pnLendexpire.Visible = false;
                lbLendexpire.Text = "没有过期未还的记录。";
            }
        }
        /// <summary>
        /// 行悬停变色，过长文本截断显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GvPreLendRowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                // The script saves the row's current background in c on mouseover and restores it
                // on mouseout, so rows with their own colors get them back.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // The _notv labels hold the full bound text, and the _v labels show the possibly
                // shortened copy.
                System.Web.UI.WebControls.Label configuration_notv = (System.Web.UI.WebControls.Label)e.Row.FindControl("configuration_notv");
                System.Web.UI.WebControls.Label configuration_v = (System.Web.UI.WebControls.Label)e.Row.FindControl("configuration_v");
                // FindControl returns null when the row's template has no such label, and in that
                // case the whole truncation block, lendnote included, is skipped.
                if (configuration_notv != null)
                {
                    // A 14-character value shows its first 10 characters followed by "...", with
                    // all 14 in the tooltip; text of 10 characters or fewer is copied unchanged
                    // and gets no tooltip.
                    if (configuration_notv.Text.Length > 10)
                    {
                        configuration_v.ToolTip = configuration_notv.Text;
                        configuration_v.Text = configuration_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        configuration_v.Text = configuration_notv.Text;
                    }
                    // The lendnote labels are looked up only after configuration_notv has been
                    // found, and they are cut with the same 10-character rule.
                    System.Web.UI.WebControls.Label lendnote_notv = (System.Web.UI.WebControls.Label)e.Row.FindControl("lendnote_notv");
                    System.Web.UI.WebControls.Label lendnote_v = (System.Web.UI.WebControls.Label)e.Row.FindControl("lendnote_v");
                    if (lendnote_notv.Text.Length > 10)
                    {
                        lendnote_v.ToolTip = lendnote_notv.Text;
                        lendnote_v.Text = lendnote_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lendnote_v.Text = lendnote_notv.Text;
                    }
                }
            }
        }
        /// <summary>
        /// 行悬停变色，过长文本截断显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GvPreGetRowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Same logic as GvPreLendRowDataBound, using the same control IDs in this grid's
            // template, including the lendnote labels.
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                System.Web.UI.WebControls.Label configuration_notv = (System.Web.UI.WebControls.Label)e.Row.FindControl("configuration_notv");
                System.Web.UI.WebControls.Label configuration_v = (System.Web.UI.WebControls.Label)e.Row.FindControl("configuration_v");
                if (configuration_notv != null)
                {
                    // Substring(0, 10) is reached only when the length exceeds 10, so it cannot
                    // run past the end of the text.
                    if (configuration_notv.Text.Length > 10)
                    {
                        configuration_v.ToolTip = configuration_notv.Text;
                        configuration_v.Text = configuration_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        configuration_v.Text = configuration_notv.Text;
                    }
                    System.Web.UI.WebControls.Label lendnote_notv = (System.Web.UI.WebControls.Label)e.Row.FindControl("lendnote_notv");
                    System.Web.UI.WebControls.Label lendnote_v = (System.Web.UI.WebControls.Label)e.Row.FindControl("lendnote_v");
                    if (lendnote_notv.Text.Length > 10)
                    {
                        lendnote_v.ToolTip = lendnote_notv.Text;
                        lendnote_v.Text = lendnote_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lendnote_v.Text = lendnote_notv.Text;
                    }
                }
            }
        }
        /// <summary>
        /// 行悬停变色，过长文本截断显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GvPreReturnRowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Same hover and truncation logic for the grid of returns in progress.
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                System.Web.UI.WebControls.Label configuration_notv = (System.Web.UI.WebControls.Label)e.Row.FindControl("configuration_notv");
                System.Web.UI.WebControls.Label configuration_v = (System.Web.UI.WebControls.Label)e.Row.FindControl("configuration_v");
                if (configuration_notv != null)
                {
                    if (configuration_notv.Text.Length > 10)
                    {
                        configuration_v.ToolTip = configuration_notv.Text;
                        configuration_v.Text = configuration_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        configuration_v.Text = configuration_notv.Text;
                    }
                    System.Web.UI.WebControls.Label lendnote_notv = (System.Web.UI.WebControls.Label)e.Row.FindControl("lendnote_notv");
                    System.Web.UI.WebControls.Label lendnote_v = (System.Web.UI.WebControls.Label)e.Row.FindControl("lendnote_v");
                    // Same rule for the lendnote text: more than 10 characters become the first 10
                    // plus "...", with the full text kept in the tooltip.
                    if (lendnote_notv.Text.Length > 10)
                    {
                        lendnote_v.ToolTip = lendnote_notv.Text;
                        lendnote_v.Text = lendnote_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lendnote_v.Text = lendnote_notv.Text;
                    }
                }
            }
        }
        /// <summary>
        /// gridview创建行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GvPreLendRowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Unlike the pages with hidden id columns, no cell is hidden here, so every cell
            // shares the width.
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division can leave part of the width unassigned: 8 cells get 12% each, 96%
            // in all.
            int cellW = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellW.ToString(mg.Cu()) + "%");
            }
        }
    }
}
