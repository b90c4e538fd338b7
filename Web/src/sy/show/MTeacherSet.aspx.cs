/*
 * Lets a user assign teachers to class rows for the current semester and mark the assigned rows as
 * reviewed. The page shows the current semester in a label, lists the user's courses for it,
 * splits the chosen course's grade text into a grade list, and binds the class rows for that
 * semester, course and grade into an editable grid. Each step reads the control set by the step
 * before, so load order matters, and every edit, cancel or review rebinds the grid with the same
 * three values. Query results land in the shared dsinfo field and update results in trinfo; any
 * StrException is shown as an alert and stops that step.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.sy.show
{
    public partial class MTeacherSet : System.Web.UI.Page
    {
        /// <summary>
        /// Looks up staff by the text typed into the grid's edit box.
        /// </summary>
        GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        SY.BLL.SYTeacherClass sy_teacherclassBLL = new SY.BLL.SYTeacherClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            // The lists are filled only on first load; later requests rely on the controls keeping
            // their items.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                // Order matters: ShowCourse needs lbSemester.Text, and ShowGrade needs the course
                // that ShowCourse selects.
                ShowSemester();
                ShowCourse();
                ShowGrade();
            }
        }

      

        /// <summary>
        /// 显示学期
        /// </summary>
        private void ShowSemester()
        {
            // Only semesters with state "是" are requested, and the first returned row is shown; if
            // none comes back, the label keeps its previous text and the later queries use that
            // text.
            dsinfo = sy_semesterBLL.Select("是");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }
        /// <summary>
        /// 显示课程
        /// </summary>
        private void ShowCourse()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            // Courses are those linked to the user's MgId for this semester with type "常规"; the
            // first one is preselected so that ShowGrade has a value.
            dsinfo = sy_coursegradeBLL.SelecStaffId(lbSemester.Text, mg.MgId, "常规");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            rblCourse.DataSource =  dsinfo.Ds;
            rblCourse.DataTextField = "coursename";
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }
        }

        protected void RblCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowGrade();
        }

        private void ShowGrade()
        {
            // The list is cleared first so that grades from the previous course never remain; if
            // there are no courses, nothing else changes.
            rblGrade.Items.Clear();
            if (rblCourse.Items.Count > 0)
            {

                dsinfo = sy_coursegradeBLL.SelectCourseGrade(lbSemester.Text,rblCourse.SelectedValue);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // The first row's grade field holds several grades joined by '、', so a value
                    // "A、B、C" becomes the three items A, B and C.
                    rblGrade.DataSource = dsinfo.Ds.Tables[0].Rows[0]["grade"].ToString().Split('、');
                    rblGrade.DataBind();
                }
                // The first grade is preselected and its classes are shown; with no grades the
                // grid is emptied and the review button is hidden.
                if (rblGrade.Items.Count > 0)
                {
                    rblGrade.Items[0].Selected = true;
                    ShowTeacherClass(lbSemester.Text, rblCourse.SelectedValue, rblGrade.Text);
                }
                else
                {
                    GridView1.DataSource = null;
                    GridView1.DataBind();
                    btChecked.Visible = false;
                }
            }
           

         
        }

        protected void RblGradeSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowTeacherClass(lbSemester.Text, rblCourse.SelectedValue, rblGrade.Text);
        }

        /// <summary>
        /// A new EditIndex only takes effect on the next bind, so the grid is rebound at once.
        /// </summary>
        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            GridView1.EditIndex = e.NewEditIndex;
            ShowTeacherClass(lbSemester.Text, rblCourse.SelectedValue, rblGrade.Text);
        }

        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // The row id comes from the hidden first cell.
            string strId = this.GridView1.Rows[e.RowIndex].Cells[0].Text;
            string strTeachd = ((TextBox)this.GridView1.Rows[e.RowIndex].FindControl("tbEditTeachd")).Text.Trim();
            string strTeacher = "";
            // A blank box skips the lookup and saves an empty teacher id and name, which clears
            // the assignment.
            if (!string.IsNullOrWhiteSpace(strTeachd))
            {
                dsinfo = staffBLL.GetStaffA(strTeachd);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }
                // Only a single exact match is accepted, and its staff number and name replace the
                // typed text; zero or several matches show an alert and return with the row still
                // in edit mode.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    if (dsinfo.Ds.Tables[0].Rows.Count == 1)
                    {
                        strTeachd = dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString();
                        strTeacher = dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查到多条记录，请填写人员编号。')</script>");
                        return;
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有查到此人员。')</script>");
                    return;
                }
            }

            trinfo = sy_teacherclassBLL.UpdateTeacherClass(this.GridView1.Rows[e.RowIndex].Cells[0].Text, strTeachd, strTeacher);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            // After a successful save, edit mode ends and the grid is reloaded from the database.
            GridView1.EditIndex = -1;
            ShowTeacherClass(lbSemester.Text, rblCourse.SelectedValue, rblGrade.Text);
        }
        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            this.GridView1.EditIndex = -1;
            ShowTeacherClass(lbSemester.Text, rblCourse.SelectedValue, rblGrade.Text);
        }
        protected void BtCheckedClick(object sender, EventArgs e)
        {
            // Only rows whose teacher label is non-blank are marked "已审核". The loop stops at the
            // first failed update, which leaves the earlier rows already marked and the grid not
            // refreshed.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (!String.IsNullOrWhiteSpace(((Label)GridView1.Rows[i].Cells[2].FindControl("lbviewTeacher")).Text))
                {
                    trinfo = sy_teacherclassBLL.UpdateTeacherClass(this.GridView1.Rows[i].Cells[0].Text, "已审核");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                        return;
                    }
                }

            }
            ShowTeacherClass(lbSemester.Text, rblCourse.SelectedValue, rblGrade.Text);

        }
        /// <summary>
        /// 班级管理
        /// </summary>
        private void ShowTeacherClass(string strSemester, string strCourse, string strGrade)
        {
            // Every handler that changes the grid calls this method; the review button is shown
            // only when rows came back.
            dsinfo = sy_teacherclassBLL.SelectClass(strSemester, strCourse, strGrade);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }

            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                btChecked.Visible = true;
            }
            else
            {
                btChecked.Visible = false;
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the first column, which carries the row id that the update and review handlers
            // read.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division spreads the width over all cells, the hidden one included: with 6
            // cells each gets 16%, which leaves 4% unassigned.
            int iWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + iWidth.ToString(mg.Cu()) + "%");
            }
        }
    }
}
