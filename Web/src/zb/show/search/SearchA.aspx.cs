/*
 * Pages through quota rows filtered by year, agency, disbursement type, economic, functional and
 * fund category, date range and quota title, with page totals, text search, printing and Excel
 * export. Page_Load fills the filter lists, restores filters from the query string that ShowA's
 * pager links carry, and calls ShowA. The dropdown handlers rebuild dependent lists and call ShowA
 * for page 1. ShowA picks one of two queries by CheckBox3, binds GridView1, stores the bound table
 * in Session["dt1"] for BtSearchClick, and builds the pager. Row events add footer totals, and the
 * print, select and export handlers read hidden column 1 or rerun the query.
 */
using System;
using System.Data;
using GARTATRO.Model;
using System.Text;
using ZB.BLL;

namespace Web.zb.show.search
{
    public partial class SearchA : System.Web.UI.Page
    {
        private readonly ZBAgency ZBAgencyBLL = new ZBAgency();
        private readonly ZBQuota ZBQuotaBLL=new ZBQuota();
        private readonly GARTATRO.BLL.LSPublic LsPublicBLL = new GARTATRO.BLL.LSPublic();
        private readonly LsClass LsC=new LsClass();
        /// <summary>
        /// Running totals of columns 8, 13 and 14. GridView1RowDataBound adds to them for the rows
        /// bound in this request and writes them into the footer. They start at zero on every
        /// request because the page object is new each time.
        /// </summary>
        private decimal DSum;
        private decimal DUsed;
        private decimal DRemain;
        /// <summary>
        /// Holds the last DataSetInfo result; ShowAgency and the CheckBox3 branch of ShowA both
        /// overwrite it.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Replaced from Session["mg"] in Page_Load and ShowA. On a postback that calls neither, it
        /// stays this fresh instance, and its Cu() is then the culture used to parse dates.
        /// </summary>
        private Mg mg=new Mg();
        private readonly GARTATRO.BLL.LSPermission LSPermissionBLL=new GARTATRO.BLL.LSPermission();
        private readonly ZbClass ZbC=new ZbClass();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Filters and the grid are built only on the first request; postbacks are handled by
            // the event methods below, which read the controls' posted values.
            if (Page.IsPostBack) return;
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Access is refused only when the user fails both checks; either one is enough to go
            // on.
            if ((!LSPermissionBLL.ExistStaff(mg.MgId, "资金指标")) && (!ZBAgencyBLL.ExistStaff(mg.MgId, "查询")))
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有查询权限。');window.location.href='/zb/show/desk.aspx'</script>");
                return;
                
            }
            
