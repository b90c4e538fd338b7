/*
 * Runs an administrator's query over assessment results, filtered by staff name, department, grade
 * and a range of assessment periods, and shows a paged grid, a row count and a per-grade chart and
 * list. Page_Load checks the session and role, fills the dropdowns on first load, and either
 * reloads a query from the pager's query string or copies the current control values into fields
 * on postback. viewList reads only those fields, so any handler that calls it depends on Page_Load
 * having filled them first in the same request. The print and Excel handlers reuse the same
 * filters, for another page and for a full, unpaged export.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.IO;
using System.Globalization;


namespace Web.kh.admin
{
    public partial class login_kh : System.Web.UI.Page
    {
        DataSet ds;
        #region 变量区域        
        /// <summary>
        /// Rows per page: from the query string or tbNum, and 20 when either is missing, zero or
        /// unparsable.
        /// </summary>
        private int Record_Per_Page;              //每页显示的记录数
        /// <summary>
        /// Stays 0 on postbacks and on first loads without a Page parameter, because only the
        /// query-string branch of Page_Load assigns it.
        /// </summary>
        private int nPage;                        //当前页码 
        /// <summary>
        /// Both period strings are refilled on each request, from the query string or from the year
        /// dropdowns, before viewList parses them.
        /// </summary>
        private string stryear1;                  //查询年度1
        private string stryear2;                  //查询年度2

        private int nEvaluationdate1;              //考核周期1
        private int nEvaluationdate2;              //考核周期2

        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        KH.BLL.KH_Evaluation evaluationBLL = new KH.BLL.KH_Evaluation();
        KH.BLL.KH_System KHSystemBll = new KH.BLL.KH_System();
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        /// <summary>
        /// Default filter values, which Page_Load overwrites before any query runs.
        /// </summary>
        string strStaff = "";
        string strDepartment = "所有";
        string strPageName = "";    //文件名
        string strLeveler = "0";    //考核结果等第

        #endregion

        #region 初始页面
        protected void Page_Load(object sender, EventArgs e)
        {            
            // The session entry is cast below and its mgrank checked, so a session without it is
            // sent back to the login page.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");  //返回登录页面
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Access requires mgrank to contain either of the two administrator rank strings;
            // otherwise the script alerts, sends the parent window to the main page and ends the
            // response.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("考核管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
                return;
            }
            if (!Page.IsPostBack)
            {

                dsinfo = departBLL.selectdepartment();
                ddlDepartment.DataSource = dsinfo.ds.Tables[0];
                ddlDepartment.DataTextField = "department";
                ddlDepartment.DataBind();
                // The "所有" entry is inserted at index 0 so it is the default and can be passed on
                // as the department filter.
                ddlDepartment.Items.Insert(0, "所有");


                dsinfo = evaluationBLL.selectevaluationdate_y();
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        // The result may repeat a period, so each text is added to both year lists
                        // only the first time it appears.
                        if (ddlYear1.Items.FindByText(dsinfo.ds.Tables[0].Rows[i]["evaluationdate"].ToString()) == null)
                        {
                            ddlYear1.Items.Add(dsinfo.ds.Tables[0].Rows[i]["evaluationdate"].ToString());
                            ddlYear2.Items.Add(dsinfo.ds.Tables[0].Rows[i]["evaluationdate"].ToString());
                        }
                    }
                    // Both lists default to the largest period value in the result, so the first
                    // query covers a single period.
                    ddlYear1.Text = dsinfo.ds.Tables[0].Compute("max(evaluationdate)", "").ToString();
                    ddlYear2.Text = ddlYear1.Text;
                    // Only strException is checked here; the lookup's data is not used.
                    dsinfo = evaluationBLL.selectevaluationdate_year(ddlYear1.Text);
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有数据')</script>");
                    return;
                }


                // A missing Page parameter converts to 0, which skips the restore branch, so a
                // plain first visit shows no results until a query is submitted.
                nPage = Convert.ToInt32(Request.QueryString["Page"], mg.cu());
                if (nPage > 0)
                {
                    Record_Per_Page = Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.cu());
                    // A missing or zero Record_Per_Page converts to 0 and falls back to 20.
                    if (Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.cu()) == 0)
                    {
                        Record_Per_Page = 20;
                    }
                    // These keys match the ones viewList writes into the pager links, so following
                    // a link restores the same filters and shows the requested page.
                    strStaff = Server.UrlDecode(Request.QueryString["staff"]);
                    strDepartment = Server.UrlDecode(Request.QueryString["dep"]);
                    strLeveler = Server.UrlDecode(Request.QueryString["Leveler"]);
                    stryear1 = Request.QueryString["Y1"];
                    stryear2 = Request.QueryString["Y2"];
                    ddlYear1.Text = stryear1;
                    ddlYear2.Text = stryear2;
                    // Only strException is checked for the two restored periods, which stops the
                    // query with an alert when the lookup fails.
                    dsinfo = evaluationBLL.selectevaluationdate_year(stryear1);
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    dsinfo = evaluationBLL.selectevaluationdate_year(stryear2);
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    tbStaff.Text = strStaff;
                    tbNum.Text = Record_Per_Page.ToString(mg.cu());
                    ddlDepartment.Text = strDepartment;
                    RadioButtonList1.SelectedValue = strLeveler;

                    viewList();
                }
            }
            else
            {
                // Fields do not keep their values between requests, so each postback reloads the
                // filters from the controls before a handler runs.
                if (!int.TryParse(tbNum.Text.Trim(), NumberStyles.Integer, mg.cu(), out Record_Per_Page))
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
        #endregion

        #region 提交
        protected void tijiao_Click(object sender, EventArgs e)
        {
            // Period values are subtracted as plain integers, so the limit below works in those
            // units.
            int yearcha = Convert.ToInt32(ddlYear2.Text, mg.cu()) - Convert.ToInt32(ddlYear1.Text, mg.cu());

            // Used when the system table has no rows.
            int yearrangeadmin = 1;
            dsinfo = KHSystemBll.selectkhinfo();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                try
                {
                    yearrangeadmin = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["daterangeadmin"].ToString().Trim(), mg.cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('数据库中最大查询时段设置有误，请重新设置。')</script>");
                    return;
                }
            }

            // Each unit of daterangeadmin allows a span of 100 in period value: with 1, periods
            // 202301 to 202401 differ by 100 and pass, while 202301 to 202402 differ by 101 and
            // are rejected.
            if (yearcha > yearrangeadmin * 100)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询年度超过" + yearrangeadmin.ToString() + "年。')</script>");
                return;
            }
            viewList();
        }
        #endregion

        #region  行鼠标效果
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)//鼠标状态
            {
                // The current background is saved in the page-wide script variable c on mouseover
                // and restored from it on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        #endregion



        #region 查询视图
        private void viewList()
        {
            try
            {
                // Both strings come from Page_Load, which has already filled them for this
                // request.
                nEvaluationdate1 = Convert.ToInt32(stryear1, mg.cu());
                nEvaluationdate2 = Convert.ToInt32(stryear2, mg.cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('考核周期数据格式不正确。')</script>");
                return;
            }
            // The paged overload is passed nPage, which is still 0 for a query submitted with the
            // button.
            dsinfo = evaluationBLL.selectEvaluation(Record_Per_Page, nPage, strStaff, strDepartment, nEvaluationdate1, nEvaluationdate2,RadioButtonList1.SelectedItem.Value);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // dsrowscount is the total match count, which may be larger than the rows on the
            // current page.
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
            // A pager is built only when the matches do not fit on one page; otherwise the pager
            // cell is cleared.
            if (Record_Per_Page < dsinfo.dsrowscount)
            {
                strPageName = Path.GetFileName(Request.Path);
                string strParameter;

                // The filter values are URL-encoded and the string ends with "&" so that more
                // parameters can be appended after it.
                strParameter = "staff=" + Server.UrlEncode(strStaff) + "&dep=" + Server.UrlEncode(strDepartment) + "&Y1=" + Server.UrlEncode(stryear1) + "&Y2=" + Server.UrlEncode(stryear2) + "&Leveler=" + Server.UrlEncode(RadioButtonList1.SelectedItem.Value) + "&";
                GARTATRO.Model.allowpaging allowpages = Allowpages.AllowpageList(dsinfo.dsrowscount, Record_Per_Page, nPage, strPageName, strParameter);
                allowpage.InnerHtml = allowpages.strHtml;
                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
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
                allowpage.InnerHtml = "";//清空分页
            }

            //等第统计 
            dsinfo = evaluationBLL.selectEvaluation_tongji(strStaff, strDepartment, nEvaluationdate1, nEvaluationdate2, RadioButtonList1.SelectedItem.Value);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // The tongji table has one column per grade, with its count in row 0; with no columns
            // the chart is left as it is and the list is cleared.
            if (dsinfo.ds.Tables["tongji"].Columns.Count > 0)
            {
                #region 统计图
                string[] xValues = new string[dsinfo.ds.Tables["tongji"].Columns.Count];
                for (int i = 0; i < dsinfo.ds.Tables["tongji"].Columns.Count; i++)
                {
                    xValues[i] = dsinfo.ds.Tables["tongji"].Columns[i].ColumnName;
                }
                int[] yValues = new int[dsinfo.ds.Tables["tongji"].Columns.Count]; //显示数量
                for (int i = 0; i < dsinfo.ds.Tables["tongji"].Columns.Count; i++)
                {
                    yValues[i] = Convert.ToInt32(dsinfo.ds.Tables["tongji"].Rows[0][i].ToString()); //每个值
                }
                // Column names become x values and row-0 counts become y values: columns A and B
                // holding 3 and 1 give points (A,3) and (B,1), which the label below shows as 75%
                // and 25%.
                Chart1.Series["Series1"].Points.DataBindXY(xValues, yValues);

                //显示百分比
                Chart1.Series[0].Label = "#AXISLABEL：#PERCENT ";

                Chart1.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = true; //立体效果
                #endregion

                #region 列表
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int i = 0; i < dsinfo.ds.Tables["tongji"].Columns.Count; i++)
                {
                    // Writes one line per grade with the grade name and its count.
                    sb.Append("等第" + dsinfo.ds.Tables["tongji"].Columns[i].ColumnName + "共有" + dsinfo.ds.Tables["tongji"].Rows[0][i].ToString() + "人次。</br>");
                }
                rank.InnerHtml = sb.ToString();
                #endregion
            }
            else
            {
                rank.InnerHtml = "";
            }


        }
        #endregion

        #region 打印预览
        /// <summary>
        /// The years come from the fields set by Page_Load on this postback, and the filters travel
        /// in the query string of a server-side transfer to the print page.
        /// </summary>
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text.Trim();
            string strParameter = "staff=" + Server.UrlEncode(strStaff) + "&dep=" + Server.UrlEncode(strDepartment) + "&Leveler=" + Server.UrlEncode(RadioButtonList1.SelectedItem.Value) + "&";
            Server.Transfer("login_khprint.aspx?" + strParameter + "Y1=" + stryear1 + "&Y2=" + stryear2);
        }
        #endregion

        #region 导出
        /// <summary>
        /// The years are read straight from the dropdowns and the non-paged overload is used, so
        /// the export holds every matching row.
        /// </summary>
        protected void btToExcel_Click(object sender, EventArgs e)
        {
            try
            {
                nEvaluationdate1 = Convert.ToInt32(ddlYear1.Text.Trim(), mg.cu());
                nEvaluationdate2 = Convert.ToInt32(ddlYear2.Text.Trim(), mg.cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('考核周期数据格式不正确。')</script>");
                return;
            }
            strDepartment = ddlDepartment.Text.Trim();
            strStaff = tbStaff.Text.Trim();

            dsinfo = evaluationBLL.selectEvaluation(strStaff, strDepartment, nEvaluationdate1, nEvaluationdate2,RadioButtonList1.SelectedItem.Value);

            // When the query reports an exception, nothing is exported and no message is shown.
            if (dsinfo.strException == null)
            {
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);      ////数据导入Excel
            }
        }
        #endregion

        #region 隐藏第二列
        /// <summary>
        /// Runs for every row type, including the header, so the second column stays hidden in
        /// every row.
        /// </summary>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[1].Visible = false;
        }
        #endregion
    }
}
