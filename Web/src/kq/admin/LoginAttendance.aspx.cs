/*
 * Shows an administrator a paged list of attendance detail records, filtered by staff text,
 * department and a date range, and lets them delete checked rows, export the filtered set to Excel
 * or open a print view. Page_Load checks the session user and permissions. It then fills the
 * shared filter fields either from the query string, when a positive Page number arrives through a
 * pager link, or from the form controls on postback. ViewList runs the paged query, builds the
 * pager links and writes the filter back into the controls so the next postback reads the same
 * filter.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Newtonsoft.Json;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.kq.admin
{
    public partial class LoginAttendance : System.Web.UI.Page
    {
        /// <summary>
        /// Business object behind the paged and unpaged detail queries and the per-record delete.
        /// </summary>
        readonly KQ.BLL.KQAttendanceDetails attendancedetailsBLL = new KQ.BLL.KQAttendanceDetails();
        /// <summary>
        /// Builds the pager HTML that ViewList places in allowpage.
        /// </summary>
        readonly LSPublic LSPublicBLL = new LSPublic();
        /// <summary>
        /// Result of the last query; callers check StrException before using Ds or DsRowsCount.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();

        /// <summary>
        /// Session user, replaced in Page_Load; its Cu() supplies the format provider for every
        /// number and date conversion here.
        /// </summary>
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        readonly LsClass LsC = new LsClass();

        string strStaff;
        /// <summary>
        /// Page size: 20 or the query value on pager links, the tbNum text on postback.
        /// </summary>
        int Record_Per_Page;
        /// <summary>
        /// Set only on a non-postback request, so on postback it keeps its default 0 when passed to
        /// the query.
        /// </summary>
        int nPage;
        string strDepartment = "";
        string strDateStar;
        string strDateEnd;
        /// <summary>
        /// Passed to Allowpage as the page name and stays empty.
        /// </summary>
        readonly string strPageName = "";
        
        protected void Page_Load(object sender, EventArgs e)
        {
            // Cleared on every request so the count shows only when ViewList runs and succeeds.
            lbRowscountview.Text ="";

            if (!Page.IsPostBack)
            {
                //登录讯呓:取得Session值
                if (Session["mg"] == null) Response.Redirect("/admin/Default.aspx");
                mg = (GARTATRO.Model.Mg)Session["mg"];
                //权限:设置操作权限(第三参数是权限,0,1,2)
                LsC.PermissionsAdmin(Page, "考勤", mg.MgLogin, mg.MgRank);

                //绑定部门
                LsC.SetDepAll(ddlDepartment);

                //有页号=页面刷新状态,无页号=初始状态
                nPage = Convert.ToInt32(Request.QueryString["Page"], mg.Cu());
                // Convert.ToInt32 turns a missing Page value into 0, so a plain first visit takes
                // the else branch and a link such as Page=3 takes this one.
                if (nPage > 0)
                {
                    //刷新页面
                    strStaff = Server.UrlDecode(Request.QueryString["staff"]);
                    // The keys staff, dep, star and end match the query fragment ViewList hands to
                    // the pager.
                    strDepartment = Server.UrlDecode(Request.QueryString["dep"]);
                    strDateStar = Server.UrlDecode(Request.QueryString["star"]);
                    strDateEnd = Server.UrlDecode(Request.QueryString["end"]);

                    Record_Per_Page = 20;
                    if (Request.QueryString["Record_Per_Page"] != null)
                    {
                        Record_Per_Page = Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.Cu());
                    }

                    //显示数据
                    ViewList();
                }
                else
                {
                    //初始化页面
                    date1.Text = System.DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
                    // With no Page value nothing is queried; the range just defaults to one month
                    // back through today.
                    date2.Text = System.DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                }
            }
            else
            {
                if (Session["mg"] == null) Response.Redirect("/admin/Default.aspx");
                mg = (GARTATRO.Model.Mg)Session["mg"];
                LsC.PermissionsAdmin(Page, "考勤", mg.MgLogin, mg.MgRank);
                // The filter is read from controls because ViewList wrote it there; tbNum needs an
                // integer, as there is no fallback here.
                Record_Per_Page = Convert.ToInt32(tbNum.Text.Trim(), mg.Cu());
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
            // Both dates must parse in the user's culture before any query; otherwise an alert
            // shows and the grid stays as it was.
            if (!DateTime.TryParse(strDateEnd, mg.Cu(), System.Globalization.DateTimeStyles.None, out dtEnd) || !DateTime.TryParse(strDateStar, mg.Cu(), System.Globalization.DateTimeStyles.None, out dtStar))
            {
                string jsDate = "<script>alert('日期格式不正确。')</script>";
                Page.ClientScript.RegisterStartupScript(GetType(), "", jsDate);
                return;
            }
            TimeSpan sp = dtEnd - dtStar;

            // Days counts whole days: 2023-01-01 to 2024-01-02 gives 366 and passes, one more day
            // gives 367 and is refused.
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
                // The previous colour is kept in a page-global c so mouseout can restore it.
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
            dsinfo = attendancedetailsBLL.SelectAttendanceDetails(strStaff, strDepartment, strDateStar, strDateEnd);
            // On a query error nothing is exported and no message is shown.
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
            string url = "staff=" + Server.UrlEncode(strStaff) + "&dep=" + Server.UrlEncode(strDepartment) + "&";

            // Only staff and department are URL-encoded; the dates go as typed, under DateStar and
            // DateEnd rather than the pager's star and end.
            Response.Redirect("LoginAttendancePrint.aspx?" + url + "DateStar=" + strDateStar + "&DateEnd=" + strDateEnd + "&PageType=attendance");
        }

        //显示数据
        //==============================================
        void ViewList()
        {
            //阅读触发事件
            dsinfo = attendancedetailsBLL.SelectAttendanceDetails(Record_Per_Page, nPage, strStaff, strDepartment, strDateStar, strDateEnd);
            // On error the alert carries the JavaScript-encoded message, and grid, pager and
            // controls keep their previous state.
            if (dsinfo.StrException != null)
            {
                string js = "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>";
                Page.ClientScript.RegisterStartupScript(GetType(), "", js);
                return;
            }
            lbRowscountview.Text = "共查到 " + dsinfo.DsRowsCount + " 行数据。";

            // Pager only when the total exceeds one page: 45 rows at 20 per page get links,
            // exactly 20 rows do not.
            if (dsinfo.DsRowsCount > Record_Per_Page)
            {
                //url
                string url = "staff=" + Server.UrlEncode(strStaff) + "&dep=" + Server.UrlEncode(strDepartment) + "&" + "star=" + Server.UrlEncode(strDateStar) + "&" + "end=" + Server.UrlEncode(strDateEnd) + "&";
                allowpage.InnerHtml = LSPublicBLL.Allowpage(dsinfo.DsRowsCount, Record_Per_Page, nPage, strPageName, url);
            }
            else
            {
                allowpage.InnerHtml = "";
            }

            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();

            if (GridView1.Rows.Count > 0)
            {
                plOutput.Visible = true;
                btDelAll.Visible = true;
                // Matters most after a pager link, where the filter came from the query string,
                // since the next postback rebuilds it from these controls.
                this.ddlDepartment.Text = this.strDepartment;
                this.tbNum.Text = Record_Per_Page.ToString(mg.Cu());
                this.tbStaff.Text = strStaff;
                date1.Text = strDateStar;
                // An empty date falls back to the same one-month default as a first visit.
                if (string.IsNullOrWhiteSpace(strDateStar)) date1.Text = System.DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
                date2.Text = strDateEnd;
                if (string.IsNullOrWhiteSpace(strDateEnd)) date2.Text = System.DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
            }
            else
            {
                plOutput.Visible = false;
                btDelAll.Visible = false;
            }
        }







        //绑定标头事件
        //=============================================
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            //让自动编号那一列不可视
            e.Row.Cells[1].Visible = false;

            // Every row type, header included, loses cell 1, which holds the value BtDelAllClick
            // parses as the record key.
            e.Row.Style.Add("word-break", "overflow-wrap");

            //设置单元格大小
            int ncol = 100 / e.Row.Cells.Count;
            // Integer division leaves a remainder: 7 cells, hidden one included, get 14% each, 98%
            // in all.
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + ncol.ToString(mg.Cu()) + "%");
            }
        }





        //全选按钮
        //=============================================
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // The header CheckBox2 copies its state to every row's CheckBox1.
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked == true)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
            }
        }

        //删除所有按钮
        protected void BtDelAllClick(object sender, EventArgs e)
        {
            // Deletes one record per checked row, parsing hidden cell 1 as the key.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked == true)
                {
                    trinfo = attendancedetailsBLL.DelData(Convert.ToInt32(GridView1.Rows[i].Cells[1].Text.Trim(), mg.Cu()));
                    // The first failure stops the loop with an alert, leaving earlier deletions
                    // done and the grid not refreshed.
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
            // Reload with the current filter so deleted rows disappear; nPage is 0 here as on any
            // postback.
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            ViewList();
        }
    }
}
