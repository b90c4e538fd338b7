/*
 * Lists the logged-in user's attendance records for a date range, fetched through KQAttendanceList
 * and shown in GridView2. Every request first checks that "mg" and "company" are in session, sets
 * the title and looks up the staff record. If that record's StrStaffNum differs from a fixed
 * string, the session is cleared and the parent window is redirected to /share/quit.htm. On first
 * load the range defaults to the past year; TijiaoClick parses both dates, caps the span, runs the
 * query and then shows or hides the grid.
 */
using System;

namespace Web.m.kq
{
    public partial class AttendanceList : System.Web.UI.Page
    {
        private readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        private readonly KQ.BLL.KQAttendanceList attendancelistBLL = new KQ.BLL.KQAttendanceList();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on postbacks too, so the submit button cannot be used once the session is gone.
            if (Session["mg"] == null || Session["company"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            lbbiaoti.Text = Session["company"].ToString() + "考勤管理系统";
            // Only the exception text and StrStaffNum of this lookup are used.
            GARTATRO.Model.DataSetInfo jsoninfo = staffBLL.GetStaffStaffId(mg.MgId);
            if (jsoninfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + jsoninfo.StrException + "')</script>");
                return;
            }
            // A mismatch clears the session and registers a script that moves the parent window,
            // but processing of this request continues.
            if (jsoninfo.StrStaffNum != "lsoafn3s07sd4sk3swk7wafosddaw4ahfcWFF8HGFAW3EAGHAWRdd17asd44d6gf5dfs9x1kfs3sddlg72wrfey8j7023v46g4h4h5frh21b356d7g8dfmr555g2fgg04ls5rre")
            {
                Session.RemoveAll();
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.parent.location.href='/share/quit.htm'</script>");
            }

            if (Page.IsPostBack == false)
            {
                // Formatted with mg.Cu(), which TijiaoClick also uses to parse, so the default
                // values always parse back.
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());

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
            // A value that does not parse in either box stops the query with a single alert.
            if (!DateTime.TryParse(date2.Text.Trim(), mg.Cu(), System.Globalization.DateTimeStyles.None, out dtEnd) || !DateTime.TryParse(date1.Text.Trim(), mg.Cu(), System.Globalization.DateTimeStyles.None, out dtStar))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            // For example, a range of 1097 days is refused, while a reversed range (negative days)
            // is allowed through.
            if ((dtEnd - dtStar).Days > 1096)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询间隔不要超过三年。')</script>");
                return;
            }
            // The BLL receives the trimmed strings rather than the parsed dates.
            dsinfo = attendancelistBLL.SelectAttendance(mg.MgId, date1.Text.Trim(), date2.Text.Trim());
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // With no rows the grid is hidden, so no empty header appears.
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
        /// Hides cell 0 on every created row, header included, so the column disappears completely.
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
            // Removes all session keys before returning to the login page.
            Session.RemoveAll();
            Response.Redirect("/m/Default.aspx");
        }
    }
}
