/*
 * Lists attendance records of teaching plans, filtered through a cascade of drop-downs: semester,
 * course, grade, then class. Each Show method fills one list and then calls the next, so a new
 * course refills the grades, which refills the classes, which reruns the query bound to GridView1.
 * Every query writes into the shared dsinfo field, overwriting the previous result, and a non-null
 * StrException stops the chain with a browser alert. The same query also feeds an Excel export
 * with renamed headers and a print view reached by server transfer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.sy.admin
{
    public partial class LAtt : System.Web.UI.Page
    {
        private readonly LsClass LsC = new LsClass();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        private readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        private readonly SY.BLL.SYClass sy_classBLL = new SY.BLL.SYClass();
        private readonly SY.BLL.SYPlan sy_planBLL = new SY.BLL.SYPlan();
        /// <summary>
        /// A request without the "mg" session entry is sent to /admin/Default.aspx; otherwise the
        /// session object is checked for the 教务 permission. On the first request the lists are
        /// filled in order, because each query reads the selections made before it.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
                Response.Redirect("/admin/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(this.Page, "教务", mg.MgLogin, mg.MgRank);
            if (!this.IsPostBack)
            {
                ShowSemester();
                ShowCourse();
                ShowPlan();
            }
        }

        private void ShowSemester()
        {
            dsinfo = sy_semesterBLL.Select();
            if (dsinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>"); return; }
            ddlSemester.DataSource = dsinfo.Ds.Tables[0];
            ddlSemester.DataTextField = "semestername";
            ddlSemester.DataBind();
            // The first row whose state column equals 是 becomes the selected semester. If no row
            // matches, the list keeps its first bound item.
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                if (dsinfo.Ds.Tables[0].Rows[i]["state"].ToString() == "是")
                {
                    ddlSemester.Text = dsinfo.Ds.Tables[0].Rows[i]["semestername"].ToString();
                    break;
                }
            }
        }

        /// <summary>
        /// Only 常规 courses of the selected semester are listed. Course codes are stored as item
        /// values, so later queries pass SelectedValue rather than the shown name.
        /// </summary>
        private void ShowCourse()
        {
            dsinfo = sy_coursegradeBLL.SelectCourse(ddlSemester.Text, "常规");
            if (dsinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>"); return; }
            ddlcourse.DataSource = dsinfo.Ds;
            ddlcourse.DataTextField = "coursename";
            ddlcourse.DataValueField = "coursecode";
            ddlcourse.DataBind();
            ShowGrade();
        }
        /// <summary>
        /// The grade list is cleared first, so items bound for a previous course never remain.
        /// </summary>
        private void ShowGrade()
        {
            ddlGrade.Items.Clear();
            if (ddlcourse.Items.Count > 0)
            {
                dsinfo = sy_coursegradeBLL.SelectCourseGrade(ddlSemester.Text, ddlcourse.SelectedValue);
                if (dsinfo.StrException != null)
                { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>"); return; }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // One row holds all grades joined by 、, so "A、B" becomes the two items A and
                    // B.
                    string[] ss = dsinfo.Ds.Tables[0].Rows[0]["grade"].ToString().Split('、');
                    ddlGrade.DataSource = ss;
                    ddlGrade.DataBind();
                }
            }
            // 所有 is added after any bound grades, so it is never selected by default unless no
            // grades were bound. If the query fails, the earlier return skips this line and
            // ShowClass, and the grade list stays empty.
            ddlGrade.Items.Add("所有");
            ShowClass();
        }
        private void ShowClass()
        {
            ddlClass.Items.Clear();
            // Choosing 所有 skips the class lookup, leaving 所有 as the only class.
            if (ddlGrade.Text != "所有")
            {
                dsinfo = sy_classBLL.SelectClass(ddlSemester.SelectedValue, ddlGrade.Text);
                if (dsinfo.StrException != null)
                { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>"); return; }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // Class names come packed in one row and are split on 、, the same way as
                    // grades.
                    string[] ss = dsinfo.Ds.Tables[0].Rows[0]["classname"].ToString().Split('、');
                    ddlClass.DataSource = ss;
                    ddlClass.DataBind();
                }
            }
            ddlClass.Items.Add("所有");
            ShowPlan();
        }
        /// <summary>
        /// Runs the attendance query with the four current selections; Text on a list control
        /// returns its selected value, so the course code is passed.
        /// </summary>
        private void ShowPlan()
        {
            dsinfo = sy_planBLL.SelectPlanAtt(ddlSemester.Text, ddlcourse.SelectedValue, ddlGrade.Text, ddlClass.Text);
            if (dsinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>"); return; }
            // The print and export buttons appear only when rows exist. Otherwise a no-data
            // message is shown instead.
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
            // The grid is rebound even for an empty result, so rows from an earlier query are
            // cleared.
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }

        /// <summary>
        /// Each change reruns the cascade from that level down, keeping the lists below it and the
        /// grid consistent.
        /// </summary>
        protected void DdlCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowGrade();
        }

        protected void DdlGradeSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowClass();
        }

        protected void BtChaClick(object sender, EventArgs e)
        {
            ShowPlan();
        }

        /// <summary>
        /// The export reruns the query instead of reading the grid, so it reflects the current
        /// selections.
        /// </summary>
        protected void BtExcelClick(object sender, EventArgs e)
        {
            dsinfo = sy_planBLL.SelectPlanAtt(ddlSemester.Text, ddlcourse.SelectedValue, ddlGrade.Text, ddlClass.Text);
            if (dsinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>"); return; }
            // Columns are renamed to readable headers, and id is dropped before the table is
            // written out.
            dsinfo.Ds.Tables[0].Columns["semestername"].ColumnName = "学期";
            dsinfo.Ds.Tables[0].Columns["coursecode"].ColumnName = "学科";
            dsinfo.Ds.Tables[0].Columns["grade"].ColumnName = "年级";
            dsinfo.Ds.Tables[0].Columns["classname"].ColumnName = "班级";
            dsinfo.Ds.Tables[0].Columns["planname"].ColumnName = "课题";
            dsinfo.Ds.Tables[0].Columns["teachername"].ColumnName = "任课教师";
            dsinfo.Ds.Tables[0].Columns["classdate1"].ColumnName = "授课日期";
            dsinfo.Ds.Tables[0].Columns["classid"].ColumnName = "节次";
            dsinfo.Ds.Tables[0].Columns["att"].ColumnName = "缺勤学生";
            dsinfo.Ds.Tables[0].Columns.Remove("id");
            if (dsinfo.StrException == null)
            {
                LsC.DtToExcel(dsinfo.Ds.Tables[0], this.Page);
            }
        }

        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            // pro joins the grade, class and course code with commas, for example "A,所有,M01", and
            // is URL-encoded together with the semester. Server.Transfer hands the request over on
            // the server, so the browser address stays the same.
            string pro = ddlGrade.Text + "," + ddlClass.Text + "," + ddlcourse.Text;
            Server.Transfer("/sy/show/PlanPrint.aspx?type=att&pro=" + Server.UrlEncode(pro) + "&sem=" + Server.UrlEncode(ddlSemester.Text));
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's current background is saved in the page-global c on mouseover and
                // restored on mouseout. Header and footer rows are skipped.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // 100 is integer-divided by the cell count, so 7 cells get 14% each, 98% in total.
            // This handler runs for every row type, headers included.
            int wide = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
                e.Row.Cells[i].Attributes.Add("style", "width:" + wide.ToString(mg.Cu()) + "%");
        }
    }
}
