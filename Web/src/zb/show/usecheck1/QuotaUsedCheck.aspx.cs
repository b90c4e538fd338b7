/*
 * Lists quota-usage records for review, filtered by year, agency, category, date range, state and
 * amount, with paging, text search, note editing, deletion and Excel export. On first load
 * Page_Load checks the session user, loads their agencies from SelectRole, fills the filter
 * dropdowns, restores filters from the query string when a page number is given, and calls ShowA.
 * ShowA is the shared query path: it builds the agency code array, fetches one page and a total
 * count from ZBQuota, binds GridView1, keeps the page table in Session["dt1"] and writes pager
 * links that carry the filters in the query string. Grid events and dropdown changes rerun ShowA
 * from page 1, while the search button filters the session table without querying again.
 */
using ZB.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace Web.zb.show.usecheck1
{
    public partial class QuotaUsedSearch : System.Web.UI.Page
    {
        /// <summary>
        /// ZbC fills the filter dropdowns, LsPublicBLL builds pager HTML and filters tables by
        /// text, LsC writes the Excel export, ZBQuotaBLL queries, counts, updates and deletes usage
        /// records, and ZBAgencyBLL returns the agencies the user may review.
        /// </summary>
        readonly ZbClass ZbC = new ZbClass();
        readonly LSPublic LsPublicBLL = new LSPublic();
        readonly LsClass LsC = new LsClass();
        readonly ZBQuota ZBQuotaBLL = new ZBQuota();
        readonly ZBAgency ZBAgencyBLL = new ZBAgency();
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Session user; reloaded from Session["mg"] before each use, and its Cu() value is the
        /// format provider for the number and date conversions.
        /// </summary>
        private Mg mg = new Mg();

        /// <summary>
        /// Running total of cell 10 over the data rows bound by this page instance, written into
        /// the footer when GridView1 reaches it.
        /// </summary>
        private decimal DSum = new decimal();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];

                // The agencies returned here become the DdlAgency items, so they decide which
                // agency codes ShowA can ever query.
                dsinfo = ZBAgencyBLL.SelectRole("审核", "所有", mg.MgId);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    DdlAgency.Items.Clear();
                    for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                    {
                        ListItem li = new ListItem
                        {
                            Value = dsinfo.Ds.Tables[0].Rows[i]["agencycode"].ToString(),
                            Text = dsinfo.Ds.Tables[0].Rows[i]["agencycode"].ToString() + " " + dsinfo.Ds.Tables[0].Rows[i]["name"].ToString()
                        };
                        DdlAgency.Items.Add(li);
                    }
                    // The all-agencies item goes in at index 0 only when there are at least two
                    // agencies; with a single agency that agency is the only item and is selected
                    // directly.
                    if (DdlAgency.Items.Count >1)
                    {
                        DdlAgency.Items.Insert(0, "所有预算单位");
                    }
                }
                else
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有查询权限。');window.location.href='/zb/show/desk.aspx'</script>");
                    return;
                }

                // Clears any table left by an earlier visit so BtSearchClick never filters stale
                // rows.
                Session.Remove("dt1");
                //显示年份
                ZbC.ShowYears(DdlYears);
                //初始时间
                ShowDate();
                //显示支出类别
                ZbC.ShowDisbursetype(DdlDisburseType);
                //显示经济分类
                ZbC.ShowEconomicCategory(DdlEconomicCategory);
                //显示功能分类
                ZbC.ShowFunctionalCategory(DdlFunctionalCategory);
                //显示资金分类
                ZbC.ShowFundCategory(DdlFundCategory);
                int PageNum = 1;
                // A Page parameter marks a return from a pager link; only then are the filter keys
                // restored, and they match the keys ShowA writes into UrlString. Values not found
                // in a dropdown leave its default selection.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Page"]))
                {
                    PageNum = Convert.ToInt32(Request.QueryString["Page"], mg.Cu());
                    //年份
                    ListItem fI = DdlYears.Items.FindByValue(Request.QueryString["Y"]);
                    if (fI != null)
                    {
                        DdlYears.SelectedIndex = DdlYears.Items.IndexOf(fI);
                    }
                    //预算单位
                    ListItem fiA = DdlAgency.Items.FindByValue(Request.QueryString["A"]);
                    if (fiA != null)
                    {
                        DdlAgency.SelectedIndex = DdlAgency.Items.IndexOf(fiA);
                    }
                    //支出类别
                    ListItem fiD = DdlDisburseType.Items.FindByValue(Request.QueryString["D"]);
                    if (fiD != null)
                    {
                        DdlDisburseType.SelectedIndex = DdlDisburseType.Items.IndexOf(fiD);
                    }
                    //经济分类
                    ListItem fiE = DdlEconomicCategory.Items.FindByValue(Request.QueryString["E"]);
                    if (fiE != null)
                    {
                        DdlEconomicCategory.SelectedIndex = DdlEconomicCategory.Items.IndexOf(fiE);
                    }
                    //功能分类
                    ListItem fiFc = DdlFunctionalCategory.Items.FindByValue(Request.QueryString["Fc"]);
                    if (fiFc != null)
                    {
                        DdlFunctionalCategory.SelectedIndex = DdlFunctionalCategory.Items.IndexOf(fiFc);
                    }
                    //资金分类
                    ListItem fiF = DdlFundCategory.Items.FindByValue(Request.QueryString["F"]);
                    if (fiF != null)
                    {
                        DdlFundCategory.SelectedIndex = DdlFundCategory.Items.IndexOf(fiF);
                    }
                    //起止年月
                    if (!string.IsNullOrWhiteSpace(Request.QueryString["Dt1"]))
                    {
                        // Set after ShowDate, so a date range carried in the link replaces the
                        // default one for the year.
                        date1.Text = Request.QueryString["Dt1"];
                    }
                    if (!string.IsNullOrWhiteSpace(Request.QueryString["Dt2"]))
                    {
                        date2.Text = Request.QueryString["Dt2"];
                    }
                    //状态
                    ListItem fiS = DdlState.Items.FindByValue(Request.QueryString["S"]);
                    if (fiS != null)
                    {
                        DdlState.SelectedIndex = DdlState.Items.IndexOf(fiS);
                    }
                    //金额
                    if (!string.IsNullOrWhiteSpace(Request.QueryString["M"]))
                    {
                        TbMoney.Text = Request.QueryString["M"];
                    }
                    //排序
                    ListItem fiO = DdlOrder.Items.FindByValue(Request.QueryString["O"]);
                    if (fiO != null)
                    {
                        DdlOrder.SelectedIndex = DdlOrder.Items.IndexOf(fiO);
                    }
                }
                // The page size is restored whether or not a page number is present, and an
                // unknown value keeps the current DdlNum selection.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Record_Per_Page"]))
                {
                    ListItem fiRataPerPage = DdlNum.Items.FindByValue(Request.QueryString["Record_Per_Page"]);
                    if (fiRataPerPage != null)
                    {
                        DdlNum.SelectedIndex = DdlNum.Items.IndexOf(fiRataPerPage);
                    }
                }
                int pagerows = Convert.ToInt16(DdlNum.SelectedItem.Value);
                ShowA(PageNum, pagerows);
            }
            else
            {
                // On every postback the role lookup is repeated, and the response ends when it
                // fails or yields no agencies.
                if (Session["mg"] == null) Response.Redirect("/Default.aspx");
                dsinfo = ZBAgencyBLL.SelectRole("审核", "所有", ((Mg)Session["mg"]).MgId);
                if (dsinfo.StrException != null || dsinfo.Ds.Tables[0].Rows.Count == 0)
                {
                    Response.Write("<script language=javascript>alert('您没有查询权限。');window.location.href='/zb/show/desk.aspx'</script>");
                    Response.End();
                }
            }
        }


        //初始时间
        private void ShowDate()
        {
            // For a selected year Y the range is Y-01-01 to Y-12-31, except for the current year,
            // where it ends on today.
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

        //显示
        private void ShowA(int PageNum, int PageRows)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // With the all-agencies item selected, every real agency is sent: for the sentinel
            // plus 3 agencies, Items.Count is 4, numrows is 3 and AgencyCode takes Items[1] to
            // Items[3], skipping index 0.
            int numrows = 1;
            if (DdlAgency.SelectedItem.Value == "所有预算单位")
            {
                numrows = DdlAgency.Items.Count - 1;
            }
            string[] AgencyCode = new string[numrows];

            if (DdlAgency.SelectedItem.Value == "所有预算单位")
            {
                for (int i = 0; i < numrows; i++)
                {
                    AgencyCode[i] = DdlAgency.Items[i + 1].Value;
                }
            }
            else
            {
                AgencyCode[0] = DdlAgency.SelectedItem.Value;
            }
            // Both date boxes are parsed with mg.Cu(), so text that does not parse as a date under
            // that provider throws here.
            DataTable dt = ZBQuotaBLL.SelectUse(DdlYears.SelectedItem.Value, AgencyCode, DdlDisburseType.SelectedItem.Value, DdlEconomicCategory.SelectedItem.Value, DdlFunctionalCategory.SelectedItem.Value, DdlFundCategory.SelectedItem.Value, Convert.ToDateTime(date1.Text.Trim(), mg.Cu()), Convert.ToDateTime(date2.Text.Trim(), mg.Cu()), DdlState.SelectedItem.Value, PageNum, PageRows, TbMoney.Text.Trim(), "所有审核人员", DdlOrder.SelectedItem.Value);
            if (dt.Rows.Count >0)
            {
                BtExcel.Visible = true;
                if ((dt.Rows.Count == 1))
                {
                    // The search box is shown only when the page has more than one row, since
                    // filtering a single row has no use.
                    divSearch.Visible = false;
                }
                else
                {
                    divSearch.Visible = true;
                }
            }
            else
            {
                BtExcel.Visible = false;
                divSearch.Visible = false;
            }
            // Holds only the rows of the current page, which is all that BtSearchClick can later
            // filter.
            Session["dt1"] = dt;

  
                GridView1.DataSource = dt;
                GridView1.DataBind();
      

            // Counts with the same filters as SelectUse but without page number, page size or
            // order, giving the total for the row label and the pager.
            int num = ZBQuotaBLL.UseRows(DdlYears.SelectedItem.Value, AgencyCode, DdlDisburseType.SelectedItem.Value, DdlEconomicCategory.SelectedItem.Value, DdlFunctionalCategory.SelectedItem.Value, DdlFundCategory.SelectedItem.Value, Convert.ToDateTime(date1.Text.Trim(), mg.Cu()), Convert.ToDateTime(date2.Text.Trim(), mg.Cu()), DdlState.SelectedItem.Value, TbMoney.Text.Trim(), "所有审核人员");
            LbRowSum.Text = "共查到" + num.ToString() + "行数据";

            // Pager links are built only when the total exceeds one page; for 45 rows at 20 per
            // page they are built, for 20 rows they are cleared.
            if (num > PageRows)
            {
                string UrlString = "Y=" + Server.UrlEncode(DdlYears.SelectedItem.Value) + "&A=" + Server.UrlEncode(DdlAgency.SelectedItem.Value) + "&D=" + Server.UrlEncode(DdlDisburseType.SelectedItem.Value) + "&E=" + Server.UrlEncode(DdlEconomicCategory.SelectedItem.Value) + "&Fc=" + Server.UrlEncode(DdlFunctionalCategory.SelectedItem.Value) + "&F=" + Server.UrlEncode(DdlFundCategory.SelectedItem.Value) + "&Dt1=" + Server.UrlEncode(date1.Text.Trim()) + "&Dt2=" + Server.UrlEncode(date2.Text.Trim()) + "&S=" + Server.UrlEncode(DdlState.SelectedItem.Value) + "&M=" + Server.UrlEncode(TbMoney.Text.Trim()) + "&O=" + Server.UrlEncode(DdlOrder.SelectedItem.Value) + "&";
                allowpage.InnerHtml = LsPublicBLL.Allowpage(num, PageRows, PageNum, System.IO.Path.GetFileName(Request.Path), UrlString);
            }
            else
            {
                allowpage.InnerHtml = "";
            }
            // The same pager HTML is copied to a second pager container.
            allowpage1.InnerHtml = allowpage.InnerHtml;
        }


        //数据表绑定
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

           
                LinkButton lbtDel = (LinkButton)e.Row.FindControl("LbtDel");
                LinkButton lbtEdit = (LinkButton)e.Row.FindControl("LbtEdit");
                if (lbtEdit!=null && lbtDel!=null)
                {
                    // Edit and delete links are hidden for rows whose status text in cell 14
                    // matches the fixed value; cell 14 therefore has to stay the status column.
                    if (e.Row.Cells[14].Text == "复审通过")
                    {
                        lbtEdit.Visible = false;
                        lbtDel.Visible = false;
                    }
                    else
                    {
                        lbtEdit.Visible = true;
                        lbtDel.Visible = true;
                    }
                }
                // Cell 10 holds the amount and must parse as a decimal, or binding throws.
                DSum = DSum + Convert.ToDecimal(e.Row.Cells[10].Text);
            }
            else if (e.Row.RowType == DataControlRowType.Footer)
            {
                // The footer shows the subtotal of the rows bound in this request, which is one
                // page or one search result, not the full query total.
                e.Row.Cells[1].Text = "小计";

                e.Row.Cells[10].Text = DSum.ToString();

            }
        }

        //创建表
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Cell 0 holds the record key read by the delete and update handlers, so it is hidden
            // but kept in the row.
            e.Row.Cells[0].Visible = false;
            //加宽度
            int columnswith = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + columnswith.ToString(mg.Cu()) + "%");
            }
        }

        //数据表删除
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Deletes by the key in hidden cell 0, then reloads page 1 so the grid and the total
            // count reflect the removal.
            ZBQuotaBLL.DelQuotaUse(GridView1.Rows[e.RowIndex].Cells[0].Text);
            ShowA(1, Convert.ToInt16(DdlNum.SelectedItem.Value));
        }

        //预算单位改变
        protected void DdlAgencySelectedIndexChanged(object sender, EventArgs e)
        {
            ShowA(1, Convert.ToInt16(DdlNum.SelectedItem.Value));
        }

        //年份改变
        protected void DdlYearsSelectedIndexChanged(object sender, EventArgs e)
        {
            // The date range is reset to fit the new year before the query runs.
            ShowDate();
            ShowA(1, Convert.ToInt16(DdlNum.SelectedItem.Value));
        }

        //查询
        protected void BtSearchClick(object sender, EventArgs e)
        {
            // Filters the table already held in the session, not a new query, and saves the result
            // back, so repeated searches narrow the rows further until ShowA reloads them.
            DataTable dt = LsPublicBLL.DtSearch((DataTable)(Session["dt1"]), tbSearch.Text.Trim());

            Session["dt1"] = dt;

            GridView1.DataSource = dt;
            GridView1.DataBind();
            // Unlike ShowA, the search box stays visible for a single matching row, so the user
            // can search again.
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

        //导出Excel
        protected void BtExcelClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // Builds the same agency code array as ShowA.
            int numrows = 1;
            if (DdlAgency.SelectedItem.Value == "所有预算单位")
            {
                numrows = DdlAgency.Items.Count - 1;
            }
            string[] AgencyCode = new string[numrows];

            if (DdlAgency.SelectedItem.Value == "所有预算单位")
            {
                for (int i = 0; i < numrows; i++)
                {
                    AgencyCode[i] = DdlAgency.Items[i + 1].Value;
                }
            }
            else
            {
                AgencyCode[0] = DdlAgency.SelectedItem.Value;
            }

            // Queries again with the current filters and order, passing zero for page number and
            // page size in place of the paging values, so the export ignores the text search and
            // the current page.
            DataTable dt = ZBQuotaBLL.SelectUse(DdlYears.SelectedItem.Value, AgencyCode, DdlDisburseType.SelectedItem.Value, DdlEconomicCategory.SelectedItem.Value, DdlFunctionalCategory.SelectedItem.Value, DdlFundCategory.SelectedItem.Value, Convert.ToDateTime(date1.Text.Trim(), mg.Cu()), Convert.ToDateTime(date2.Text.Trim(), mg.Cu()), DdlState.SelectedItem.Value, 0, 0, TbMoney.Text.Trim(), "所有审核人员", DdlOrder.SelectedItem.Value);
            LsC.DtToExcel(dt, Page);
        }

        //数据表编辑
        protected void GridView1RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Setting EditIndex alone does not redraw the row; the rebind through ShowA renders it
            // in edit mode on page 1.
            GridView1.EditIndex = e.NewEditIndex;
            ShowA(1, Convert.ToInt16(DdlNum.SelectedItem.Value));
        }
        //数据表取消编辑
        protected void GridView1RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView1.EditIndex = -1;
            ShowA(1, Convert.ToInt16(DdlNum.SelectedItem.Value));
        }
        //数据表更新
        protected void GridView1RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // The note box exists only in the row being edited; without it no update is made, but
            // the grid still leaves edit mode.
            TextBox tbnote = (TextBox)GridView1.Rows[e.RowIndex].FindControl("TbNoteE");
            if (tbnote != null)
            {

                // Stores the note under the key in cell 0 together with a fixed status text and
                // the user's id and name.
                trinfo = ZBQuotaBLL.QuotaUseUp(GridView1.Rows[e.RowIndex].Cells[0].Text, "待复审", tbnote.Text.Trim(), mg.MgId, mg.MgName);
                if (trinfo.StrException != null)
                {
                    // On failure the alert is shown and the method returns, so the row stays in
                    // edit mode and no rebind happens.
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            GridView1.EditIndex = -1;
            ShowA(1, Convert.ToInt16(DdlNum.SelectedItem.Value));
        }
    }
}
