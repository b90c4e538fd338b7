/*
 * Lists teacher check records for a chosen semester, course, teacher text, check item and check
 * month, and offers the same query as an Excel export or a print page. On first load the page
 * fills the month list and then the semester list, which chains into the course list and then the
 * record grid, because each step reads the control filled by the step before. Every query result
 * lands in the shared dsinfo field, and a non-null StrException stops that step and shows the
 * message in a browser alert. While the grid binds, two counters sum the score column so that the
 * footer can show the average.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.sy.show
{
    public partial class MTeacherCheckList : System.Web.UI.Page
    {
        LsClass LsC = new LsClass();
        /// <summary>
        /// Holds the latest query result; each Show method and the export overwrite it in turn.
        /// </summary>
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Replaced from the "mg" session entry when it is present; its MgId filters the course
        /// list.
        /// </summary>
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
         SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        SY.BLL.SYTeacherCheck sy_teachercheckBLL = new SY.BLL.SYTeacherCheck();
        protected void Page_Load(object sender, EventArgs e)
        {
            // On postbacks the session object is reloaded so that handlers see the current user;
            // the lists are not refilled here.
            if (Page.IsPostBack && Session["mg"] != null)
            { mg = (GARTATRO.Model.Mg)Session["mg"]; }
            if (!Page.IsPostBack)
            {
                // Without a session entry the user is sent to the start page before any query
                // runs.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                // The month list must be filled first, because ShowSemester ends by calling
                // ShowPlan, which reads ddlCheckdate.Text.
                ShowCheckDate();
                ShowSemester();
            }
        }

        /// <summary>
        /// 显示检查日期。
        /// </summary>
        private void ShowCheckDate()
        {
            ddlCheckdate.Items.Clear();
            // Six entries run from the current month back five months as year-month without zero
            // padding: for a current month of March the months are 3, 2 and 1, then 12, 11 and 10
            // of the previous year.
            for (int i = 0; i > -6; i--)
            {
                ddlCheckdate.Items.Add(System.DateTime.Now.AddMonths(i).Year.ToString(mg.Cu()) + "-" + System.DateTime.Now.AddMonths(i).Month.ToString(mg.Cu()));
            }
            // "所有" goes first and is passed to the query as-is, in the same way as any month text.
            ddlCheckdate.Items.Insert(0, "所有");

        }

        private void ShowSemester()
        {
            // Loads all semesters; the first row whose state equals "是" becomes the selection, and
            // if none matches, the first bound item stays selected.
            dsinfo =  sy_semesterBLL.Select();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }

            ddlSemester.DataSource = dsinfo.Ds.Tables[0];
            ddlSemester.DataTextField = "semestername";
            ddlSemester.DataBind();
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                if (dsinfo.Ds.Tables[0].Rows[i]["state"].ToString() == "是")
                {
                    // No DataValueField is set, so each item's value equals its semestername, and
                    // setting Text selects the item by that name.
                    ddlSemester.Text = dsinfo.Ds.Tables[0].Rows[i]["semestername"].ToString();
                    break;
                }
            }
            // A new semester selection needs a new course list, so the course list and the grid
            // are rebuilt.
            ShowCourse();
        }

        private void ShowCourse()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];

             // Only courses tied to the logged-in user's MgId for this semester with type "常规" are
             // listed; ShowPlan then uses the first course by default.
             dsinfo = sy_coursegradeBLL.SelecStaffId(ddlSemester.Text, mg.MgId,"常规");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            ddlcourse.DataSource = dsinfo.Ds;
            ddlcourse.DataTextField = "coursename";
            ddlcourse.DataValueField = "coursecode";
            ddlcourse.DataBind();
            ShowPlan();

        }
        /// <summary>
        /// Changing the semester refreshes the courses and, through ShowCourse, the grid.
        /// </summary>
        protected void DdlSemesterSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowCourse();

        }

        private void ShowPlan()
        {
            // Maps the selected check item to its query code; with no selection or any other value
            // the code stays "jxja". The same mapping is repeated in BtExcelClick and
            // BtPrintViewClick, so all three must be changed together.
            string strCode = "jxja";
            switch (rblXiangmu.SelectedValue)
            {
                case "教案":
                    strCode = "jxja";
                    break;
                case "随笔":
                    strCode = "jxsb";
                    break;
                case "计划":
                    strCode = "jxjh";
                    break;
                case "总结":
                    strCode = "jxzj";
                    break;
                default:
                    break;
            }

            // An empty course list gives an empty SelectedValue here; the teacher text is trimmed
            // before it is used as a filter.
            dsinfo = sy_teachercheckBLL.SelectCheckList(ddlSemester.Text, ddlcourse.SelectedValue, tbTeacher.Text.Trim(), strCode, ddlCheckdate.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            // The print and export buttons appear only when the query returned rows; otherwise the
            // label reports that nothing was found.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                btPrintView.Visible = true;
                btExcel.Visible = true;
                lb_m.Text = "";
            }
            else
            {
                btPrintView.Visible = false;
                btExcel.Visible = false;
                lb_m.Text = "没有查到数据。";
            }
            gv.DataSource = dsinfo.Ds;
            gv.DataBind();
        }
        protected void BtChaClick(object sender, EventArgs e)
        {
            ShowPlan();

        }

        /// <summary>
        /// Runs for header, data and footer rows alike, so the first column is hidden in all of
        /// them.
        /// </summary>
        protected void GvviewRowCreated(object sender, GridViewRowEventArgs e)
        {
            //隐藏第1列
            e.Row.Cells[0].Visible = false;
        }

        //数据绑定之后
        decimal dZongfen = 0;
        /// <summary>
        /// These hold the running score total and the count of bound data rows; a new page object
        /// is created for each request, so both start at zero for each request.
        /// </summary>
        int dRow = 0;
        protected void GvViewRowDataBound(object sender, GridViewRowEventArgs e)
        {
            //数据行
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // On mouse-over the row's old background is kept in the script variable c, and on
                // mouse-out it is put back.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // Column 6 is taken as the score, and its text must parse as a decimal.
                dZongfen += Convert.ToDecimal(e.Row.Cells[6].Text);
                dRow++;

            }
            if (e.Row.RowType == DataControlRowType.Footer)
            {
                // With no data rows the footer is left blank, which also avoids a division by
                // zero.
                if (dRow > 0)
                {
                    e.Row.Cells[1].Text = "平均分";
                    // Example: scores 80, 85 and 86 give 251 / 3 = 83.666…, shown as 83.67.
                    e.Row.Cells[6].Text = Math.Round(dZongfen / (decimal)dRow, 2).ToString();

                }
            }
        }

        

        //excel输出
        protected void BtExcelClick(object sender, EventArgs e)
        {
            string strCode = "jxja";
            switch (rblXiangmu.SelectedValue)
            {
                case "教案":
                    strCode = "jxja";
                    break;
                case "随笔":
                    strCode = "jxsb";
                    break;
                case "计划":
                    strCode = "jxjh";
                    break;
                case "总结":
                    strCode = "jxzj";
                    break;
                default:
                    break;
            }

            // The export runs the query again from the current control values instead of reading
            // the grid, so it reflects the filters as they stand when the button is clicked.
            dsinfo = sy_teachercheckBLL.SelectCheckList(ddlSemester.Text, ddlcourse.SelectedValue, tbTeacher.Text.Trim(), strCode, ddlCheckdate.Text);
            if (dsinfo.StrException == null)
            {
                // Column headers are renamed for the spreadsheet, and each named column must exist
                // in the result; on a query error nothing is exported and no alert is shown.
                dsinfo.Ds.Tables[0].Columns["semester"].ColumnName = "学期";
                dsinfo.Ds.Tables[0].Columns["coursecode"].ColumnName = "课程";
                dsinfo.Ds.Tables[0].Columns["checkdate1"].ColumnName = "检查日期";
                dsinfo.Ds.Tables[0].Columns["teacherid"].ColumnName = "教师编号";
                dsinfo.Ds.Tables[0].Columns["teachername"].ColumnName = "教师姓名";
                dsinfo.Ds.Tables[0].Columns["process"].ColumnName = "完成进度";
                dsinfo.Ds.Tables[0].Columns["score"].ColumnName = "分数";
                dsinfo.Ds.Tables[0].Columns["checknote"].ColumnName = "检查备注";
                dsinfo.Ds.Tables[0].Columns["checkername"].ColumnName = "检查人";
                dsinfo.Ds.Tables[0].Columns.Remove("id");//编号不输出
                LsC.DtToExcel(dsinfo.Ds.Tables[0], Page);
            }
        }

        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            string strCode = "jxja";
            switch (rblXiangmu.SelectedValue)
            {
                case "教案":
                    strCode = "jxja";
                    break;
                case "随笔":
                    strCode = "jxsb";
                    break;
                case "计划":
                    strCode = "jxjh";
                    break;
                case "总结":
                    strCode = "jxzj";
                    break;
                default:
                    break;
            }
            // Course, teacher text, item code and month are joined with commas in this order, then
            // URL-encoded together with the semester into the print page's query string.
            string strPro= ddlcourse.SelectedValue + "," + tbTeacher.Text.Trim() + "," + strCode + "," + ddlCheckdate.Text ;
            // Server.Transfer hands this request to PlanPrint.aspx on the server, so the browser's
            // address does not change.
            Server.Transfer("/sy/show/PlanPrint.aspx?type=teachercheck&pro=" + Server.UrlEncode(strPro) + "&sem=" + Server.UrlEncode(ddlSemester.Text));
        }

    }
}
