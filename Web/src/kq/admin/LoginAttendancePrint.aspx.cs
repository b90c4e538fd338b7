/*
 * Renders a printable attendance report chosen by the PageType query value: detail records,
 * statistics or the statistics summary. Staff, department and the start and end dates also come
 * from the query string and go to the matching BLL query. The title is built from
 * Session["company"] and the dates, and the result is bound to the grid.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;

namespace Web.kq.admin
{
    public partial class LoginAttendancePrint : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// 考勤明细
        /// </summary>
        readonly KQ.BLL.KQAttendanceDetails attendancedetailsBLL = new KQ.BLL.KQAttendanceDetails();
        /// <summary>
        /// 考勤统计
        /// </summary>
        readonly KQ.BLL.KQAttendanceList attendancelistBLL = new KQ.BLL.KQAttendanceList();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
                Response.Redirect("/admin/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            //检验权限
            LsC.PermissionsAdmin(Page, "考勤", mg.MgLogin, mg.MgRank);
            // Staff and department are URL-decoded; the dates are passed on as received.
            string staff = Server.UrlDecode(Request.QueryString["staff"]);
            string dep = Server.UrlDecode(Request.QueryString["dep"]);
            string DateStar = Request.QueryString["DateStar"];
            string DateEnd = Request.QueryString["DateEnd"];
            // An unmatched or missing PageType leaves dsinfo as the field's initial instance and
            // lbTitle unchanged, and the check and binding below act on that default.
            switch (Request.QueryString["PageType"])
            {
                case "attendance":
                    dsinfo = attendancedetailsBLL.SelectAttendanceDetails(staff, dep, DateStar, DateEnd);
                    // The query-string dates are HTML-encoded before going into the label text.
                    lbTitle.Text = Session["company"].ToString() + HttpUtility.HtmlEncode(DateStar) + "至" + HttpUtility.HtmlEncode(DateEnd) + "考勤记录明细表";
                    break;
                case "attendancelist":
                    dsinfo = attendancelistBLL.SelectAttendance(staff, dep, DateStar, DateEnd);
                    lbTitle.Text = Session["company"].ToString() + HttpUtility.HtmlEncode(DateStar) + "至" + HttpUtility.HtmlEncode(DateEnd) + "考勤统计表";
                    break;
                case "attendancelistsum":
                    dsinfo = attendancelistBLL.SelectAttendanceSum(staff, dep, DateStar, DateEnd);
                    lbTitle.Text = Session["company"].ToString() + HttpUtility.HtmlEncode(DateStar) + "至" + HttpUtility.HtmlEncode(DateEnd) + "考勤统计汇总表";
                    break;
            }
            if (dsinfo.StrException != null)
            {
                // The message is JavaScript-string-encoded so quotes in it stay inside the alert's
                // string literal.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Same even split as on the upload page: integer division gives 4 cells 25% each.
            int num = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + num.ToString(mg.Cu()) + "%");
            }
        }
    }
}
