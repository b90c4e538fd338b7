/*
 * Lists quota-use records for the filters chosen in a set of drop-down lists, one page at a time,
 * and lets the user narrow, export or open a row. Page_Load checks the session user and
 * permission, fills every list, restores filters from the query string and calls ShowA. ShowA
 * queries the current page and a separate total count, then builds pager links that carry the same
 * filters. The fetched page is kept in Session["dt1"], which BtSearchClick filters in place, while
 * the Excel button runs the query again. The filter change handlers rebuild dependent lists and
 * restart at page 1.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using ZB.BLL;
using System.Web.UI.WebControls;
using System.Data.SqlClient;


namespace Web.zb.show.search
{
    public class SearchB : Page
    {
        private readonly ZbClass ZbC = new ZbClass();
        private readonly LSPublic LsPublicBLL = new LSPublic();
        
        private readonly ZBAgency ZBAgencyBLL = new ZBAgency();
        private readonly ZBQuota ZBQuotaBLL = new ZBQuota();
        private readonly LsClass LsC = new LsClass();

        

        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Replaced from Session["mg"] before use; its Cu() supplies the format provider for the
        /// date, number and integer conversions on this page.
        /// </summary>
        private Mg mg = new Mg();
        private readonly LSPermission LSPermissionBLL = new LSPermission();
        /// <summary>
        /// Running total of the amount column for the rows bound in this request; a new page
        /// instance serves each request, so it starts at zero every time.
        /// </summary>
        private decimal DSum;

        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected Label LbRowSum;
        protected DropDownList DdlNum;
        protected DropDownList DdlYears;
        protected DropDownList DdlAgency;
        protected DropDownList DdlState;
        protected DropDownList DdlChecker;
        protected TextBox date1;
        protected TextBox date2;
        protected TextBox TbMoney;
        protected DropDownList DdlOrder;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected RegularExpressionValidator RegularExpressionValidator2;
        protected RegularExpressionValidator RegularExpressionValidator5;
        protected DropDownList DdlDisburseType;
        protected DropDownList DdlEconomicCategory;
        protected DropDownList DdlFunctionalCategory;
        protected DropDownList DdlFundCategory;
        protected DropDownList DdlQuotaTitle;
        protected Button btQuery2;
        protected HtmlGenericControl allowpage;
        protected HtmlGenericControl divSearch;
        protected TextBox tbSearch;
        protected Button btSearch;
        protected GridView GridView1;
        protected HtmlGenericControl allowpage1;
        protected Button BtExcel;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Lists and grid are built only on the first request; postbacks keep control state and
            // are handled by the event methods below.
            if (Page.IsPostBack) return;
            // Response.Redirect with one argument ends the response, so the cast below runs only
            // when a session user exists.
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (Mg)Session["mg"];
            // Either of two permission checks is enough; if both fail, a startup script alerts and
            // sends the browser to the desk page, and no list is filled.
            if (!LSPermissionBLL.ExistStaff(mg.MgId, "资金指标") && !ZBAgencyBLL.ExistStaff(mg.MgId, "查询"))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script language=javascript>alert('您没有查询权限。');window.location.href='/zb/show/desk.aspx'</script>");
                return;
            }

            //清除缓存
            Session.Remove("dt1");

            // Order matters: ShowDate reads the selected year, and ShowQuotaTitle reads the year,
            // agency and category lists, so those must be filled before them.
            ZbC.ShowYears(DdlYears);
            ShowDate();
            ShowAgency();
            ZbC.ShowDisbursetype(DdlDisburseType);
            ZbC.ShowEconomicCategory(DdlEconomicCategory);
            ZbC.ShowFunctionalCategory(DdlFunctionalCategory);
            ZbC.ShowFundCategory(DdlFundCategory);
            ZbC.ShowChecker(DdlChecker, "审核");
            ShowQuotaTitle();

            // The query-string keys read below are the ones ShowA writes into its pager URL, so
            // following a pager link rebuilds the same filters; each list value is applied only if
            // the list has a matching item.
            int Page1 = 1; //把页数默认为1
            //返回列表地址
            if (!string.IsNullOrWhiteSpace(Request.QueryString["Page"]))
            {
                // A Page value that is not a whole number makes Convert.ToInt32 throw here.
                Page1 = Convert.ToInt32(Request.QueryString["Page"], mg.Cu());
                ListItem li = DdlYears.Items.FindByValue(Request.QueryString["Y"]);
                if (li != null)
                    DdlYears.SelectedIndex = DdlYears.Items.IndexOf(li);
                //预算单位
                ListItem liAgency = DdlAgency.Items.FindByValue(Request.QueryString["A"]);
                if (liAgency != null)
                    DdlAgency.SelectedIndex = DdlAgency.Items.IndexOf(liAgency);
                //支出类型
                ListItem liDisbursetype = DdlDisburseType.Items.FindByValue(Request.QueryString["D"]);
                if (liDisbursetype != null)
                    DdlDisburseType.SelectedIndex = DdlDisburseType.Items.IndexOf(liDisbursetype);
                //经济类型
                ListItem liEconomicCategory = DdlEconomicCategory.Items.FindByValue(Request.QueryString["E"]);
                if (liEconomicCategory != null)
                    DdlEconomicCategory.SelectedIndex = DdlEconomicCategory.Items.IndexOf(liEconomicCategory);
                //功能类型
                ListItem liFunctionalCategory = DdlFunctionalCategory.Items.FindByValue(Request.QueryString["Fc"]);
                if (liFunctionalCategory != null)
                    DdlFunctionalCategory.SelectedIndex = DdlFunctionalCategory.Items.IndexOf(liFunctionalCategory);
                //基金类型
                ListItem liFundCategory = DdlFundCategory.Items.FindByValue(Request.QueryString["F"]);
                if (liFundCategory != null)
                    DdlFundCategory.SelectedIndex = DdlFundCategory.Items.IndexOf(liFundCategory);

                //起始日期
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Dt1"]))
                    date1.Text = Request.QueryString["Dt1"];
                //截至日期
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Dt2"]))
                    date2.Text = Request.QueryString["Dt2"];

                //状态
                ListItem liState = DdlState.Items.FindByValue(Request.QueryString["S"]);
                if (liState != null)
                    DdlState.SelectedIndex = DdlState.Items.IndexOf(liState);

                //项目
                ListItem liQuotaTitle = DdlQuotaTitle.Items.FindByValue(Request.QueryString["Q"]);
                // DdlQuotaTitle was filled from the default year and agency before these filters
                // were restored, so Q is matched against those items only.
                if (liQuotaTitle != null)
                    DdlQuotaTitle.SelectedIndex = DdlQuotaTitle.Items.IndexOf(liQuotaTitle);

                //指标金额
                if (!string.IsNullOrWhiteSpace(Request.QueryString["M"]))
                    TbMoney.Text = Request.QueryString["M"];

                //审核状态
                ListItem liChecker = DdlChecker.Items.FindByValue(Request.QueryString["C"]);
                DdlChecker.SelectedIndex = DdlChecker.Items.IndexOf(liChecker);

                //排序
                ListItem liOrder = DdlOrder.Items.FindByValue(Request.QueryString["O"]);
                if (liOrder != null)
                    DdlOrder.SelectedIndex = DdlOrder.Items.IndexOf(liOrder);
            }
            // Page size is read outside the Page block, so it applies even without a Page value;
            // an unmatched value keeps the list's default selection.
            if (!string.IsNullOrWhiteSpace(Request.QueryString["Record_Per_Page"]))
            {
                ListItem li = DdlNum.Items.FindByValue(Request.QueryString["Record_Per_Page"]);
                if (li != null)
                    DdlNum.SelectedIndex = DdlNum.Items.IndexOf(li);
            }
            // The page-size values must be whole numbers within the Int16 range, or this
            // conversion throws.
            int PageRows = Convert.ToInt16(DdlNum.SelectedItem.Value);

            ShowA(Page1, PageRows);
        }

        /// <summary>
        /// 显示默认搜索日期
        /// </summary>
        private void ShowDate()
        {
            // Range runs from January 1 of the selected year; e.g. selecting 2019 in a later year
            // gives 2019-01-01 to 2019-12-31, while the current year ends at today's date.
            date1.Text = DdlYears.SelectedItem.Value + "-01-01";
            date2.Text = DdlYears.SelectedItem.Value == DateTime.Now.Year.ToString() ? DateTime.Now.ToString("yyyy-MM-dd") : DdlYears.SelectedItem.Value + "-12-31";
        }

        /// <summary>
        /// 显示预算单位
        /// </summary>
        private void ShowAgency()
        {
            //读出预算单位，绑定到dropdownlist中
            dsinfo = ZBAgencyBLL.SelectAgency();
            if (dsinfo.StrException != null)
            {
                // On a data error the alert is shown and the agency list is left as it was,
                // without the inserted "all" item.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            DdlAgency.Items.Clear();
            // Each item's value is the agency code, and its text is the code and name joined by a
            // space.
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                ListItem li = new ListItem
                {
                    Value = dsinfo.Ds.Tables[0].Rows[i]["code"].ToString(),
                    Text = dsinfo.Ds.Tables[0].Rows[i]["code"] + " " + dsinfo.Ds.Tables[0].Rows[i]["name"]
                };
                DdlAgency.Items.Add(li);
            }
            // Inserted after the loop so it is always first; it has no separate value, so its
            // Value equals its text, and that text is what the queries receive when it is
            // selected.
            DdlAgency.Items.Insert(0, "所有预算单位");
        }


        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //鼠标停留时改变颜色
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");


                // Cell 10 holds the amount; e.g. rows showing 12.5 and 7.5 give a footer of 20.
                // Only rows bound in this request count, so the footer totals the current page or
                // the current search result.
                DSum += Convert.ToDecimal(e.Row.Cells[10].Text);
            }

            // The footer is bound after the data rows, so DSum already holds their total here.
            if (e.Row.RowType == DataControlRowType.Footer)
            {
                e.Row.Cells[2].Text = "小计";
                e.Row.Cells[10].Text = DSum.ToString();
            }

        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for header, data and footer rows alike, so hiding cell 0 keeps the columns
            // aligned.
            e.Row.Style.Add("word-break", "overflow-wrap");
            e.Row.Cells[0].Visible = false;
            // Integer division that counts the hidden cell too; e.g. 12 cells give 8% each.
            int width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");

        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (Mg)Session["mg"];

            // Runs the query again with the current filters instead of using Session["dt1"],
            // passing 0 for page number and page size where ShowA passes its paging values.
            DataTable dt = ZBQuotaBLL.SelectUse(DdlYears.SelectedItem.Value, DdlAgency.SelectedItem.Value, DdlDisburseType.SelectedItem.Value,
                DdlEconomicCategory.SelectedItem.Value, DdlFunctionalCategory.SelectedItem.Value, DdlFundCategory.SelectedItem.Value,
                Convert.ToDateTime(date1.Text.Trim(), mg.Cu()), Convert.ToDateTime(date2.Text.Trim(), mg.Cu()), DdlState.SelectedItem.Value,
                DdlQuotaTitle.SelectedItem.Value, 0, 0, TbMoney.Text.Trim(), DdlChecker.SelectedItem.Value, DdlOrder.SelectedItem.Value);
            LsC.DtToExcel(dt, Page);

        }
        

        protected void BtSearchClick(object sender, EventArgs e)
        {
            // Filters the table kept in Session and stores the result back, so each further search
            // narrows the previous result rather than the full page.
            DataTable dt = LsPublicBLL.DtSearch((DataTable)Session["dt1"], tbSearch.Text.Trim());
            Session["dt1"] = dt;
            GridView1.DataSource = dt;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                BtExcel.Visible = true;
                divSearch.Visible = true;
            }
            else
            {
                BtExcel.Visible = false;
                divSearch.Visible = false;
            }
        }
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cell 0 is hidden by GridView1RowCreated but still holds the bound value, which is
            // passed on as the QuotaId.
            Response.Redirect("SearchQuotaUsed.aspx?QuotaId=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
        }
        protected void DdlAgencySelectedIndexChanged(object sender, EventArgs e)
        {
            // The project list depends on the agency, so it is rebuilt first; this resets the
            // project selection to the "all" item before the query runs.
            ShowQuotaTitle();
            ShowA(1, Convert.ToInt16(DdlNum.SelectedItem.Value));
        }
        
        /// <summary>
        /// 根据预算单位显示项目
        /// </summary>
        private void ShowQuotaTitle()
        {
            // Project items are narrowed by the year, agency and category selections, but not by
            // dates, state, amount or checker.
            DataTable dt = ZBQuotaBLL.Select(DdlYears.SelectedItem.Value, DdlAgency.SelectedItem.Value, DdlDisburseType.SelectedItem.Value,
                DdlEconomicCategory.SelectedItem.Value, DdlFunctionalCategory.SelectedItem.Value, DdlFundCategory.SelectedItem.Value);
            DdlQuotaTitle.Items.Clear();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                ListItem li = new ListItem
                {
                    Value = dt.Rows[i]["iouid"].ToString(),
                    Text = dt.Rows[i]["iouid"] + " " + dt.Rows[i]["title"]
                };
                DdlQuotaTitle.Items.Add(li);
            }
            // Visibility is decided before the "all" item is added, so when no project matches,
            // the list is hidden and holds only that item.
            if (DdlQuotaTitle.Items.Count > 0)
                DdlQuotaTitle.Visible = true;
            else
                DdlQuotaTitle.Visible = false;
            DdlQuotaTitle.Items.Insert(0, "所有项目");

        }

        #region 显示列表
        /// <summary>
        /// 显示指标使用的查询
        /// </summary>
        /// <param name="PageNum">第几页</param>
        /// <param name="PageRows">每页多少行</param>
        private void ShowA(int PageNum, int PageRows)
        {
            // Called from Page_Load and from the change handlers on postback, where Page_Load does
            // not reload mg, so it reads the session user again here.
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (Mg)Session["mg"];

            // Fetches only the rows for page PageNum of size PageRows; the total for the pager
            // comes from the separate UseRows call below, which takes the same filters without
            // paging or ordering.
            DataTable dt = ZBQuotaBLL.SelectUse(DdlYears.SelectedItem.Value, DdlAgency.SelectedItem.Value, DdlDisburseType.SelectedItem.Value,
                 DdlEconomicCategory.SelectedItem.Value, DdlFunctionalCategory.SelectedItem.Value, DdlFundCategory.SelectedItem.Value,
                 Convert.ToDateTime(date1.Text.Trim(), mg.Cu()), Convert.ToDateTime(date2.Text.Trim(), mg.Cu()), DdlState.SelectedItem.Value,
                 DdlQuotaTitle.SelectedItem.Value, PageNum, PageRows, TbMoney.Text.Trim(), DdlChecker.SelectedItem.Value, DdlOrder.SelectedItem.Value);
            if (dt.Rows.Count > 0)
            {
                BtExcel.Visible = true;
                // The in-page search box is shown only when there is more than one row to filter.
                if (dt.Rows.Count > 1)
                    divSearch.Visible = true;
                else
                    divSearch.Visible = false;
            }
            else
            {
                BtExcel.Visible = false;
                divSearch.Visible = false;
            }
            // The page just fetched becomes the starting table for BtSearchClick.
            Session["dt1"] = dt;
            GridView1.DataSource = dt;
            GridView1.DataBind();

            // rowsum is the total across all pages and drives both the label and whether a pager
            // is needed.
            int rowsum = ZBQuotaBLL.UseRows(DdlYears.SelectedItem.Value, DdlAgency.SelectedItem.Value, DdlDisburseType.SelectedItem.Value,
                 DdlEconomicCategory.SelectedItem.Value, DdlFunctionalCategory.SelectedItem.Value, DdlFundCategory.SelectedItem.Value,
                 Convert.ToDateTime(date1.Text.Trim(), mg.Cu()), Convert.ToDateTime(date2.Text.Trim(), mg.Cu()), DdlState.SelectedItem.Value,
                 DdlQuotaTitle.SelectedItem.Value, TbMoney.Text.Trim(), DdlChecker.SelectedItem.Value);
            LbRowSum.Text = "共查到" + rowsum + "行数据";


            //每页行数少则不要分页
            if (rowsum > PageRows)
            {
                // Every filter is URL-encoded under the keys that Page_Load reads back when a
                // pager link is followed, so the next page repeats the same query.
                string Urlstr = "Y=" + Server.UrlEncode(DdlYears.SelectedItem.Value) + "&A=" + Server.UrlEncode(DdlAgency.SelectedItem.Value)
                    + "&D=" + Server.UrlEncode(DdlDisburseType.SelectedItem.Value)
                    + "&E=" + Server.UrlEncode(DdlEconomicCategory.SelectedItem.Value) + "&Fc=" + Server.UrlEncode(DdlFunctionalCategory.SelectedItem.Value)
                    + "&F=" + Server.UrlEncode(DdlFundCategory.SelectedItem.Value) + "&Dt1=" + Server.UrlEncode(date1.Text.Trim()) + "&Dt2=" + Server.UrlEncode(date2.Text.Trim())
                    + "&S=" + Server.UrlEncode(DdlState.SelectedItem.Value) + "&Q=" + Server.UrlEncode(DdlQuotaTitle.SelectedItem.Value)
                    + "&M=" + Server.UrlEncode(TbMoney.Text.Trim())+ "&C=" + Server.UrlEncode(DdlChecker.SelectedItem.Value) + "&O=" + Server.UrlEncode(DdlOrder.SelectedItem.Value) + "&";
                // Links point back to this page by file name; e.g. 45 rows at 20 per page need a
                // pager, while exactly 20 rows do not.
                allowpage.InnerHtml = LsPublicBLL.Allowpage(rowsum, PageRows, PageNum, System.IO.Path.GetFileName(Request.Path), Urlstr);
            }
            else
                allowpage.InnerHtml = "";
            // The second pager element always shows the same markup as the first, including the
            // empty case.
            allowpage1.InnerHtml = allowpage.InnerHtml;
        }
        #endregion

        protected void DdlYearsSelectedIndexChanged(object sender, EventArgs e)
        {
            // A new year changes the default date range and the project list, so both are rebuilt
            // before the query restarts at page 1.
            ShowDate();
            ShowQuotaTitle();
            ShowA(1, Convert.ToInt16(DdlNum.SelectedItem.Value));
        }

        protected void DdlQuotaTitleSelectedIndexChanged(object sender, EventArgs e)
        {
            // A changed project only alters the query, so no list is rebuilt before returning to
            // page 1.
            ShowA(1, Convert.ToInt16(DdlNum.SelectedItem.Value));
        }
    }
}
