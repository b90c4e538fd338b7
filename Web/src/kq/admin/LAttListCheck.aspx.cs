/*
 * Serves an admin page for reviewing attendance records: staff can filter them by staff,
 * department, review status and a date range of at most 366 days, then correct or approve them.
 * Every request first needs a manager in session and passes a permission check, and the first
 * request also reads the system settings and stops early when network attendance is switched off.
 * Filter values live in the private string fields only for one request. Page_Load fills them from
 * the query string on a paging link, or from the form on a postback, and each event handler then
 * calls ViewList, which queries the business layer, rebinds the grid and writes the filter back
 * into the controls. The grid's edit, cancel and update events change one record, and the bulk
 * button approves every row shown on the current page.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.kq.admin
{
    public class LAttListCheck : Page
    {
        /// <summary>
        /// Supplies the permission check and the fill of the department drop-down used in
        /// Page_Load.
        /// </summary>
        private readonly LsClass LsC = new LsClass();
        private readonly KQ.BLL.KQAttendanceList attendancelistBLL = new KQ.BLL.KQAttendanceList();
        private readonly GARTATRO.BLL.LSPublic LSPublicBLL = new GARTATRO.BLL.LSPublic();
        private readonly KQ.BLL.KQSystem kqsystemBLL = new KQ.BLL.KQSystem();

        /// <summary>
        /// These filter fields start empty on each request, so Page_Load or a handler must set them
        /// before ViewList runs.
        /// </summary>
        private string strStaff;
        private int Record_Per_Page;
        private int nPage;
        private string strDepartment;
        private string strDateStar;
        private string strDateEnd;
        private string strCheck;
        private string strPageName;
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Panel pl;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected System.Web.UI.WebControls.TextBox tbNum;
        protected System.Web.UI.WebControls.Button btnQuery;
        protected System.Web.UI.WebControls.DropDownList ddlCheck;
        protected System.Web.UI.WebControls.DropDownList ddlDepartment;
        protected System.Web.UI.WebControls.TextBox tbStaff;
        protected System.Web.UI.WebControls.TextBox date1;
        protected System.Web.UI.WebControls.TextBox date2;
        protected System.Web.UI.WebControls.Button btQuery1;
        protected System.Web.UI.WebControls.Label lbRowscountview;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator4;

        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator5;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator6;
        protected System.Web.UI.WebControls.GridView GridView1;
        protected System.Web.UI.HtmlControls.HtmlTableCell allowpage;
        protected System.Web.UI.WebControls.Button btCheck_All;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a manager object in session the request is sent to the admin login page.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            // The manager's culture from Cu() is used for every number and date parse and format
            // on this page.
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "考勤", mg.MgLogin, mg.MgRank);

            if (!Page.IsPostBack)
            {
                // Only the first request reads the settings row, so the panel's visibility carries
                // over to postbacks from there.
                dsinfo = kqsystemBLL.SelectKqInfo();
                // If the settings query fails, the page stays as the markup declares and no list
                // or department data is loaded.
                if (dsinfo.StrException != null)
                {
                    return;
                }
                else
                {
                    // When the settings table has no rows, the network attendance check is skipped
                    // and the page loads normally.
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        // The "netatt" column must be exactly "T" after trimming; any other value
                        // hides the panel, shows an alert and returns before the department list
                        // is filled.
                        if (dsinfo.Ds.Tables[0].Rows[0]["netatt"].ToString().Trim() == "T")
                        {
                            pl.Visible = true;
                        }
                        else
                        {
                            pl.Visible = false;
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('系统未启用网络考勤功能，考勤审核功能关闭。')</script>");
                            return;
                        }
                    }
                }
                LsC.SetDepAll(ddlDepartment);
                // Convert.ToInt32 turns a missing Page parameter into 0, so a plain first visit
                // gets default dates covering the last month, while a paging link (Page > 0)
                // restores its encoded filter and lists at once.
                nPage = Convert.ToInt32(Request.QueryString["Page"], mg.Cu());
                if (nPage > 0)
                {
                    strStaff = Server.UrlDecode(Request.QueryString["staff"]);
                    strDepartment = Server.UrlDecode(Request.QueryString["dep"]);
                    strCheck = Server.UrlDecode(Request.QueryString["check"]);
                    strDateStar = Request.QueryString["strDateStar"];
                    strDateEnd = Request.QueryString["strDateEnd"];
                    ViewList();
                }
                else
                {
                    date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
                    date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                }
            }
            else
            {
                // On postback the form's current filter is copied into the fields, so that the
                // click and grid handlers that run after Page_Load see it.
                Record_Per_Page = Convert.ToInt32(tbNum.Text.Trim(), mg.Cu());
                strStaff = tbStaff.Text.Trim();
                strDepartment = ddlDepartment.Text;
                strCheck = ddlCheck.Text;
                strDateStar = date1.Text.Trim();
                strDateEnd = date2.Text.Trim();
            }
        }

        protected void BtnQueryClick(object sender, EventArgs e)
        {
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strCheck = ddlCheck.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            DateTime dtEnd, dtStar;
            // Both dates must parse in the manager's culture; if either fails, an alert is shown
            // and nothing is listed.
            if (!DateTime.TryParse(strDateEnd, mg.Cu(), System.Globalization.DateTimeStyles.None, out dtEnd) || !DateTime.TryParse(strDateStar, mg.Cu(), System.Globalization.DateTimeStyles.None, out dtStar))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            // A span of 366 days, enough for a leap year, is allowed; 367 days is refused.
            if ((dtEnd - dtStar).Days > 366)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询间隔不要超过一年。')</script>");
                return;
            }
            ViewList();
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's own background colour is kept in the browser-side variable c, so
                // onmouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        private void ViewList()
        {
            // Page size comes from a paging link's Record_Per_Page if present, otherwise from the
            // tbNum box.
            Record_Per_Page = 100;
            if (Request.QueryString["Record_Per_Page"] != null)
            {
                Record_Per_Page = Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.Cu());
            }
            else
            {
                Record_Per_Page = Convert.ToInt32(tbNum.Text, mg.Cu());
            }
            // On a postback with no Page parameter in the URL, nPage keeps whatever value it
            // already has.
            if (Request.QueryString["Page"] != null)
            {
                nPage = Convert.ToInt32(Request.QueryString["Page"], mg.Cu());
            }
            dsinfo = attendancelistBLL.SelectAttendance(Record_Per_Page, nPage, strStaff, strDepartment
                , strDateStar, strDateEnd, strCheck);
            if (dsinfo.StrException != null)
            {
                // The error text is JavaScript-encoded so quotes in it cannot end the alert's
                // string literal early.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            lbRowscountview.Text = "共查到 " + dsinfo.DsRowsCount + " 行数据。";
            // The pager appears only when the total is larger than one page, e.g. 250 rows at 100
            // per page; 100 rows at 100 per page gets none.
            if (Record_Per_Page < dsinfo.DsRowsCount)
            {
                strPageName = System.IO.Path.GetFileName(Request.Path);
                // Every filter value is URL-encoded into the link so that Page_Load's Page > 0
                // branch can decode it and repeat the same query.
                string strString = "staff=" + Server.UrlEncode(strStaff) + "&dep=" + Server.UrlEncode(strDepartment)
                    + "&check=" + Server.UrlEncode(strCheck) + "&strDateStar=" + Server.UrlEncode(strDateStar)
                    + "&strDateEnd=" + Server.UrlEncode(strDateEnd) + "&";
                allowpage.InnerHtml = LSPublicBLL.Allowpage(dsinfo.DsRowsCount, Record_Per_Page, nPage, strPageName, strString);
            }
            else
            {
                allowpage.InnerHtml = "";
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // The bulk approve button is shown when the filter is the unreviewed status, and
                // is hidden only in the no-rows branch below.
                if (ddlCheck.Text == "未审核")
                {
                    btCheck_All.Visible = true;
                }
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
                // Writing the filter back keeps the form in step with what a paging link restored;
                // empty dates fall back to the default one-month range.
                ddlDepartment.Text = strDepartment;
                tbNum.Text = Record_Per_Page.ToString(mg.Cu());
                tbStaff.Text = strStaff;
                ddlCheck.Text = strCheck;
                date1.Text = strDateStar;
                if (string.IsNullOrEmpty(strDateStar))
                {
                    date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
                }
                date2.Text = strDateEnd;
                if (string.IsNullOrEmpty(strDateEnd))
                {
                    date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                }
            }
            else
            {
                btCheck_All.Visible = false;
                GridView1.DataSource = null;
                GridView1.DataBind();
                allowpage.InnerHtml = "";
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for header, data and footer rows alike; cell 0 holds the record key that the
            // update handlers read, and it is not displayed.
            e.Row.Cells[0].Visible = false;
            // Cell 17 is hidden when the review filter is "所有" and shown for every other filter
            // value.
            if (ddlCheck.Text == "所有")
            {
                e.Row.Cells[17].Visible = false;
            }
            else
            {
                e.Row.Cells[17].Visible = true;
            }
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division spreads the width evenly, so with 18 cells each gets 5% and the
            // total is 90%.
            int num = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + num.ToString(mg.Cu()) + "%");
            }
        }

        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // EditIndex is set before the rebind in ViewList so that the chosen row renders in
            // edit mode; if the date checks below fail, no rebind happens.
            GridView1.EditIndex = e.NewEditIndex;
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strCheck = ddlCheck.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            DateTime dtEnd, dtStar;
            if (!DateTime.TryParse(strDateEnd, mg.Cu(), System.Globalization.DateTimeStyles.None, out dtEnd) || !DateTime.TryParse(strDateStar, mg.Cu(), System.Globalization.DateTimeStyles.None, out dtStar))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            if ((dtEnd - dtStar).Days > 366)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询间隔不要超过一年。')</script>");
                return;
            }
            ViewList();
        }

        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            // EditIndex of -1 means no row is in edit mode; rebinding renders every row read-only
            // again.
            GridView1.EditIndex = -1;
            ViewList();
        }

        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // Reads the edit-template TextBox at Controls[1] of cells 9 and 10 as whole hours of
            // early leaving and late arrival.
            int onHoursOut = Convert.ToInt32(((TextBox)GridView1.Rows[e.RowIndex].Cells[9].Controls[1]).Text.Trim(), mg.Cu());
            int offHoursLate = Convert.ToInt32(((TextBox)GridView1.Rows[e.RowIndex].Cells[10].Controls[1]).Text.Trim(), mg.Cu());

            // Cells 11 to 16 hold six leave amounts as fractions of a day.
            decimal holidayA1 = Convert.ToDecimal(((TextBox)GridView1.Rows[e.RowIndex].Cells[11].Controls[1]).Text.Trim(), mg.Cu());
            decimal holidayA2 = Convert.ToDecimal(((TextBox)GridView1.Rows[e.RowIndex].Cells[12].Controls[1]).Text.Trim(), mg.Cu());
            decimal holidayA3 = Convert.ToDecimal(((TextBox)GridView1.Rows[e.RowIndex].Cells[13].Controls[1]).Text.Trim(), mg.Cu());
            decimal holidayA4 = Convert.ToDecimal(((TextBox)GridView1.Rows[e.RowIndex].Cells[14].Controls[1]).Text.Trim(), mg.Cu());
            decimal holidayA5 = Convert.ToDecimal(((TextBox)GridView1.Rows[e.RowIndex].Cells[15].Controls[1]).Text.Trim(), mg.Cu());
            decimal holidayA6 = Convert.ToDecimal(((TextBox)GridView1.Rows[e.RowIndex].Cells[16].Controls[1]).Text.Trim(), mg.Cu());

            // The six leave fractions together may not exceed one day, e.g. 0.5 + 0.75 = 1.25 is
            // refused.
            decimal MOV = holidayA1 + holidayA2 + holidayA3 + holidayA4 + holidayA5 + holidayA6;
            if (MOV > 1)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('假期天数和超过1天。')</script>");
                return;
            }
            else
                if (MOV == 1)
            {
                //MOV100%=1，为整天假
                if (onHoursOut > 0 || offHoursLate > 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('假期天数为1整天，不应再有迟到或早退。')</script>");
                    return;
                }
            }

            // The record is identified by the text of cell 0.
            trinfo = attendancelistBLL.UpdateAtendanceList(GridView1.Rows[e.RowIndex].Cells[0].Text, onHoursOut, offHoursLate
                , holidayA1, holidayA2, holidayA3, holidayA4, holidayA5, holidayA6);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            // Leaving edit mode before ViewList makes the refreshed grid render every row
            // read-only.
            GridView1.EditIndex = -1;
            ViewList();
        }

        protected void BtCheckAllClick(object sender, EventArgs e)
        {
            // Only the rows bound on the current grid page are approved, one call per record key,
            // through the overload that takes just the key.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                trinfo = attendancelistBLL.UpdateAtendanceList(GridView1.Rows[i].Cells[0].Text);
            }
            // Rebinding with the same filter refreshes the grid after the updates.
            ViewList();
        }
    }
}
