/*
 * Searches attendance detail rows by department, staff name and date range, and shows them one
 * page at a time, with a print view and an Excel export. The instance fields hold the current
 * filters, and each request refills them. On a first load with a Page value they come from the
 * query string; on a postback they come from the controls. ViewList then queries with them and
 * builds paging links that carry the filters. Following one of those links is a fresh GET, which
 * restores the form and the page through Page_Load. The department list comes from the user's
 * permissions, and a user with none sees only an alert.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Web.kq.show
{
    public partial class DepartmentAttendance : System.Web.UI.Page
    {
        private readonly GARTATRO.BLL.LSPermission lsPBLL = new GARTATRO.BLL.LSPermission();
        private readonly KQ.BLL.KQAttendanceDetails AttendancedetailsBLL = new KQ.BLL.KQAttendanceDetails();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private readonly GARTATRO.BLL.LSPublic LSPublicBLL = new GARTATRO.BLL.LSPublic();
        private readonly LsClass LsC = new LsClass();
        private string strDateStar;
        private string strDateEnd;
        private string strStaff;
        private int Record_Per_Page;
        private int nPage;
        private string strDepartment;
        private string strPageName;
        /// <summary>
        /// Session is read into this field only in Page_Load's first-load branch. On a postback the
        /// field keeps its fresh instance, and the Cu() calls in the handlers use that instance.
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                lbRowscountview.Text = "";
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                // Returns the departments the user may query for the module named by the second
                // argument. An empty array means no access, so the whole panel is hidden.
                string[] strA = lsPBLL.GetDepartment(mg.MgId, "考勤");
                if (strA.Length != 0)
                {
                    ddlDepartment.DataSource = strA;
                    ddlDepartment.DataBind();
                    // When the user's list is as long as the ls_department row count, every
                    // department is allowed, so the "所有" entry is added at the end.
                    if (LSPublicBLL.Rows("ls_department") == this.ddlDepartment.Items.Count){
                        ddlDepartment.Items.Add("所有");
                    }
                    // Convert.ToInt32 returns 0 for a missing parameter, so a plain visit takes
                    // the else branch and only fills in a one-month date range.
                    nPage = Convert.ToInt32(Request.QueryString["Page"], mg.Cu());
                    if (nPage > 0)
                    {
                        Record_Per_Page = Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.Cu());
                        // A missing or zero page size falls back to 20 rows.
                        if (Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.Cu()) == 0)
                        {
                            Record_Per_Page = 20;
                        }
                        strStaff = Server.UrlDecode(Request.QueryString["staff"]);
                        strDepartment = Server.UrlDecode(Request.QueryString["dep"]);
                        strDateStar = Server.UrlDecode(Request.QueryString["star"]);
                        strDateEnd = Server.UrlDecode(Request.QueryString["end"]);
                        // A department from the URL is selected only if it is in the user's own
                        // list; otherwise the dropdown keeps its first item. The next line reads
                        // back the actual selection, so the query always uses a listed department.
                        if ((strDepartment != null) && (ddlDepartment.Items.FindByText(strDepartment) != null))
                        {
                            ddlDepartment.Text = strDepartment;
                        }
                        strDepartment = ddlDepartment.Text;
                        // ViewList runs before the date boxes get their defaults. An empty star or
                        // end value in the URL therefore reaches the query empty, even though the
                        // boxes then show a default range.
                        ViewList();
                        tbStaff.Text = strStaff;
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
                        tbNum.Text = Record_Per_Page.ToString(mg.Cu());
                    }
                    else
                    {
                        date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
                        date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您没有查询的权限。')</script>");
                    pnAll.Visible = false;
                }
            }
            else
            {
                // On a postback the filters are restored from the controls before the click
                // handler runs. nPage is not set here and stays 0.
                Record_Per_Page = Convert.ToInt32(tbNum.Text.Trim(), mg.Cu());
                strStaff = tbStaff.Text.Trim();
                strDepartment = ddlDepartment.Text;
                strDateStar = date1.Text.Trim();
                strDateEnd = date2.Text.Trim();
            }
        }
        private void ViewList()
        {
            // The page size and page number go to the query. DsRowsCount is the total number of
            // matches, while Tables[0] holds only the rows for this page.
            dsinfo = AttendancedetailsBLL.SelectAttendanceDetails(Record_Per_Page, nPage, strStaff, strDepartment, strDateStar, strDateEnd);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // The count shown is the total across all pages, not the rows on this page.
            lbRowscountview.Text = "共查到 " + dsinfo.DsRowsCount.ToString(mg.Cu()) + " 行数据。";
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                plOutput.Visible = true;
                GridView1.Visible = true;
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
            }
            else
            {
                plOutput.Visible = false;
                GridView1.Visible = false;
            }
            // Paging links appear only when the total exceeds the page size. For example, 45
            // matches at 20 per page produce links, while 20 matches at 20 per page clear them.
            if (Record_Per_Page < dsinfo.DsRowsCount)
            {
                // The current file name makes the links lead back to this page with the same
                // filters encoded.
                strPageName = System.IO.Path.GetFileName(Request.Path);
                string strPagePar = "staff=" + Server.UrlEncode(strStaff) + "&dep=" + Server.UrlEncode(strDepartment) + "&star=" + Server.UrlEncode(strDateStar) + "&end=" + Server.UrlEncode(strDateEnd) + "&";
                allowpage.InnerHtml = LSPublicBLL.Allowpage(dsinfo.DsRowsCount, Record_Per_Page, nPage, strPageName, strPagePar);
            }
            else
            {
                allowpage.InnerHtml = "";
            }
        }
        /// <summary>
        /// 关键在这里，GridView行绑定事件
        /// </summary>
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void BtnQueryClick(object sender, System.EventArgs e)
        {
            Record_Per_Page = Convert.ToInt32(tbNum.Text.Trim(), mg.Cu());
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            DateTime dtEnd, dtStar;
            if (!DateTime.TryParse(strDateEnd, mg.Cu(), System.Globalization.DateTimeStyles.None, out dtEnd) || !DateTime.TryParse(strDateStar, mg.Cu(), System.Globalization.DateTimeStyles.None, out dtStar))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            // 366 days allows one year that includes a leap day. As on the list page, only whole
            // days are counted.
            if ((dtEnd - dtStar).Days > 366)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询间隔不要超过一年。')</script>");
                return;
            }
            ViewList();
        }
        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            string strPagePar = "staff=" + Server.UrlEncode(strStaff) + "&dep=" + Server.UrlEncode(strDepartment) + "&";
            // Staff and department are URL-encoded and the dates are passed as typed.
            // PageType=attendance goes to DepartmentAttendancePrint.aspx, which runs in the same
            // request.
            Server.Transfer("DepartmentAttendancePrint.aspx?" + strPagePar + "DateStar=" + strDateStar + "&DateEnd=" + strDateEnd + "&PageType=attendance");
        }
        protected void BtExcelClick(object sender, EventArgs e)
        {
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            // This overload takes no paging arguments. The export keeps column 0, which the grid
            // hides.
            dsinfo = AttendancedetailsBLL.SelectAttendanceDetails(strStaff, strDepartment, strDateStar, strDateEnd);
            if (dsinfo.StrException == null)
            {
                LsC.DtToExcel(dsinfo.Ds.Tables[0], Page);
            }
        }
        /// <summary>
        /// Column 0 is hidden on header and data rows alike, and each cell gets 100 divided by the
        /// cell count as its percentage width; with 9 cells that is 11% each.
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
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
