/*
 * Renders a printable table for one of three attendance reports, selected by the PageType query
 * value, using the staff, department and date range from the query string. It first rechecks that
 * the session user may query the requested department, using the same rule the list page uses to
 * offer "所有". It then calls the matching business method, builds a title from the session company
 * name and the dates, and binds the result. If the permission check or the query fails, it shows
 * an alert and leaves the grid unbound.
 */
using System;
using System.Data; //dataset
using System.Web.UI.WebControls; //textbox dropdownlist 

using KQ.BLL;
using GARTATRO.Model;
namespace Web.kq.show
{
    public partial class DepartmentAttendancePrint : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string strStaff = Server.UrlDecode(Request.QueryString["staff"]);
            string strDepartment = Server.UrlDecode(Request.QueryString["dep"]);
            string strDateStar = Request.QueryString["DateStar"];
            string strDateEnd = Request.QueryString["DateEnd"];
            string[] strA = lsPBLL.GetDepartment(((Mg)Session["mg"]).MgId, "考勤");
            // The request passes if the department is one of the allowed names, or if it is "所有"
            // and the user may query every row of ls_department.
            if (Array.IndexOf(strA, strDepartment) < 0 && !(strDepartment == "所有" && LSPublicBLL.Rows("ls_department") == strA.Length))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有查询的权限。')</script>");
                return;
            }
            // Each case fills dsinfo and sets a title of company name, start date, "至", end date
            // and report name. The dates are HTML-encoded because they arrive unencoded from the
            // query string.
            switch (Request.QueryString["PageType"])
            {
                case "attendance":          //考勤明细
                    dsinfo = attendancedetailsBLL.SelectAttendanceDetails(strStaff, strDepartment, strDateStar, strDateEnd);
                    lbTitle.Text = Session["company"].ToString() + Server.HtmlEncode(strDateStar) + "至" + Server.HtmlEncode(strDateEnd) + "考勤记录明细表";
                    break;
                case "attendancelist":      //考勤统计
                    dsinfo = attendancelistBLL.SelectAttendance(strStaff, strDepartment, strDateStar, strDateEnd);
                    lbTitle.Text = Session["company"].ToString() + Server.HtmlEncode(strDateStar) + "至" + Server.HtmlEncode(strDateEnd) + "考勤统计表";
                    break;
                case "attendancelistsum":   //考勤统计汇总
                    dsinfo = attendancelistBLL.SelectAttendanceSum(strStaff, strDepartment, strDateStar, strDateEnd);
                    lbTitle.Text = Session["company"].ToString() + Server.HtmlEncode(strDateStar) + "至" + Server.HtmlEncode(strDateEnd) + "考勤统计汇总表";
                    break;
            }
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Column widths use integer division, the same as on the summary page. For example, 6
            // cells get 16% each.
            int iCellWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; ++i)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + iCellWidth.ToString(mg.Cu()) + "%");
            }
        }
        #region 变量
        private readonly Mg mg = new Mg();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly GARTATRO.BLL.LSPermission lsPBLL = new GARTATRO.BLL.LSPermission();
        private readonly GARTATRO.BLL.LSPublic LSPublicBLL = new GARTATRO.BLL.LSPublic();
        private readonly KQAttendanceDetails attendancedetailsBLL = new KQAttendanceDetails();
        private readonly KQAttendanceList attendancelistBLL = new KQAttendanceList();
        #endregion
    }
}
