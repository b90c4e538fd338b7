/*
 * Lists fund quota records for the agencies the signed-in staff member may review, filtered by
 * year, agency, disbursement type, three category lists and a date range, one page at a time.
 * Page_Load checks the session and review rights, fills the filters, restores any filters carried
 * in a paging link's query string, then calls ShowA. ShowA fetches one page of rows plus the total
 * row count, binds the grid, keeps the page's table in Session["dt1"] and builds paging links that
 * carry every filter back. Text search, Excel export and the print buttons then work from that
 * table, the current filters or the grid's hidden id column.
 */
using System;
using System.Text;
using GARTATRO.BLL;
using ZB.BLL;

// ReSharper disable SwitchStatementMissingSomeCases

// ReSharper disable once RedundantNameQualifier
// ReSharper disable once CheckNamespace
namespace Web.zb.show.usecheck1
{
    public partial class QuotaSearch : System.Web.UI.Page
    {
        private readonly ZbClass ZbC = new ZbClass();
        private readonly LSPublic LsPublicBLL = new LSPublic();
        private readonly ZBAgency ZBAgencyBLL = new ZBAgency();
        private readonly ZBQuota ZBQuotaBLL = new ZBQuota();
        private readonly LsClass LsC = new LsClass();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// Page totals for the footer, summed by GridView1RowDataBound. They start at zero on each
        /// request because the page object is rebuilt, so they cover only the rows bound in that
        /// request.
        /// </summary>
        private decimal DSum, DUsed, DRemain;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null) Response.Redirect("/Default.aspx");
            if (Session["mg"] != null) mg = (GARTATRO.Model.Mg)Session["mg"];
            dsinfo = ZBAgencyBLL.SelectRole("审核", "所有", mg.MgId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // The agency list is limited to units this staff member may review; an empty list
            // means no query rights and the browser is sent back to the desk page, on postbacks too.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Postbacks stop here, so the filter lists and the grid are filled only on the
                // first load or on a paging link. After that, the change handlers call ShowA
                // themselves.
                if (Page.IsPostBack) return;
                DdlAgency.Items.Clear();
                for (var i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    var m = new System.Web.UI.WebControls.ListItem
                    {
                        Value = dsinfo.Ds.Tables[0].Rows[i]["agencycode"].ToString(),
                        Text = dsinfo.Ds.Tables[0].Rows[i]["agencycode"] + " " + dsinfo.Ds.Tables[0].Rows[i]["name"]
                    };
                    DdlAgency.Items.Add(m);
                }

                // The "all units" entry is added only when there are two or more agencies, and its
                // Value is the same text. ShowA and BtExcelClick test for that text.
                if (DdlAgency.Items.Count > 1) DdlAgency.Items.Insert(0, "所有预算单位");
            }
            else
            {
                // Response.End stops the request, so the code below runs only when at least one
                // agency was listed.
                Response.Write("<script language=javascript>alert('您没有查询权限。');window.location.href='/zb/show/desk.aspx'</script>");
                Response.End();
            }

            // Clears the previous table so BtSearchClick never filters rows left over from an
            // earlier query. ShowA stores a new one.
            Session.Remove("dt1");
            ZbC.ShowYears(DdlYears);
            // Sets the default date range for the selected year. It runs before the query-string
            // block so that Dt1 and Dt2 from a paging link can overwrite it.
            ShowDate();
            ZbC.ShowDisbursetype(DdlDisburseType);
            ZbC.ShowEconomicCategory(DdlEconomicCategory);
            ZbC.ShowFunctionalCategory(DdlFunctionalCategory);
            ZbC.ShowFundCategory(DdlFundCategory);

