/*
 * Lists attendance detail records one page at a time, filtered by department, staff text and date
 * range, and limited to departments the session user may see. On the first request Page_Load binds
 * the permitted departments into ddlDepartment; when the query string carries Page, it restores
 * the filters from the query string and calls viewList. On postbacks it copies the filters from
 * the controls into the shared fields instead. viewList and the button handlers read those fields,
 * so the fields must be set before any of them runs. The pager links built in viewList return as
 * first requests with the filters in the query string.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace Web.kq.show
{
    public partial class departmentattendance : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Permission lsPBLL = new GARTATRO.BLL.LS_Permission();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        KQ.BLL.KQ_Attendancedetails AttendancedetailsBLL = new KQ.BLL.KQ_Attendancedetails();
        lspublic lspub = new lspublic();

        /// <summary>
        /// Only the first request replaces this with the object in Session["mg"]; on postbacks,
        /// handlers call mg.cu() on the instance created here.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// Filter and paging state shared by Page_Load, viewList and the handlers; every request
        /// starts with these empty or zero and refills them.
        /// </summary>
        string strDateStar;
        string strDateEnd;
        string strStaff;
        int Record_Per_Page;
        int nPage;
        string strDepartment;
        string strPageName;
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!Page.IsPostBack)
            {
                lbRowscountview.Text = "";
                // Response.Redirect with one argument ends the request, so the cast below only
                // runs when a session object exists.
                if (Session["mg"] == null)
                    Response.Redirect("/default.aspx");
                mg = (GARTATRO.Model.mg)Session["mg"];
         
                dsinfo = lsPBLL.selectPermission_staff(mg.mgid, "考勤");

                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // An empty permission table leads to the else branch, which alerts and hides
                // pnAll.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    ddlDepartment.DataSource = dsinfo.ds.Tables[0];
                    ddlDepartment.DataTextField = "managedepartment";
                    ddlDepartment.DataBind();
                    dsinfo = departBLL.selectdepartment();
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    // 所有 is added only when the permitted rows match the number of all
                    // departments: 6 of 6 gives a seventh item, 5 of 6 gives none.
                    if (dsinfo.ds.Tables[0].Rows.Count == ddlDepartment.Items.Count)
                    {
                        ddlDepartment.Items.Add("所有");
                    }
                    // Convert.ToInt32 returns 0 for a missing Page parameter, so a plain first
                    // visit only sets default dates and shows no grid.
                    nPage = Convert.ToInt32(Request.QueryString["Page"], mg.cu());

                    if (nPage > 0)
                    {

                        Record_Per_Page = Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.cu());
                        // A missing or 0 Record_Per_Page parameter falls back to 20 rows per page.
                        if (Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.cu()) == 0)
                            Record_Per_Page = 20;
                        strStaff = Server.UrlDecode(Request.QueryString["staff"]);
                        strDepartment = Server.UrlDecode(Request.QueryString["dep"]);
                        strDateStar = Server.UrlDecode(Request.QueryString["star"]);
                        strDateEnd = Server.UrlDecode(Request.QueryString["end"]);

                        if (strDepartment != null)
                        {
                            // A department from the query string is selected only if it is a
                            // listed item; otherwise the first bound item stays selected, and the
                            // next line makes the query use whatever is selected.
                            if (ddlDepartment.Items.FindByText(strDepartment) != null)
                                ddlDepartment.Text = strDepartment;
                        }
                        strDepartment = ddlDepartment.Text;
                        viewList();
                        tbStaff.Text = strStaff;
                        date1.Text = strDateStar;
                        // These defaults only fill the text boxes; viewList above has already run
                        // with the empty values.
                        if (string.IsNullOrEmpty(strDateStar))
                            date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.cu());
                        date2.Text = strDateEnd;
                        if (string.IsNullOrEmpty(strDateEnd))
                            date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.cu());
                        tbNum.Text = Record_Per_Page.ToString(mg.cu());

                    }
                    else
                    {
                        date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.cu());
                        date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.cu());

                    }
                }

                else
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有查询的权限。')</script>");
                    pnAll.Visible = false;
                }

            }
            else
            {
                // nPage is not set on postbacks, so it stays 0 when btnQuery_Click calls viewList.
                Record_Per_Page = Convert.ToInt32(tbNum.Text.Trim(), mg.cu());
                strStaff = tbStaff.Text.Trim();
                strDepartment = ddlDepartment.Text;
                strDateStar = date1.Text.Trim();
                strDateEnd = date2.Text.Trim();
            }

        }
        /// <summary>
        /// Runs the paged query and fills the row-count label, grid and pager cell from its result;
        /// on a query error it alerts and leaves all three unchanged.
        /// </summary>
        private void viewList()
        {
            dsinfo = AttendancedetailsBLL.selectAttendancedetails(Record_Per_Page, nPage, strStaff, strDepartment, strDateStar, strDateEnd);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            lbRowscountview.Text = "共查到 " + dsinfo.dsrowscount.ToString(mg.cu()) + " 行数据。";
            // dsrowscount is the total across all pages, while Tables[0] holds only the current
            // page, so the label can report rows while the grid is hidden.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                plOutput.Visible = true;
                GridView1.Visible = true;
                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();

            }
            else
            {
                plOutput.Visible = false;
                GridView1.Visible = false;

            }
            // A pager is built only when the total exceeds one page: with 20 per page, 45 rows
            // give a pager and exactly 20 give none.
            if (Record_Per_Page < dsinfo.dsrowscount)
            {
                strPageName = System.IO.Path.GetFileName(Request.Path);
                // The names staff, dep, star and end match what Page_Load reads back, and the
                // trailing & lets AllowpageList append its own parameters.
                string strPage = "staff=" + Server.UrlEncode(strStaff) + "&dep=" + Server.UrlEncode(strDepartment) + "&star=" + Server.UrlEncode(strDateStar) + "&end=" + Server.UrlEncode(strDateEnd) + "&";
                GARTATRO.Model.allowpaging Alpaging = Allowpages.AllowpageList(dsinfo.dsrowscount, Record_Per_Page, nPage, strPageName, strPage);
                allowpage.InnerHtml = Alpaging.strHtml;

            }
            else
            {
                allowpage.InnerHtml = "";
            }
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {


                // Stores the row's colour in the page-global JavaScript variable c on hover and
                // restores it on mouse-out.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            }
        }
        protected void btnQuery_Click(object sender, EventArgs e)
        {

            Record_Per_Page = Convert.ToInt32(tbNum.Text.Trim());
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            DateTime dtEnd, dtStar;
            // Both dates must parse; a span over 366 whole days is then rejected, so 367 days
            // apart fails, and an end before the start passes.
            if (!DateTime.TryParse(strDateEnd, mg.cu(), System.Globalization.DateTimeStyles.None, out dtEnd) || !DateTime.TryParse(strDateStar, mg.cu(), System.Globalization.DateTimeStyles.None, out dtStar))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            if ((dtEnd - dtStar).Days>366)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询间隔不要超过一年。')</script>");
                return;
            }

            viewList();

        }

        protected void btPrintView_Click(object sender, EventArgs e)
        {

            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            string p = "staff=" + Server.UrlEncode(strStaff) + "&dep=" + Server.UrlEncode(strDepartment) + "&";
            // Staff and department are URL-encoded, but the dates are appended as typed;
            // PageType=attendance makes the print page run the detail query.
            Server.Transfer("departmentattendanceprint.aspx?" + p + "DateStar=" + strDateStar + "&DateEnd=" + strDateEnd + "&PageType=attendance");

        }

        protected void btExcel_Click(object sender, EventArgs e)
        {

            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            // The unpaged overload returns every matching row for export; on a query error nothing
            // is exported and no alert is shown.
            dsinfo = AttendancedetailsBLL.selectAttendancedetails(strStaff, strDepartment, strDateStar, strDateEnd);
            if (dsinfo.strException == null)
                lspub.DtToExcel(dsinfo.ds.Tables[0],Page);
            
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // RowCreated fires for every row type, so the first column is hidden in the header as
            // well as in the data rows.
            e.Row.Cells[0].Visible = false;
        }

    }
}