            // Drops any table from an earlier visit so the text search starts from the table ShowA
            // stores below.
            Session.Remove("dt1");
            // Order matters: ShowDate reads the year chosen here, and ShowQuotaTitle reads the
            // selected year, agency and four category values, so all of these lists must be filled
            // first.
            ZbC.ShowYears(DdlYears);
            ShowDate();
            ShowAgency();
            ZbC.ShowDisbursetype(DdlDisburseType);
            ZbC.ShowEconomicCategory(DdlEconomicCategory);
            ZbC.ShowFunctionalCategory(DdlFunctionalCategory);
            ZbC.ShowFundCategory(DdlFundCategory);
            ShowQuotaTitle();
            // Without a Page parameter the first page is shown with default filters; the pager
            // links built in ShowA carry the Y, A, D, E, Fc, F, Dt1, Dt2, Q and Cb3 values
            // restored below.
            var nowPage = 1;
            if (!string.IsNullOrWhiteSpace(Request.QueryString["Page"]))
            {
                nowPage=Convert.ToInt32(Request.QueryString["Page"],mg.Cu());
                // Each restore changes a list only when the passed value exists in it; an unknown
                // or missing value keeps the default selection.
                var dyItem = DdlYears.Items.FindByValue(Request.QueryString["Y"]);
                if (dyItem != null)
                {
                    DdlYears.SelectedIndex = DdlYears.Items.IndexOf(dyItem);
                }
                var daItem = DdlAgency.Items.FindByValue(Request.QueryString["A"]);
                if (daItem != null)
                {
                    DdlAgency.SelectedIndex = DdlAgency.Items.IndexOf(daItem);
                }
                var ddItem = DdlDisburseType.Items.FindByValue(Request.QueryString["D"]);
                if (ddItem != null)
                {
                    DdlDisburseType.SelectedIndex = DdlDisburseType.Items.IndexOf(ddItem);
                }
                var deItem = DdlEconomicCategory.Items.FindByValue(Request.QueryString["E"]);
                if (deItem != null)
                {
                    DdlEconomicCategory.SelectedIndex = DdlEconomicCategory.Items.IndexOf(deItem);
                }
                var dfcItem = DdlFunctionalCategory.Items.FindByValue(Request.QueryString["Fc"]);
                if (dfcItem != null)
                {
                    DdlFunctionalCategory.SelectedIndex = DdlFunctionalCategory.Items.IndexOf(dfcItem);
                }
                var dffItem = DdlFundCategory.Items.FindByValue(Request.QueryString["F"]);
                if (dffItem != null)
                {
                    DdlFundCategory.SelectedIndex = DdlFundCategory.Items.IndexOf(dffItem);
                }
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Dt1"]))
                {
                    date1.Text = Request.QueryString["Dt1"];
                }

                if (!string.IsNullOrWhiteSpace(Request.QueryString["Dt2"]))
                {
                    date2.Text = Request.QueryString["Dt2"];
                }

                // The quota list was built above from the default filter selections, so Q is
                // looked up among those items, not among quotas for the restored filters.
                var dqItem = DdlQuotaTitle.Items.FindByValue(Request.QueryString["Q"]);
                if (dqItem != null)
                {
                    DdlQuotaTitle.SelectedIndex = DdlQuotaTitle.Items.IndexOf(dqItem);
                }

                // Only the exact value T ticks the box; ShowA writes T or F depending on which
                // query produced the pager link.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Cb3"])&&Request.QueryString["Cb3"]=="T")
                {
                    CheckBox3.Checked = true;
                }
            }

            // The page size is restored even without a Page parameter, and only to a value the
            // list already offers.
            if (!string.IsNullOrWhiteSpace(Request.QueryString["Record_Per_Page"]))
            {
                var recordPerPageItem = DdlNum.Items.FindByValue(Request.QueryString["Record_Per_Page"]);
                if (recordPerPageItem != null)
                {
                    DdlNum.SelectedIndex = DdlNum.Items.IndexOf(recordPerPageItem);
                }
            }

