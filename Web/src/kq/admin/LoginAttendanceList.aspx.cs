/*
 * Lists daily attendance records filtered by department, staff and date range, one page at a time,
 * with Excel export, a print redirect and deletion of checked rows. Page_Load checks the session
 * user and permissions on every request and fills the filter fields first, from a pager link's
 * query string or from the posted form, so the button handlers that run after it see current
 * values. ViewList is the one binding path: it queries a single page, writes pager links that
 * carry the filters back, binds the grid and refills the form. It treats a result of two rows or
 * fewer as empty and keeps the last two rows out of selection.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using Newtonsoft.Json;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.kq.admin
{
    public partial class LoginAttendanceList : System.Web.UI.Page
    {
        /// <summary>
        /// Page that shows daily attendance lists; the data source appends two trailing non-record
        /// rows that are shown but cannot be selected.
        /// </summary>
        readonly KQ.BLL.KQAttendanceList attendancelistBLL = new KQ.BLL.KQAttendanceList();
        readonly LSPublic LSPublicBLL = new LSPublic();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly LsClass LsC = new LsClass();
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();

        string strStaff;
        int Record_Per_Page;
        /// <summary>
        /// Set only from the query string on a first load; on every postback it stays 0 when passed
        /// to the query.
        /// </summary>
        int nPage;
        string strDepartment;
        string strDateStar;
        string strDateEnd;
        /// <summary>
        /// Assigned only inside ViewList, and only when a pager is needed.
        /// </summary>
        string strPageName;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                //登录讯呓:取得Session值
                if (Session["mg"] == null) Response.Redirect("/admin/Default.aspx");
                // Response.Redirect(string) ends the response, so this cast runs only with a
                // session user present.
                mg = (GARTATRO.Model.Mg)Session["mg"];
                //权限:设置操作权限(第三参数是权限,0,1,2)
                LsC.PermissionsAdmin(Page, "考勤", mg.MgLogin, mg.MgRank);

                //绑定部门
                LsC.SetDepAll(ddlDepartment);

                //有页号=页面刷新状态,无页号=初始状态
                nPage = Convert.ToInt32(Request.QueryString["Page"], mg.Cu());
                // A positive Page means a pager link was followed; the filters are then read from
                // the URL-decoded query string.
                if (nPage > 0)
                {
                    //刷新页面
                    Record_Per_Page = 20;
                    // A pager link without Record_Per_Page keeps the default of 20.
                    if (Request.QueryString["Record_Per_Page"] != null)
                    {
                        Record_Per_Page = Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.Cu());
                    }
                    strStaff =Server.UrlDecode( Request.QueryString["staff"]);
                    strDepartment = Server.UrlDecode(Request.QueryString["dep"]);
                    strDateStar = Server.UrlDecode(Request.QueryString["star"]); ;
                    strDateEnd = Server.UrlDecode(Request.QueryString["end"]); ;

                    //显示数据
                    ViewList();
                }
                else
                {
                    //初始化页面
                    date1.Text = System.DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
                    // No query runs on a plain first visit; the grid stays empty until Query is
                    // clicked.
                    date2.Text = System.DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                }
            }
            else
            {
                // The same session and permission check repeats on postback, since every handler
                // formats with mg.Cu().
                if (Session["mg"] == null) Response.Redirect("/admin/Default.aspx");
                mg = (GARTATRO.Model.Mg)Session["mg"];
                LsC.PermissionsAdmin(Page, "考勤", mg.MgLogin, mg.MgRank);
                // On postback tbNum must contain an integer, otherwise Convert.ToInt32 throws.
                Record_Per_Page = Convert.ToInt32(tbNum.Text.Trim(), mg.Cu());
                // These form values are read before any click handler runs, so every handler
                // starts from what is entered now.
                strStaff = tbStaff.Text.Trim();
                strDepartment = ddlDepartment.Text;
                strDateStar = date1.Text.Trim();
                strDateEnd = date2.Text.Trim();
            }
        }


        //查询按钮事件
        //=============================================
        protected void BtnQueryClick(object sender, EventArgs e)
        {
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();     
            DateTime dtEnd, dtStar;
            // Both dates are parsed with the user's culture; if either fails, the query does not
            // run.
            if (!DateTime.TryParse(strDateEnd, mg.Cu(), System.Globalization.DateTimeStyles.None, out dtEnd) || !DateTime.TryParse(strDateStar, mg.Cu(), System.Globalization.DateTimeStyles.None, out dtStar))
            {
                string jsDate = "<script>alert('日期格式不正确。')</script>";
                Page.ClientScript.RegisterStartupScript(GetType(), "", jsDate);
                return;
            }
            // Days counts whole days only, so a range from the first to the last day of one year
            // gives 364 or 365 and passes.
            TimeSpan sp = dtEnd - dtStar;
           
            // Up to 366 days is accepted; a reversed range gives a negative span and is not
            // rejected.
            if (sp.Days > 366)
            {
                string js = "<script>alert('查询间隔不要超过一年。')</script>";
                Page.ClientScript.RegisterStartupScript(GetType(), "", js);               
                return;
            }
            ViewList();
        }


        //绑定行数据事件
        //=============================================
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //鼠标滑过改变颜色
                e.Row.Attributes.Add("onmouseover", @"c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", @"this.style.backgroundColor=c");
            }
        }

        //Excel导出==================================
        protected void BtExcelClick(object sender, EventArgs e)
        {
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            //打印Dataset读取数据
            dsinfo = attendancelistBLL.SelectAttendance(strStaff, strDepartment, strDateStar, strDateEnd);
            // On a query error the export does nothing and shows no alert. This overload takes no
            // page arguments, so the export is not limited to the page shown.
            if (dsinfo.StrException == null)
            {
                LsC.DtToExcel(dsinfo.Ds.Tables[0], this.Page);
            }
        }

        //打印按钮事件
        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            // Only staff and department are URL-encoded; the dates are appended as typed.
            string url = "staff=" + Server.UrlEncode(strStaff) + "&dep=" + Server.UrlEncode(strDepartment) +"&";

            // PageType tells the shared print page which of the three report types to render.
            Response.Redirect("LoginAttendancePrint.aspx?" + url + "DateStar=" + strDateStar + "&DateEnd=" + strDateEnd + "&PageType=attendancelist");
        }


        //显示数据
        //==============================================
        void ViewList()
        {
            //阅读触发事件
            dsinfo = attendancelistBLL.SelectAttendance(Record_Per_Page, nPage, strStaff, strDepartment, strDateStar, strDateEnd);
            // On error only the alert is shown; the grid and pager keep their previous contents.
            if (dsinfo.StrException != null)
            {
                string js = "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>";
                Page.ClientScript.RegisterStartupScript(GetType(), "", js);
                return;
            }
            lbRowscountview.Text = "共查到 " + dsinfo.DsRowsCount + " 行数据。";
            
            // For example, 45 rows at 20 per page draws a pager; exactly 20 rows draws none.
            if (Record_Per_Page < dsinfo.DsRowsCount)
            {
                // The pager links point back to this page by its file name, taken from the request
                // path.
                strPageName = Path.GetFileName(Request.Path);
                //url
                string url = "staff=" + Server.UrlEncode(strStaff) + "&dep=" +Server.UrlEncode( strDepartment) + "&" + "star=" +Server.UrlEncode( strDateStar) + "&" + "end=" + Server.UrlEncode(strDateEnd) + "&";
                // The filter string uses the keys staff, dep, star and end, which Page_Load reads
                // back in its pager branch.
                allowpage.InnerHtml = LSPublicBLL.Allowpage(dsinfo.DsRowsCount, Record_Per_Page, nPage, strPageName, url);
            }
            else
            {
                allowpage.InnerHtml = "";
            }

            //输出,2条记录为空的
            if (dsinfo.Ds.Tables[0].Rows.Count > 2)
            {
                // Binding happens only here; the else branch below clears the grid instead.
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
                plOutput.Visible = true;
                Panel1.Visible = true;
                // Hides the checkbox in the last two rows so the trailing rows cannot be selected
                // for deletion.
                GridView1.Rows[GridView1.Rows.Count - 1].Cells[0].Controls[0].Visible = false;
                // The check above that the table has more than two rows keeps Rows.Count - 2 from
                // going below zero, assuming each table row becomes one grid row.
                GridView1.Rows[GridView1.Rows.Count - 2].Cells[0].Controls[0].Visible = false;
                //绑定T_ovject "控件前要加this.
                this.ddlDepartment.Text = this.strDepartment;
                // The form is refilled so a page opened from a pager link shows the filters that
                // produced it.
                this.tbNum.Text = Record_Per_Page.ToString(mg.Cu());
                this.tbStaff.Text = strStaff;
                date1.Text = strDateStar;
                // Blank dates fall back to the same one-month default that a first visit uses.
                if (string.IsNullOrWhiteSpace(strDateStar)) date1.Text = System.DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
                date2.Text = strDateEnd;
                if (string.IsNullOrWhiteSpace(strDateEnd)) date2.Text = System.DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
            }
            else
            {
                // With two rows or fewer the grid is unbound and any pager set above is cleared;
                // Panel1 keeps its current visibility.
                plOutput.Visible = false;
                GridView1.DataSource = null;
                GridView1.DataBind();
                allowpage.InnerHtml = "";
            }
        }

        //全选按钮
        //=============================================
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // Reads the header checkbox state that was just posted back.
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked == true)
            {
                // Stops two rows short so select-all never ticks the trailing rows.
                for (int i = 0; i < GridView1.Rows.Count - 2; i++)
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
            }
            else
            {
                // With fewer than three rows this loop does not run.
                for (int i = 0; i < GridView1.Rows.Count - 2; i++)
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
            }
        }

        //删除所有按钮
        protected void BtDelAllClick(object sender, EventArgs e)
        {
            // This loop covers every row, including the trailing pair; their checkboxes are
            // hidden, which keeps them from being checked in the page.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                // A hidden checkbox cannot be ticked in the browser, so the last two rows are
                // never deleted through this loop.
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked == true)
                {
                    // Cells[1] is the hidden id column, so the id must be the second column of the
                    // data.
                    trinfo = attendancelistBLL.DelId(Convert.ToInt32(GridView1.Rows[i].Cells[1].Text.Trim(), mg.Cu()));
                    // The first failure stops the loop. Rows deleted before it stay deleted, and
                    // the grid is not refreshed.
                    if (trinfo.StrException != null)
                    {
                        string js = "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>";
                        Page.ClientScript.RegisterStartupScript(GetType(), "", js);
                        return;
                    }
                }
            }

            //重新阅读
            strStaff = tbStaff.Text.Trim();
            // The grid is re-queried from the form so it shows the remaining rows. nPage is 0 on
            // this postback.
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            ViewList();
        }

        //绑定标头事件
        //=============================================
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            //让自动编号那一列不可视
            e.Row.Cells[1].Visible = false;

            // RowCreated runs for header and data rows alike, so the id column is hidden in the
            // header as well.
            e.Row.Style.Add("word-break", "overflow-wrap");

            //设置单元格大小
            int ncol = 100 / e.Row.Cells.Count;
            // Widths use integer division: for example, 7 cells get 14% each, which leaves 2% of
            // the row unassigned.
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + ncol.ToString(mg.Cu()) + "%");
            }
        }
    }
}
