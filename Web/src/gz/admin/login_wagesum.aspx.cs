/*
 * Serves a wage query page that lists summed or monthly-average wage figures for one project,
 * filtered by staff text, department and a date span. Page_Load checks the session manager and
 * rank, then on first load fills the project list and the department list and sets default dates.
 * The query, Excel and print-view handlers each copy the form inputs into page fields. The query
 * handler also checks the date span against a stored limit before viewList fetches and binds the
 * data. The print view passes the same inputs on to another page by query string.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using GARTATRO.Model;

namespace Web.gz.admin
{
    public partial class login_wagesum : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        GZ.BLL.GZ_Wage wageBLL = new GZ.BLL.GZ_Wage();
        GZ.BLL.GZ_Project projectBLL = new GZ.BLL.GZ_Project();
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();
        GZ.BLL.GZ_System gzsystemBLL = new GZ.BLL.GZ_System();
        /// <summary>
        /// The string fields are filled from the form at the start of each button handler, and
        /// viewList reads them, so btnQuery_Click sets them before it calls viewList.
        /// </summary>
        DataSet ds; string strStaff; string strDepartment; string strDateStar; string strDateEnd; string strPageType;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The rank is matched by substring, so any rank text that contains either
            // administrator name passes.
            if (!(mg.mgrank.Contains("超级管理员")|| mg.mgrank.Contains("工资管理员")))//当权限等级等于
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
                return;
            }
            if (!this.Page.IsPostBack)
            {
                dsinfo = projectBLL.selecttree();
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }
                // A wage administrator sees only projects whose comma-separated managers column
                // holds their exact login; for example, managers "a,b" lists the project for login
                // "b" but not for login "bb".
                if (mg.mgrank.Contains("工资管理员"))//当权限等级等于
                {
                    rblProjectA.Items.Clear();
                    for (int j = 0; j < dsinfo.ds.Tables[0].Rows.Count; j++)
                    {
                        string[] strAdmin = dsinfo.ds.Tables[0].Rows[j]["managers"].ToString().Split(',');
                        for (int i = 0; i < strAdmin.Count(); i++)
                        {
                            if (strAdmin[i] == mg.mglogin)
                            {
                                rblProjectA.Items.Add(dsinfo.ds.Tables[0].Rows[j]["project"].ToString());
                                // The break adds a project once, even if the login appears in its
                                // managers list more than once.
                                break;
                            }
                        }
                    }
                    if (rblProjectA.Items.Count > 0)
                    {
                        rblProjectA.Items[0].Selected = true;
                    }
                    else
                    { 
                        // A wage administrator who matches no project gets an alert and the parent
                        // frame is sent back to the main page.
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "","<script>alert('您暂时还没有管理权限，请联系超级管理员设置。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                        return;
                    }
                }
                else
                {
                    // Every other allowed rank sees all projects from the tree query.
                    rblProjectA.DataSource = dsinfo.ds.Tables[0];
                    rblProjectA.DataTextField = "project";
                    rblProjectA.DataBind();
                    if (rblProjectA.Items.Count > 0)
                    {
                        rblProjectA.Items[0].Selected = true;
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请到模块管理中添加模块');window.location.href='login_projectA.aspx'</script>");
                        return;
                    }
                }
                dsinfo = departBLL.selectdepartment();
                ddlDepartment.DataSource = dsinfo.ds.Tables[0];
                ddlDepartment.DataTextField = "department";
                ddlDepartment.DataBind();
                // This item is added after the bound departments, so it is last and not selected
                // by default; its text goes to the query methods unchanged.
                ddlDepartment.Items.Add("所有");
               
                // The default span runs from one month ago to today, written as yyyy-MM-dd.
                date1.Text = System.DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
                date2.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
                
            }
            // This runs on postbacks too, so the title follows the wage type selected at the time
            // of the request.
            if (rbWageType.SelectedValue == "月平均查询")
            {
               lbbiaoti.Text = rblProjectA.Text + "月平均工资查询";
            }
            else
            {
                lbbiaoti.Text = rblProjectA.Text + "汇总查询"; 
            }
        }
        protected void btnQuery_Click(object sender, EventArgs e)
        {
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();

            DateTime dtEnd, dtStar;
            // Both dates are parsed with the manager's culture only for checking; the raw strings
            // are what go on to the query.
            if (!DateTime.TryParse(strDateEnd, mg.cu(), System.Globalization.DateTimeStyles.None, out dtEnd) || !DateTime.TryParse(strDateStar, mg.cu(), System.Globalization.DateTimeStyles.None, out dtStar))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            TimeSpan tt = dtEnd - dtStar;
            // If the settings table has no rows, the limit stays at one year.
            int maxdays = 1;
            dsinfo = gzsystemBLL.selectgzinfo();
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            else
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    try
                    {
                        // A non-integer setting lands in the catch block and stops the query with
                        // an alert.
                        maxdays = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["daterangeadmin"].ToString().Trim(), mg.cu());
                    }
                    catch
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('数据库中最大查询时段设置有误，请重新设置。')</script>");
                        return;
                    }
                }
            }
            // A year counts as 366 days, so with maxdays 2 the limit is 732 days and a 733-day
            // span is rejected; an end date before the start date gives negative Days and passes
            // this check.
            if ((tt.Days > (maxdays * 366)))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询时间间隔超过" + maxdays.ToString() + "年。')</script>");
                return;
            }
            viewList();
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's current colour is saved in the script variable c on hover and restored
                // on mouse-out.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        //导出EXCEL
        protected void btExcel_Click(object sender, EventArgs e)
        {
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
             
            // Unlike btnQuery_Click, the export runs no date parse or span check first.
            if (rbWageType.SelectedValue == "汇总查询")
            {
                dsinfo = wageBLL.selectWage_sum(rblProjectA.Text, strStaff, strDepartment, strDateStar, strDateEnd);
            }
            if(rbWageType.SelectedValue == "月平均查询")
            {
                dsinfo = wageBLL.selectWage_ave(rblProjectA.Text, strStaff, strDepartment, strDateStar, strDateEnd);
            }
            // When the query reports an exception, no file is produced and no message is shown.
            if (dsinfo.strException == null)
            {
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }
        }
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            // Staff, department and project are URL-encoded, and the trailing ampersand lets the
            // date pairs be appended next.
            string allstrs = "staff=" + Server.UrlEncode(strStaff) +
                   "&dep=" + Server.UrlEncode(strDepartment) +
                   "&pro=" + Server.UrlEncode(rblProjectA.Text) + "&";
            if (rbWageType.SelectedValue == "汇总查询")
            {
                strPageType = "sum";
            }
            else if (rbWageType.SelectedValue == "月平均查询")
            {
                strPageType = "ave";
            }
            // The dates are appended as typed; PageType is "sum" or "ave" depending on the wage
            // type selected.
            Response.Redirect("login_wageprint.aspx?" + allstrs+ "DateStar=" + strDateStar + "&DateEnd=" + strDateEnd+"&PageType="+strPageType);
        }
        //程序自定义函数
        private void viewList()
        {
            if (rbWageType.SelectedValue == "汇总查询")
            {
                dsinfo = wageBLL.selectWage_sum(rblProjectA.Text, strStaff, strDepartment, strDateStar, strDateEnd);
            }
            if (rbWageType.SelectedValue == "月平均查询")
            {
                dsinfo = wageBLL.selectWage_ave(rblProjectA.Text, strStaff, strDepartment, strDateStar, strDateEnd);
            }
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            ds = dsinfo.ds;
            // Two rows of the result are not counted as data: for example, 5 rows are shown and
            // reported as 3, while 2 or fewer rows count as no data.
            if (ds.Tables[0].Rows.Count > 2)
            {
                GridView1.DataSource = ds;
                GridView1.DataBind();
                plOutput.Visible = true;
                lbRowscountview.Text = "共查到 " + (dsinfo.ds.Tables[0].Rows.Count - 2).ToString() + " 行数据。";
            }
            else
            {
                GridView1.DataSource = null;
                GridView1.DataBind();
                plOutput.Visible = false;
                // The staff filter box is cleared when nothing is found.
                tbStaff.Text="";
                lbRowscountview.Text = "没有查到数据。";
            }
        }
        //方案选择项目更改
        protected void rblProjectA_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Page_Load runs first in the same request and sets its own title, which this handler
            // then replaces with the table wording.
            if (rbWageType.SelectedValue == "月平均查询")
            {
                lbbiaoti.Text = rblProjectA.Text + "月平均工资明细表";
            }
            else
            {
                lbbiaoti.Text = rblProjectA.Text + "汇总表";
            }
              // Switching projects clears the grid and count, resets the filters and the default
              // month span, and hides the output panel.
              GridView1.DataSource = null;
              GridView1.DataBind();
              lbRowscountview.Text = "";
              ddlDepartment.ClearSelection();
              // Items[0] is the first bound department, not the appended all-departments entry,
              // which sits last.
              ddlDepartment.Items[0].Selected = true;
              tbStaff.Text = "";
              date1.Text = System.DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
              date2.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
              plOutput.Visible = false;
        }
    }
}
