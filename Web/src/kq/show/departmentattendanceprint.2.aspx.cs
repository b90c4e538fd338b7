/*
 * Renders one of three attendance queries, chosen by the PageType query parameter, as a print
 * view, using the staff, department and date filters that the list pages pass in the query string.
 * Before querying, it checks that the department is one the session user may see, or is 所有 when
 * the user sees every department. It runs on every request and binds the result to GridView1 under
 * a title built from the session company text and the dates.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace Web.kq.show
{
    public partial class departmentattendanceprint : System.Web.UI.Page
    {
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.BLL.LS_Permission lsPBLL = new GARTATRO.BLL.LS_Permission();
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();

        KQ.BLL.KQ_Attendancedetails attendancedetailsBLL = new KQ.BLL.KQ_Attendancedetails();
        KQ.BLL.KQ_Attendancelist attendancelistBLL = new KQ.BLL.KQ_Attendancelist();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only staff and department are URL-decoded; the dates are used exactly as received.
            string strStaff = Server.UrlDecode(Request.QueryString["staff"]);
            string strDepartment = Server.UrlDecode(Request.QueryString["dep"]);
            string strDateStar = Request.QueryString["DateStar"];
            string strDateEnd = Request.QueryString["DateEnd"];
            string[] strA = lsPBLL.GetDepartment(((GARTATRO.Model.mg)Session["mg"]).mgid, "考勤");
            // Passes when the department is in strA, or when it is 所有 and strA has as many entries
            // as there are departments: 4 of 4 allows 所有, 3 of 4 does not.
            if (Array.IndexOf(strA, strDepartment) < 0 && !(strDepartment == "所有" && departBLL.selectdepartment().ds.Tables[0].Rows.Count == strA.Length))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有查询的权限。')</script>");
                return;
            }
            // Each case sets both the query and the title suffix; a PageType that matches no case
            // runs no query and leaves dsinfo as the field's initial instance.
            switch (Request.QueryString["PageType"])
            {
                case "attendance":
                    dsinfo = attendancedetailsBLL.selectAttendancedetails(strStaff, strDepartment, strDateStar, strDateEnd);
                    // The whole title, including the session text and the dates from the query
                    // string, is HTML-encoded before it goes into the label.
                    lbTitle.Text = HttpUtility.HtmlEncode(Session["company"].ToString() + strDateStar + "至" + strDateEnd + "考勤记录明细表");
                    break;
                case "attendancelist":
                    dsinfo = attendancelistBLL.selectAttendance(strStaff, strDepartment, strDateStar, strDateEnd);
                    lbTitle.Text = HttpUtility.HtmlEncode(Session["company"].ToString() + strDateStar + "至" + strDateEnd + "考勤统计表");
                    break;
                case "attendancelistsum":
                    dsinfo = attendancelistBLL.selectAttendance_sum(strStaff, strDepartment, strDateStar, strDateEnd);
                    lbTitle.Text = HttpUtility.HtmlEncode(Session["company"].ToString() + strDateStar + "至" + strDateEnd + "考勤统计汇总表");
                    break;
            }

            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }
    }
}
