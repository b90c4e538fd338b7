/*
 * Shows the signed-in user's attendance summary for a chosen date range, with Excel export and a
 * print view of the same data. Every handler takes the user from the "mg" session entry, and
 * mg.Cu() supplies the culture used to format and parse dates. Page_Load checks the staff record
 * and fills in default dates. TijiaoClick and BtExcelClick each repeat the date checks and pass
 * the raw box text to SelectAttendance; the first binds the result to GridView2 and the second
 * exports it. The print button hands the dates to AttendancePrint.aspx, and the row events hide
 * the first column and split the width evenly.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Web.kq.show
{
    public partial class AttendanceList : System.Web.UI.Page
    {
        private readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        private readonly KQ.BLL.KQAttendanceList attendancelistBLL = new KQ.BLL.KQAttendanceList(); 
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private readonly LsClass LsC = new LsClass();
        private string strDateStar;
        private string strDateEnd;
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with one argument ends the response, so the rest of this request
            // does not run when there is no session.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // The staff record is fetched for the session user on every request, postbacks
            // included, before any click handler runs.
            GARTATRO.Model.DataSetInfo staffinfo = staffBLL.GetStaffStaffId(mg.MgId);
            if (staffinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + staffinfo.StrException + "')</script>");
                return;
            }
            // Any staff number other than this fixed value clears every session key and registers
            // a script that sends the parent window to the quit page. The method does not return
            // here, so the default dates are still set in this request.
            if (staffinfo.StrStaffNum != "STAFF_CHECK_TOKEN_PLACEHOLDER")
            {
                Session.RemoveAll();
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.parent.location.href='/share/quit.htm'</script>");
            }
            // Defaults are written only on first load, so a postback keeps the dates the user
            // typed. The default range runs from one year before today to today.
            if (!Page.IsPostBack)
            {
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                date1.Text = DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd", mg.Cu());
            }
        }
        protected void TijiaoClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            DateTime dtEnd, dtStar;
            // Both boxes must parse under the user's culture. Parsing only validates them; the
            // query itself gets the trimmed text.
            if (!DateTime.TryParse(date2.Text.Trim(), mg.Cu(), System.Globalization.DateTimeStyles.None, out dtEnd) || !DateTime.TryParse(date1.Text.Trim(), mg.Cu(), System.Globalization.DateTimeStyles.None, out dtStar))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            // 1096 is three 365-day years plus one, so a span that contains a leap day still
            // passes. TimeSpan.Days counts whole days only: a span of 1096 days and 23 hours gives
            // 1096 and is accepted.
            if ((dtEnd - dtStar).Days > 1096)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询间隔不要超过三年。')</script>");
                return;
            }
            dsinfo = attendancelistBLL.SelectAttendance(mg.MgId, date1.Text.Trim(), date2.Text.Trim());
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // The grid, Excel and print buttons are shown only when the first table has rows, so
            // an empty result hides all three.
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
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            DateTime dtEnd, dtStar;
            if (!DateTime.TryParse(date2.Text.Trim(), mg.Cu(), System.Globalization.DateTimeStyles.None, out dtEnd) || !DateTime.TryParse(date1.Text.Trim(), mg.Cu(), System.Globalization.DateTimeStyles.None, out dtStar))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            if ((dtEnd - dtStar).Days > 1096)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询间隔不要超过三年。')</script>");
                return;
            }
            dsinfo = attendancelistBLL.SelectAttendance(mg.MgId, date1.Text.Trim(), date2.Text.Trim());
            // When the query reports an exception, nothing is exported and no alert is registered.
            if (dsinfo.StrException == null)
            {
                //隐藏没有用的列
                dsinfo.Ds.Tables[0].Columns.RemoveAt(0);
                // Removing column 0 matches the grid, where RowCreated hides the same column.
                LsC.DtToExcel(dsinfo.Ds.Tables[0], Page);
            }
        }
        protected void BtPrintViewAllClick(object sender, EventArgs e)
        {
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            // Server.Transfer runs AttendancePrint in the same request. That page reads DateStar,
            // DateEnd and PageType, and the value attendancelist selects its summary query.
            Server.Transfer("AttendancePrint.aspx?DateStar=" + strDateStar + "&DateEnd=" + strDateEnd + "&PageType=attendancelist");
        }
        /// <summary>
        /// 关键在这里，GridView行绑定事件
        /// </summary>
        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows get the hover script, so the header keeps its style. The script saves
            // the old colour in a page-global variable c and restores it on mouseout.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        /// <summary>
        /// RowCreated fires for header, data and footer rows alike, so column 0 is hidden on each
        /// of them. The hidden cell still counts in the width split: with 7 cells, 100 / 7 gives 14
        /// by integer division, so each cell gets width:14%.
        /// </summary>
        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            //使不显示的列，不保留位置
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int a;
            a = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + a.ToString(mg.Cu()) + "%");
            }
        }
    }
}
