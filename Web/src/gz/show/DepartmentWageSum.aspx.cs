/*
 * Shows wage totals or monthly averages for a chosen wage project, department and optional staff
 * filter over a date range, with printing and Excel export. On the first visit Page_Load requires
 * a session user, binds the projects and the departments that user may see, and sets a default
 * date range. Query, print and Excel handlers each parse the two date boxes into yyyyMMdd
 * integers. Query also checks the span, then ViewList binds the grid. Print passes the filters to
 * a print page, and Excel runs the same query again.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using GARTATRO.BLL;
using GARTATRO.Model;
namespace Web.gz.show
{
    public partial class DepartmentWageSum : System.Web.UI.Page
    {
        LSPermission lsPBLL = new LSPermission();
        LSPublic LSPublicBLL = new LSPublic();
        GARTATRO.Model.DataSetInfo dsinfo = new DataSetInfo();
        GZ.BLL.GZProject projectBLL = new GZ.BLL.GZProject();
        GZ.BLL.GZWage wageBLL = new GZ.BLL.GZWage();
        GZ.BLL.GZSystem gzsystemBLL = new GZ.BLL.GZSystem();
        LsClass LsClass = new LsClass();
        LsClass LsC = new LsClass();
        /// <summary>
        /// Reassigned from the session only in the first-load branch of Page_Load; on postbacks the
        /// handlers call Cu() on the instance created here, because each request builds a new page
        /// object.
        /// </summary>
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // On postbacks the lists and text boxes keep their values from view state, so binding
            // runs only here.
            if (Page.IsPostBack == false)//页面首次加载
            {
                if (Session["mg"] == null) //未登录，退出
                {
                    // Redirect(url) ends the response, so nothing below runs for a visitor without
                    // a session.
                    Response.Redirect("/Default.aspx");
                }
                else
                {
                    mg = (GARTATRO.Model.Mg)Session["mg"];//从session中获取mg
                    dsinfo = projectBLL.SelectTree();
                    // A null StrException means the tree query succeeded; otherwise its text is
                    // shown in an alert at the else branch.
                    if (dsinfo.StrException == null)
                    {
                        rblProjectA.DataSource = dsinfo.Ds.Tables[0];
                        rblProjectA.DataTextField = "project";
                        rblProjectA.DataBind();
                        if (rblProjectA.Items.Count > 0)
                        {
                            // Preselecting the first project keeps SelectedItem non-null for the
                            // title code at the end of Page_Load and for the query handlers.
                            rblProjectA.Items[0].Selected = true;
                        }
                        else
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('暂时没有工资数据');window.parent.location.href='/navigation/yw/Main.aspx'</script>");
                            // Returning here also skips the title assignment below, which would
                            // otherwise use an empty list.
                            return;
                        }
                        // Departments this user has rights to under the wage module; an empty
                        // array hides the whole panel below.
                        string[] y = lsPBLL.GetDepartment(mg.MgId, "工资");
                        if (y.Length > 0)
                        {
                            ddlDepartment.DataSource = y;
                            ddlDepartment.DataBind();

                            // The "所有" entry is appended only when the bound count equals the
                            // count Rows returns for ls_department.
                            if (LSPublicBLL.Rows("ls_department") == ddlDepartment.Items.Count)
                            {
                                ddlDepartment.Items.Add("所有");
                            }
                        }
                        else
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有查询的权限。')</script>");
                            pnAll.Visible = false;
                            return;
                        }
                        // Default range runs from one month ago to today, formatted yyyy-MM-dd so
                        // the dash stripping later yields an eight-digit number.
                        date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
                        date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());

                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }


                }
            }
            // Runs on every request, so the title follows the current report type after each
            // postback.
            if (rbWageType.SelectedValue == "月平均查询")
            {
                lbbiaoti.Text = rblProjectA.SelectedItem.Text + "月平均工资明细表";
            }
            else
            {
                lbbiaoti.Text = rblProjectA.SelectedItem.Text + "汇总表";
            }

        }
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            //当鼠标停留时更改背景色
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Keeps the old colour in the page-global JavaScript variable c so onmouseout can
                // restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                //当鼠标移开时还原背景色
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void BtnQueryClick(object sender, EventArgs e)
        {
            int dt1;
            try
            {
                // Stripping dashes turns yyyy-MM-dd into a yyyyMMdd integer, so the integers order
                // the same way as the dates.
                dt1 = Convert.ToInt32(date1.Text.Trim().Replace("-", ""), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('起始日期格式有误。')</script>");
                return;
            }
            int dt2;
            try
            {
                dt2 = Convert.ToInt32(date2.Text.Trim().Replace("-", ""), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('终止日期格式有误。')</script>");
                return;
            }
            DateTime dtEnd, dtStar;
            // Text that converts to an integer but is not a real date is rejected by this second
            // parse.
            if (!DateTime.TryParse(date2.Text.Trim(), mg.Cu(), System.Globalization.DateTimeStyles.None, out dtEnd) || !DateTime.TryParse(date1.Text.Trim(), mg.Cu(), System.Globalization.DateTimeStyles.None, out dtStar))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            //判断查询时间间隔
            TimeSpan ts = dtEnd - dtStar;
            int day = gzsystemBLL.SelectDateRangeAdmin();
            // The setting counts years, so the limit in days is that value times 366; for example
            // a setting of 2 allows 732 days.
            if (ts.Days > day * 366)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询时间间隔超过" + day.ToString() + "年。')</script>");
                return;
            }
            ViewList();

        }
        /// <summary>
        /// Parses the dates again because it works only from control values and shares no state
        /// with the caller.
        /// </summary>
        private void ViewList()
        {
            int dt1;
            try
            {
                dt1 = Convert.ToInt32(date1.Text.Trim().Replace("-", ""), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('起始日期格式有误。')</script>");
                return;
            }
            int dt2;
            try
            {
                dt2 = Convert.ToInt32(date2.Text.Trim().Replace("-", ""), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('终止日期格式有误。')</script>");
                return;
            }

            DataTable dtview = new DataTable();
            // If neither report type is selected, dtview stays an empty table and the no-data
            // branch runs.
            if (rbWageType.SelectedValue == "汇总查询")
            {
                dtview = wageBLL.SelectWageSum(rblProjectA.SelectedItem.Value, tbStaff.Text.Trim(), ddlDepartment.SelectedItem.Text, dt1, dt2);

            }
            if (rbWageType.SelectedValue == "月平均查询")
            {
                dtview = wageBLL.SelectWageAve(rblProjectA.SelectedItem.Value, tbStaff.Text.Trim(), ddlDepartment.SelectedItem.Text, dt1, dt2);
            }
                
            // Counts above two only are treated as results, and two rows are subtracted from the
            // shown count; for example 5 rows shows "共查到 3 行数据".
            if (dtview.Rows.Count > 2)
            {
                GridView1.DataSource = dtview;
                GridView1.DataBind();
                PlList.Visible = true;
                lbRowscountview.Text = "共查到 " + (dtview.Rows.Count - 2).ToString(mg.Cu()) + " 行数据。";
            }
            else
            {
                GridView1.DataSource = null;
                GridView1.DataBind();
                PlList.Visible = false;
              
                // An empty result also clears the staff filter.
                tbStaff.Text = "";
                lbRowscountview.Text = "没有查到数据。";
            }
        }


        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            int dt1;
            try
            {
                dt1 = Convert.ToInt32(date1.Text.Trim().Replace("-", ""), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('起始日期格式有误。')</script>");
                return;
            }
            int dt2;
            try
            {
                dt2 = Convert.ToInt32(date2.Text.Trim().Replace("-", ""), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('终止日期格式有误。')</script>");
                return;
            }
            // Text on a list control returns the selected value; the trailing "&" lets the date
            // parameters follow directly.
            string condition = "staff=" + Server.UrlEncode(tbStaff.Text.Trim()) + "&dep=" + Server.UrlEncode(ddlDepartment.Text) + "&pro=" + Server.UrlEncode(rblProjectA.Text) + "&";

            string pageType = string.Empty;
            // pageType stays empty if no report type is selected.
            if (rbWageType.SelectedValue == "汇总查询")
            {
                pageType = "sum";
            }
            else if (rbWageType.SelectedValue == "月平均查询")
            {
                pageType = "ave";
            }

            // The print page receives the integer dates, not the text boxes' contents.
            LsClass.PrintB("DepartmentWagePrint.aspx?" + condition + "Dt1=" + dt1 + "&Dt2=" + dt2 + "&PageType=" + pageType);
        }

        /// <summary>
        /// Runs the query again instead of reading the grid, without the span check or row-count
        /// check used by the query button.
        /// </summary>
        protected void BtExcelClick(object sender, EventArgs e)
        {
            int dt1;
            try
            {
                dt1 = Convert.ToInt32(date1.Text.Trim().Replace("-", ""), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('起始日期格式有误。')</script>");
                return;
            }
            int end;
            try
            {
                end = Convert.ToInt32(date2.Text.Trim().Replace("-", ""), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('终止日期格式有误。')</script>");
                return;
            }
            DataTable dtx = new DataTable();
            if (rbWageType.SelectedValue == "汇总查询")
            {
                dtx = wageBLL.SelectWageSum(rblProjectA.SelectedItem.Value, tbStaff.Text.Trim(), ddlDepartment.SelectedItem.Text,dt1,end);
               
            }
            if (rbWageType.SelectedValue == "月平均查询")
            {
                dtx = wageBLL.SelectWageAve(rblProjectA.SelectedItem.Value, tbStaff.Text.Trim(), ddlDepartment.SelectedItem.Text, dt1, end);
            }
            // DtToExcel gets the page so it can write the export into this response.
            LsC.DtToExcel(dtx, this.Page);
        }
        /// <summary>
        /// Changing the project resets every filter, the dates and the grid so old results are not
        /// shown under a new title.
        /// </summary>
        protected void RblProjectASelectedIndexChanged(object sender, EventArgs e)
        {
            if (rbWageType.SelectedValue == "月平均查询")
            {
                lbbiaoti.Text = rblProjectA.Text + "月平均工资明细表";
            }
            else
            {
                lbbiaoti.Text = rblProjectA.Text + "汇总表";
            }
            GridView1.DataSource = null;
            GridView1.DataBind();
            lbRowscountview.Text = "";
            ddlDepartment.ClearSelection();
            // Selects the first department entry after clearing, which assumes the list is not
            // empty.
            ddlDepartment.Items[0].Selected = true;
            tbStaff.Text = "";
            date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
            date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
            PlList.Visible = false;
        }
        /// <summary>
        /// RowCreated fires for header and footer rows too, so those cells get the same widths.
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");//根据文字断行
            //动态计算列宽度
            Int32 i = 100 / e.Row.Cells.Count;
            for (int j = 0; j < e.Row.Cells.Count; j++)
            {
                e.Row.Cells[j].Attributes.Add("style", "width:" + (i.ToString(mg.Cu()) + "%"));
            }
        }

      
    }
}
