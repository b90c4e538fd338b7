/*
 * Lists the signed-in user's repair requests within a date range, page by page, and lets the user
 * rate one. viewList reads the page size, the page number and, for pager links, the dates from the
 * query string, then queries selectRepair. It builds the pager HTML when there are more records
 * than fit on one page. btnQuery2_Click checks the range before listing. Selecting a row opens the
 * detail panel, and btEvaluate_Click stores the rating, adds an entry and returns to the list
 * through backlist.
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

using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.wx.show
{
    public partial class repairreportquery : System.Web.UI.Page
    {
        WX.BLL.WX_Repairdetails WX_RepairdetailsBLL = new WX.BLL.WX_Repairdetails();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        WX.BLL.WX_Repair repairBLL = new WX.BLL.WX_Repair();
        GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        lspublic lspub = new lspublic();

        /// <summary>
        /// Page size used when the query string gives none or 0.
        /// </summary>
        private int Record_Per_Page = 20;
        private int nPage;
        private string strPageName;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                { Response.Redirect("/default.aspx"); }
                mg = (GARTATRO.Model.mg)Session["mg"];

                // The first load covers the last year up to today, about the largest span
                // btnQuery2_Click accepts.
                date1.Text = DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd", mg.cu());
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.cu());

                viewList();
            }
        }

        private void viewList()
        {
            if (Session["mg"] == null)
            { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // A missing Record_Per_Page converts to 0 and falls back to 20 on the next line.
            Record_Per_Page = Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.cu());
            if (Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.cu()) == 0) { Record_Per_Page = 20; }

            //检查是否存在页数(Page)参数传递，如果没有则默认为第一页，否则为传进的值。
            nPage = Page.IsPostBack ? 0 : Convert.ToInt32(Request.QueryString["Page"], mg.cu());
            // Postbacks always start at page 0, while pager links come back as GETs carrying Page,
            // star and end. For Page=3 the dates are taken from star and end, so the same range is
            // shown. A missing Page gives 0 and keeps the dates already in the boxes.
            if (nPage > 0)
            {
                date1.Text = Server.UrlDecode(Request.QueryString["star"]);
                date2.Text = Server.UrlDecode(Request.QueryString["end"]);
            }

            try
            {
                // Both date boxes are parsed inside the try, so any parse failure shows the
                // time-format alert instead of running the query.
                dsinfo = repairBLL.selectRepair(Record_Per_Page, nPage, mg.mgid, Convert.ToDateTime(date1.Text, mg.cu()), Convert.ToDateTime(date2.Text, mg.cu()));
            }
            catch
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('时间格式不正确。')</script>"); return; }
            if (dsinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();

            // An empty result clears the pager and shows the no-data message.
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                allowpage.InnerHtml = "";
                lbMessage.Text = "没有查到数据。";
            }
            else
            {
                lbMessage.Text = "";
            }
            //总的数据库记录数大于单页记录数时才显示分页信息。
            if (Record_Per_Page < dsinfo.dsrowscount)
            {
                // dsrowscount is compared as the total count against the page size. With 45
                // records and 20 per page a pager is built; with 20 records it is not. The links
                // point back to this page and carry the range as star and end.
                strPageName = Path.GetFileName(Request.Path); //本页面地址，以便分页控件使用
                string strPara = "star=" + Server.UrlEncode(date1.Text.Trim()) + "&end=" + Server.UrlEncode(date2.Text.Trim()) + "&";
                GARTATRO.Model.allowpaging s_allowpaging = Allowpages.AllowpageList(dsinfo.dsrowscount, Record_Per_Page, nPage, strPageName, strPara);
                allowpage.InnerHtml = s_allowpaging.strHtml;
            }
            else
            {
                allowpage.InnerHtml = "";
            }
        }

        /// <summary>
        /// Rejects a date that fails to parse, or a span over 366 days: 366 days passes and 367
        /// fails. A start later than the end gives a negative span, which passes.
        /// </summary>
        protected void btnQuery2_Click(object sender, EventArgs e) //数据查询
        {
            TimeSpan ds;
            try
            { ds = Convert.ToDateTime(date2.Text.Trim(), mg.cu()) - Convert.ToDateTime(date1.Text.Trim(), mg.cu()); }
            catch (FormatException)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('时间格式不正确。')</script>"); return; }
            int nyear = 1;
            if (ds.Days > nyear * 366)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询时间间隔超过" + nyear.ToString() + "年。')</script>");
                return;
            }

            viewList();
        }


        /// <summary>
        /// Needs lbId set by GridView1_SelectedIndexChanging; an empty lbId binds nothing.
        /// </summary>
        private void viewdetails()
        {
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                dsinfo = WX_RepairdetailsBLL.selectRepairdetails(Convert.ToInt32(lbId.Text.Trim(), mg.cu()), "");
                if (dsinfo.strException != null)
                { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                DataList1.DataSource = dsinfo.ds;
                DataList1.DataBind();
            }
        }
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cells are read by position: 0 id, 2 date, 5 the description and rating labels, 6 and
            // 7 the picture path parts.
            lbId.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            Label temp = (Label)(GridView1.Rows[e.NewSelectedIndex].Cells[5].FindControl("lb_Trouble"));
            lbTrouble.Text = temp.Text;
            lbDate.Text = GridView1.Rows[e.NewSelectedIndex].Cells[2].Text;

            //图片加载
            string fd = Server.HtmlDecode(GridView1.Rows[e.NewSelectedIndex].Cells[6].Text).Trim();
            // The cell text is HTML-decoded first. An empty bound cell holds &nbsp;, which decodes
            // to a non-breaking space that Trim removes, so a row without a picture hides
            // Imagetitle.
            string at = Server.HtmlDecode(GridView1.Rows[e.NewSelectedIndex].Cells[7].Text).Trim();
            if (!string.IsNullOrWhiteSpace(fd) && !string.IsNullOrWhiteSpace(at))
            {  
                Imagetitle.Visible = true;
                Imagetitle.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "wx\\" + fd + "\\" + at); }
            else { Imagetitle.Visible = false; }
            
            viewdetails();
            plzong.Visible = false;
            PanelEdit.Visible = true;

            Label ev = (Label)GridView1.Rows[e.NewSelectedIndex].Cells[5].FindControl("LabelEV1");
            // Only a request whose rating label reads 已评 hides the rating controls.
            if (ev.Text == "已评")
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

        protected void btEvaluate_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // The rating is stored first, and the 已评价 entry is added only when that succeeds. An
            // error in the insert leaves the rating saved without the entry.
            trinfo = repairBLL.updateRepair(lbId.Text, rblEvaluate.Text);
            if (trinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
            trinfo = WX_RepairdetailsBLL.ins(Convert.ToInt32(lbId.Text, mg.cu()), mg.mgid, mg.mgname , "已评价", "", "", "");
            if (trinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }

            backlist();
        }

        protected void btBack_Click(object sender, EventArgs e)
        {
            backlist();
        }

        /// <summary>
        /// Shared by the back and rating buttons: it hides and clears the detail panel, then
        /// relists, which on a postback shows page 0.
        /// </summary>
        private void backlist()
        {
            plzong.Visible = true;
            PanelEdit.Visible = false;
            lbId.Text = "";
            lbDate.Text = "";
            lbTrouble.Text = "";
            DataList1.DataSource = null;
            DataList1.DataBind();
            viewList();
        }


        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                LinkButton Trouble = (LinkButton)e.Row.Cells[1].FindControl("LinkButton_Trouble");
                if (Trouble.Text.Length > 30)
                {
                    e.Row.ToolTip = Trouble.Text;
                    Trouble.Text = Trouble.Text.Substring(0, 30) + "...";
                }
                e.Row.Cells[1].Attributes.Add("style", "text-align:left");
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        /// <summary>
        /// Any choice other than 好评 shows a warning that the rating cannot be undone once
        /// submitted; this handler saves nothing.
        /// </summary>
        protected void rblEvaluate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!string.Equals(rblEvaluate.Text, "好评", StringComparison.Ordinal))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您将对本次维修事项给予“" + rblEvaluate.Text + "”的评价，评价提交后无法撤销，请慎重评价。')</script>");
            }
        }


        /// <summary>
        /// Cells 6 and 7 are hidden per row, not removed, so their text stays readable in
        /// GridView1_SelectedIndexChanging.
        /// </summary>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[6].Visible = false;
            e.Row.Cells[7].Visible = false;
        }

        /// <summary>
        /// Builds each entry's picture URL from its folder and attachment labels; an entry without
        /// both hides its image.
        /// </summary>
        protected void DataList1_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            Label folder = (Label)e.Item.FindControl("folder");
            Label attachment = (Label)e.Item.FindControl("attachment");
            Image Image1 = (Image)e.Item.FindControl("Image1");

            if (!string.IsNullOrWhiteSpace(folder.Text) && !string.IsNullOrWhiteSpace(attachment.Text))
            {
                Image1.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "wx\\" + folder.Text + "\\" + attachment.Text);
            }
            else { Image1.Visible = false; }
        }
    }
}
