/*
 * Lists evaluation records for a department, staff filter, year range and level, with paging
 * links, a pie-style grade chart, a print view and an Excel export; a second page class sends
 * image-button clicks to other pages. On first load, Page_Load reads the user from Session, fills
 * the department list from that user's permissions and the two year lists from stored evaluation
 * dates, and only when the query string carries a Page number restores the filters from it and
 * calls ViewList. On a postback, Page_Load copies the controls into the string and paging fields
 * first, so TijiaoClick and ViewList read those fields. ViewList fetches one page of rows, builds
 * pager links that carry the filters back in the query string, then fetches grade totals for the
 * chart.
 */
using System;
using System.Data;
using LS.Common;

namespace Web.kh.show
{
    public partial class DepartmentKh : System.Web.UI.Page
    {
        private readonly GARTATRO.BLL.LSPermission lsPBLL = new GARTATRO.BLL.LSPermission();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private readonly GARTATRO.BLL.LSPublic LSPublicBLL = new GARTATRO.BLL.LSPublic();
        private readonly KH.BLL.KHEvaluation evaluationBLL = new KH.BLL.KHEvaluation();
        private readonly KH.BLL.KHSystem KHSystemBll = new KH.BLL.KHSystem();
        private readonly LsClass LsC = new LsClass();
        DataSet ds = new DataSet();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// Rows per page; filled from the query string on first load or from tbNum on postback,
        /// falling back to 20 in both cases.
        /// </summary>
        private int Record_Per_Page;
        /// <summary>
        /// Assigned only from the "Page" query string on first load, so on every postback it keeps
        /// its default 0 when passed to SelectEvaluation.
        /// </summary>
        private int nPage;
        private string strStaff = "";
        /// <summary>
        /// Defaults to the same text that is appended to ddlDepartment when the user may see every
        /// department.
        /// </summary>
        private string strDepartment = "所有";
        private string strPageName = "";
        private string strLeveler = "0";
        private string stryear1;
        private string stryear2;
        private int nEvaluationdate1;
        private int nEvaluationdate2;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Response.Redirect(string) ends the request, so the cast below is not reached
                // when there is no session user.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                // An empty array here leads to the no-permission alert in the else branch further
                // down.
                string[] DepartmentC = lsPBLL.GetDepartment(mg.MgId, "考核");
                if (DepartmentC.Length > 0)
                {
                    ddlDepartment.DataSource = DepartmentC;
                    ddlDepartment.DataBind();
                    // The extra entry is added only when the user's department count equals the
                    // row count of ls_department; for example 5 table rows and 5 returned
                    // departments gives 6 list items.
                    if (LSPublicBLL.Rows("ls_department") == ddlDepartment.Items.Count) ddlDepartment.Items.Add("所有");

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
                            // Duplicate dates are skipped by checking ddlYear1 alone; both lists
                            // receive the same items in the same order.
                            if (ddlYear1.Items.FindByText(dsinfo.Ds.Tables[0].Rows[i]["evaluationdate"].ToString()) == null)
                            {
                                ddlYear1.Items.Add(dsinfo.Ds.Tables[0].Rows[i]["evaluationdate"].ToString());
                                ddlYear2.Items.Add(dsinfo.Ds.Tables[0].Rows[i]["evaluationdate"].ToString());
                            }
                        }
                        // Both ends of the range default to the largest evaluationdate in the
                        // table.
                        ddlYear1.Text = dsinfo.Ds.Tables[0].Compute("max(evaluationdate)", "").ToString();
                        ddlYear2.Text = ddlYear1.Text;
                        // Only the exception is checked; the returned data is not used and dsinfo
                        // is overwritten later.
                        dsinfo = evaluationBLL.SelectEvaluationDateYear(ddlYear1.Text);
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }

                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有数据')</script>");
                        return;
                    }

                    // A missing Page parameter converts to 0, so the first visit shows no list
                    // until the user submits.
                    nPage = Convert.ToInt32(Request.QueryString["Page"], mg.Cu());
                    if (nPage > 0)
                    {
                        Record_Per_Page = Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.Cu());
                        // A missing or zero Record_Per_Page parameter gives 20 rows per page.
                        if (Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.Cu()) == 0) Record_Per_Page = 20;
                        strStaff = Server.UrlDecode(Request.QueryString["staff"]);
                        strDepartment = Server.UrlDecode(Request.QueryString["dep"]);
                        // A dep value from the URL that is not among the departments bound above
                        // stops the page with the no-permission alert.
                        if (ddlDepartment.Items.FindByValue(strDepartment) == null)
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有查询的权限。')</script>");
                            return;
                        }
                        strLeveler = Server.UrlDecode(Request.QueryString["Leveler"]);
                        stryear1 = Request.QueryString["Y1"];
                        stryear2 = Request.QueryString["Y2"];
                        ddlYear1.Text = stryear1;
                        ddlYear2.Text = stryear2;
                        // Each year from the URL goes through SelectEvaluationDateYear, and only
                        // its exception result is acted on.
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
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有查询的权限。')</script>");
                    return;
                }

            }
            else
            {
                // mg is assigned from Session only on first load, so on postback Cu() is called on
                // the freshly constructed Mg; non-numeric or empty input gives 20.
                if (!int.TryParse(tbNum.Text.Trim(), System.Globalization.NumberStyles.Integer, mg.Cu(), out Record_Per_Page))
                {
                    Record_Per_Page = 20;
                }
                strStaff = tbStaff.Text.Trim();
                strDepartment = ddlDepartment.Text;
                strLeveler = RadioButtonList1.SelectedItem.Value;
                stryear1 = ddlYear1.Text;
                stryear2 = ddlYear2.Text;
            }
        }

        protected void TijiaoClick(object sender, EventArgs e)
        {
            // Difference of the raw year values; for example 201902 minus 201801 gives 101.
            int n1 = Convert.ToInt32(ddlYear2.Text, mg.Cu()) - Convert.ToInt32(ddlYear1.Text, mg.Cu());
            // Stays 1 when SelectKhInfo returns no rows.
            int maxY = 1;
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
                    // daterangeadmin is read from the first row only; a value that does not parse
                    // shows the settings alert and stops the query.
                    maxY = Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[0]["daterangeadmin"].ToString().Trim(), mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('数据库中最大查询时段设置有误，请重新设置。')</script>");
                    return;
                }
            }
            // The limit is maxY times 100, so with maxY 1 a difference of 100 passes and 101 is
            // rejected.
            if (n1 > maxY * 100)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询年度超过" + maxY.ToString() + "年。')</script>");
                return;
            }
            // Uses the fields Page_Load filled from the controls on this postback, with nPage
            // still 0.
            ViewList();
        }

        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                // The row's previous background is kept in the page-level script variable c, which
                // onmouseout restores.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        /// <summary>
        /// Builds the list, pager and grade statistics from the fields, in that order; any failing
        /// step alerts and returns, leaving later parts as they were.
        /// </summary>
        private void ViewList()
        {
            try
            {
                // A null year converts to 0, while non-numeric text throws and reaches the catch.
                nEvaluationdate1 = Convert.ToInt32(stryear1, mg.Cu());
                nEvaluationdate2 = Convert.ToInt32(stryear2, mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('考核周期数据格式不正确。')</script>");
                return;
            }

            // The level is read from RadioButtonList1 directly rather than from strLeveler.
            dsinfo = evaluationBLL.SelectEvaluation(Record_Per_Page, nPage, strStaff, strDepartment, nEvaluationdate1, nEvaluationdate2, RadioButtonList1.SelectedItem.Value);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // DsRowsCount is the total match count, which can exceed the rows of the current page
            // in ds.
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
                // With no rows the grid is emptied and pager links are cleared, but Panel1 keeps
                // its current visibility.
                plOutput.Visible = false;
                GridView1.DataSource = null;
                GridView1.DataBind();
                allowpage.InnerHtml = "";
            }

            // Pager links are built only when the total exceeds one page; for example 45 rows at
            // 20 per page gives links, while 20 rows gives none.
            if (Record_Per_Page < dsinfo.DsRowsCount)
            {
                strPageName = System.IO.Path.GetFileName(Request.Path);
                // Carries staff, dep, Y1, Y2 and Leveler, which the first-load branch reads back;
                // the string ends with "&".
                string strquery = "staff=" + Server.UrlEncode(strStaff)
                    + "&dep=" + Server.UrlEncode(strDepartment)
                    + "&Y1=" + Server.UrlEncode(stryear1)
                    + "&Y2=" + Server.UrlEncode(stryear2)
                    + "&Leveler=" + Server.UrlEncode(RadioButtonList1.SelectedItem.Value) + "&";
                allowpage.InnerHtml = LSPublicBLL.Allowpage(dsinfo.DsRowsCount, Record_Per_Page, nPage, strPageName, strquery);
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
            else allowpage.InnerHtml = "";

            //统计
            dsinfo = evaluationBLL.SelectEvaluationTongji(strStaff, strDepartment, nEvaluationdate1, nEvaluationdate2, RadioButtonList1.SelectedItem.Value);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Each column of the tongji table is one grade and row 0 holds its count, so zero
            // columns hides the statistics block.
            if (dsinfo.Ds.Tables["tongji"].Columns.Count > 0)
            {
                tongji.Visible = true;
                string[] X = new string[dsinfo.Ds.Tables["tongji"].Columns.Count];
                for (int i = 0; i < dsinfo.Ds.Tables["tongji"].Columns.Count; i++)
                {
                    X[i] = dsinfo.Ds.Tables["tongji"].Columns[i].ColumnName;
                }
                int[] Y = new int[dsinfo.Ds.Tables["tongji"].Columns.Count];
                for (int i = 0; i < dsinfo.Ds.Tables["tongji"].Columns.Count; i++)
                {
                    // Counts come from row 0 only and must parse as integers, or Convert.ToInt32
                    // throws.
                    Y[i] = Convert.ToInt32(dsinfo.Ds.Tables["tongji"].Rows[0][i].ToString(), mg.Cu());
                }
                // Column names become the point labels and counts the values; the label format
                // shows each name with its share of the total.
                Chart1.Series["Series1"].Points.DataBindXY(X, Y);
                Chart1.Series[0].Label = "#AXISLABEL：#PERCENT ";//设置 系列 的数据点 标签显示格式
                Chart1.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = true;//3d效果显示

                System.Text.StringBuilder strB = new System.Text.StringBuilder();
                for (int i = 0; i < dsinfo.Ds.Tables["tongji"].Columns.Count; i++)
                {
                    // Writes one line per grade with its count, separated by HTML breaks.
                    strB.Append("等第" + dsinfo.Ds.Tables["tongji"].Columns[i].ColumnName + "共有" + dsinfo.Ds.Tables["tongji"].Rows[0][i].ToString() + "人次。</br>");
                }
                rank.InnerHtml = strB.ToString();
            }
            else
            {
                tongji.Visible = false;
                rank.InnerHtml = "";
            }
        }
        /// <summary>
        /// Reads the years and filters from the controls directly, so it does not depend on a prior
        /// ViewList call.
        /// </summary>
        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            //打印
            try
            {
                nEvaluationdate1 = Convert.ToInt32(ddlYear1.Text, mg.Cu());
                nEvaluationdate2 = Convert.ToInt32(ddlYear2.Text, mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('考核周期数据格式不正确。')</script>");
                return;
            }
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text.Trim();
            // Uses the parameter names L, strDate1 and strDate2, which differ from those in the
            // pager links.
            string strQury = "staff=" + Server.UrlEncode(strStaff)
                    + "&dep=" + Server.UrlEncode(strDepartment)
                    + "&L=" + Server.UrlEncode(RadioButtonList1.SelectedItem.Value) + "&";
            // Server.Transfer runs KhPrint.aspx in the same request, so the browser address does
            // not change.
            Server.Transfer("KhPrint.aspx?" + strQury + "strDate1=" + nEvaluationdate1.ToString(mg.Cu()) + "&strDate2=" + nEvaluationdate2.ToString(mg.Cu()));

        }
        /// <summary>
        /// Calls the SelectEvaluation overload without paging arguments, so the export takes every
        /// matching row rather than the current page.
        /// </summary>
        protected void BtToExcelClick(object sender, EventArgs e)
        {
            try
            {
                nEvaluationdate1 = Convert.ToInt32(ddlYear1.Text.Trim(), mg.Cu());
                nEvaluationdate2 = Convert.ToInt32(ddlYear2.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('考核周期数据格式不正确。')</script>");
                return;
            }
            strDepartment = ddlDepartment.Text.Trim();
            strStaff = tbStaff.Text.Trim();
            dsinfo = evaluationBLL.SelectEvaluation(strStaff, strDepartment, nEvaluationdate1, nEvaluationdate2, RadioButtonList1.SelectedItem.Value);
            // On an exception nothing is exported and no alert is shown.
            if (dsinfo.StrException == null)
            {
                LsC.DtToExcel(dsinfo.Ds.Tables[0], this.Page);
            }

        }
        /// <summary>
        /// Runs for every created row, header included, so the second column is hidden in all of
        /// them.
        /// </summary>
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Cells[1].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");//折行
            // Integer division: 7 cells give 14 percent each, 98 percent in total; more than 100
            // cells would give 0.
            int nglen = 100 / e.Row.Cells.Count; //gridview 的列宽
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + nglen.ToString(mg.Cu()) + "%");
            }
        }
    }
    public partial class Desk : System.Web.UI.Page
    {
        private readonly LsClass LsC = new LsClass();
        protected void Page_Load(object sender, EventArgs e)
        {
            // The three extra image areas appear only when OA_projectA is set and is not exactly
            // the "数据管理系统" text under ordinal comparison.
            if (Session["OA_projectA"] != null && !string.Equals(Session["OA_projectA"].ToString(), "数据管理系统",StringComparison.Ordinal))
            {
                divImgStaff.Visible = true;
                divImgNotice.Visible = true;
                divImgGuestbook.Visible = true; //留言板 通知 通讯录 
            }
        }
        protected void ImageBtnClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // The clicked button's ID is the only input passed on to Tiaozhuan.
            System.Web.UI.WebControls.ImageButton ImageButton1 = (System.Web.UI.WebControls.ImageButton)sender;
             LsC.Tiaozhuan(ImageButton1.ID,this.Page );
        }
      

        protected void ImageBtnYWClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            string strID = ((System.Web.UI.WebControls.ImageButton)sender).ID;
            // IDs other than the three listed match no case, so the click does nothing.
            switch (strID)
            {
                case "ImageKh":
                    Response.Redirect("Kh.aspx");
                    break;
                case "ImageYg":
                    Response.Redirect("KhEvaluate.aspx");
                    break;
                case "ImageXj":
                    Response.Redirect("KHAddSummary.aspx");
                    break;
            }
        }

    }
}
