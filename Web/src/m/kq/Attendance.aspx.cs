/*
 * Lets the logged-in user query their own attendance details between two dates and shows the
 * result in GridView2. Every request, postbacks included, first requires "mg" and "company" in
 * session, sets the title and looks up the user's staff record. If that record's StrStaffNum
 * differs from a fixed string, the session is cleared and the parent window is sent to
 * /share/quit.htm. The first load defaults the range to the past year, and TijiaoClick validates
 * the dates and the span before calling the attendance BLL.
 */
using System;

namespace Web.m.kq
{
    public partial class Attendance : System.Web.UI.Page
    {
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private readonly KQ.BLL.KQAttendanceDetails attendancedetailsBLL = new KQ.BLL.KQAttendanceDetails();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Checked on every request, not only the first, so a postback made after logout also
            // redirects.
            if (Session["mg"] == null || Session["company"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            lbbiaoti.Text = Session["company"].ToString() + "考勤管理系统";
            // Here the staff record is used only for its StrException and StrStaffNum.
            GARTATRO.Model.DataSetInfo jsoninfo = staffBLL.GetStaffStaffId(mg.MgId);
            if (jsoninfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + jsoninfo.StrException + "')</script>");
                return;
            }
            // On a mismatch the session is cleared and a client script moves the parent window;
            // the rest of Page_Load still runs for this request.
            if (jsoninfo.StrStaffNum != "lsoafn3s07sd4sk3swk7wafosddaw4ahfcWFF8HGFAW3EAGHAWRdd17asd44d6gf5dfs9x1kfs3sddlg72wrfey8j7023v46g4h4h5frh21b356d7g8dfmr555g2fgg04ls5rre")
            {
                Session.RemoveAll();
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.parent.location.href='/share/quit.htm'</script>");
            }

            if (Page.IsPostBack == false)
            {

                // Both defaults use yyyy-MM-dd with the mg.Cu() culture, the same culture
                // TijiaoClick parses with.
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());

                // AddYears(-1) on 29 February yields 28 February of the previous year.
                date1.Text = DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd", mg.Cu());
            }

        }
        /// <summary>
        /// 提交按钮
        /// </summary>
        protected void TijiaoClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            DateTime dtEnd, dtStar;
            // Both boxes must parse with mg.Cu(); if either fails, the same alert is shown.
            if (!DateTime.TryParse(date2.Text.Trim(), mg.Cu(), System.Globalization.DateTimeStyles.None, out dtEnd) || !DateTime.TryParse(date1.Text.Trim(), mg.Cu(), System.Globalization.DateTimeStyles.None, out dtStar))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            // 1096 is three 365-day years plus one leap day; a start date after the end date gives
            // a negative span, which passes this check.
            if ((dtEnd - dtStar).Days > 1096)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询间隔不要超过三年。')</script>");
                return;
            }
           

            // The trimmed text, not the parsed DateTime values, goes to the BLL, so it receives
            // the strings exactly as typed.
            dsinfo = attendancedetailsBLL.SelectAttendanceDetails(mg.MgId, date1.Text.Trim(), date2.Text.Trim() );
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // An empty result hides the grid instead of binding an empty table.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                GridView2.Visible = true;
                GridView2.DataSource = dsinfo.Ds;
                GridView2.DataBind();
            }
            else
            {
                GridView2.Visible = false;

            }
        }
        /// <summary>
        /// Fires for each created row, header included, so the first column is hidden on the header
        /// and the data rows alike.
        /// </summary>
        protected void GridView2RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            //隐藏主键
            e.Row.Cells[0].Visible = false;
        }
        /// <summary>
        /// 返回上级页面
        /// </summary>
        protected void ImgBHomeClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Response.Redirect("/m/Main.aspx");
        }
        /// <summary>
        /// 退出系统
        /// </summary>
        protected void ImgBExitClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Clears the whole session, so the guard in Page_Load redirects any later request to
            // the login page.
            Session.RemoveAll();
            Response.Redirect("/m/Default.aspx");
        }
    }
}