            var page = 1;
            // A Page parameter marks a request that came from a paging link built in ShowA. Its Y,
            // A, D, E, Fc and F values reselect the filters. A value that matches no list item is
            // ignored, and that list keeps its default selection.
            if (!string.IsNullOrWhiteSpace(Request.QueryString["Page"]))
            {
                page = Convert.ToInt32(Request.QueryString["Page"], mg.Cu());
                var li = DdlYears.Items.FindByValue(Request.QueryString["Y"]);
                if (li != null) DdlYears.SelectedIndex = DdlYears.Items.IndexOf(li);
                li = DdlAgency.Items.FindByValue(Request.QueryString["A"]);
                if (li != null) DdlAgency.SelectedIndex = DdlAgency.Items.IndexOf(li);
                li = DdlDisburseType.Items.FindByValue(Request.QueryString["D"]);
                if (li != null) DdlDisburseType.SelectedIndex = DdlDisburseType.Items.IndexOf(li);
                li = DdlEconomicCategory.Items.FindByValue(Request.QueryString["E"]);
                if (li != null) DdlEconomicCategory.SelectedIndex = DdlEconomicCategory.Items.IndexOf(li);
                li = DdlFunctionalCategory.Items.FindByValue(Request.QueryString["Fc"]);
                if (li != null) DdlFunctionalCategory.SelectedIndex = DdlFunctionalCategory.Items.IndexOf(li);
                li = DdlFundCategory.Items.FindByValue(Request.QueryString["F"]);
                if (li != null) DdlFundCategory.SelectedIndex = DdlFundCategory.Items.IndexOf(li);
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Dt1"]))
                    date1.Text = Request.QueryString["Dt1"];
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Dt2"]))
                    date2.Text = Request.QueryString["Dt2"];
            }

            // The rows-per-page choice is restored even when Page is absent. Without it, DdlNum's
            // default item sets the page size.
            if (!string.IsNullOrWhiteSpace(Request.QueryString["Record_Per_Page"]))
            {
                var li = DdlNum.Items.FindByValue(Request.QueryString["Record_Per_Page"]);
                if (li != null) DdlNum.SelectedIndex = DdlNum.Items.IndexOf(li);
            }

