/*
 * Lists the signed-in user's repair requests within a date range, one page at a time, and lets the
 * user open one to read its follow-up entries and submit an evaluation. The range defaults to the
 * past year and may span at most 366 days when queried. The range travels in the star and end
 * values of the paging links, and ViewList restores it on the first load of a later page.
 * Selecting a row fills lbId and the detail labels and emits a call to the client function
 * doSubmit2. BackList clears these fields, emits btnclose and rebinds the list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;  
using GARTATRO;
using GARTATRO.Model;
using GARTATRO.BLL;
using WX.BLL;

namespace Web.wx.show
{
    public partial class RepairReportQuery : System.Web.UI.Page
    {
        /// <summary>
        /// Rows per page; ViewList replaces it from the query string and falls back to 20.
        /// </summary>
        int Record_Per_Page = 20;
        /// <summary>
        /// Page number taken from the query string; a missing value converts to 0.
        /// </summary>
        int nPage;
        string strPageName;

        WX.BLL.WXRepairDetails WX_RepairdetailsBLL = new WX.BLL.WXRepairDetails();
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();
        WX.BLL.WXRepair repairBLL = new WX.BLL.WXRepair();
        GARTATRO.BLL.LSPublic LSPublicBLL = new GARTATRO.BLL.LSPublic();
        LsClass LsC = new LsClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];

                date1.Text = DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd", mg.Cu());
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                ViewList();
            }
        }

        #region ViewList()
        private void ViewList()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // Convert.ToInt32 returns 0 for a null string, so a link without Record_Per_Page gives
            // 20 rows per page.
            Record_Per_Page = Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.Cu());
            if (Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.Cu()) == 0) { Record_Per_Page = 20; }

            nPage = Convert.ToInt32(Request.QueryString["Page"], mg.Cu());
            // Dates come from the query string only on the first load of a paged link; on
            // postbacks the text boxes keep what the user typed.
            if (nPage > 0 && !Page.IsPostBack)
            {
                date1.Text = Server.UrlDecode(Request.QueryString["star"]);

                date2.Text = Server.UrlDecode(Request.QueryString["end"]);
            }
            // A failure to convert either date box is caught and reported as a format alert before
            // any rows are bound.
            try
            { dsinfo = repairBLL.SelectRepair(Record_Per_Page, nPage, mg.MgId, Convert.ToDateTime(date1.Text, mg.Cu()), Convert.ToDateTime(date2.Text, mg.Cu())); }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            }

            if (dsinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }


            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();

            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                allowpage.InnerHtml = "";
                lbMessage.Text = "没有查到数据。";
            }
            else
            {
                lbMessage.Text = "";
            }

            // Paging links are built only when the total count exceeds one page, for example 45
            // rows at 20 per page; the dates are encoded into the links so each page repeats the
            // same range.
            if (Record_Per_Page < dsinfo.DsRowsCount)
            {
                strPageName = Path.GetFileName(Request.Path);
                string pagename = "star=" + Server.UrlEncode(date1.Text.Trim()) + "&end=" + Server.UrlEncode(date2.Text.Trim()) + "&";
                allowpage.InnerHtml = LSPublicBLL.Allowpage(dsinfo.DsRowsCount, Record_Per_Page, nPage, strPageName, pagename);
            }
            else
            {
                allowpage.InnerHtml = "";
            }
        }
        #endregion

        #region BtnQuery2Click(object sender, EventArgs e)
        /// <summary>
        /// Rejects unparsable dates and ranges longer than n years of 366 days each: with n = 1, a
        /// span of 366 days passes and 367 is refused.
        /// </summary>
        protected void BtnQuery2Click(object sender, EventArgs e)
        {
            TimeSpan ts;
            try
            { ts = Convert.ToDateTime(date2.Text.Trim(), mg.Cu()) - Convert.ToDateTime(date1.Text.Trim(), mg.Cu()); }
            catch (FormatException)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            }
            int n = 1;
            if (ts.Days > n * 366)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询时间间隔超过" + n + "年。')</script>");
                return;
            }

            ViewList();
        }
        #endregion

        #region ViewDetails()
        private void ViewDetails()
        {
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                dsinfo = WX_RepairdetailsBLL.SelectRepairDetails(Convert.ToInt32(lbId.Text.Trim(), mg.Cu()), "");

                if (dsinfo.StrException != null)
                { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }

                DataList1.DataSource = dsinfo.Ds;
                DataList1.DataBind();

            }
        }
        #endregion

        #region GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        /// <summary>
        /// Row clicks arrive here through the Select$ postback set in GridView1RowDataBound; cells
        /// 0, 6 and 7 are the hidden id, folder and attachment columns.
        /// </summary>
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";

            lbId.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            Label lbtrouble = (Label)GridView1.Rows[e.NewSelectedIndex].Cells[5].FindControl("lb_Trouble");
            lbTrouble.Text = lbtrouble.Text;
            lbDate.Text = GridView1.Rows[e.NewSelectedIndex].Cells[2].Text;

            // HtmlDecode plus Trim turns the &nbsp; that an empty bound field renders into an
            // empty string, so the picture is hidden.
            string folder = Server.HtmlDecode(GridView1.Rows[e.NewSelectedIndex].Cells[6].Text).Trim();
            string attachment = Server.HtmlDecode(GridView1.Rows[e.NewSelectedIndex].Cells[7].Text).Trim();
            if (!string.IsNullOrWhiteSpace(folder) && !string.IsNullOrWhiteSpace(attachment))
            {
                Imagetitle.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "wx\\" + folder + "\\" + attachment);
                Imagetitle.Visible = true;
            }
            else
            {
                Imagetitle.Visible = false;
            }

            ViewDetails();

            // A row whose LabelEV1 reads "已评" hides the rating list and its button, so an
            // evaluated request offers no further evaluation here.
            Label LabelEV1 = (Label)GridView1.Rows[e.NewSelectedIndex].Cells[5].FindControl("LabelEV1");
            if (LabelEV1.Text == "已评")
            {
                rblEvaluate.Visible = false;
                btEvaluate.Visible = false;
            }
            else
            {
                rblEvaluate.Visible = true;
                btEvaluate.Visible = true;
            }

        }
        #endregion

        /// <summary>
        /// Stores the chosen rating for the request in lbId and then records a follow-up entry with
        /// the text "已评价" under the current user. If the update fails, no entry is added, and
        /// either failure stops before BackList.
        /// </summary>
        protected void BtEvaluateClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            trinfo = repairBLL.UpdateRepair(lbId.Text, rblEvaluate.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            trinfo = WX_RepairdetailsBLL.Ins(Convert.ToInt32(lbId.Text, mg.Cu()), mg.MgId, mg.MgName, "已评价", "", "", "");
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            BackList();
        }

        #region BtCClick(object sender, EventArgs e)
        protected void BtCClick(object sender, EventArgs e)
        {
            BackList();
        }
        #endregion

        #region BackList
        /// <summary>
        /// Closes the detail view on the client through btnclose, clears the selection labels and
        /// detail list, and rebinds the grid so the evaluation status shown is current.
        /// </summary>
        private void BackList()
        {
            Literal1.Text = "<script language='javascript'>btnclose();</script>";

            lbId.Text = "";
            lbDate.Text = "";
            lbTrouble.Text = "";
            DataList1.DataSource = null;
            DataList1.DataBind();
            ViewList();
        }
        #endregion

        #region GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                LinkButton LinkButton_Trouble = (LinkButton)e.Row.Cells[1].FindControl("LinkButton_Trouble");
                if (LinkButton_Trouble.Text.Length > 30)
                {
                    e.Row.ToolTip = LinkButton_Trouble.Text;
                    LinkButton_Trouble.Text = LinkButton_Trouble.Text.Substring(0, 30) + "...";
                }
                e.Row.Cells[1].Attributes.Add("style", "text-align:left");
                //改变鼠标经过时的行颜色
                //鼠标经过时，行背景色变

                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

                // The row's parent is the grid's inner table, whose parent is the GridView, so a
                // click anywhere on the row posts back the Select command for this index and
                // raises GridView1SelectedIndexChanging.
                e.Row.Attributes["OnClick"] = ClientScript.GetPostBackEventReference(e.Row.Parent.Parent, "Select$" + e.Row.RowIndex.ToString());

            }
        }
        #endregion

        #region RblEvaluateSelectedIndexChanged(object sender, EventArgs e)
        protected void RblEvaluateSelectedIndexChanged(object sender, EventArgs e)
        {

            // Any rating other than "好评" raises a warning alert that quotes the chosen text and
            // says the evaluation cannot be withdrawn once submitted.
            if (!string.Equals(rblEvaluate.Text, "好评", StringComparison.Ordinal))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您将对本次维修事项给予“" + rblEvaluate.Text + "”的评价，评价提交后无法撤销，请慎重评价。')</script>");
            }

        }
        #endregion

        #region GridView1RowCreated(object sender, GridViewRowEventArgs e)
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Applied to every row type, so header and data cells stay aligned.
            e.Row.Cells[0].Visible = false; //隐藏列，第一列为行索引列从0算起
            e.Row.Cells[6].Visible = false; //隐藏列，第一列为行索引列从0算起
            e.Row.Cells[7].Visible = false; //隐藏列，第一列为行索引列从0算起

            e.Row.Style.Add("word-break", "overflow-wrap");
            // With 8 cells, each gets 100 / 8 = 12 percent by integer division, hidden cells
            // included.
            int n = (100 / e.Row.Cells.Count);
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + n.ToString(mg.Cu()) + "%");
            }
        }
        #endregion

        #region DataList1ItemDataBound  (object sender, DataListItemEventArgs e)
        /// <summary>
        /// Shows each follow-up picture only when both its folder and attachment labels hold text,
        /// and hides the image otherwise.
        /// </summary>
        protected void DataList1ItemDataBound(object sender, DataListItemEventArgs e)
        {
            Label folder = (Label)e.Item.FindControl("folder");
            Label attachment = (Label)e.Item.FindControl("attachment");


            Image Image1 = (Image)e.Item.FindControl("Image1");

            if (!string.IsNullOrWhiteSpace(folder.Text) && !string.IsNullOrWhiteSpace(attachment.Text))
            {
                Image1.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "wx\\" + folder.Text + "\\" + attachment.Text);
            }
            else
            {
                Image1.Visible = false;
            }

        }
        #endregion


    }
}
