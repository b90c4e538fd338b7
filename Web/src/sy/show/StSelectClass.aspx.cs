/*
 * Lets the signed-in user register named groups under 社团 courses for the current semester, and
 * delete ones that have no linked records. Page_Load runs ShowSemester first because ShowCourse
 * and ShowTeacherClass both query by the semester name it puts in lbSemester. Adding inserts a
 * group under the chosen course code and rebinds the grid. Deleting checks the review state and
 * four kinds of dependent records before removing the row.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.sy.show
{
    public partial class StSelectClass : System.Web.UI.Page
    {
        /// <summary>
        /// Scratch results shared by each data call. mg is replaced by the session user in
        /// Page_Load on first load and again in each action handler.
        /// </summary>
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        readonly SY.BLL.SYTeacherClass sy_teacherclassBLL = new SY.BLL.SYTeacherClass();
        readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        readonly SY.BLL.SYSemesterPlan sy_Semester_planBLL = new SY.BLL.SYSemesterPlan();
        readonly SY.BLL.SYPlan sy_planBLL = new SY.BLL.SYPlan();
        readonly SY.BLL.SYSuibi sy_suibiBLL = new SY.BLL.SYSuibi();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                { Response.Redirect("/Default.aspx"); }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                ShowSemester();
                ShowCourse();
                ShowTeacherClass();
            }
        }

        private void ShowTeacherClass()
        {
            // Binds the grid to the groups this user registered in the semester shown in
            // lbSemester.
            dsinfo = sy_teacherclassBLL.SelectSt(lbSemester.Text, mg.MgId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();
        }

        private void ShowCourse()
        {
            // Course choices are those of category 社团 for the semester. The add area appears only
            // when at least one course exists.
            dsinfo = sy_coursegradeBLL.SelectCourse(lbSemester.Text, "社团");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            rblCourse.DataSource = dsinfo.Ds;
            rblCourse.DataTextField = "coursename";
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();
            if (rblCourse.Items.Count > 0) { add.Visible = true; }
            else { add.Visible = false; }
        }

        private void ShowSemester()
        {
            // Selects semesters flagged 是. The first row's name goes into lbSemester, and when no
            // row is found the label stays unchanged.
            dsinfo = sy_semesterBLL.Select("是");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }

        protected void BtSelectClassClick(object sender, EventArgs e)
        {
            // The session user is reloaded here because Page_Load sets mg only on the first
            // request.
            if (Session["mg"] == null)
            { Response.Redirect("/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            if (rblCourse.Items.Count > 0)
            {
                // Both a name and a course are required. The fourth argument, '0', is passed
                // unchanged to InsTeacher.
                if (string.IsNullOrWhiteSpace(tbName.Text) || string.IsNullOrWhiteSpace(rblCourse.SelectedValue))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择学科类别，填写名称。')</script>");
                    return;
                }
                trinfo = sy_teacherclassBLL.InsTeacher(lbSemester.Text, rblCourse.SelectedValue, tbName.Text.Trim(), "0", mg.MgId, mg.MgName);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                ShowTeacherClass();
            }
        }

        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the first column, whose text is the id that DelClass uses.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Each cell gets an equal integer share of the width. For example, 5 cells get 20%
            // each, while 3 cells get 33% each, leaving 1% unassigned.
            int k = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + k.ToString(mg.Cu()) + "%");
            }
        }

        protected void GridView2RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (Session["mg"] == null)
            { Response.Redirect("/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Deletion is refused when the fourth column reads 已审核. Otherwise the checks below run
            // in order, keyed by semester, column 1 and column 2.
            if (GridView2.Rows[e.RowIndex].Cells[3].Text.Trim() == "已审核")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('已经审核通过，不能删除。')</script>");
                return;
            }
            // Any semester plan of kind stjh, then of kind stzj, blocks deletion, as does any row
            // from the plan list or the suibi list that follows.
            dsinfo = sy_Semester_planBLL.Select(lbSemester.Text, GridView2.Rows[e.RowIndex].Cells[1].Text.Trim(), GridView2.Rows[e.RowIndex].Cells[2].Text.Trim(), "stjh");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('已经存在社团活动计划，不能删除。')</script>");
                return;
            }
            dsinfo = sy_Semester_planBLL.Select(lbSemester.Text, GridView2.Rows[e.RowIndex].Cells[1].Text.Trim(), GridView2.Rows[e.RowIndex].Cells[2].Text.Trim(), "stzj");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('已经存在社团活动总结，不能删除。')</script>");
                return;
            }
            dsinfo = sy_planBLL.SelectPlanList(lbSemester.Text, GridView2.Rows[e.RowIndex].Cells[1].Text.Trim(), GridView2.Rows[e.RowIndex].Cells[2].Text.Trim(), "0");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('已经存在社团教案，不能删除。')</script>");
                return;
            }
            dsinfo = sy_suibiBLL.SelectPlanList(lbSemester.Text, GridView2.Rows[e.RowIndex].Cells[1].Text.Trim(), GridView2.Rows[e.RowIndex].Cells[2].Text.Trim(), "0");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('已经存在社团随笔，不能删除。')</script>");
                return;
            }
            // Only after every check passes does DelClass remove the group by the id in hidden
            // column 0.
            trinfo = sy_teacherclassBLL.DelClass(GridView2.Rows[e.RowIndex].Cells[0].Text.Trim());
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ShowTeacherClass();
        }

        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                LinkButton del = (LinkButton)e.Row.FindControl("gvlbdel");
                // Hides the delete link on rows whose fourth column reads 已审核, matching the check
                // in GridView2RowDeleting.
                if (del != null && e.Row.Cells[3].Text.Trim() == "已审核")
                {
                    del.Visible = false;
                }
                else
                {
                    del.Visible = true;
                }
            }
        }
    }
}
