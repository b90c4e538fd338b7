/*
 * Lists quota usage records awaiting second review (待复审) for the selected year and lets the
 * reviewer pass or return them one at a time or in bulk. ShowAgency loads the units that have
 * pending records for the year. When there are any, it sets the date range and calls ShowUsed,
 * which fetches the records using the unit, date, amount, checker and order filters and caches
 * them in Session["dt1"]. BtCheck_Click totals the ticked rows and opens a client dialog, then
 * BtSubmitClick applies the chosen result to each ticked row. Both review paths end by calling
 * ShowAgency, so handled records leave the list and units with nothing pending drop out.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Web.UI;
using ZB.BLL;
namespace Web.zb.show.usecheck2
{
    public partial class QuotaUseCheck : Page
    {
        readonly ZbClass ZbC = new ZbClass();
        readonly LSPublic pubBLL = new LSPublic();
        readonly ZBQuota ZBQuotaBLL = new ZBQuota();
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();
        Mg mg = new Mg();
        /// <summary>
        /// Running total of cell 8 for the rows bound in this request; it starts at zero for each
        /// page instance.
        /// </summary>
        private decimal DSum;
        #region 页面加载
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
                mg = (Mg)Session["mg"];
                Session.Remove("dt1");
                ZbC.ShowYears(DdlYears);
                // Fills the checker filter for the role passed here. This must happen before
                // ShowAgency, because ShowUsed reads its selection.
                ZbC.ShowChecker(DdlChecker, "审核");
                ShowAgency();  
            }
        }
        #endregion   
        #region 显示时间    
        private void ShowDate() 
        {
            // DdlYears.Text is the selected value, so the range runs from the first of January of
            // that year to today, whatever the year.
            date1.Text = DdlYears.Text + @"-01-01";
            date2.Text = DateTime.Now.ToString("yyyy-MM-dd");
        }
        #endregion
        #region 显示定额使用列表    
        /// <summary>
        /// The category filters are fixed to their all-values and the state to 待复审, so only the
        /// unit, date, amount, checker and order controls narrow the list. The 所有预算单位 entry,
        /// present only with two or more units, expands to every code listed after it.
        /// </summary>
        private void ShowUsed()
        {
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (Mg)Session["mg"];
            int agencyCount = 1;
            if (DdlAgency.SelectedItem.Value == "所有预算单位") { agencyCount = DdlAgency.Items.Count - 1; }
            string[] strArray = new string[agencyCount];
            if (DdlAgency.SelectedItem.Value != "所有预算单位")
            {
                 strArray[0] = DdlAgency.SelectedItem.Value;
            }
            else
            {
                for (int i = 0; i < agencyCount; i++)
                {
                    strArray[i] = DdlAgency.Items[i + 1].Value;
                }

            }
            System.Data.DataTable dt = ZBQuotaBLL.SelectUse(DdlYears.SelectedItem.Value, strArray, "所有支付方式", "所有经济分类", "所有功能分类", "所有资金性质", Convert.ToDateTime(date1.Text.Trim(), mg.Cu()), Convert.ToDateTime(date2.Text.Trim(), mg.Cu()), "待复审", TbMoney.Text.Trim(), DdlChecker.SelectedItem.Value, DdlOrder.SelectedItem.Value);
            // Cached before binding so BtSearchClick can narrow it.
            Session["dt1"] = dt;
            GridView1.DataSource = dt;
            GridView1.DataBind();
            if (dt.Rows.Count > 0)
            {
                BtCheck.Visible = true;
                BtCheck2.Visible = true;
                RadioButtonList1.Visible = true;
                // The search box appears only when there are two or more rows.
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
                BtCheck.Visible = false;
                BtCheck2.Visible = false;
                RadioButtonList1.Visible = false;
                divSearch.Visible = false;
            }
        }
        #endregion
        #region 显示单位列表
        /// <summary>
        /// Loads the units with records for this year and user from SelectAgency. On a BLL error it
        /// alerts and returns, leaving the previous unit list and grid as they were.
        /// </summary>
        private void ShowAgency()
        {
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (Mg)Session["mg"];
            dsinfo = ZBQuotaBLL.SelectAgency(DdlYears.SelectedItem.Value, mg.MgId);

            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            DdlAgency.Items.Clear();
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                DivAgency.Visible = true;
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    System.Web.UI.WebControls.ListItem items = new System.Web.UI.WebControls.ListItem
                    {
                        Value = dsinfo.Ds.Tables[0].Rows[i]["agencycode"].ToString(),
                        Text = dsinfo.Ds.Tables[0].Rows[i]["agencycode"] + @" " + dsinfo.Ds.Tables[0].Rows[i]["agency"]
                    };
                    DdlAgency.Items.Add(items);
                }
                // The all-units entry is inserted first, and only when there is more than one
                // unit; ShowUsed compares its value.
                if (DdlAgency.Items.Count > 1)
                {
                    DdlAgency.Items.Insert(0, @"所有预算单位");
                }
                // ShowDate and ShowUsed run only when a unit exists, since ShowUsed needs a
                // selected unit.
                ShowDate();  
                ShowUsed();
            }
            else
            {
                DivAgency.Visible = false;
                // With no units the grid, the buttons and the cached table are cleared.
                Session.Remove("dt1");
                GridView1.DataSource = null;
                GridView1.DataBind();
                BtCheck.Visible = false;
                BtCheck2.Visible = false;
                RadioButtonList1.Visible = false;
                divSearch.Visible = false;
                // The alert names the selected year.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + DdlYears.SelectedItem.Value + "年度目前没有待复审指标。')</script>");
            }
        }
        #endregion
        #region 求和
        /// <summary>
        /// Adds cell 8, the amount column that BtCheck_Click also totals, to DSum. The footer is
        /// bound after the data rows, so it shows the total of the rows bound in this request.
        /// </summary>
        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                DSum = DSum + Convert.ToDecimal(e.Row.Cells[8].Text);
            }
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.Footer)
            {
                e.Row.Cells[2].Text = "小计";
                e.Row.Cells[8].Text = DSum.ToString();            
            }
        }
        #endregion
        #region 表格样式
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Cell 1 holds the record id that BtSubmitClick and GridView1_SelectedIndexChanging
            // pass to CheckQuotaUse. It is hidden but still counted in the integer width split.
            e.Row.Cells[1].Visible = false;
            int width = 100 / e.Row.Cells.Count;
            for (int n = 0; n < e.Row.Cells.Count; n++)
            {
                e.Row.Cells[n].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
        #endregion
        #region 下拉菜单改变
        protected void DdlAgencySelectedIndexChanged(object sender, EventArgs e)
        {
            ShowUsed();
        }
        protected void DdlYearSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowAgency();
        }
        #endregion
        #region 全选
        /// <summary>
        /// Header select-all: copies the header checkbox state to every row's CheckBox1 in the
        /// bound grid.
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
        #endregion
        #region 复审
        /// <summary>
        /// First step of bulk review: counts the ticked rows and sums their cell 8. For example,
        /// ticking rows of 100.50 and 20 shows 2 and 120.50. If any row is ticked, the result list
        /// is reset to its first option and the client function showDialog() is called; otherwise
        /// an alert asks for a selection.
        /// </summary>
        protected void BtCheck_Click(object sender, EventArgs e)
        {
            int n = 0;
            decimal  decSum;
            decSum = 0M;
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((System.Web.UI.WebControls.CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    n++;
                    decSum += Convert.ToDecimal(GridView1.Rows[i].Cells[8].Text.Trim());
                }
            }
            if (n > 0)
            {
                RadioButtonList1.ClearSelection();
                RadioButtonList1.Items[0].Selected = true;
                LbNum.Text = n.ToString();
                LbSum.Text = decSum.ToString();
                const string script = @"
                    <script type='text/javascript'>
                        showDialog();
                    </script>";
                ClientScript.RegisterStartupScript(GetType(), "ShowPopupScript", script);
            }
            else { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择支出项目')</script>"); }
        }

        /// <summary>
        /// Applies the selected result to each ticked row in grid order. On the first BLL error it
        /// alerts and returns: earlier rows are already updated, later rows are not sent and the
        /// list is not reloaded. On success, ShowAgency reloads the units and records.
        /// </summary>
        protected void BtSubmitClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (Mg)Session["mg"];
            int n = 0;
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((System.Web.UI.WebControls.CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    n++;
                    trinfo = ZBQuotaBLL.CheckQuotaUse(GridView1.Rows[i].Cells[1].Text, RadioButtonList1.SelectedItem.Value, mg.MgId, mg.MgName);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
            }        
            ShowAgency();        
        }
        #endregion
        #region 模糊查询
        /// <summary>
        /// Filters the cached table by the search text and caches the narrower result. Unlike
        /// ShowUsed, the search box stays visible for a single row.
        /// </summary>
        protected void BtSearchClick(object sender, EventArgs e)
        {
            System.Data.DataTable dt1 = pubBLL.DtSearch((System.Data.DataTable)Session["dt1"], tbSearch.Text.Trim());
            Session["dt1"] = dt1;
            GridView1.DataSource = dt1;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                BtCheck.Visible = true;
                BtCheck2.Visible = true;
                RadioButtonList1.Visible = true;
                divSearch.Visible = true;
            }
            else
            {
                BtCheck.Visible = false;
                BtCheck2.Visible = false;
                RadioButtonList1.Visible = false;
                divSearch.Visible = false;
            }
        }
        #endregion
        /// <summary>
        /// Selecting a row passes it at once with 复审通过 under the session user, then reloads through
        /// ShowAgency. On an error it alerts and leaves the grid unchanged.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
 
            mg = (Mg)Session["mg"];
            trinfo = ZBQuotaBLL.CheckQuotaUse(GridView1.Rows[e.NewSelectedIndex].Cells[1].Text, "复审通过", mg.MgId, mg.MgName);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ShowAgency();
        }
    }
}