            var rows = Convert.ToInt16(DdlNum.SelectedItem.Value);
            ShowA(page, rows);
        }

        /// <summary>
        /// Sets the date boxes to the whole selected year. For the current year the end date is
        /// today instead of December 31, so a range for year Y runs from Y-01-01 to Y-12-31, or to
        /// today's date when Y is this year.
        /// </summary>
        private void ShowDate()
        {

            date1.Text = DdlYears.SelectedItem.Value + "-01-01";

            if (DdlYears.SelectedItem.Value == DateTime.Now.Year.ToString())
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd");
            else
                date2.Text = DdlYears.SelectedItem.Value + "-12-31";

        }

        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

                // Cells 8, 13 and 14 must hold decimal text, or Convert.ToDecimal throws during
                // binding. Because RowDataBound fires for every data row before the footer, the
                // footer receives complete page totals.
                DSum = DSum + Convert.ToDecimal(e.Row.Cells[8].Text);
                DUsed = DUsed + Convert.ToDecimal(e.Row.Cells[13].Text);
                DRemain = DRemain + Convert.ToDecimal(e.Row.Cells[14].Text);
            }
            else
            {
                if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.Footer)
                {
                    // The footer shows the sums of the rows on this page only, not of every
                    // matching row.
                    e.Row.Cells[3].Text = "小计";
                    e.Row.Cells[8].Text = DSum.ToString();
                    e.Row.Cells[13].Text = DUsed.ToString();
                    e.Row.Cells[14].Text = DRemain.ToString();
                    // Remaining as a percentage of the page total, to 2 places. Example: 250
                    // remaining of 1000 gives 25.00. A zero DSum leaves the cell empty.
                    e.Row.Cells[15].Text = DSum == 0 ? "" : (Math.Round(DRemain * 100 / DSum, 2)).ToString();
                }
            }
        }

        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Cell 1 is hidden on every row, including the header and footer. BtPrintClick and
            // BtPrintListClick still read their ids from it.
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

        protected void BtExcelClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) Response.Redirect("/Default.aspx");
            if (Session["mg"] != null) mg = (GARTATRO.Model.Mg)Session["mg"];
            var i = 1;
            // With "all units" selected, the agency array holds every real agency code, which
            // starts at item 1. For example, 3 agencies give 4 items, i = 3, and j receives items
            // 1 to 3. Otherwise it holds only the single selected code.
            if (DdlAgency.SelectedItem.Value == "所有预算单位") i = DdlAgency.Items.Count - 1;
            var j = new string[i];
            if (DdlAgency.SelectedItem.Value == "所有预算单位")
                for (var x = 0; x < i; x++)
                    j[x] = DdlAgency.Items[x + 1].Value;
            else
                j[0] = DdlAgency.SelectedItem.Value;
            // Uses the same filters as ShowA but passes 0 for both the page number and the page
            // size. The returned table is handed to LsC.DtToExcel together with the page.
            var dt = ZBQuotaBLL.Select(DdlYears.SelectedItem.Value, j, DdlDisburseType.SelectedItem.Value,DdlEconomicCategory.SelectedItem.Value,
                DdlFunctionalCategory.SelectedItem.Value,DdlFundCategory.SelectedItem.Value,Convert.ToDateTime(date1.Text.Trim(), mg.Cu()),Convert.ToDateTime(date2.Text.Trim(),mg.Cu()),0,0);
            LsC.DtToExcel(dt, Page);
        }

        protected void BtSearchClick(object sender, EventArgs e)
        {
            // Filters the table saved by ShowA or by an earlier search and stores the result back.
            // A second search therefore narrows the first rather than starting again from the full
            // page.
            var dt = LsPublicBLL.DtSearch((System.Data.DataTable)Session["dt1"], tbSearch.Text.Trim());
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

        protected void GridView1_SelectedIndexChanging(object sender,
            System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {
            // Cell 0 of the chosen row is sent as QuotaId to the usage detail page.
            Response.Redirect("SearchQuotaUsed.aspx?QuotaId=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
        }

        protected void DdlAgencySelectedIndexChanged(object sender, EventArgs e)
        {
            ShowA(1, Convert.ToInt16(DdlNum.SelectedItem.Value));
        }

        /// <summary>
        /// Queries one page of quota rows (PageNum, PageRows) for the current filters, binds the
        /// grid and builds the paging links. It re-reads the session first because event handlers
        /// call it directly.
        /// </summary>
        private void ShowA(int PageNum, int PageRows)
        {           
            if (Session["mg"] == null) Response.Redirect("/Default.aspx");
            if (Session["mg"] != null) mg = (GARTATRO.Model.Mg)Session["mg"];
            var i = 1;
            if (DdlAgency.SelectedItem.Value == "所有预算单位") i = DdlAgency.Items.Count - 1;
            var j = new string[i];
            if (DdlAgency.SelectedItem.Value == "所有预算单位")
                for (var x = 0; x < i; x++)
                    j[x] = DdlAgency.Items[x + 1].Value;
            else
                j[0] = DdlAgency.SelectedItem.Value;

            var dt = ZBQuotaBLL.Select(DdlYears.SelectedItem.Value, j, DdlDisburseType.SelectedItem.Value,DdlEconomicCategory.SelectedItem.Value,
                DdlFunctionalCategory.SelectedItem.Value,DdlFundCategory.SelectedItem.Value,Convert.ToDateTime(date1.Text.Trim(), mg.Cu()),Convert.ToDateTime(date2.Text.Trim(),mg.Cu()),PageNum,PageRows);
            if (dt.Rows.Count > 0)
            {
                BtExcel.Visible = true;
                // The search box is shown only when there are at least two rows to search among.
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
            Session["dt1"] = dt;
            GridView1.DataSource = dt;
            GridView1.DataBind();
            // BtExcel is set again here, so the bound grid's row count, not dt's, decides its
            // final visibility.
            if (GridView1.Rows.Count > 0)
            {
                BtPrint.Visible = true;
                SpHeight.Visible = true;
                BtExcel.Visible = true;
            }
            else
            {
                BtPrint.Visible = false;
                SpHeight.Visible = false;
                BtExcel.Visible = false;
            }

            // A second query with the same filters, used only for the total count. It is needed
            // because dt holds just one page.
            var rows = ZBQuotaBLL.Rows(DdlYears.SelectedItem.Value, j, DdlDisburseType.SelectedItem.Value,DdlEconomicCategory.SelectedItem.Value,
                DdlFunctionalCategory.SelectedItem.Value,DdlFundCategory.SelectedItem.Value,Convert.ToDateTime(date1.Text.Trim(), mg.Cu()),Convert.ToDateTime(date2.Text.Trim(),mg.Cu()));
            LbRowSum.Text = "共查到" + rows + "行数据";
            // Paging links appear only when the total exceeds one page. For example, 45 rows at 20
            // per page produce links, while 15 rows at 20 per page leave the pager empty.
            if (rows > PageRows)
            {
                // Builds a URL-encoded query string from the current filters, ending in "&".
                // Page_Load reads these same keys back when a link with Page is followed.
                var parm = "Y=" + Server.UrlEncode(DdlYears.SelectedItem.Value) + "&A=" + Server.UrlEncode(DdlAgency.SelectedItem.Value) + "&D=" + Server.UrlEncode(DdlDisburseType.SelectedItem.Value) +
                           "&E=" + Server.UrlEncode(DdlEconomicCategory.SelectedItem.Value) + "&Fc=" + Server.UrlEncode(DdlFunctionalCategory.SelectedItem.Value) + "&F=" + Server.UrlEncode(DdlFundCategory.SelectedItem.Value) + "&Dt1=" + Server.UrlEncode(date1.Text.Trim()) + "&Dt2=" + Server.UrlEncode(date2.Text.Trim()) + "&";
                allowpage.InnerHtml = LsPublicBLL.Allowpage(rows, PageRows, PageNum,
                    System.IO.Path.GetFileName(Request.Path), parm);
            }
            else
            {
                allowpage.InnerHtml = "";
            }
            // The second pager container always shows the same markup as the first.
            allowpage1.InnerHtml = allowpage.InnerHtml;
        }

        protected void DdlYearsSelectedIndexChanged(object sender, EventArgs e)
        {
            // The date range must be reset to the new year before ShowA reads date1 and date2. The
            // grid then restarts at page 1.
            ShowDate();
            ShowA(1, Convert.ToInt16(DdlNum.SelectedItem.Value));
        }

        protected void BtPrintListClick(object sender, EventArgs e)
        {
            var r = new StringBuilder();
            for (var i = 0; i < GridView1.Rows.Count; i++)
            {
                // Collects the id in cell 1 of every row on this page, checked or not.
                r.Append(GridView1.Rows[i].Cells[1].Text + ",");
            }
            Response.Redirect("/zb/show/quota/QuotaContentPrintList.aspx?IdList=" + r.ToString().TrimEnd(','));
        }

        protected void BtPrintClick(object sender, EventArgs e)
        {
            var r = new StringBuilder();
            for (var i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((System.Web.UI.WebControls.CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                    r.Append(GridView1.Rows[i].Cells[1].Text + ",");
            }
            var id = r.ToString().TrimEnd(',');
            // If no box is ticked, an alert is shown and no redirect happens. The Height value
            // from TbHeight is passed along unchanged.
            if (r.Length > 0)
                Response.Redirect("/zb/show/quota/QuotaContentPrint.aspx?IdList=" + id + "&Height=" + TbHeight.Text.Trim());
            else
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请勾选指标')</script>");
        }

        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // The header box CheckBox2 sets or clears CheckBox1 on every row of the current page.
            if (((System.Web.UI.WebControls.CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (var i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((System.Web.UI.WebControls.CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (var i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((System.Web.UI.WebControls.CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }
    }
}
