/*
 * Prints either an attendance detail sheet or an attendance summary for the signed-in user, over
 * the date range given in the query string. Page_Load picks the query by PageType, sets an
 * HTML-encoded title and binds the result to GridView1. GridView1_RowCreated then hides the first
 * column of every row.
 */
using KQ.BLL;
using GARTATRO.Model;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.kq.show
{
    /// <summary>
    /// 考勤记录、考勤统计打印
    /// </summary>
    public partial class attendanceprint : System.Web.UI.Page
    {
        KQ_Attendancedetails AttendancedetailsBLL = new KQ_Attendancedetails();
        KQ_Attendancelist attendancelistBLL = new KQ_Attendancelist();
        mg mg = new mg();
        datasetinfo dsinfo = new datasetinfo();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect(url) ends the request, so the cast below runs only when a user
            // object is in the session.
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (mg)Session["mg"];
            if (Session["company"] != null && Session["company"].ToString() != "")
            {
                string ds = Request.QueryString["DateStar"];
                string de = Request.QueryString["DateEnd"];
                switch (Request.QueryString["PageType"])
                {
                    case "attendance": //考勤记录
                        dsinfo = AttendancedetailsBLL.selectAttendancedetails(mg.mgid, ds, de);
                        lbTitle.Text = HttpUtility.HtmlEncode(Session["company"].ToString() + ds + "至" + de + "考勤记录明细表");
                        break;
                    case "attendancelist": //考勤统计表
                        dsinfo = attendancelistBLL.selectAttendance(mg.mgid, ds, de);
                        lbTitle.Text = HttpUtility.HtmlEncode(Session["company"].ToString() + ds + "至" + de + "考勤统计表");
                        break;
                }
                // On a query error the message is JavaScript-encoded into an alert, and the return
                // skips the grid binding.
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>"); return;
                }
                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();
                if (GridView1.HeaderRow != null) { GridView1.HeaderRow.Visible = true; }
            }
        }
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // RowCreated fires for header, data and footer rows alike, so the whole first column
            // disappears, header cell included.
            e.Row.Cells[0].Visible = false;//隐藏第一列
        }
    }
}