            // Page size is DdlNum's value converted to Int16.
            var pageRow = Convert.ToInt16(DdlNum.SelectedItem.Value);
            ShowA(nowPage, pageRow);
        }

        /// <summary>
        /// Rebuilds DdlQuotaTitle from the quotas matching the year, agency and four category
        /// selections, each item valued by iouid and labelled iouid plus title. Visibility is
        /// decided before the leading item is inserted, so with no matching rows the list is
        /// hidden; two rows give a visible list of three items. The leading item goes in last at
        /// index 0, becomes the selection, and serves as both text and value in the filter ShowA
        /// passes on.
        /// </summary>
        private void ShowQuotaTitle()
        {
            var dt = ZBQuotaBLL.Select(DdlYears.SelectedItem.Value, DdlAgency.SelectedItem.Value, DdlDisburseType.SelectedItem.Value, DdlEconomicCategory.SelectedItem.Value, DdlFunctionalCategory.SelectedItem.Value, DdlFundCategory.SelectedItem.Value);
            DdlQuotaTitle.Items.Clear();
            
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                var li = new System.Web.UI.WebControls.ListItem {Value = dt.Rows[i]["iouid"].ToString(), Text = dt.Rows[i]["iouid"].ToString()+" "+dt.Rows[i]["title"]};
                DdlQuotaTitle.Items.Add(li);
            }

            if (DdlQuotaTitle.Items.Count > 0)
            {
                DdlQuotaTitle.Visible = true;
            }
            else
            {
                DdlQuotaTitle.Visible = false;
            }

            DdlQuotaTitle.Items.Insert(0, "所有项目");
        }

        /// <summary>
        /// Sets the range to the whole selected year, Y-01-01 to Y-12-31. For the current year the
        /// end is today in yyyy-MM-dd form instead; that test is a string match against
        /// DateTime.Now.Year.
        /// </summary>
        private void ShowDate()
        {
            date1.Text = DdlYears.SelectedItem.Value + "-01-01";
            if (DdlYears.SelectedItem.Value == DateTime.Now.Year.ToString())
            {
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd");
            }
            else
            {
                date2.Text = DdlYears.SelectedItem.Value + "-12-31";
            }
        }


        /// <summary>
        /// Fills DdlAgency with one item per agency row, valued by code and labelled code plus
        /// name. On an error from SelectAgency it shows the message in an alert and returns before
        /// clearing, so the list stays as it was. The item inserted at index 0 is selected by
        /// default, and because Insert with a string uses it as both text and value, that text
        /// becomes the agency filter.
        /// </summary>
        private void ShowAgency()
        {

            dsinfo = ZBAgencyBLL.SelectAgency();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
           DdlAgency.Items.Clear();
           for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
           {
               var li = new System.Web.UI.WebControls.ListItem { Value = dsinfo.Ds.Tables[0].Rows[i]["code"].ToString(), Text = dsinfo.Ds.Tables[0].Rows[i]["code"].ToString() + " " + dsinfo.Ds.Tables[0].Rows[i]["name"] };
               DdlAgency.Items.Add(li);
           }

           DdlAgency.Items.Insert(0, "所有预算单位");
        }


        /// <summary>
        /// For data rows, adds hover colouring and adds columns 8, 13 and 14 into the totals; their
        /// cell text must parse as decimal. The footer is bound after the data rows, so it shows
        /// the totals of this grid page only. Footer column 15 is the remaining share in percent:
        /// DSum 200 and DRemain 50 give 50*100/200 = 25. A zero DSum leaves it blank and avoids a
        /// division by zero.
        /// </summary>
        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                DSum = DSum + Convert.ToDecimal(e.Row.Cells[8].Text);
                DUsed = DUsed + Convert.ToDecimal(e.Row.Cells[13].Text);
                DRemain = DRemain + Convert.ToDecimal(e.Row.Cells[14].Text);
            }
            
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.Footer)
            {
                e.Row.Cells[3].Text = "小计";
                e.Row.Cells[8].Text = DSum.ToString();
                e.Row.Cells[13].Text = DUsed.ToString();
                e.Row.Cells[14].Text = DRemain.ToString();
                e.Row.Cells[15].Text = DSum == 0 ? "" : Math.Round((DRemain * 100) / DSum, 2).ToString();
            }
            
        }
        /// <summary>
        /// Runs for every row type, header and footer included. Column 1 holds the quota id that
        /// the select, print and print-list handlers read through Cells[1].Text; it is hidden from
        /// view but stays in the Cells collection. The remaining lines give each column a fixed
        /// percentage width.
        /// </summary>
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            e.Row.Cells[1].Visible = false;
            e.Row.Cells[1].Visible = false;

            e.Row.Cells[0].Attributes.Add("style", "width:3%");
            e.Row.Cells[1].Attributes.Add("style", "width:1%");
            e.Row.Cells[5].Attributes.Add("style", "width:7%");
            e.Row.Cells[6].Attributes.Add("style", "width:8%");
            e.Row.Cells[2].Attributes.Add("style", "width:6%");
            e.Row.Cells[3].Attributes.Add("style", "width:7%");
            e.Row.Cells[4].Attributes.Add("style", "width:7%");
            e.Row.Cells[7].Attributes.Add("style", "width:6%");
            e.Row.Cells[8].Attributes.Add("style", "width:6%");
            e.Row.Cells[9].Attributes.Add("style", "width:6%");
            e.Row.Cells[10].Attributes.Add("style", "width:6%");
            e.Row.Cells[11].Attributes.Add("style", "width:6%");
            e.Row.Cells[12].Attributes.Add("style", "width:6%");
            e.Row.Cells[13].Attributes.Add("style", "width:6%");
            e.Row.Cells[14].Attributes.Add("style", "width:6%");
            e.Row.Cells[15].Attributes.Add("style", "width:5%");
            e.Row.Cells[16].Attributes.Add("style", "width:6%");

        }
        
        /// <summary>
        /// Exports through LsC.DtToExcel and chooses the query by CheckBox3, as ShowA does. The
        /// remain-only call takes no paging arguments, while the other passes 0 for page number and
        /// page size. Nothing in this postback reads Session["mg"], so the dates are parsed with
        /// the field's own Mg culture.
        /// </summary>
        protected void BtExcelClick(object sender, EventArgs e)
        {
            if (CheckBox3.Checked)
            {
                var dt = ZBQuotaBLL.SelectRemainOnlyNot0All(DdlYears.SelectedItem.Value, DdlAgency.SelectedItem.Value, DdlDisburseType.SelectedItem.Value, DdlEconomicCategory.SelectedItem.Value, DdlFunctionalCategory.SelectedItem.Value, DdlFundCategory.SelectedItem.Value,Convert.ToDateTime(date1.Text.Trim(),mg.Cu()),Convert.ToDateTime(date2.Text.Trim(),mg.Cu()), DdlQuotaTitle.SelectedItem.Value);
               LsC.DtToExcel(dt, Page);
            }
            else
            {
                var dt = ZBQuotaBLL.Select(DdlYears.SelectedItem.Value, DdlAgency.SelectedItem.Value, DdlDisburseType.SelectedItem.Value, DdlEconomicCategory.SelectedItem.Value, DdlFunctionalCategory.SelectedItem.Value, DdlFundCategory.SelectedItem.Value, Convert.ToDateTime(date1.Text.Trim(), mg.Cu()), Convert.ToDateTime(date2.Text.Trim(), mg.Cu()), DdlQuotaTitle.SelectedItem.Value, 0, 0);
                LsC.DtToExcel(dt, Page);
            }
          

        }

        /// <summary>
        /// Filters the table saved by the last ShowA or search against the search box text and
        /// saves the result back. Repeated searches therefore narrow further until ShowA runs again
        /// and replaces the table. The pager is not rebuilt here.
        /// </summary>
        protected void BtSearchClick(object sender, EventArgs e)
        {
            var dt =LsPublicBLL.DtSearch((DataTable) Session["dt1"],tbSearch.Text.Trim());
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

        /// <summary>
        /// Opens the usage page for the chosen row, passing the id from hidden column 1.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {
            Response.Redirect("SearchQuotaUsed.aspx?QuotaId=" + GridView1.Rows[e.NewSelectedIndex].Cells[1].Text);
        }
        /// <summary>
        /// The quota list depends on the agency, so it is rebuilt before the grid reloads from page
        /// 1.
        /// </summary>
        protected void DdlAgencySelectedIndexChanged(object sender, EventArgs e)
        {
            ShowQuotaTitle();
            ShowA(1, Convert.ToInt16(DdlNum.SelectedItem.Value));
        }

        /// <summary>
        /// Binds page PageNum of PageRows rows for the current filters. CheckBox3 picks the query:
        /// the remain-only call returns the page and its total count together in DataSetInfo, while
        /// the other returns only the page and needs a second Rows call for the total. Both
        /// branches store the bound table in Session["dt1"], show the total in LbRowSum, and build
        /// pager links only when the total exceeds the page size.
        /// </summary>
        private void ShowA(int PageNum,int PageRows)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            if (CheckBox3.Checked)
            {
                dsinfo = ZBQuotaBLL.SelectRemainOnlyNot0(DdlYears.SelectedItem.Value, DdlAgency.SelectedItem.Value, DdlDisburseType.SelectedItem.Value, DdlEconomicCategory.SelectedItem.Value, DdlFunctionalCategory.SelectedItem.Value, DdlFundCategory.SelectedItem.Value,Convert.ToDateTime(date1.Text.Trim(),mg.Cu()),Convert.ToDateTime(date2.Text.Trim(),mg.Cu()), DdlQuotaTitle.SelectedItem.Value,PageNum,PageRows);
                // On a query error the alert is shown and the grid, labels and pager keep their
                // previous state.
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                // The search box appears only when the page holds more than one row; the export
                // button is set again after binding, from the grid's own row count.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    BtExcel.Visible = true;
                    if (dsinfo.Ds.Tables[0].Rows.Count > 1)
                    {
                        divSearch.Visible = true;
                    }
                    else
                    {
                        divSearch.Visible = false;
                    }
                }
                else
                {
                    BtExcel.Visible = false;
                    divSearch.Visible = false;
                }
                Session["dt1"] = dsinfo.Ds.Tables[0];
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();

                if (GridView1.Rows.Count > 0)
                {
                    BtPrint.Visible = true;
                    BtExcel.Visible = true;
                    SpHeight.Visible = true;
                }
                else
                {
                    BtPrint.Visible = false;
                    BtExcel.Visible = false;
                    SpHeight.Visible = false;
                }
                // DsRowsCount is the total over all pages, not the number of rows bound here.
                LbRowSum.Text = @"共查到" + dsinfo.DsRowsCount + @"行数据";
                // With 45 matching rows and 20 per page a pager is built; with 15 rows it is
                // cleared. The query string records every filter plus Cb3=T, so Page_Load can
                // rebuild the same query when a link is followed.
                if (dsinfo.DsRowsCount > PageRows)
                {
                    var strWhere = "Y=" + Server.UrlEncode(DdlYears.SelectedItem.Value) + "&A=" + Server.UrlEncode(DdlAgency.SelectedItem.Value) + "&D=" + Server.UrlEncode(DdlDisburseType.SelectedItem.Value) + "&E=" + Server.UrlEncode(DdlEconomicCategory.SelectedItem.Value) + "&Fc=" + Server.UrlEncode(DdlFunctionalCategory.SelectedItem.Value) + "&F=" + Server.UrlEncode(DdlFundCategory.SelectedItem.Value)+"&Dt1="+ Server.UrlEncode(date1.Text.Trim()) + "&Dt2=" + Server.UrlEncode(date2.Text.Trim()) + "&Q=" + Server.UrlEncode(DdlQuotaTitle.SelectedItem.Value)+"&Cb3=T&";
                    allowpage.InnerHtml = LsPublicBLL.Allowpage(dsinfo.DsRowsCount, PageRows, PageNum, System.IO.Path.GetFileName(Request.Path), strWhere);
                }
                else
                {
                    allowpage.InnerHtml = "";
                }
                // The second pager container shows the same links as the first.
                allowpage1.InnerHtml = allowpage.InnerHtml;    
            }
            else
            {
                // Same flow as above with the other query; the total comes from a separate Rows
                // call with the same filters and no paging.
                var dt= ZBQuotaBLL.Select(DdlYears.SelectedItem.Value, DdlAgency.SelectedItem.Value, DdlDisburseType.SelectedItem.Value, DdlEconomicCategory.SelectedItem.Value, DdlFunctionalCategory.SelectedItem.Value, DdlFundCategory.SelectedItem.Value,Convert.ToDateTime(date1.Text.Trim(),mg.Cu()),Convert.ToDateTime(date2.Text.Trim(),mg.Cu()), DdlQuotaTitle.SelectedItem.Value,PageNum,PageRows);
                if (dt.Rows.Count > 0)
                {
                    BtExcel.Visible = true;
                    if (dt.Rows.Count > 1)
                    {
                        divSearch.Visible = true;
                    }
                    else
                    {
                        divSearch.Visible = false;
                    }
                }
                else
                {
                    BtExcel.Visible = false;
                    divSearch.Visible = false;
                }
                Session["dt1"] = dt;
                GridView1.DataSource = dt;
                GridView1.DataBind();

                if (GridView1.Rows.Count > 0)
                {
                    BtPrint.Visible = true;
                    BtExcel.Visible = true;
                    SpHeight.Visible = true;
                }
                else
                {
                    BtPrint.Visible = false;
                    BtExcel.Visible = false;
                    SpHeight.Visible = false;
                }

                var sum = ZBQuotaBLL.Rows(DdlYears.SelectedItem.Value, DdlAgency.SelectedItem.Value, DdlDisburseType.SelectedItem.Value, DdlEconomicCategory.SelectedItem.Value, DdlFunctionalCategory.SelectedItem.Value, DdlFundCategory.SelectedItem.Value, Convert.ToDateTime(date1.Text.Trim(), mg.Cu()), Convert.ToDateTime(date2.Text.Trim(), mg.Cu()), DdlQuotaTitle.SelectedItem.Value);
                LbRowSum.Text = @"共查到" + sum + @"行数据";
                if (sum > PageRows)
                {
                    // Cb3=F leaves the box unticked when the link is followed, so Page_Load reruns
                    // this branch.
                    var strWhere = "Y=" + Server.UrlEncode(DdlYears.SelectedItem.Value) + "&A=" + Server.UrlEncode(DdlAgency.SelectedItem.Value) + "&D=" + Server.UrlEncode(DdlDisburseType.SelectedItem.Value) + "&E=" + Server.UrlEncode(DdlEconomicCategory.SelectedItem.Value) + "&Fc=" + Server.UrlEncode(DdlFunctionalCategory.SelectedItem.Value) + "&F=" + Server.UrlEncode(DdlFundCategory.SelectedItem.Value) + "&Dt1=" + Server.UrlEncode(date1.Text.Trim()) + "&Dt2=" + Server.UrlEncode(date2.Text.Trim()) + "&Q=" + Server.UrlEncode(DdlQuotaTitle.SelectedItem.Value) + "&Cb3=F&";
                    allowpage.InnerHtml = LsPublicBLL.Allowpage(sum, PageRows, PageNum, System.IO.Path.GetFileName(Request.Path), strWhere);
                }
                else
                {
                    allowpage.InnerHtml = "";
                }
                allowpage1.InnerHtml = allowpage.InnerHtml;
            }

        }

        /// <summary>
        /// ShowDate runs first because ShowA parses date1 and date2, which must match the new year;
        /// the quota list is then rebuilt for that year before page 1 loads.
        /// </summary>
        protected void DdlYearsSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowDate();
            ShowQuotaTitle();
            ShowA(1, Convert.ToInt16(DdlNum.SelectedItem.Value));
        }

        /// <summary>
        /// Collects the ids of every row on the current grid page, ticked or not, into a
        /// comma-separated list. Rows with ids 3 and 7 give 3,7 once TrimEnd drops the final comma.
        /// An empty grid sends an empty IdList.
        /// </summary>
        protected void BtPrintListClick(object sender, EventArgs e)
        {
            var allId = new StringBuilder();
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                allId.Append(GridView1.Rows[i].Cells[1].Text+",");
            }

            
                Response.Redirect("/zb/show/quota/QuotaContentPrintList.aspx?IdList=" + allId.ToString().TrimEnd(','));
        }

        /// <summary>
        /// Works like BtPrintListClick but takes only rows whose CheckBox1 is ticked and also
        /// passes the height typed in TbHeight. Testing the builder's length before trimming is the
        /// same as testing for any ticked row, because each append adds at least a comma. With no
        /// row ticked, an alert is shown instead of redirecting.
        /// </summary>
        protected void BtPrintClick(object sender, EventArgs e)
        {
            var allId = new StringBuilder();

            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                
                if (((System.Web.UI.WebControls.CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    allId.Append(GridView1.Rows[i].Cells[1].Text+",");
                }
            }

            var allIdS = allId.ToString().TrimEnd(',');
            
            if (allId.Length > 0)
            {
                Response.Redirect("/zb/show/quota/QuotaContentPrint.aspx?IdList=" + allIdS + "&Height=" + TbHeight.Text.Trim());
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请勾选指标')</script>");
            }
        }

        /// <summary>
        /// The header checkbox sets every row's CheckBox1 on the current grid page to its own
        /// state.
        /// </summary>
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            if (((System.Web.UI.WebControls.CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((System.Web.UI.WebControls.CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((System.Web.UI.WebControls.CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }
        /// <summary>
        /// A new quota choice reloads the grid from page 1 with the current page size.
        /// </summary>
        protected void DdlQuotaTitleSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowA(1, Convert.ToInt16(DdlNum.SelectedItem.Value));
        }
    }
}
