/*
 * Lets a user with attendance query rights pick a department, a staff filter and a date range,
 * then show a summary grid, open the print page, or export the same data to Excel. On first load
 * Page_Load checks the session, fills the department list from GetDepartment with "考勤", and
 * defaults the date range. Each button handler copies the form controls into the four string
 * fields before doing anything, because page fields start empty on every request. ViewList reads
 * those fields, so BtnQueryClick must set them before calling it.
 */
using System;
using System.Data; //dataset
using System.Web.UI.WebControls; //textbox dropdownlist 

using KQ.BLL;
using GARTATRO.Model;
using GARTATRO.BLL;

namespace Web.kq.show
{
    public partial class DepartmentAttendanceListSum : System.Web.UI.Page
    {
        private readonly LSPublic LSPublicBLL = new LSPublic();
        private readonly LSPermission lsPBLL = new LSPermission();
        private readonly KQAttendanceList attendancelistBLL = new KQAttendanceList();
        private readonly LsClass LsC = new LsClass();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private string strStaff;
        private string strDepartment;
        private string strDateStar;
        private string strDateEnd;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // Without an Mg in session the user is sent to /Default.aspx.
                // Response.Redirect(string) ends the response, so the cast below is not reached
                // with null.
                if (Session["mg"] == null) Response.Redirect("/Default.aspx");
                mg = (Mg)Session["mg"];
                string[] sDt = lsPBLL.GetDepartment(mg.MgId, "考勤");
                if (sDt.Length > 0)
                {
                    lbRowscountview.Text = "";
                    ddlDepartment.DataSource = sDt;
                    ddlDepartment.DataBind();
                    // "所有" is added only when the total row count of ls_department equals the
                    // number of departments this user may query, meaning the user has rights to
                    // every department. The print page checks the same condition.
                    if (LSPublicBLL.Rows("ls_department") == ddlDepartment.Items.Count)//添加“所有”
                    {
                        ddlDepartment.Items.Add("所有");
                    }
                    // The default range runs from one month before today to today, written as
                    // yyyy-MM-dd with the culture from mg.Cu().
                    date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
                    date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                }
                else//没有查询权限
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有查询的权限。')</script>");
                    // With no queryable department, the whole panel is hidden after the alert.
                    pnAll.Visible = false;
                }
            }
        }
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The current background is saved in a global script variable c on mouseover, and
                // onmouseout restores it from there.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        #region 按钮事件
        protected void BtnQueryClick(object sender, EventArgs e)
        {
            this.strStaff = tbStaff.Text.Trim();
            this.strDepartment = ddlDepartment.Text;
            this.strDateStar = date1.Text.Trim();
            this.strDateEnd = date2.Text.Trim();

            DateTime dtEnd, dtStar;
            // Both dates are parsed with mg.Cu(). If either one fails, an alert is shown and no
            // query runs.
            if (!DateTime.TryParse(this.strDateEnd, mg.Cu(), System.Globalization.DateTimeStyles.None, out dtEnd) || !DateTime.TryParse(this.strDateStar, mg.Cu(), System.Globalization.DateTimeStyles.None, out dtStar))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            // This limits the span to at most 366 days, which allows a full leap year. For
            // example, 367 days is rejected. An end date before the start gives a negative span
            // and passes this check.
            if ((dtEnd - dtStar).Days > 366)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询间隔不要超过一年。')</script>");
                return;
            }
            ViewList();
        }
        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            this.strStaff = tbStaff.Text.Trim();
            this.strDepartment = ddlDepartment.Text;
            this.strDateStar = date1.Text.Trim();
            this.strDateEnd = date2.Text.Trim();
            // Staff and department are URL-encoded here, and the print page decodes them. The
            // dates go into the URL as typed. PageType attendancelistsum selects the summary
            // branch on the print page.
            string sStaff = "staff=" + Server.UrlEncode(this.strStaff) + "&dep=" + Server.UrlEncode(this.strDepartment) + "&";
            Response.Redirect("DepartmentAttendancePrint.aspx?" + sStaff + "DateStar=" + this.strDateStar + "&DateEnd=" + this.strDateEnd + "&PageType=attendancelistsum");
        }
        protected void BtExcelClick(object sender, EventArgs e)
        {
            this.strStaff = tbStaff.Text.Trim();
            this.strDepartment = ddlDepartment.Text;
            this.strDateStar = date1.Text.Trim();
            this.strDateEnd = date2.Text.Trim();
            dsinfo = attendancelistBLL.SelectAttendanceSum(this.strStaff, this.strDepartment, this.strDateStar, this.strDateEnd);
            // The export runs only when StrException is null. On failure nothing is shown to the
            // user.
            if (dsinfo.StrException == null)//成功
            {
                LsC.DtToExcel(dsinfo.Ds.Tables[0], this.Page);
            }
        }
        #endregion
        #region 自定义事件方法
        private void ViewList()
        {
            dsinfo = attendancelistBLL.SelectAttendanceSum(this.strStaff, this.strDepartment, this.strDateStar, this.strDateEnd);
            if (dsinfo.StrException != null)
            {
                // The message is JavaScript-string-encoded so that quotes or line breaks in it
                // cannot break the alert literal.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
            }
            else
            {
                lbRowscountview.Text = "共查到 " + dsinfo.DsRowsCount.ToString() + " 行数据。";
                // The grid is shown only when the first table has more than two rows. With two or
                // fewer rows, the grid and output panel are hidden, but the row-count label above
                // still shows DsRowsCount.
                if (dsinfo.Ds.Tables[0].Rows.Count > 2)
                {
                    plOutput.Visible = true;
                    GridView1.Visible = true;
                    GridView1.DataSource = dsinfo.Ds;
                    GridView1.DataBind();
                }
                else
                {
                    plOutput.Visible = false;
                    GridView1.Visible = false;
                }
            }
        }
        #endregion
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division splits 100% evenly across the cells. For example, 7 cells give 14%
            // each, leaving 2% unassigned. A row with zero cells would throw
            // DivideByZeroException.
            int iCellWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; ++i)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + iCellWidth.ToString(mg.Cu()) + "%");
            }
        }
    }
}
