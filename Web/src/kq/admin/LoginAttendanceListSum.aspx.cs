/*
 * Shows summed attendance per staff member for a department and date range in a grid, with Excel
 * export and a print view of the same filter. A first visit only binds the department list and
 * fills the date boxes with one month back through today. Later postbacks rebuild the filter
 * fields from the form controls, and the query button validates the dates before ViewList runs the
 * unpaged summary query. The grid and export panel show only when more than two rows come back.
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
    public partial class LoginAttendanceListSum : System.Web.UI.Page
    {

        /// <summary>
        /// Business object whose SelectAttendanceSum serves the grid, the row count and the export.
        /// </summary>
        readonly KQ.BLL.KQAttendanceList attendancelistBLL = new KQ.BLL.KQAttendanceList();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Summary data set kept by ViewList after dsinfo is released.
        /// </summary>
        DataSet ds;
        DataSetInfo dsinfo;

        string strStaff;
        string strDepartment;
        string strDateStar;
        string strDateEnd;

        
        protected void Page_Load(object sender, EventArgs e)
        {
            lbRowscountview.Text = "";

            if (!Page.IsPostBack)
            {
                //登录讯呓:取得Session值
                if (Session["mg"] == null) Response.Redirect("/admin/Default.aspx");
                mg = (GARTATRO.Model.Mg)Session["mg"];
                //权限:设置操作权限(第三参数是权限,0,1,2)
                LsC.PermissionsAdmin(Page, "考勤", mg.MgLogin, mg.MgRank);

                //绑定部门
                LsC.SetDepAll(ddlDepartment);

                // On a first visit strStaff and both date fields are still null, so the staff box
                // is blanked and the date boxes take the one-month default.
                strDepartment = ddlDepartment.Text;
                tbStaff.Text = strStaff;
                date1.Text = strDateStar;
                if (string.IsNullOrWhiteSpace(strDateStar)) date1.Text = System.DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
                date2.Text = strDateEnd;
                if (string.IsNullOrWhiteSpace(strDateEnd)) date2.Text = System.DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
            }
            else
            {
                if (Session["mg"] == null) Response.Redirect("/admin/Default.aspx");
                mg = (GARTATRO.Model.Mg)Session["mg"];
                LsC.PermissionsAdmin(Page, "考勤", mg.MgLogin, mg.MgRank);
                // Postbacks take the filter from the controls, which the first visit or ViewList
                // filled.
                strStaff = tbStaff.Text.Trim();
                strDepartment = ddlDepartment.Text;
                strDateStar = date1.Text.Trim();
                strDateEnd = date2.Text.Trim();
            }
        }

        //查询按钮事件==============================
        //============================================
        protected void BtnQueryClick(object sender, EventArgs e)
        {
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            DateTime dtEnd, dtStar;
            // Same checks as LoginAttendance: both dates must parse in the user's culture,
            // otherwise an alert stops the query.
            if (!DateTime.TryParse(strDateEnd, mg.Cu(), System.Globalization.DateTimeStyles.None, out dtEnd) || !DateTime.TryParse(strDateStar, mg.Cu(), System.Globalization.DateTimeStyles.None, out dtStar))
            {
                string jsDate = "<script>alert('日期格式不正确。')</script>";
                Page.ClientScript.RegisterStartupScript(GetType(), "", jsDate);
                return;
            }
            TimeSpan sp = dtEnd - dtStar;

            // Whole days: a 366-day span passes, 367 is refused.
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
                // Hover colour swap as on LoginAttendance; the old colour is held in a page-global
                // c.
                e.Row.Attributes.Add("onmouseout", @"this.style.backgroundColor=c");
            }
        }

        //Excel导出==================================
        //============================================
        protected void BtExcelClick(object sender, EventArgs e)
        {
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            //打印Dataset读取数据
            dsinfo = attendancelistBLL.SelectAttendanceSum(strStaff, strDepartment, strDateStar, strDateEnd);
            if (dsinfo.StrException == null)
            {
                LsC.DtToExcel(dsinfo.Ds.Tables[0], this.Page);
            }
        }
        //打印按钮事件
        //============================================
        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();

            // Dates go as typed; PageType attendancelistsum tells this request apart from
            // LoginAttendance's attendance value.
            Response.Redirect("LoginAttendancePrint.aspx?staff=" + Server.UrlEncode(strStaff) + "&dep=" + Server.UrlEncode(strDepartment) + "&DateStar=" + strDateStar + "&DateEnd=" + strDateEnd + "&PageType=attendancelistsum");
        }


        //显示数据
        //==============================================
        void ViewList()
        {
            //阅读触发事件
            dsinfo = attendancelistBLL.SelectAttendanceSum(strStaff, strDepartment, strDateStar, strDateEnd);
            // On a query error an alert shows and the grid keeps its previous binding.
            if (dsinfo.StrException != null)
            {
                string js = "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>";
                Page.ClientScript.RegisterStartupScript(GetType(), "", js);
                return;
            }
            lbRowscountview.Text = "共查到 " + dsinfo.DsRowsCount.ToString(mg.Cu()) + " 行数据。";
            ds = dsinfo.Ds;
            // Only the DataSet is kept; dsinfo is dropped once its count is read.
            dsinfo = null;

            // More than two table rows are needed: with exactly two the grid is hidden, though
            // still bound below.
            if (ds.Tables[0].Rows.Count > 2)
            {
                GridView1.Visible = true;
            }
            else
            {
                GridView1.Visible = false;
            }

            GridView1.DataSource = ds;
            GridView1.DataBind();

            //输出
            if (GridView1.Rows.Count > 2)
            {
                plOutput.Visible = true;
            }
            else
            {
                // Two rows or fewer hide the export panel and clear the staff box, so the next
                // postback filters on no staff text.
                plOutput.Visible = false;
                tbStaff.Text = "";
            }
        }


        //绑定标头
        //=============================================
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            
            // No column is hidden here, so every cell shares the width: 5 cells get 20% each, 6
            // get 16% each.
            e.Row.Style.Add("word-break", "overflow-wrap");

            //设置单元格大小
            int ncol = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + ncol.ToString(mg.Cu()) + "%");
            }
        }
    }
}
