/*
 * Renders a print view of attendance data chosen by the PageType query value, after the same
 * session and rank checks as the other admin pages. It reads staff, department and date range from
 * the query string. The PageType switch picks the detail, summary or summary-totals query and a
 * matching title. The result is then bound to the grid. login_attendancelist links here with
 * PageType=attendancelist.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.kq.admin
{
    public partial class login_attendanceprint : System.Web.UI.Page
    {
        KQ.BLL.KQ_Attendancedetails attendancedetailsBLL = new KQ.BLL.KQ_Attendancedetails();
        KQ.BLL.KQ_Attendancelist attendancelistBLL = new KQ.BLL.KQ_Attendancelist();

        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();

        protected void Page_Load(object sender, EventArgs e)
        {

            // A request without a session object under "mg" is sent to the admin login page.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }

            mg = (GARTATRO.Model.mg)Session["mg"];
            if ((!mg.mgrank.Contains("超级管理员")) && (!mg.mgrank.Contains("考勤管理员")))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }


            //初始化
            string strStaff = Server.UrlDecode(Request.QueryString["staff"]);
            string strDepartment = Server.UrlDecode(Request.QueryString["dep"]);
            // The dates are used as sent, without URL decoding, and are HTML-encoded only where
            // they appear in the title.
            string strDateStar = Request.QueryString["DateStar"];
            string strDateEnd = Request.QueryString["DateEnd"];



            // Any other PageType runs no query and leaves dsinfo as it was created with the page.
            switch (Request.QueryString["PageType"])
            {
                case "attendance":
                    dsinfo = attendancedetailsBLL.selectAttendancedetails(strStaff, strDepartment, strDateStar, strDateEnd);
                    // The title is the session's company value followed by the date range and the
                    // report name.
                    lbTitle.Text = Session["company"].ToString()+HttpUtility.HtmlEncode(strDateStar) + "至" + HttpUtility.HtmlEncode(strDateEnd) + @"考勤记录明细表";
                    break;
                case "attendancelist":
                    dsinfo = attendancelistBLL.selectAttendance(strStaff, strDepartment, strDateStar, strDateEnd);
                    lbTitle.Text = Session["company"].ToString() + HttpUtility.HtmlEncode(strDateStar) + "至" + HttpUtility.HtmlEncode(strDateEnd) + @"考勤统计表";
                    break;
                case "attendancelistsum":
                    dsinfo = attendancelistBLL.selectAttendance_sum(strStaff, strDepartment, strDateStar, strDateEnd);
                    lbTitle.Text = Session["company"].ToString() + HttpUtility.HtmlEncode(strDateStar) + "至" + HttpUtility.HtmlEncode(strDateEnd) + @"考勤统计汇总表";
                    break;
            }



            if (dsinfo.strException != null)
            {
                // The exception text is JavaScript-encoded before it is placed inside the alert
                // string.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }

            

            // The grid binds whatever set the chosen query returned.
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();

           

        }

    }
}
