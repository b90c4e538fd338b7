/*
 * Lists semester plans of the jxjh kind for administrators by semester, course and grade. It
 * offers Excel export, a print page handoff, a detail view for each row and a jump to
 * login_semester_sum.aspx. First load runs showsemester, then showCourse, which calls showGrade,
 * which calls showplan; changing the course reruns showGrade and the grid. If no semester exists,
 * the user is sent to the semester page. All queries share the dsinfo field, and a failed one
 * raises an alert and ends the chain at that step.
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
    public partial class login_semester_plan : System.Web.UI.Page
    {
        SY.BLL.SY_Semester_plan sy_semester_planBLL = new SY.BLL.SY_Semester_plan();
        LS_xls xlsBLL = new LS_xls();
        lspublic lspub = new lspublic();
        GARTATRO.Model.transitinfo trinfo = new transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new datasetinfo();
        GARTATRO.Model.mg mg = new mg();
        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        SY.BLL.SY_Coursegrade sy_coursegradeBLL = new SY.BLL.SY_Coursegrade();
        SY.BLL.SY_Teacherclass sy_teacherclassBLL = new SY.BLL.SY_Teacherclass();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/admin/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The rank string must contain either administrator role name, or the page ends with
            // an alert.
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
                // Checked after loading, so the queries run with an empty semester first; the
                // alert then redirects to login_semester.aspx.
                if (ddlSemester.Items.Count == 0)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('请先设置学期。');window.location.href='login_semester.aspx'</script>");
                    return;
                }
            }
        }

        /// <summary>
        /// Preselects the first semester whose state is 是; because item values equal their names,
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
        /// Loads the 常规 courses of the chosen semester with course codes as values, then cascades
        /// into the grades.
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
        /// Splits the first row's grade field on 、, so 'A、B' gives A, B, then 所有 (all) last; with
        /// no course or no row, 所有 is the only item.
        /// </summary>
        private void showGrade()
        {
            ddlGrade.Items.Clear();
            if (ddlcourse.Items.Count > 0)
            {
                dsinfo = sy_coursegradeBLL.selectCoursegrade(ddlSemester.Text, ddlcourse.SelectedValue);
                // An error leaves the grade list empty and skips the grid reload.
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
            // Passes the semester name, course code, grade (possibly 所有) and the fixed jxjh token;
            // there is no class filter on this page.
            dsinfo = sy_semester_planBLL.select_Semester_Plan(ddlSemester.Text, ddlcourse.SelectedValue, ddlGrade.Text, "jxjh");
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            // The print and Excel buttons show only when rows exist; otherwise the label shows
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
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }
        protected void btCha_Click(object sender, EventArgs e)
        {
            showplan();
        }

        protected void btExcel_Click(object sender, EventArgs e)
        {
            // Re-queries with the current filters and the same jxjh token as the grid, rather than
            // reading the grid.
            dsinfo = sy_semester_planBLL.select_Semester_Plan(ddlSemester.Text, ddlcourse.SelectedValue, ddlGrade.Text, "jxjh");
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            // The new names become the spreadsheet headers (semester, course, grade, class,
            // teacher, state), and the result must carry each source column, classname included.
            dsinfo.ds.Tables[0].Columns["semestername"].ColumnName = "学期";
            dsinfo.ds.Tables[0].Columns["coursename"].ColumnName = "学科";
            dsinfo.ds.Tables[0].Columns["grade"].ColumnName = "年级";
            dsinfo.ds.Tables[0].Columns["classname"].ColumnName = "班级";
            dsinfo.ds.Tables[0].Columns["teachername"].ColumnName = "任课教师";
            dsinfo.ds.Tables[0].Columns["state"].ColumnName = "状态";
            // Drops the id column before the table is passed to DtToExcel.
            dsinfo.ds.Tables[0].Columns.Remove("id");
            if (dsinfo.strException == null)
            {
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }
        }
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            // Holds the grade, the course code and the jxjh token, as in 'A,C01,jxjh', URL-encoded
            // along with the semester; type=semesterplan distinguishes it from the other requests
            // sent to the same print page.
            String pro = ddlGrade.Text + "," + ddlcourse.SelectedValue + ",jxjh";
            Server.Transfer("/sy/show/planprint.aspx?type=semesterplan&pro=" + Server.UrlEncode(pro) + "&sem=" + Server.UrlEncode(ddlSemester.Text));
        }
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Selecting a row does not mark it; it transfers to semester_plan_v.aspx with the
            // row's hidden id and type=admin.
            Server.Transfer("/sy/show/semester_plan_v.aspx?id=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text + "&type=admin");
        }
        protected void bt_sum_Click(object sender, EventArgs e)
        {
            // Transfers within the same request, so the browser address stays on this page.
            Server.Transfer("login_semester_sum.aspx");
        }

        protected void gv_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Hover highlight; the prior colour is kept in script variable c for mouse-out.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the id cell in every row, including the header, while the select handler still
            // reads it.
            e.Row.Cells[0].Visible = false;
        }
    }
}
