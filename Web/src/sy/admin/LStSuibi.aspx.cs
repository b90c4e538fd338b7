/*
 * Lists entries from sy_suibiBLL for a semester, course and teacher, and lets an admin export,
 * print or delete them. Loading runs as a chain: ShowSemester fills the semesters, ShowCourse the
 * courses, ShowGrade the grades taught for that course, ViewTeacher the teachers of the chosen
 * grade, and ShowPlan binds DataList1. Each dropdown handler re-enters the chain at its own level,
 * so every list below it is rebuilt before the entries reload. When their queries succeed, the
 * grade and teacher lists end with an added "所有" item. The teacher's selected value is what
 * filters the entries.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;

namespace Web.sy.admin
{
    public partial class LStSuibi : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Holds the result of the last delete call; it is read only in DataList1ItemCommand.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();
        readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        private readonly SY.BLL.SYSuibi sy_suibiBLL = new SY.BLL.SYSuibi();
        readonly SY.BLL.SYTeacherClass sy_teacherclassBLL = new SY.BLL.SYTeacherClass();
        protected void Page_Load(object sender, EventArgs e)
        {
            #region 检查权限
            if (Session["mg"] == null)
            {
                // Response.Redirect(string) ends the response, so the session cast below is
                // skipped when there is no session value.
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "教务", mg.MgLogin, mg.MgRank);
            #endregion
            if (!Page.IsPostBack)
            {

                ShowSemester();
                ShowCourse();
                // Reached after the whole chain down to ShowPlan has already run; an empty
                // semester list then redirects to LSemester.aspx through a startup script.
                if (ddlSemester.Items.Count == 0)
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('请先设置学期。');window.location.href='LSemester.aspx'</script>");
                    return;
                }


            }
        }

        /// <summary>
        /// 显示学期
        /// </summary>
        private void ShowSemester()
        {
            dsinfo = sy_semesterBLL.Select();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            ddlSemester.DataSource = dsinfo.Ds.Tables[0];
            ddlSemester.DataTextField = "semestername";
            ddlSemester.DataBind();


            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                // Selects the first semester whose state is "是"; if none matches, the first bound
                // item stays selected.
                if (dsinfo.Ds.Tables[0].Rows[i]["state"].ToString() == "是")
                {
                    ddlSemester.Text = dsinfo.Ds.Tables[0].Rows[i]["semestername"].ToString();
                    break;
                }
            }

        }

        /// <summary>
        /// 显示学科
        /// </summary>
        private void ShowCourse()
        {
            // coursecode becomes each item's value, and the grade, teacher and entry queries use
            // it through SelectedValue.
            dsinfo = sy_coursegradeBLL.SelectCourse(ddlSemester.Text, "社团");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            ddlcourse.DataSource = dsinfo.Ds;

            ddlcourse.DataTextField = "coursename";
            ddlcourse.DataValueField = "coursecode";
            ddlcourse.DataBind();

            // Continues the chain so that the grade, teacher and entry lists match the preselected
            // course.
            ShowGrade();

        }

        /// <summary>
        /// 显示班级
        /// </summary>
        private void ShowGrade()
        {
            // Cleared first so that a rebuild after a course change does not keep the previous
            // course's grades.
            ddlGrade.Items.Clear();
            // With no courses, the grade query is skipped and the list ends up holding only "所有".
            if (ddlcourse.Items.Count > 0)
            {
                // Grade names come from the teacher-class data for this semester and course, with
                // the third argument empty and the same fixed category used for the courses.
                dsinfo = sy_teacherclassBLL.SelectTeacherCourseDis(ddlSemester.Text, ddlcourse.SelectedValue, "", "社团");
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    // This early return skips adding "所有" and skips ViewTeacher, so the grade list
                    // stays empty and the teacher list and entries are not rebuilt.
                    return;
                }
                // No DataValueField is set, so each grade's value equals its text, which
                // ViewTeacher compares and passes on.
                ddlGrade.DataSource = dsinfo.Ds;
                ddlGrade.DataTextField = "grade";
                ddlGrade.DataBind();

            }
            // Appended after binding, so a bound grade, not "所有", is selected by default when any
            // exist. For example, grades G1 and G2 give G1, G2, 所有 with G1 selected.
            ddlGrade.Items.Add("所有");
            ViewTeacher();
        }


        /// <summary>
        /// 指导老师
        /// </summary>
        private void ViewTeacher()
        {
            // Cleared so that a grade change drops the previous grade's teachers.
            ddlTeacher.Items.Clear();
            // For "所有", no teacher query runs and the only choice is "所有", which ShowPlan then
            // sends as the teacher value.
            if (ddlGrade.Text != "所有")
            {
                dsinfo = sy_teacherclassBLL.SelectTeacher(ddlSemester.Text, ddlcourse.SelectedValue, ddlGrade.Text, "");
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                // teacherid is the item value, so ddlTeacher.SelectedValue is an id; the added
                // "所有" item has "所有" as both text and value.
                ddlTeacher.DataSource = dsinfo.Ds.Tables[0];
                ddlTeacher.DataTextField = "teachername";
                ddlTeacher.DataValueField = "teacherid";
                ddlTeacher.DataBind();
            }
            // For example, grade G1 with one teacher of id 7 gives that teacher and 所有, with the
            // teacher selected, so ShowPlan filters on 7.
            ddlTeacher.Items.Add("所有");
            ShowPlan();
        }
        protected void DdlCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowGrade();
        }



        /// <summary>
        /// 显示随笔
        /// </summary>
        private void ShowPlan()
        {
            // The grade is not passed here; it only narrows which teachers are offered. The query
            // takes the semester name, course code, teacher value and the fixed code "stsb".
            dsinfo = sy_suibiBLL.SelectSemesterPlanTeacher(ddlSemester.Text, ddlcourse.SelectedValue, ddlTeacher.SelectedValue, "stsb");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // Export and print are offered only when the first table has rows; otherwise the label
            // shows the no-data message.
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
            // The empty table is bound too, which clears the list when nothing matches.
            DataList1.DataSource = dsinfo.Ds.Tables[0];
            DataList1.DataBind();
        }

        protected void BtChaClick(object sender, EventArgs e)
        {
            ShowPlan();
        }

        /// <summary>
        /// 导入到execl
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Export repeats ShowPlan's query with the same arguments; a failed query exports
            // nothing and shows no alert.
            dsinfo = sy_suibiBLL.SelectSemesterPlanTeacher(ddlSemester.Text, ddlcourse.SelectedValue, ddlTeacher.SelectedValue, "stsb");
            if (dsinfo.StrException == null)
            {
                // Every renamed column must be present: a missing one makes Columns[name] null,
                // and the assignment throws.
                dsinfo.Ds.Tables[0].Columns["semestername"].ColumnName = "学期";
                dsinfo.Ds.Tables[0].Columns["coursecode"].ColumnName = "学科类别";
                dsinfo.Ds.Tables[0].Columns["grade"].ColumnName = "社团";
                dsinfo.Ds.Tables[0].Columns["sytitle"].ColumnName = "课题";
                dsinfo.Ds.Tables[0].Columns["teachername"].ColumnName = "教师";
                dsinfo.Ds.Tables[0].Columns["plandate"].ColumnName = "提交时间";
                dsinfo.Ds.Tables[0].Columns["sycontents"].ColumnName = "内容";
                // The columns id, classname, sourceid and state are dropped before export; Remove
                // throws if one is missing.
                dsinfo.Ds.Tables[0].Columns.Remove("id");
                dsinfo.Ds.Tables[0].Columns.Remove("classname");
                dsinfo.Ds.Tables[0].Columns.Remove("sourceid");
                dsinfo.Ds.Tables[0].Columns.Remove("state");

                LsC.DtToExcel(dsinfo.Ds.Tables[0], Page);
            }
        }


        /// <summary>
        /// 打印预览
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            // Packs the course code and teacher value comma-separated, for example "C01,7", or
            // "C01,所有" when all teachers are chosen.
            string pro = ddlcourse.SelectedValue + "," + ddlTeacher.SelectedValue;
            Server.Transfer("/sy/show/SuibiPrint.aspx?type=suibi_st&pro=" + Server.UrlEncode(pro) + "&sem=" + Server.UrlEncode(ddlSemester.Text));
        }

        protected void DdlGradeSelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebuilds only the teacher list and the entries; the semester, course and grade
            // choices stay as they are.
            ViewTeacher();
        }

        protected void DataList1ItemCommand(object source, DataListCommandEventArgs e)
        {
            // Only the "dldel" command deletes; any other command from the list falls through to
            // the reload below.
            if (e.CommandName == "dldel")
            {
                // The id passed to Del is the text of the Label3 control found in the clicked
                // item.
                Label labSuibiId = (Label)e.Item.FindControl("Label3");
                trinfo = sy_suibiBLL.Del(labSuibiId.Text);
                // A failed delete alerts and returns without reloading, so the list still shows
                // the entry.
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            // Rebinds with the current filters so that a deleted entry disappears.
            ShowPlan();
        }



    }
}
