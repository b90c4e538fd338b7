/*
 * Shows a paged, filtered list of quota usage records for the budget units the signed-in user may
 * query, with a running subtotal, free-text narrowing and Excel export. On first load Page_Load
 * checks the session user, fills the unit list from the user's role and the other filter lists,
 * restores any filters carried in the query string, and then calls ShowA. ShowA builds the
 * unit-code array, fetches one page through ZBQuota, caches it in Session["dt1"] and renders pager
 * links whose query string Page_Load reads back. The search button and row binding then work on
 * that cached table and the bound grid.
 */
using System;
using System.Web.UI;
using GARTATRO.Model;
using GARTATRO.BLL;
using ZB.BLL;
namespace Web.zb.show.use
{
    public partial class SearchB : Page
    {
        readonly ZbClass ZbC = new ZbClass();
        readonly ZBAgency ZBAgencyBLL = new ZBAgency();
        readonly ZBQuota ZBQuotaBLL = new ZBQuota();   
        DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();
        readonly LSPublic LsPublicBLL = new LSPublic();

        readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Running total of column 10, built by GridView1RowDataBound. A page instance serves one
        /// request, so it starts at zero each time and the footer subtotal covers only the rows
        /// bound in that request: the current page or the search result.
        /// </summary>
        private decimal DSum;
        #region 页面加载
        protected void Page_Load(object sender, EventArgs e)
        {   
            if (!Page.IsPostBack)
            {
                // Without a session user the browser is redirected; the cast below relies on
                // Session["mg"] being set.
                if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
                mg = (Mg)Session["mg"];
                // Units the user may query under the role passed here. If the BLL returns error
                // text, loading stops after an alert.
                dsinfo = ZBAgencyBLL.SelectRole("使用", mg.MgId);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                // Each unit becomes an item whose value is its code and whose text is the code
                // plus the name.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    DdlAgency.Items.Clear();
                    for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                    {
                        System.Web.UI.WebControls.ListItem items = new System.Web.UI.WebControls.ListItem
                        {
                            Value = dsinfo.Ds.Tables[0].Rows[i]["agencycode"].ToString(),
                            Text = dsinfo.Ds.Tables[0].Rows[i]["agencycode"] + @" " + dsinfo.Ds.Tables[0].Rows[i]["name"]
                        };
                        DdlAgency.Items.Add(items);
                    }
                    // The 所有预算单位 entry is added first, and only when there are two or more units.
                    // Insert(0, string) gives it the same text and value, which is what ShowA and
                    // BtExcelClick compare against. With one unit there is no such entry, and that
                    // unit stays selected.
                    if (DdlAgency.Items.Count > 1)
                    {
                        DdlAgency.Items.Insert(0, "所有预算单位");
                    }               
                }
                else
                {
                    // With no permitted units, the page alerts and sends the browser to the desk
                    // page.
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有查询权限。');window.location.href='/zb/show/desk.aspx'</script>");
                    return;
                }
                // Clears any table cached from an earlier visit; ShowA stores the fresh one at the
                // end of this load.
                Session.Remove("dt1");
                ZbC.ShowYears(DdlYears);
                // ShowDate must follow ShowYears, because it reads the selected year.
                ShowDate();

                ZbC.ShowDisbursetype(DdlDisburseType);

                ZbC.ShowEconomicCategory(DdlEconomicCategory);

                ZbC.ShowFunctionalCategory(DdlFunctionalCategory);

                ZbC.ShowFundCategory(DdlFundCategory);

                // A Page parameter marks a link from the pager built in ShowA. Only then are the
                // filter keys Y, A, D, E, Fc, F, Dt1, Dt2 and S read back; these are the same keys
                // ShowA writes. A value not found in a list leaves that list's default selection.
                int page = 1;
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Page"]))
                {
                    // A non-numeric Page value makes Convert.ToInt32 throw.
                    page = Convert.ToInt32(Request.QueryString["Page"], mg.Cu());
                    System.Web.UI.WebControls.ListItem items = DdlYears.Items.FindByValue(Request.QueryString["Y"]);
                    if (items != null)
                    {
                        DdlYears.SelectedIndex = DdlYears.Items.IndexOf(items);
                    }
                    System.Web.UI.WebControls.ListItem item = DdlAgency.Items.FindByValue(Request.QueryString["A"]);
                    if (item != null)
                    {
                        DdlAgency.SelectedIndex = DdlAgency.Items.IndexOf(item);
                    }
                    System.Web.UI.WebControls.ListItem listItem3 = DdlDisburseType.Items.FindByValue(Request.QueryString["D"]);
                    if (listItem3 != null)
                    {
                        DdlDisburseType.SelectedIndex = DdlDisburseType.Items.IndexOf(listItem3);
                    }
                    System.Web.UI.WebControls.ListItem listItem4 = DdlEconomicCategory.Items.FindByValue(Request.QueryString["E"]);
                    if (listItem4 != null)
                    {
                        DdlEconomicCategory.SelectedIndex = DdlEconomicCategory.Items.IndexOf(listItem4);
                    }
                    System.Web.UI.WebControls.ListItem listItem5 = DdlFunctionalCategory.Items.FindByValue(Request.QueryString["Fc"]);
                    if (listItem5 != null)
                    {
                        DdlFunctionalCategory.SelectedIndex = DdlFunctionalCategory.Items.IndexOf(listItem5);
                    }
                    System.Web.UI.WebControls.ListItem listItem6 = DdlFundCategory.Items.FindByValue(Request.QueryString["F"]);
                    if (listItem6 != null)
                    {
                        DdlFundCategory.SelectedIndex = DdlFundCategory.Items.IndexOf(listItem6);
                    }
                    // Dates from the query string overwrite the defaults that ShowDate just set.
                    if (!string.IsNullOrWhiteSpace(Request.QueryString["Dt1"])) { date1.Text = Request.QueryString["Dt1"]; }
                    if (!string.IsNullOrWhiteSpace(Request.QueryString["Dt2"])) { date2.Text = Request.QueryString["Dt2"]; }
                    System.Web.UI.WebControls.ListItem listItem7 = DdlState.Items.FindByValue(Request.QueryString["S"]);
                    if (listItem7 != null)
                    {
                        DdlState.SelectedIndex = DdlState.Items.IndexOf(listItem7);
                    }
                }
                // The page size is restored even when there is no Page parameter.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Record_Per_Page"]))
                {
                    System.Web.UI.WebControls.ListItem item = DdlNum.Items.FindByValue(Request.QueryString["Record_Per_Page"]);
                    if (item != null)
                    {
                        DdlNum.SelectedIndex = DdlNum.Items.IndexOf(item);
                    }
                }
                // The page size comes from DdlNum's value; Convert.ToInt16 accepts values up to
                // 32767.
                int pageRows = Convert.ToInt16(DdlNum.SelectedItem.Value);

                ShowA(page, pageRows);
            }
        }
        #endregion
        #region 显示时间
        /// <summary>
        /// Sets the default date range for the selected year. The year is compared as a string with
        /// the current year. For a year Y other than the current one, the boxes read Y-01-01 and
        /// Y-12-31; for the current year, the end date is today.
        /// </summary>
        private void ShowDate()
        {
            date1.Text = DdlYears.SelectedItem.Value + @"-01-01";
            date2.Text = DdlYears.SelectedItem.Value == DateTime.Now.Year.ToString() ? DateTime.Now.ToString("yyyy-MM-dd") : DdlYears.SelectedItem.Value + @"-12-31";
        }
        #endregion
        /// <summary>
        /// Adds hover highlighting to data rows and adds each row's cell 10 to DSum. GridView binds
        /// the footer after all data rows, so the footer shows the total of the rows just bound. A
        /// cell 10 that isn't a decimal makes Convert.ToDecimal throw.
        /// </summary>
        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                DSum = DSum + Convert.ToDecimal(e.Row.Cells[10].Text);
            }
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.Footer)
            {
                e.Row.Cells[2].Text = "小计";
                e.Row.Cells[10].Text = DSum.ToString();
            }
        }
        /// <summary>
        /// Runs for header, data and footer rows. Cell 0 is hidden but still created, so
        /// GridView1_SelectedIndexChanging can still read its id on the server. It also stays in
        /// the width count, and widths use integer division: 12 cells give 8% each, leaving 4%
        /// unassigned.
        /// </summary>
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            e.Row.Cells[0].Visible = false;
            int width = 100 / e.Row.Cells.Count;
            for (int n = 0; n < e.Row.Cells.Count; n++)
            {
                e.Row.Cells[n].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
        /// <summary>
        /// Exports the current filters to Excel. The unit array is built the same way as in ShowA,
        /// but here 0 and 0 are passed for the page number and page size instead of the grid's
        /// paging values.
        /// </summary>
        protected void BtExcelClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (Mg)Session["mg"];
            int agencyCount = 1;
            // Example: with four units the list has five items, so the array holds the four codes
            // from Items[1] to Items[4] and skips the 所有预算单位 entry at index 0.
            if (DdlAgency.SelectedItem.Value == "所有预算单位") { agencyCount = DdlAgency.Items.Count - 1; }
            string[] agencycode = new string[agencyCount];
            if (DdlAgency.SelectedItem.Value == "所有预算单位")
            {
                for (int i = 0; i < agencyCount; i++)
                {
                    agencycode[i] = DdlAgency.Items[i + 1].Value;
                }
            }
            else { agencycode[0] = DdlAgency.SelectedItem.Value; }

            System.Data.DataTable dt = ZBQuotaBLL.SelectUse(DdlYears.SelectedItem.Value, agencycode, DdlDisburseType.SelectedItem.Value, DdlEconomicCategory.SelectedItem.Value, DdlFunctionalCategory.SelectedItem.Value, DdlFundCategory.SelectedItem.Value, Convert.ToDateTime(date1.Text.Trim(), mg.Cu()), Convert.ToDateTime(date2.Text.Trim(), mg.Cu()), DdlState.SelectedItem.Value, 0, 0, string.Empty, "所有审核人员", "T10");
            LsC.DtToExcel(dt, Page);
        }
        /// <summary>
        /// Narrows the table cached in Session["dt1"] by the search text and caches the result. A
        /// second search therefore filters the first result, not the full page. The pager and row
        /// count are left unchanged.
        /// </summary>
        protected void BtSearchClick(object sender, EventArgs e)
        {
            System.Data.DataTable dt1 = LsPublicBLL.DtSearch((System.Data.DataTable)Session["dt1"], tbSearch.Text.Trim());
            Session["dt1"] = dt1;
            GridView1.DataSource = dt1;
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
        /// Opens the detail page for the row's id, taken from the hidden cell 0.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {
            Response.Redirect("SearchQuotaUsed.aspx?QuotaId=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
        }

        #region 下拉菜单改变
        /// <summary>
        /// A new unit restarts at page 1 with the current page size.
        /// </summary>
        protected void DdlAgencySelectedIndexChanged(object sender, System.EventArgs e)
        {                   
            ShowA(1, Convert.ToInt16(DdlNum.SelectedItem.Value));        
        }
        /// <summary>
        /// Fetches and shows one page. SelectUse returns page PageNum of PageRows rows, UseRows
        /// counts all matches under the same filters, and pager links appear only when that count
        /// is more than one page.
        /// </summary>
        private void ShowA(int PageNum, int PageRows)
        {
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (Mg)Session["mg"];
            int agencyCount = 1;
            if (DdlAgency.SelectedItem.Value == "所有预算单位") { agencyCount = DdlAgency.Items.Count - 1; }
            string[] agencycode = new string[agencyCount]; 
            if (DdlAgency.SelectedItem.Value == "所有预算单位")
            {
                for (int i = 0; i < agencyCount; i++)
                {
                    agencycode[i] = DdlAgency.Items[i + 1].Value;
                }
            }
            else { agencycode[0] = DdlAgency.SelectedItem.Value; }

            System.Data.DataTable dt = ZBQuotaBLL.SelectUse(DdlYears.SelectedItem.Value, agencycode, DdlDisburseType.SelectedItem.Value, DdlEconomicCategory.SelectedItem.Value, DdlFunctionalCategory.SelectedItem.Value, DdlFundCategory.SelectedItem.Value, Convert.ToDateTime(date1.Text.Trim(), mg.Cu()), Convert.ToDateTime(date2.Text.Trim(), mg.Cu()), DdlState.SelectedItem.Value, PageNum, PageRows, string.Empty, "所有审核人员", "T10");
            if (dt.Rows.Count > 0)
            {
                BtExcel.Visible = true;
                // The search box appears only when there are two or more rows.
                if (dt.Rows.Count > 1) { divSearch.Visible = true; }
                else { divSearch.Visible = false; }
            }
            else { BtExcel.Visible = false;divSearch.Visible = false; }
            // Caches the page so BtSearchClick can narrow it.
            Session["dt1"] = dt;
            GridView1.DataSource = dt;
            GridView1.DataBind();

            int rowsum = ZBQuotaBLL.UseRows(DdlYears.SelectedItem.Value, agencycode, DdlDisburseType.SelectedItem.Value, DdlEconomicCategory.SelectedItem.Value, DdlFunctionalCategory.SelectedItem.Value, DdlFundCategory.SelectedItem.Value, Convert.ToDateTime(date1.Text.Trim(), mg.Cu()), Convert.ToDateTime(date2.Text.Trim(), mg.Cu()), DdlState.SelectedItem.Value, string.Empty, "所有审核人员");
            LbRowSum.Text = @"共查到" + rowsum + @"行数据";
            // Example: 45 matches at 20 per page exceed one page, so pager HTML is built; 15
            // matches at 20 per page clear it.
            if (rowsum > PageRows)
            {
                // Carries every filter so that a pager link reproduces this query through
                // Page_Load. The string ends with & so further parameters can follow.
                string pagestr = "Y=" + Server.UrlEncode(DdlYears.SelectedItem.Value) + "&A=" + Server.UrlEncode(DdlAgency.SelectedItem.Value) + "&D=" + Server.UrlEncode(DdlDisburseType.SelectedItem.Value) + "&E=" + Server.UrlEncode(DdlEconomicCategory.SelectedItem.Value) + "&Fc=" + Server.UrlEncode(DdlFunctionalCategory.SelectedItem.Value) + "&F=" + Server.UrlEncode(DdlFundCategory.SelectedItem.Value) + "&Dt1=" + Server.UrlEncode(date1.Text.Trim()) + "&Dt2=" + Server.UrlEncode(date2.Text.Trim()) + "&S=" +Server.UrlEncode(DdlState.SelectedItem.Value) + "&";
                allowpage.InnerHtml = LsPublicBLL.Allowpage(rowsum, PageRows, PageNum, System.IO.Path.GetFileName(Request.Path), pagestr);
            }
            else { allowpage.InnerHtml = ""; }
            // The second pager slot mirrors the first.
            allowpage1.InnerHtml = allowpage.InnerHtml;
        }
        /// <summary>
        /// Resets the date range to the new year before reloading page 1, so dates typed earlier
        /// are replaced.
        /// </summary>
        protected void DdlYearsSelectedIndexChanged(object sender, System.EventArgs e)
        {
            ShowDate();
            ShowA(1, Convert.ToInt16(DdlNum.SelectedItem.Value));
        }
        #endregion
    }
}
