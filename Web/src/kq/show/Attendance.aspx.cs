/*
 * Shows one manager's attendance details for a date range in GridView2 and offers Excel export and
 * a print view of the same range. Page_Load checks the session and the staff record on every
 * request and fills the two date boxes with a one-year default on the first request. TijiaoClick
 * and BtExcelClick each validate the dates with the manager's culture, cap the span and call the
 * same SelectAttendanceDetails query. TijiaoClick binds the result to the grid; BtExcelClick drops
 * the first column and hands the table to LsC.DtToExcel.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.kq.show
{
    public partial class Attendance : Page
    {
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly KQ.BLL.KQAttendanceDetails attendancedetailsBLL = new KQ.BLL.KQAttendanceDetails();
        private readonly LsClass LsC = new LsClass();
        private string strDateStar;
        private string strDateEnd;

        #region Logic
        protected void Page_Load(object sender, EventArgs e)
        {
            //如果没有登录,转到登录页面
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];   //把会话状态赋给商家的模型

            // This local shadows the dsinfo field, so the staff lookup here leaves the field to
            // the click handlers.
            DataSetInfo dsinfo = staffBLL.GetStaffStaffId(mg.MgId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // When the returned staff number differs from the fixed string, the session is emptied
            // and a startup script sends the enclosing window to the quit page. The method does
            // not return here, so the date defaults below still run on that response.
            if (dsinfo.StrStaffNum != "lsoafn3s07sd4sk3swk7wafosddaw4ahfcWFF8HGFAW3EAGHAWRdd17asd44d6gf5dfs9x1kfs3sddlg72wrfey8j7023v46g4h4h5frh21b356d7g8dfmr555g2fgg04ls5rre")
            {
                Session.RemoveAll();
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.parent.location.href='/share/quit.htm'</script>");
            }
            // Defaults are set only on the first request so that dates typed by the user survive
            // postbacks; date1 is the start, one year before today, and date2 is the end.
            if (!Page.IsPostBack)
            {
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                date1.Text = DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd", mg.Cu());
            }
        }

        protected void TijiaoClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];   //把会话状态赋给商家的模型
            DateTime dtEnd, dtStar;
            // The end date is parsed first and || short-circuits, so if it fails the start date is
            // never parsed; either failure stops the query with an alert.
            if (!DateTime.TryParse(date2.Text.Trim(), mg.Cu(), System.Globalization.DateTimeStyles.None, out dtEnd) || !DateTime.TryParse(date1.Text.Trim(), mg.Cu(), System.Globalization.DateTimeStyles.None, out dtStar))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            // TimeSpan.Days drops the fractional day, so a 1096-day span passes and a 1097-day
            // span is rejected; an end before the start gives a negative count, which stays under
            // the limit.
            TimeSpan days = dtEnd - dtStar;
            if (days.Days > 1096)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询间隔不要超过三年。')</script>");
                return;
            }
            dsinfo = attendancedetailsBLL.SelectAttendanceDetails(mg.MgId, date1.Text.Trim(), date2.Text.Trim());
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // The export and print buttons appear only alongside a non-empty grid, so they can be
            // clicked only after a query that returned rows.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                GridView2.Visible = true;
                GridView2.DataSource = dsinfo.Ds;
                GridView2.DataBind();
                btexcel.Visible = true;
                btPrintViewAll.Visible = true;
            }
            else
            {
                GridView2.Visible = false;
                btexcel.Visible = false;
                btPrintViewAll.Visible = false;
            }
        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            //如果没有登录,转到登录页面
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];   //把会话状态赋给商家的模型
            DateTime dtEnd, dtStar;
            if (!DateTime.TryParse(date2.Text.Trim(), mg.Cu(), System.Globalization.DateTimeStyles.None, out dtEnd) || !DateTime.TryParse(date1.Text.Trim(), mg.Cu(), System.Globalization.DateTimeStyles.None, out dtStar))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            TimeSpan days = dtEnd - dtStar;
            if (days.Days > 1096)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询间隔不要超过三年。')</script>");
                return;
            }
            // The query runs again instead of reusing the grid's data because the page object, and
            // with it the dsinfo field, is created anew on each request.
            dsinfo = attendancedetailsBLL.SelectAttendanceDetails(mg.MgId, date1.Text.Trim(), date2.Text.Trim());
            if (dsinfo.StrException == null)
            {
                // Dropping the first column matches GridView2RowCreated hiding cell 0, so the file
                // holds the columns the grid shows.
                dsinfo.Ds.Tables[0].Columns.RemoveAt(0);
                LsC.DtToExcel(dsinfo.Ds.Tables[0], Page);
            }
        }

        protected void BtPrintViewAllClick(object sender, EventArgs e)
        {
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            // The dates go into the query string as typed, without the parse and span checks the
            // other handlers run; Server.Transfer runs the print page within the same request.
            Server.Transfer("AttendancePrint.aspx?DateStar=" + strDateStar + "&DateEnd=" + strDateEnd + "&PageType=attendance");
        }

        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's current background is saved in the page-global JavaScript variable c
                // and restored on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        #endregion

        /// <summary>
        /// 动态创建列宽
        /// </summary>
        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division over all cells, the hidden one included: 5 cells give 20% each, and
            // 3 cells give 33% each with 1% left over.
            int Width = 100 / e.Row.Cells.Count;
            for (int a = 0; a < e.Row.Cells.Count; a++)
            {
                e.Row.Cells[a].Attributes.Add("style", "width:" + Width.ToString(mg.Cu()) + "%");
            }
        }
    }
}
