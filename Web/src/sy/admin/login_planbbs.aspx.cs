/*
 * Lists planbbs records for administrators by semester, course and grade, with delete, Excel
 * export and a handoff to the shared print page. First load runs showsemester, then showCourse,
 * which calls showGrade, which calls showplan; changing the course reruns showGrade and the grid.
 * If no semester exists after loading, the user is sent to the semester page. Every query stores
 * its result in the shared dsinfo field, and a failed query shows an alert and stops the chain at
 * that step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.sy.admin
{
    public partial class login_planbbs : System.Web.UI.Page
    {
        LS_xls xlsBLL = new LS_xls();
        lspublic lspub = new lspublic();
        GARTATRO.Model.transitinfo trinfo = new transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new datasetinfo();
        GARTATRO.Model.mg mg = new mg();
        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        SY.BLL.SY_Coursegrade sy_coursegradeBLL = new SY.BLL.SY_Coursegrade();
        SY.BLL.SY_Planbbs sy_planbbsBLL = new SY.BLL.SY_Planbbs();
        SY.BLL.SY_Teacherclass sy_teacherclassBLL = new SY.BLL.SY_Teacherclass();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/admin/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Uses the same role check as the other admin pages: the rank string must contain
            // either administrator role name.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("教务管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
                return;
            }
            if (!this.IsPostBack)
            {
                showsemester();
                showCourse();
                // Checked only after the lists load, so with no semesters the course, grade and
                // grid queries still run with an empty semester before the alert sends the user to
                // login_semester.aspx.
                if (ddlSemester.Items.Count == 0)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('请先设置学期。');window.location.href='login_semester.aspx'</script>");
                    return;
                }
            }
        }
        /// <summary>
        /// Preselects the first semester whose state is 是; item values equal their names, so
        /// setting Text selects by name.
        /// </summary>
        private void showsemester()
        {
            dsinfo = sy_semesterBLL.selectsemester();
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            ddlSemester.DataSource = dsinfo.ds.Tables[0];
            ddlSemester.DataTextField = "semestername";
            ddlSemester.DataBind();
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                if (dsinfo.ds.Tables[0].Rows[i]["state"].ToString() == "是") { ddlSemester.Text = dsinfo.ds.Tables[0].Rows[i]["semestername"].ToString(); break; }
            }
        }
        /// <summary>
        /// Loads the 常规 courses of the chosen semester with course codes as values, then fills the
        /// grades.
        /// </summary>
        private void showCourse()
        {
            dsinfo = sy_coursegradeBLL.selectCourse(ddlSemester.Text, "常规");
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            ddlcourse.DataSource = dsinfo.ds;
            ddlcourse.DataTextField = "coursename";
            ddlcourse.DataValueField = "coursecode";
            ddlcourse.DataBind();
            showGrade();
        }
        /// <summary>
        /// Grades come from the first course-grade row, split on 、, with 所有 (all) appended last;
        /// there is no class level here, so the grid reloads directly.
        /// </summary>
        private void showGrade()
        {
            ddlGrade.Items.Clear();
            if (ddlcourse.Items.Count > 0)
            {
                dsinfo = sy_coursegradeBLL.selectCoursegrade(ddlSemester.Text, ddlcourse.SelectedValue);
                // An error here leaves the grade list empty and skips the grid reload.
                if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    string[] grade = dsinfo.ds.Tables[0].Rows[0]["grade"].ToString().Split('、');
                    ddlGrade.DataSource = grade;
                    ddlGrade.DataBind();
                }
            }
            ddlGrade.Items.Add("所有");
            showplan();
        }
        protected void ddlcourse_SelectedIndexChanged(object sender, EventArgs e)
        {
            showGrade();
        }
        private void showplan()
        {
            // Takes the semester name, course code and grade text, and the grade may be 所有.
            dsinfo = sy_planbbsBLL.selectPlanbbs(ddlSemester.Text, ddlcourse.SelectedValue, ddlGrade.Text);
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            // The print and Excel buttons show only when rows came back; otherwise the label shows
            // 没有查到数据。 (no data found).
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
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

        }

        protected void btCha_Click(object sender, EventArgs e)
        {
            showplan();
        }

        protected void btExcel_Click(object sender, EventArgs e)
        {
            // Re-queries with the current filters rather than reading the grid.
            dsinfo = sy_planbbsBLL.selectPlanbbs(ddlSemester.Text, ddlcourse.SelectedValue, ddlGrade.Text);
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            // The new names become the spreadsheet headers (semester, course, grade, number,
            // topic, lead teacher, state, finish time), and each source column must exist in the
            // result.
            dsinfo.ds.Tables[0].Columns["semestername"].ColumnName = "学期";
            dsinfo.ds.Tables[0].Columns["coursename"].ColumnName = "学科";
            dsinfo.ds.Tables[0].Columns["grade"].ColumnName = "年级";
            dsinfo.ds.Tables[0].Columns["paixu"].ColumnName = "序号";
            dsinfo.ds.Tables[0].Columns["planname"].ColumnName = "课题";
            dsinfo.ds.Tables[0].Columns["mainteachername"].ColumnName = "主备教师";
            dsinfo.ds.Tables[0].Columns["state"].ColumnName = "状态";
            dsinfo.ds.Tables[0].Columns["planend"].ColumnName = "完成时间";
            // Drops the id column before the table is passed to DtToExcel with this page.
            dsinfo.ds.Tables[0].Columns.Remove("id");
            if (dsinfo.strException == null)
            {
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }
        }

        protected void btPrintView_Click(object sender, EventArgs e)
        {
            // Holds the grade, then the course code, as in 'A,C01'; type=planbbs distinguishes it
            // from the plan and semesterplan requests sent to the same print page.
            String pro = ddlGrade.Text + "," + ddlcourse.SelectedValue;
            Server.Transfer("/sy/show/planprint.aspx?type=planbbs&pro=" + Server.UrlEncode(pro) + "&sem=" + Server.UrlEncode(ddlSemester.Text));
        }

        protected void gv_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Hover highlight only; the previous colour is kept in script variable c.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the id cell in every row, including the header.
            e.Row.Cells[0].Visible = false;
        }

        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Trims the hidden id cell text before passing it to delPlan, then reloads the grid
            // with the current filters.
            string id = GridView1.Rows[e.RowIndex].Cells[0].Text.Trim();
            trinfo = sy_planbbsBLL.delPlan(id);
            if (trinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
            showplan();
        }
    }
}
