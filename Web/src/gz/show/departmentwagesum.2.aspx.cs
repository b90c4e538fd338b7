/*
 * Query page for department wage summaries and monthly averages. The first load fills the project
 * list, the departments the session user manages for wages, and a default one-month date range.
 * Later postbacks read these controls back into the string fields. The query button checks the
 * dates and the configured maximum span before viewList runs the selected query and binds it. The
 * print button hands the same filters to the print page in a query string, the Excel button reruns
 * the query and exports its first table, and changing the project resets every filter.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.OleDb;

using GZ.BLL;
using GZ.Model;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.gz.show
{
    /// <summary>
    /// departmentwagesum 的摘要说明
    /// </summary>
    public partial class departmentwagesum : System.Web.UI.Page
    {
        private GARTATRO.BLL.LS_Permission lsPBLL = new GARTATRO.BLL.LS_Permission();
        private datasetinfo dsinfo = new datasetinfo();
        private GZ.BLL.GZ_Project projectBLL = new GZ.BLL.GZ_Project();
        private GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        private GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        private GZ.BLL.GZ_Wage wageBLL = new GZ.BLL.GZ_Wage();
        private GZ.BLL.GZ_System gzsystemBLL = new GZ.BLL.GZ_System();
        private lspublic lspub = new lspublic();
        /// <summary>
        /// Filter values copied from the controls at the start of each handler; the page object is
        /// created anew for each request, so they must be filled before viewList or the redirect
        /// use them.
        /// </summary>
        private string strProjectA, strDateStar, strDateEnd, strStaff, strDepartment, strPageType;
        private DataSet ds;
        /// <summary>
        /// Replaced from the session on every load; its cu() supplies the culture used to format
        /// and parse the date boxes.
        /// </summary>
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!this.Page.IsPostBack)
            {
                dsinfo = projectBLL.selecttree();
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // The first project is preselected so that rblProjectA.Text, which later handlers
                // read, is never empty while projects exist.
                rblProjectA.DataSource = dsinfo.ds.Tables[0];
                rblProjectA.DataTextField = "project";
                rblProjectA.DataBind();
                if (rblProjectA.Items.Count > 0)
                {
                    rblProjectA.Items[0].Selected = true;
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('暂时没有工资数据');window.parent.location.href='/navigation/yw/main.aspx'</script>");
                    return;
                }
                dsinfo = lsPBLL.selectPermission_staff(mg.mgid, "工资");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // Each row is one department the user manages for wages; no rows means no wage
                // permission at all.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    //管理部门范围内的部门
                    ddlDepartment.DataSource = dsinfo.ds.Tables[0];
                    ddlDepartment.DataTextField = "managedepartment";
                    ddlDepartment.DataBind();
                    dsinfo = departBLL.selectdepartment();
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    // Adding "所有" only when the user manages as many departments as exist lets
                    // such a user query every department at once.
                    if (dsinfo.ds.Tables[0].Rows.Count == ddlDepartment.Items.Count)
                    {
                        ddlDepartment.Items.Add("所有");
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有查询的权限。')</script>");
                    // Hiding pnAll keeps a user without permission from using the filters.
                    pnAll.Visible = false;
                    return;
                }

                // The default range runs from one month ago to today.
                date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.cu());
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.cu());

            }
            // Runs on every request, postbacks included, so the title always follows the current
            // project and wage type; any type other than the monthly average gets the summary
            // title.
            strProjectA = rblProjectA.Text;
            if (rbWageType.SelectedValue == "月平均查询")
            {
                lbbiaoti.Text = strProjectA + "月平均工资明细表";
            }
            else
            {
                lbbiaoti.Text = strProjectA + "汇总表";
            }
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The old background colour is kept in the script variable c so that onmouseout
                // can restore it; only data rows get the highlight, not header or footer rows.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void btnQuery_Click(object sender, EventArgs e)
        {
            strProjectA = rblProjectA.Text;
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            
            DateTime dtEnd, dtStar;
            // Both dates must parse in the user's culture before any query runs.
            if (!DateTime.TryParse(strDateEnd, mg.cu(), System.Globalization.DateTimeStyles.None, out dtEnd) || !DateTime.TryParse(strDateStar, mg.cu(), System.Globalization.DateTimeStyles.None, out dtStar))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            //工资系统中最大查询时段
            //时段时间长度
            TimeSpan ts = dtEnd - dtStar;
            Int32 wagerange = 1;//默认时间长度1年
            dsinfo = gzsystemBLL.selectgzinfo();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                try
                {
                    // daterangeadmin is the maximum span in years; if the settings table has no
                    // rows the default of 1 year stays.
                    wagerange = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["daterangeadmin"].ToString().Trim(), mg.cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('数据库中最大查询时段设置有误，请重新设置。')</script>");
                    return;
                }
            }
            // Each year is counted as 366 days: with a range of 1, a span of 366 days passes and
            // 367 days is rejected; with 2 the limit is 732 days.
            if (ts.Days > wagerange * 366)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询时间间隔超过" + wagerange.ToString() + "年。')</script>");
                return;
            }

            viewList();
        }
        private void viewList()
        {
            // The two independent checks mean no query runs when neither wage type is selected,
            // and dsinfo keeps the value it last held.
            if (rbWageType.SelectedValue == "汇总查询")
            {
                dsinfo = wageBLL.selectWage_sum(strProjectA, strStaff, strDepartment, strDateStar, strDateEnd);
            }
            if (rbWageType.SelectedValue == "月平均查询")
            {
                dsinfo = wageBLL.selectWage_ave(strProjectA, strStaff, strDepartment, strDateStar, strDateEnd);
            }
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ds = dsinfo.ds;
            // The displayed count excludes two rows, so the query result is treated as having two
            // rows besides the data: a table of 5 rows reports 3, and 2 or fewer rows counts as no
            // data.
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
                // The staff filter is also cleared when nothing is found.
                tbStaff.Text = "";
                lbRowscountview.Text = "没有查到数据。";
            }
        }
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            strProjectA = rblProjectA.Text;
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            // Staff, department and project are URL-encoded because they may hold spaces or
            // non-ASCII text; the print page reads the same keys.
            string strQueryReason = "staff=" + Server.UrlEncode(strStaff) + "&dep=" + Server.UrlEncode(strDepartment) + "&pro=" + Server.UrlEncode(strProjectA) + "&";
            if (rbWageType.SelectedValue == "汇总查询")
            {
                // strPageType stays null if neither option is selected, and the print page then
                // shows its detail table.
                strPageType = "sum";
            }

            else if (rbWageType.SelectedValue == "月平均查询")
            {
                strPageType = "ave";
            }

            Response.Redirect("departmentwageprint.aspx?" + strQueryReason + "DateStar=" + strDateStar + "&DateEnd=" + strDateEnd + "&PageType=" + strPageType);
        }
        protected void btExcel_Click(object sender, EventArgs e)
        {
            strProjectA = rblProjectA.Text;
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            // This path reruns the query without the date and span checks of btnQuery_Click.
            if (rbWageType.SelectedValue == "汇总查询")
            {
                dsinfo = wageBLL.selectWage_sum(strProjectA, strStaff, strDepartment, strDateStar, strDateEnd);
            }
            if (rbWageType.SelectedValue == "月平均查询")
            {
                dsinfo = wageBLL.selectWage_ave(strProjectA, strStaff, strDepartment, strDateStar, strDateEnd);
            }
            // On a query error nothing is exported and no message is shown.
            if (dsinfo.strException == null)
            {
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }
        }
        #region
        protected void rblProjectA_SelectedIndexChanged(object sender, EventArgs e)
        {
            strProjectA = rblProjectA.Text;
            if (rbWageType.SelectedValue == "月平均查询")
            {
                lbbiaoti.Text = strProjectA + "月平均工资明细表";
            }
            else
            {
                lbbiaoti.Text = strProjectA + "汇总表";
            }
            GridView1.DataSource = null;
            GridView1.DataBind();
            lbRowscountview.Text = "";
            // Resetting to the first department relies on the list having at least one item, which
            // the first load provides for users with permission.
            ddlDepartment.ClearSelection();
            ddlDepartment.Items[0].Selected = true;
            tbStaff.Text = "";

            date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.cu());
            date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.cu());

            // Hiding the output panel matches the emptied grid, so print and export wait for a new
            // query.
            plOutput.Visible = false;
        }
        #endregion
    }
}
