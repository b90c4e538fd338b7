/*
 * Code-behind for a quota search page that filters quotas by year, agency, payment type, three
 * categories and a date range. It shows the results in a paged grid with footer totals and offers
 * export, in-result search and printing. The first load fills every filter, restores filters and
 * page number from the query string, and calls ShowA. ShowA queries one page of rows, caches it in
 * Session dt1, binds the grid and builds pager links that carry the filters back in the query
 * string. BtSearchClick narrows the cached table, and the print handlers read quota IDs from the
 * hidden second grid column.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Text;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZB.BLL;

namespace Web.zb.show.use
{
    /// <summary>
    /// The DSum, DUsed and DRemain totals start at zero for each request because each request gets
    /// a new page instance. Only the footer branch of GridView1RowDataBound reads them.
    /// </summary>
    public class SearchA : System.Web.UI.Page
    {
        /// <summary>
        /// 合计-指标数
        /// </summary>
        private decimal DSum;
        /// <summary>
        /// 合计-已使用
        /// </summary>
        private decimal DUsed;
        /// <summary>
        /// 合计-剩余
        /// </summary>
        private decimal DRemain;

        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected Label LbRowSum;
        protected DropDownList DdlNum;
        protected DropDownList DdlYears;
        protected DropDownList DdlAgency;
        protected DropDownList DdlDisburseType;
        protected DropDownList DdlEconomicCategory;
        protected DropDownList DdlFunctionalCategory;
        protected DropDownList DdlFundCategory;
        protected TextBox date1;
        protected TextBox date2;
        protected Button btQuery2;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected RegularExpressionValidator RegularExpressionValidator2;
        protected RegularExpressionValidator RegularExpressionValidator5;
        protected HtmlGenericControl allowpage;
        protected HtmlGenericControl divSearch;
        protected TextBox tbSearch;
        protected Button btSearch;
        protected GridView GridView1;
        protected HtmlGenericControl allowpage1;
        protected Button BtPrint;
        protected HtmlGenericControl SpHeight;
        protected TextBox TbHeight;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected RequiredFieldValidator RequiredFieldValidator10;
        protected Button BtExcel;

        private readonly ZbClass ZbC = new ZbClass();
        /// <summary>
        /// public 调取方法类
        /// </summary>
        private readonly LSPublic LsPublicBLL = new LSPublic();
        /// <summary>
        /// 预算单位BLL
        /// </summary>
        private readonly ZBAgency ZBAgencyBLL = new ZBAgency();
        /// <summary>
        /// 指标BLL
        /// </summary>
        private readonly ZBQuota ZBQuotaBLL = new ZBQuota();

        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// 定义指标实体DataSet
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// 实体类
        /// </summary>
        private Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Everything below runs only on the first request. Postbacks reach the grid only
            // through the event handlers.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                //指标
                dsinfo = ZBAgencyBLL.SelectRole("使用", mg.MgId);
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
                    // With a single agency no catch-all is added, so that agency stays selected
                    // and ShowA queries only its code.
                    if (DdlAgency.Items.Count > 1)
                    {
                        DdlAgency.Items.Insert(0, "所有预算单位");
                    }
                }
                else
                {
                    // With no agencies the alert sends the browser back to the desk page, and the
                    // page stops here.
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有查询权限。');window.location.href='/zb/show/desk.aspx'</script>");
                    return;
                }
                // Clearing the cached table means an in-result search before ShowA runs finds no
                // earlier result.
                Session.Remove("dt1");
                // ShowYears must run before ShowDate, because ShowDate reads the selected year to
                // fill the dates.
                ZbC.ShowYears(DdlYears);
                ShowDate();
                ZbC.ShowDisbursetype(DdlDisburseType);
                ZbC.ShowEconomicCategory(DdlEconomicCategory);
                ZbC.ShowFunctionalCategory(DdlFunctionalCategory);
                ZbC.ShowFundCategory(DdlFundCategory);

                int PageNum = 1;
                // A Page parameter marks a request from a pager link, and its filter keys match
                // those ShowA writes into pagestr. A value not found in a list leaves that list's
                // current selection.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Page"]))
                {
                    PageNum = Convert.ToInt32(Request.QueryString["Page"], mg.Cu());
                    ListItem li1 = DdlYears.Items.FindByValue(Request.QueryString["Y"]);
                    if (li1 != null)
                    {
                        DdlYears.SelectedIndex = DdlYears.Items.IndexOf(li1);
                    }
                    ListItem li2 = DdlAgency.Items.FindByValue(Request.QueryString["A"]);
                    if (li2 != null)
                    {
                        DdlAgency.SelectedIndex = DdlAgency.Items.IndexOf(li2);
                    }
                    ListItem li3 = DdlDisburseType.Items.FindByValue(Request.QueryString["D"]);
                    if (li3 != null)
                    {
                        DdlDisburseType.SelectedIndex = DdlDisburseType.Items.IndexOf(li3);
                    }
                    ListItem li4 = DdlEconomicCategory.Items.FindByValue(Request.QueryString["E"]);
                    if (li4 != null)
                    {
                        DdlEconomicCategory.SelectedIndex = DdlEconomicCategory.Items.IndexOf(li4);
                    }
                    ListItem li5 = DdlFunctionalCategory.Items.FindByValue(Request.QueryString["Fc"]);
                    if (li5 != null)
                    {
                        DdlFunctionalCategory.SelectedIndex = DdlFunctionalCategory.Items.IndexOf(li5);
                    }
                    ListItem li6 = DdlFundCategory.Items.FindByValue(Request.QueryString["F"]);
                    if (li6 != null)
                    {
                        DdlFundCategory.SelectedIndex = DdlFundCategory.Items.IndexOf(li6);
                    }
                    // Dates from the query string override the ones ShowDate has just set.
                    if (!string.IsNullOrWhiteSpace(Request.QueryString["Dt1"]))
                    {
                        date1.Text = Request.QueryString["Dt1"];
                    }
                    if (!string.IsNullOrWhiteSpace(Request.QueryString["Dt2"]))
                    {
                        date2.Text = Request.QueryString["Dt2"];
                    }

                }
                // The page size is restored even without a Page parameter, and it must match a
                // DdlNum item value to take effect.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Record_Per_Page"]))
                {
                    ListItem li7 = DdlNum.Items.FindByValue(Request.QueryString["Record_Per_Page"]);
                    if (li7 != null)
                    {
                        DdlNum.SelectedIndex = DdlNum.Items.IndexOf(li7);
                    }
                }
                // Convert.ToInt16 requires the selected item value to fit a 16-bit integer.
                int PageRows = Convert.ToInt16(DdlNum.SelectedItem.Value);
                ShowA(PageNum, PageRows);
            }
        }
        /// <summary>
        /// 填写日期
        /// </summary>
        private void ShowDate()
        {
            // The range starts on the first day of the selected year. It ends today for the
            // current year and on the last day otherwise, so a past year Y gives Y-01-01 to
            // Y-12-31.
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

        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                //当鼠标移过在行上的时候背景色会变成亮蓝色
                //当鼠标离开行的时候颜色设置为上一次的颜色
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

                //指标合计
                DSum += Convert.ToDecimal(e.Row.Cells[8].Text);
                // Data rows are bound in order and the footer after them, so the footer sees
                // complete totals. Each summed cell must hold text that Convert.ToDecimal can
                // parse.
                DUsed += Convert.ToDecimal(e.Row.Cells[13].Text);
                DRemain += Convert.ToDecimal(e.Row.Cells[14].Text);
            }
            else if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.Footer)
            {
                // The footer reuses the indexes of the summed data columns, so each total sits
                // under its column.
                e.Row.Cells[3].Text = "小计";
                e.Row.Cells[8].Text = DSum.ToString();
                e.Row.Cells[13].Text = DUsed.ToString();
                e.Row.Cells[14].Text = DRemain.ToString();
                // Remaining percentage of quota, rounded to two places: e.g. remaining 250 of 1000
                // gives 25.00; a zero quota total leaves the cell blank.
                e.Row.Cells[15].Text = DSum == 0 ? "" : Math.Round((DRemain * 100 / DSum), 2).ToString();
            }
        }

        /// <summary>
        /// This runs for header, data and footer rows alike, so every row needs at least 17 cells.
        /// Hiding cell 1 only stops it rendering; the print handlers still read its Text.
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            //自动换行
            e.Row.Style.Add("word-break", "overflow-wrap");//文本啊在一行中没有可分隔字符或可分隔字符距行的右边距离大于一个单词时换行
            //隐藏列
            e.Row.Cells[1].Visible = false;
            //列宽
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
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Suppose the list has the catch-all plus three agencies: Count is 4, so three codes
            // are copied from items 1 to 3. Any other selection sends only its own code.
            int agencyCodesLength = 1;
            if (DdlAgency.SelectedItem.Value == "所有预算单位")
            {
                agencyCodesLength = DdlAgency.Items.Count - 1;
            }
            string[] agencyCodes = new string[agencyCodesLength];
            if (DdlAgency.SelectedItem.Value == "所有预算单位")
            {
                for (int i = 0; i < agencyCodesLength; i++)
                {
                    agencyCodes[i] = DdlAgency.Items[i + 1].Value;
                }
            }
            else
            {
                agencyCodes[0] = DdlAgency.SelectedItem.Value;
            }
            // Page arguments of 0 and 0 are passed in place of the grid's page number and page
            // size.
            DataTable dt1 = ZBQuotaBLL.Select(DdlYears.SelectedItem.Value, agencyCodes, DdlDisburseType.SelectedItem.Value,
                DdlEconomicCategory.SelectedItem.Value, DdlFunctionalCategory.SelectedItem.Value, DdlFundCategory.SelectedItem.Value,
                Convert.ToDateTime(date1.Text.Trim(), mg.Cu()), Convert.ToDateTime(date2.Text.Trim(), mg.Cu()), 0, 0);
            LsC.DtToExcel(dt1, Page);
        }
        /// <summary>
        /// 在查询结果中查询
        /// </summary>
        protected void BtSearchClick(object sender, EventArgs e)
        {
            // The search starts from the cached table, so each search narrows the previous result
            // rather than the full query. LbRowSum and the pager are left unchanged.
            DataTable dt1 = LsPublicBLL.DtSearch((DataTable)Session["dt1"], tbSearch.Text.Trim());
            Session["dt1"] = dt1;
            GridView1.DataSource = dt1;
            GridView1.DataBind();
            // Rebinding reruns RowDataBound, so the footer totals cover only the matching rows.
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
            // Cell 0 of the chosen row supplies the quota ID for a relative redirect.
            Response.Redirect("SearchQuotaUsed.aspx?QuotaId=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
        }
        /// <summary>
        /// 改变预算单位
        /// </summary>
        protected void DdlAgencySelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the agency restarts the results at page 1.
            ShowA(1, Convert.ToInt16(DdlNum.SelectedItem.Value));
        }
        /// <summary>
        /// 显示提取方法
        /// </summary>
        /// <param name="PageNum">第几页</param>
        /// <param name="PageRows">每页几条</param>
        private void ShowA(int PageNum, int PageRows)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Same agency list as BtExcelClick: the catch-all expands to the value of every other
            // item.
            int agencyCodesLength = 1;
            if (DdlAgency.SelectedItem.Value == "所有预算单位")
            {
                agencyCodesLength = DdlAgency.Items.Count - 1;
            }
            string[] agencyCodes = new string[agencyCodesLength];
            if (DdlAgency.SelectedItem.Value == "所有预算单位")
            {
                for (int i = 0; i < agencyCodesLength; i++)
                {
                    agencyCodes[i] = DdlAgency.Items[i + 1].Value;
                }
            }
            else
            {
                agencyCodes[0] = DdlAgency.SelectedItem.Value;
            }
            DataTable dt1 = ZBQuotaBLL.Select(DdlYears.SelectedItem.Value, agencyCodes, DdlDisburseType.SelectedItem.Value,
                DdlEconomicCategory.SelectedItem.Value, DdlFunctionalCategory.SelectedItem.Value, DdlFundCategory.SelectedItem.Value,
                Convert.ToDateTime(date1.Text.Trim(), mg.Cu()), Convert.ToDateTime(date2.Text.Trim(), mg.Cu()), PageNum, PageRows);
            if (dt1.Rows.Count > 0)
            {
                BtExcel.Visible = true;
                // The in-result search box is shown only when the page has at least two rows.
                if (dt1.Rows.Count > 1)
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
            Session["dt1"] = dt1;
            GridView1.DataSource = dt1;
            GridView1.DataBind();
            // After binding, BtExcel, the print button and the height field all follow the grid's
            // row count, overriding the earlier BtExcel setting.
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
            // The total count uses the same filters without page arguments and drives both the
            // label and the pager.
            int rowsum = ZBQuotaBLL.Rows(DdlYears.SelectedItem.Value, agencyCodes, DdlDisburseType.SelectedItem.Value,
                DdlEconomicCategory.SelectedItem.Value, DdlFunctionalCategory.SelectedItem.Value, DdlFundCategory.SelectedItem.Value,
                Convert.ToDateTime(date1.Text.Trim(), mg.Cu()), Convert.ToDateTime(date2.Text.Trim(), mg.Cu()));
            LbRowSum.Text = "共查到" + rowsum.ToString() + "行数据";
            //分页
            if (rowsum > PageRows)
            {
                // For example, 45 rows at 20 per page builds pager links, while 20 rows at 20 per
                // page clears them. pagestr ends with an ampersand after the last filter.
                string pagestr = "Y=" + Server.UrlEncode(DdlYears.SelectedItem.Value) + "&A=" + Server.UrlEncode(DdlAgency.SelectedItem.Value) +
                    "&D=" + Server.UrlEncode(DdlDisburseType.SelectedItem.Value) + "&E=" + Server.UrlEncode(DdlEconomicCategory.SelectedItem.Value) +
                    "&Fc=" + Server.UrlEncode(DdlFunctionalCategory.SelectedItem.Value) + "&F=" + Server.UrlEncode(DdlFundCategory.SelectedItem.Value) +
                    "&Dt1=" + Server.UrlEncode(date1.Text.Trim()) + "&Dt2=" + Server.UrlEncode(date2.Text.Trim()) + "&";
                allowpage.InnerHtml = LsPublicBLL.Allowpage(rowsum, PageRows, PageNum, System.IO.Path.GetFileName(Request.Path), pagestr);
            }
            else
            {
                allowpage.InnerHtml = "";
            }
            // The second pager copies the first, so both show the same links.
            allowpage1.InnerHtml = allowpage.InnerHtml;
        }
        /// <summary>
        /// 改变年度
        /// </summary>
        protected void DdlYearsSelectedIndexChanged(object sender, EventArgs e)
        {
            // ShowDate runs first, so a year change replaces any dates the user typed before the
            // query runs.
            ShowDate();
            ShowA(1, Convert.ToInt16(DdlNum.SelectedItem.Value));
        }
        /// <summary>
        /// 打印清单
        /// </summary>
        protected void BtPrintListClick(object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                // The list print uses the ID in cell 1 for every shown row, checked or
                // not.
                sb.Append(GridView1.Rows[i].Cells[1].Text + ",");
            }
            // IDs are joined with commas and the trailing comma trimmed, so rows with IDs 5 and 8
            // give IdList=5,8. An empty grid sends an empty list.
            Response.Redirect("/zb/show/quota/QuotaContentPrintList.aspx?IdList=" + sb.ToString().TrimEnd(','));
        }
        /// <summary>
        /// 打印指标
        /// </summary>
        protected void BtPrintClick(object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                // Only checked rows are collected. Every data row needs a CheckBox1, or reading
                // Checked throws.
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    sb.Append(GridView1.Rows[i].Cells[1].Text + ",");
                }
            }
            string strid = sb.ToString().TrimEnd(',');
            // With nothing checked, the user gets an alert instead of a redirect.
            if (sb.Length > 0)
            {
                // The TbHeight text is passed unchanged as the Height parameter.
                Response.Redirect("/zb/show/quota/QuotaContentPrint.aspx?IdList=" + strid + "&Height=" + TbHeight.Text.Trim());
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请勾选指标')</script>");
            }
        }
        /// <summary>
        /// 全选
        /// </summary>
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // Each row's CheckBox1 takes the header checkbox's state, which checks or clears every
            // row on the current page.
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }
    }
}
