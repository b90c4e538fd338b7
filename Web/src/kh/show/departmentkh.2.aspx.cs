/*
 * Serves a report page of evaluation records, filtered by department, staff name, a from/to cycle
 * range and a radio-button level, with paging, a grade-distribution chart, a print view and an
 * Excel export. On first load, Page_Load fills the department and year lists from the permission
 * and cycle data. When the URL carries a page number, it also restores the filters from the query
 * string and shows that page. On postback it rebuilds the filter fields from the controls, because
 * fields start fresh on every request. The query button and the paging links both end in viewList,
 * which runs the paged query, writes paging links carrying the same parameters back to this page,
 * and then draws the statistics.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.DataVisualization.Charting;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.IO;
using System.Text;

namespace Web.kh.show
{
    public partial class departmentkh : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Permission lsPBLL = new GARTATRO.BLL.LS_Permission();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        KH.BLL.KH_Evaluation evaluationBLL = new KH.BLL.KH_Evaluation();
        KH.BLL.KH_System KHSystemBll = new KH.BLL.KH_System();
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();

        /// <summary>
        /// Filter values shared by Page_Load, the click handlers and viewList, reset to these
        /// defaults on each request; "所有" is the all-departments item that Page_Load may add to the
        /// list.
        /// </summary>
        private string strStaff = "";
        private string strDepartment = "所有";
        private string strPageName = "";
        private string strLeveler = "0";

        /// <summary>
        /// The page number comes only from the query string, so on a plain postback it stays 0.
        /// </summary>
        private DataSet ds;
        private int Record_Per_Page;
        private int nPage;
        private string stryear1;
        private string stryear2;
        private int nEvaluationdate1;
        private int nEvaluationdate2;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                #region A user privilege
                // With the default overload, Response.Redirect ends the request, so the cast below
                // never runs without a session user.
                if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
                mg = (GARTATRO.Model.mg)Session["mg"];
                #endregion
                #region 部门列表
                dsinfo = lsPBLL.selectPermission_staff(mg.mgid, "考核");//得到部门信息
                // Every back-end call returns its error text in strException; the pattern here
                // shows it in an alert and stops loading.
                if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    ddlDepartment.DataSource = dsinfo.ds;
                    ddlDepartment.DataTextField = "managedepartment";
                    ddlDepartment.DataBind();
                    dsinfo = departBLL.selectdepartment();
                    if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                    //判断是否是总经理
                    if (dsinfo.ds.Tables[0].Rows.Count == ddlDepartment.Items.Count)
                    {
                        ddlDepartment.Items.Add("所有");
                    }
                #endregion
                #region 得到考核周期
                    dsinfo = evaluationBLL.selectevaluationdate_y();//得到考核周期信息
                    if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                        {
                            // Cycle rows can repeat a year, so FindByText keeps each year once;
                            // both lists always get the same items.
                            if (ddlYear1.Items.FindByText(dsinfo.ds.Tables[0].Rows[i]["evaluationdate"].ToString()) == null)
                            {
                                ddlYear1.Items.Add(dsinfo.ds.Tables[0].Rows[i]["evaluationdate"].ToString());
                                ddlYear2.Items.Add(dsinfo.ds.Tables[0].Rows[i]["evaluationdate"].ToString());
                            }
                        }
                        // Both ends of the range start at the largest cycle value in the table.
                        ddlYear1.Text = dsinfo.ds.Tables[0].Compute("max(evaluationdate)", "").ToString();
                        ddlYear2.Text = ddlYear1.Text;
                        dsinfo = evaluationBLL.selectevaluationdate_year(ddlYear1.Text);//得到考核周期信息
                        if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                    }
                    else { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有数据')</script>"); return; }
                #endregion
                #region 显示人员数据、设置页码
                    // A missing Page parameter converts from null to 0, so a fresh visit shows
                    // empty lists until the user queries; the links built in viewList set Page
                    // above 0.
                    nPage = Convert.ToInt32(Request.QueryString["Page"], mg.cu());
                    if (nPage > 0)
                    {
                        Record_Per_Page = Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.cu());
                        // A missing or zero page size falls back to 20 rows.
                        if (Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.cu()) == 0) { Record_Per_Page = 20; }//if页面初始加载后，页码为0;
                        // These parameter names must match the ones viewList writes into its
                        // paging links, or paging would lose the filters.
                        strStaff = Server.UrlDecode(Request.QueryString["staff"]);
                        strDepartment = Server.UrlDecode(Request.QueryString["dep"]);
                        strLeveler = Server.UrlDecode(Request.QueryString["Leveler"]);
                        stryear1 = Request.QueryString["Y1"];
                        stryear2 = Request.QueryString["Y2"];
                        ddlYear1.Text = stryear1; ddlYear2.Text = stryear2;
                        dsinfo = evaluationBLL.selectevaluationdate_year(stryear1);//得到考核周期信息
                        if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                        dsinfo = evaluationBLL.selectevaluationdate_year(stryear2);//得到考核周期信息
                        if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                        tbStaff.Text = strStaff; tbNum.Text = Record_Per_Page.ToString(mg.cu());
                        ddlDepartment.Text = strDepartment;
                        // Reads the department back from the control, so the query uses the item
                        // that the list actually selected.
                        strDepartment = ddlDepartment.Text;
                        RadioButtonList1.SelectedValue = strLeveler;
                        viewList();//查出数据
                    #endregion
                    }
                }
                else { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您没有查询的权限。')</script>"); }
            }
            
            else
            {
                // A blank or non-numeric page size falls back to 20 rather than failing the
                // postback.
                try { Record_Per_Page = Convert.ToInt32(tbNum.Text.Trim(), mg.cu()); }
                catch { Record_Per_Page = 20; }
                strStaff = tbStaff.Text.Trim();
                strDepartment = ddlDepartment.Text;
                strLeveler = RadioButtonList1.SelectedItem.Value;
                stryear1 = ddlYear1.Text;
                stryear2 = ddlYear2.Text;
            }
        }
        protected void tijiao_Click(object sender, EventArgs e)
        {
            // The span is the plain difference of the two selected cycle values; a reversed range
            // gives a negative n and always passes the check below.
            int n= (Convert.ToInt32(ddlYear2.Text, mg.cu()) - Convert.ToInt32(ddlYear1.Text, mg.cu()));//时间段
            int k = 1;
            dsinfo = KHSystemBll.selectkhinfo();//得到权限设置中的时间段
            if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            if(dsinfo.ds.Tables[0].Rows.Count>0)
            {
                // The allowed span k comes from the first settings row; if no row exists, k stays
                // 1, and a value that cannot be parsed stops the query.
                try { k = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["daterangeadmin"].ToString().Trim(), mg.cu()); }
                catch { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('数据库中最大查询时段设置有误，请重新设置。')</script>"); return; }
            }
            // With k = 1, a difference of 100 passes and 101 is rejected, while the message
            // reports the limit as k.
            if (n > k * 100) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询年度超过" + k.ToString() + "年。')</script>"); return; };
            viewList();
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Saves the row's current background in the script variable c so that onmouseout
                // can restore it after the highlight.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        #region  显示数据   DataBind()
        /// <summary>
        /// Parses the year strings, runs the paged query for the current page and size, and then
        /// runs a separate statistics query over the same filters for the chart.
        /// </summary>
        private void viewList()
        {
            try
            {
                // A non-numeric year stops the whole view, so neither the grid nor the chart is
                // refreshed.
                nEvaluationdate1 = Convert.ToInt32(stryear1, mg.cu());
                nEvaluationdate2 = Convert.ToInt32(stryear2, mg.cu());
            }
            catch { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('考核周期数据格式不正确。')</script>"); return; }
            dsinfo = evaluationBLL.selectEvaluation(Record_Per_Page, nPage, strStaff, strDepartment,nEvaluationdate1,nEvaluationdate2, RadioButtonList1.SelectedItem.Value);//查询数据
            if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            else
            {
                // dsrowscount is the total matching rows, not just the rows on this page, and
                // paging is decided from it.
                lbRowscountview.Text = "共查到 " + dsinfo.dsrowscount + " 行数据。";
                ds = dsinfo.ds;
                if (ds.Tables[0].Rows.Count > 0)
                {
                    GridView1.DataSource = ds;
                    GridView1.DataBind();
                    plOutput.Visible = true;
                    Panel1.Visible = true;
                }
                else
                {
                    plOutput.Visible = false;
                    GridView1.DataSource = null;
                    GridView1.DataBind();
                    allowpage.InnerHtml = "";
                }
                //分页
                if (Record_Per_Page < dsinfo.dsrowscount)//当每页显示的行数<数据内的总行数时
                {
                    strPageName = Path.GetFileName(Request.Path);
                    // Filters are URL-encoded into the links, which Page_Load decodes when a link
                    // is followed; the trailing '&' lets the paging helper append its own
                    // parameters.
                    string strUrlParameter = "staff=" + Server.UrlEncode(strStaff) + "&dep=" + Server.UrlEncode(strDepartment) + "&Y1=" + Server.UrlEncode(stryear1) + "&Y2=" + Server.UrlEncode(stryear2) + "&Leveler=" + Server.UrlEncode(RadioButtonList1.SelectedItem.Value) + "&";
                    GARTATRO.Model.allowpaging ms = Allowpages.AllowpageList(dsinfo.dsrowscount, Record_Per_Page, nPage, strPageName, strUrlParameter);
                    allowpage.InnerHtml = ms.strHtml;
                    GridView1.DataSource = dsinfo.ds;
                    GridView1.DataBind();
                    if (dsinfo.ds.Tables[0].Rows.Count > 0) { plOutput.Visible = true; }
                    else { plOutput.Visible = false; }
                }
                else allowpage.InnerHtml = "";
            
             #region 分析图
                dsinfo = evaluationBLL.selectEvaluation_tongji(strStaff, strDepartment, nEvaluationdate1, nEvaluationdate2, RadioButtonList1.SelectedItem.Value);//得到统计结果
                if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                // Each column of the tongji table is one grade and its first row holds the count,
                // so a table with no columns hides the chart section.
                if (dsinfo.ds.Tables["tongji"].Columns.Count > 0)
                {
                    tongji.Visible = true;
                    string[] xValues = new string[dsinfo.ds.Tables["tongji"].Columns.Count];
                    for (int j = 0; j < dsinfo.ds.Tables["tongji"].Columns.Count; j++)
                    {
                        xValues[j] = dsinfo.ds.Tables["tongji"].Columns[j].ColumnName;
                    }
                    int[] yValues = new int[dsinfo.ds.Tables["tongji"].Columns.Count];
                    for (int j = 0; j < dsinfo.ds.Tables["tongji"].Columns.Count; j++)
                    {
                        // Only the first row is read; a count that is not an integer throws here,
                        // because this conversion is not inside a try.
                        yValues[j] = Convert.ToInt32(dsinfo.ds.Tables["tongji"].Rows[0][j].ToString(), mg.cu());
                    }
                    Chart1.Series["Series1"].Points.DataBindXY(xValues, yValues);
                    // Chart keywords make each label show the grade name and its share of the
                    // total.
                    Chart1.Series[0].Label = "#AXISLABEL：#PERCENT ";
                    Chart1.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = true;
                    StringBuilder sb1 = new StringBuilder();
                    for (int k = 0; k < dsinfo.ds.Tables["tongji"].Columns.Count; k++)
                    {
                        // Writes one line per grade, in column order, with the same counts the
                        // chart uses.
                        sb1.Append("等第" + dsinfo.ds.Tables["tongji"].Columns[k].ColumnName + "共有" + dsinfo.ds.Tables["tongji"].Rows[0][k].ToString() + "人次。</br>");
                    }
                    rank.InnerHtml = sb1.ToString();
                }
                else { tongji.Visible = false; rank.InnerHtml = ""; }
             #endregion
            }
        }
        #endregion
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            // The print view re-reads the filters from the controls, not from the fields, so it
            // uses what is on screen even when no query has run.
            try { nEvaluationdate1 = Convert.ToInt32(ddlYear1.Text, mg.cu()); nEvaluationdate2 = Convert.ToInt32(ddlYear2.Text, mg.cu()); }
            catch { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('考核周期数据格式不正确。')</script>"); return; }
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text.Trim();
            // The print page receives the level as "L" and the cycle range as strDate1 and
            // strDate2, not under the names used by the paging links.
            string strUrlParameter = "staff=" + Server.UrlEncode(strStaff) + "&dep=" + Server.UrlEncode(strDepartment) + "&L=" + Server.UrlEncode(RadioButtonList1.SelectedItem.Value) + "&";
            Server.Transfer("khprint.aspx?" + strUrlParameter + "strDate1=" + nEvaluationdate1.ToString(mg.cu()) + "&strDate2=" + nEvaluationdate2.ToString(mg.cu()));
        }
        protected void btToExcel_Click(object sender, EventArgs e)
        {
            try { nEvaluationdate1 = Convert.ToInt32(ddlYear1.Text.Trim(), mg.cu()); nEvaluationdate2 = Convert.ToInt32(ddlYear2.Text.Trim(), mg.cu()); }
            catch { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('考核周期数据格式不正确。')</script>"); return; }
            strDepartment = ddlDepartment.Text.Trim();
            strStaff = tbStaff.Text.Trim();
            // This overload takes no page size or number, so the export covers every matching row,
            // not only the visible page.
            dsinfo = evaluationBLL.selectEvaluation(strStaff, strDepartment, nEvaluationdate1, nEvaluationdate2, RadioButtonList1.SelectedItem.Value);//数据转换到excel
            // When the query reports an error, nothing is exported and no message is shown.
            if (dsinfo.strException == null)
            {
                lspub.DtToExcel(dsinfo.ds.Tables[0], Page);
            }
        }
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for every created row, the header included, so the second column stays bound
            // but is never rendered.
            e.Row.Cells[1].Visible = false;
        }
    }
}
