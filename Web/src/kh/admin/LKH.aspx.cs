/*
 * Lists evaluation records filtered by staff text, department, a pair of evaluation-date values
 * and a level radio choice, and adds a chart and per-level totals. On first load, Page_Load fills
 * the filter lists. When a Page query value is present, it rebuilds the filters from the query
 * string, so paging links repeat a search; on postbacks it copies the filters from the controls
 * into fields. TijiaoClick checks the date span against a stored limit before ViewList runs the
 * paged query, the paging links and the statistics query. The print and Excel handlers rerun the
 * same filters without paging.
 */
using System;
using System.IO;
using System.Data;
using System.Web.UI.DataVisualization.Charting;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Globalization;
using GARTATRO.BLL;
using GARTATRO.Model;
using KH.BLL;

namespace Web.kh.admin
{
    public partial class LKH : System.Web.UI.Page
    {
        /// <summary>
        /// Holds each BLL result in turn; every query replaces it, so a result must be read before
        /// the next call.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        LSPublic LSPublicBLL = new LSPublic();
        KHEvaluation evaluationBLL = new KHEvaluation();
        KHSystem KHSystemBll = new KHSystem();
        LsClass LsC = new LsClass();
        Mg mg = new Mg();
        /// <summary>
        /// Filled by ViewList with the current page of rows and bound to GridView1.
        /// </summary>
        private DataSet ds;
        /// <summary>
        /// Rows per page; falls back to 20 when the query value is 0 or missing, or when the text
        /// box does not parse.
        /// </summary>
        private int Record_Per_Page;
        /// <summary>
        /// Page number taken only from the Page query value; it stays 0 on postbacks because a new
        /// page object is built for each request.
        /// </summary>
        private int nPage;
        private string strStaff = "";
        /// <summary>
        /// Starting department value, used until the query string or the department list replaces
        /// it.
        /// </summary>
        private string strDepartment = "所有";
        private string strPageName = "";
        private string strLeveler = "0";
        /// <summary>
        /// Raw date-filter text; ViewList parses it into nEvaluationdate1 and nEvaluationdate2.
        /// </summary>
        private string stryear1;
        private string stryear2;
        int nEvaluationdate1;
        int nEvaluationdate2;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with one argument ends the response, so the cast below runs only
            // when the session value exists.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Runs on every request, postbacks included, before any data is loaded.
            LsC.PermissionsAdmin(this.Page, "考核", mg.MgLogin, mg.MgRank);
            if (!IsPostBack)
            {
 
                //单位
                LsC.SetDepAll(ddlDepartment);

                //年
                dsinfo = evaluationBLL.SelectEvaluationDateY();
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                    {
                        // FindByText on ddlYear1 skips repeated date values; both lists get the
                        // same items, so they stay in step.
                        if (ddlYear1.Items.FindByText(dsinfo.Ds.Tables[0].Rows[i]["evaluationdate"].ToString()) == null)
                        {
                            ddlYear1.Items.Add(dsinfo.Ds.Tables[0].Rows[i]["evaluationdate"].ToString());
                            ddlYear2.Items.Add(dsinfo.Ds.Tables[0].Rows[i]["evaluationdate"].ToString());
                        }
                    }
                    // Both ends start at the largest date value; for example, rows 202301 and
                    // 202302 give 202302 for both lists.
                    ddlYear1.Text = dsinfo.Ds.Tables[0].Compute("max(evaluationdate)", "").ToString();
                    ddlYear2.Text = ddlYear1.Text;
                    // Only the error state of this call is checked; its returned rows are not read
                    // here.
                    dsinfo = evaluationBLL.SelectEvaluationDateYear(ddlYear1.Text);
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                }
                else
                {
                    // With no date values, the script alerts and sends the browser to
                    // LKhSetdate.aspx, but the server code below still runs.
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('不存在考核周期。');window.location.href='LKhSetdate.aspx'</script>");
                }
                // Convert.ToInt32 turns a missing value (null) into 0, so a plain first visit
                // shows no list until a search is submitted.
                nPage = Convert.ToInt32(Request.QueryString["Page"], mg.Cu());
                //翻页
                if (nPage > 0)
                {
                    // A missing or 0 value gives 0 here and is replaced by 20 below.
                    Record_Per_Page = Convert.ToInt32(Request.QueryString["Record_Per_Page"],mg.Cu());
                    if (Convert.ToInt32(Request.QueryString["Record_Per_Page"],mg.Cu()) == 0)
                    {
                        Record_Per_Page = 20;
                    }
                    // These keys must match the names ViewList writes into strPageOption.
                    strStaff = Server.UrlDecode(Request.QueryString["staff"]);
                    strDepartment = Server.UrlDecode(Request.QueryString["dep"]);
                    strLeveler = Server.UrlDecode(Request.QueryString["Leveler"]);
                    stryear1 = Request.QueryString["Y1"];
                    stryear2 = Request.QueryString["Y2"];
                    // Restoring the controls keeps later postbacks, which read the controls, on
                    // the same filters.
                    ddlYear1.Text = stryear1;
                    ddlYear2.Text = stryear2;
                    // Each date value from the link is checked only for a BLL error before the
                    // list is shown.
                    dsinfo = evaluationBLL.SelectEvaluationDateYear(stryear1);
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }

                    dsinfo = evaluationBLL.SelectEvaluationDateYear(stryear2);
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }

                    tbStaff.Text = strStaff;
                    tbNum.Text = Record_Per_Page.ToString(mg.Cu());
                    ddlDepartment.Text = strDepartment;
                    RadioButtonList1.SelectedValue = strLeveler;
                    ViewList();
                }
            }
            else
            {
                // Non-numeric text such as "abc" gives 20 rows per page.
                if (!int.TryParse(tbNum.Text.Trim(), NumberStyles.Integer, mg.Cu(), out Record_Per_Page))
                {
                    Record_Per_Page = 20;
                }
                strStaff = tbStaff.Text.Trim();
                strDepartment = ddlDepartment.Text;
                // SelectedItem is read directly, so the radio list needs a selected item on every
                // postback.
                strLeveler = RadioButtonList1.SelectedItem.Value;
                stryear1 = ddlYear1.Text;
                stryear2 = ddlYear2.Text;
            }
        }

        /// <summary>
        /// Query button handler: rejects a date span wider than the stored admin limit, then lists.
        /// </summary>
        protected void TijiaoClick(object sender, EventArgs e)
        {
            // Difference of the two raw values; for example, 202402 - 202301 = 101.
            int nDifference = Convert.ToInt32(ddlYear2.Text, mg.Cu()) - Convert.ToInt32(ddlYear1.Text, mg.Cu());

            // A limit of 1 applies when the settings query returns no row.
            int nTimerange = 1;
            dsinfo = KHSystemBll.SelectKhInfo();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                try
                {
                    nTimerange = Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[0]["daterangeadmin"].ToString().Trim(), mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('数据库中最大查询时段设置有误，请重新设置。')</script>");
                    return;
                }
            }

            // The limit is scaled by 100 before the comparison. With nTimerange 1, 202301 to
            // 202401 (difference 100) passes and 202301 to 202402 (101) is rejected. A reversed
            // pair gives a negative difference, which passes while the limit is not negative.
            if (nDifference > nTimerange * 100)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询年度超过" + nTimerange.ToString() + "年。')</script>");
                return;
            }

            ViewList();
        }
        
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Saves the row's background in the page-wide script variable c on mouseover and
                // restores it on mouseout; header and footer rows get no highlight.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
       
        /// <summary>
        /// Runs the paged query, shows the total, builds paging links when the total exceeds one
        /// page, then draws the per-level statistics. Each failing step alerts and returns, leaving
        /// the later controls as they were.
        /// </summary>
        private void ViewList()
        {
            try
            {
                // The catch covers empty, missing or non-numeric date text.
                nEvaluationdate1 = Convert.ToInt32(stryear1,mg.Cu());
                nEvaluationdate2 = Convert.ToInt32(stryear2, mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('考核周期数据格式不正确。')</script>");
                return;
            }
             
            // The level comes from RadioButtonList1 rather than strLeveler; Page_Load sets the
            // list from strLeveler first, so both agree on paging visits.
            dsinfo = evaluationBLL.SelectEvaluation(Record_Per_Page, nPage, strStaff, strDepartment, nEvaluationdate1, nEvaluationdate2, RadioButtonList1.SelectedItem.Value);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            
            // DsRowsCount serves as the total here and in the paging test, while Tables[0] holds
            // the rows bound to the grid.
            lbRowscountview.Text = "共查到 " + dsinfo.DsRowsCount.ToString() + " 行数据。";
            ds = dsinfo.Ds;

            if (ds.Tables[0].Rows.Count > 0)
            {
                GridView1.DataSource = ds;
                GridView1.DataBind();
                plOutput.Visible = true;
                Panel1.Visible = true;
            }
            else
            {
                // An empty result hides the output panel and clears the grid and links; Panel1
                // keeps its state.
                plOutput.Visible = false;
                GridView1.DataSource = null;
                GridView1.DataBind();
                allowpage.InnerHtml = "";
            }
 
            //翻页处理
            if (Record_Per_Page < dsinfo.DsRowsCount)
            {
                // Links are built only when the total exceeds one page; for example, 45 rows at 20
                // per page get links, while 20 rows or fewer clear the link cell.
                strPageName = Path.GetFileName(Request.Path);
                // The trailing & leaves room for further name=value pairs. Every key here must
                // match what Page_Load reads back on a paging visit.
                string strPageOption = "staff=" + Server.UrlEncode(strStaff) + "&dep=" + Server.UrlEncode(strDepartment) + "&Y1=" + Server.UrlEncode(stryear1) + "&Y2=" + Server.UrlEncode(stryear2) + "&Leveler=" + Server.UrlEncode(RadioButtonList1.SelectedItem.Value) + "&";
                allowpage.InnerHtml = LSPublicBLL.Allowpage(dsinfo.DsRowsCount, Record_Per_Page, nPage, strPageName, strPageOption);
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    plOutput.Visible = true;
                }
                else
                {
                    plOutput.Visible = false;
                }
            }
            else
            {
                allowpage.InnerHtml = "";
            }

            // Statistics use the same filters without paging, so they cover the whole result. The
            // tongji table is read as one row whose column names are levels and whose cells are
            // counts.
            dsinfo = evaluationBLL.SelectEvaluationTongji(strStaff, strDepartment, nEvaluationdate1,nEvaluationdate2,RadioButtonList1.SelectedItem.Value);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables["tongji"].Columns.Count > 0)
            {
                string[] nameStr = new string[dsinfo.Ds.Tables["tongji"].Columns.Count];
                for (int i = 0; i < dsinfo.Ds.Tables["tongji"].Columns.Count; i++)
                {
                    nameStr[i] = dsinfo.Ds.Tables["tongji"].Columns[i].ColumnName;
                       
                }
                int[] cnt = new int[dsinfo.Ds.Tables["tongji"].Columns.Count];
           
                 
                for (int i = 0; i < dsinfo.Ds.Tables["tongji"].Columns.Count; i++)
                {
                    // Only Rows[0] is read, and each cell must hold integer text for the
                    // conversion to succeed.
                    cnt[i] = Convert.ToInt32(dsinfo.Ds.Tables["tongji"].Rows[0][i].ToString(),mg.Cu());
                }
                // Column names become X values and counts become Y; for example, columns A and B
                // with 3 and 5 give two points.
                Chart1.Series["Series1"].Points.DataBindXY(nameStr, cnt);
                // #AXISLABEL and #PERCENT are chart keywords for a point's label and its share of
                // the series total, so B with 5 of 8 shows about 62.5%.
                Chart1.Series[0].Label = "#AXISLABEL：#PERCENT "; 
                Chart1.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = true;

                StringBuilder sb = new StringBuilder();

                for (int i = 0; i < dsinfo.Ds.Tables["tongji"].Columns.Count; i++)
                {
                    // Writes one line of text per level with its count, in column order.
                    sb.Append("等第" + dsinfo.Ds.Tables["tongji"].Columns[i].ColumnName + "共有" + dsinfo.Ds.Tables["tongji"].Rows[0][i].ToString() + "人次。</br>");
                }
                rank.InnerHtml = sb.ToString();
            }
            else
            {
                // With no statistic columns, only the text is cleared; the chart keeps its earlier
                // state.
                rank.InnerHtml ="";
            }
        }

        //打印考核明细表
        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            // The date values come from stryear1 and stryear2, which Page_Load's postback branch
            // set from the year lists; staff and department are reread from the controls.
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text.Trim();
            string URI = "staff=" + Server.UrlEncode(strStaff) + "&dep=" + Server.UrlEncode(strDepartment) + "&Leveler=" + Server.UrlEncode(RadioButtonList1.SelectedItem.Value) + "&";
            // Server.Transfer runs LKhPrint.aspx within this request, and that page reads staff,
            // dep, Leveler, Y1 and Y2 from this query string.
            Server.Transfer("LKhPrint.aspx?" + URI + "Y1=" + stryear1 + "&Y2=" + stryear2);
        }

        //明细一览表导出EXCEL
        protected void BtToEXCELClick(object sender, EventArgs e)
        {
            // Uses the same filters as ViewList but the overload without page arguments, so the
            // export holds the full result.
            try
            {
                nEvaluationdate1 = Convert.ToInt32(ddlYear1.Text.Trim(),mg.Cu());
                nEvaluationdate2 = Convert.ToInt32(ddlYear2.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('考核周期数据格式不正确。')</script>");
                return;
            }

            strDepartment = ddlDepartment.Text.Trim();
            strStaff = tbStaff.Text.Trim();
            dsinfo = evaluationBLL.SelectEvaluation(strStaff, strDepartment, nEvaluationdate1, nEvaluationdate2,RadioButtonList1.SelectedItem.Value);

            
            // On a BLL error, nothing is exported and no alert is registered.
            if (dsinfo.StrException == null)
            {
                LsC.DtToExcel(dsinfo.Ds.Tables[0], this.Page);
            }
        }
      
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // RowCreated fires for every row type, so column 1 is hidden in the header as well as
            // in data rows.
            e.Row.Cells[1].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division: 7 cells give 14% each, leaving 2% unassigned, and the hidden cell
            // still counts toward the divisor.
            int w = 100 / e.Row.Cells.Count;

            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + w.ToString(mg.Cu()) + "%");
            }
        }
    }
}
