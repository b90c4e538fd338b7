/*
 * Lets the session's mg pick classes for the current semester and lists the picks already saved.
 * Page_Load fills lbSemester first because every later query takes its text. The course list then
 * feeds ShowGrade, whose first grade feeds ShowClass, whose checklist feeds BtSelectClassClick.
 * Saved picks go through UpdateTeacherClass and appear in GridView2, where a row can be removed
 * unless its status cell reads "已审核". When a BLL result's StrException is non-null, its text is
 * shown as a browser alert and the method stops, leaving later controls untouched.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using GARTATRO.Model;
using SY.BLL;

namespace Web.sy.show
{
    public partial class SelectClass : System.Web.UI.Page
    {
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Shared by every Show method: each assigns a fresh query result before reading it, so no
        /// value carries from one method to the next.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        private readonly SY.BLL.SYTeacherClass sy_teacherclassBLL = new SY.BLL.SYTeacherClass();
        private readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Lists are built only on the first request; postbacks rely on the event handlers
            // below to refresh what a change affects.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect with one argument ends the response, so the cast below
                    // runs only when the session holds a value.
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                ShowSemester();
                ShowCourse();
                ShowGrade();
                ShowClass();
                ShowTeacherClass();
            }
        }
        //显示班主任班级
        private void ShowTeacherClass()
        {
            dsinfo = sy_teacherclassBLL.SelectTeacherClass(lbSemester.Text, "", mg.MgId);
            if (dsinfo.StrException != null)
            {
                // RegisterStartupScript ignores a second script with the same type and key, and
                // every call here uses the empty key, so only the first error alert of a request
                // is shown.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();
        }
        //显示课程
        private void ShowCourse()
        {
            dsinfo = sy_coursegradeBLL.SelectCourse(lbSemester.Text, "常规");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            rblCourse.DataSource = dsinfo.Ds;
            rblCourse.DataTextField = "coursename";
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();
            // Selecting the first course gives ShowGrade a SelectedValue; with no courses nothing
            // is selected and ShowGrade leaves both lists empty.
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }
        }
        //显示当前学期
        private void ShowSemester()
        {
            // Only the first row returned for "是" is used; with no row the label keeps its markup
            // text, and every later query receives that text as the semester.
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
        //显示年级及班级
        private void ShowGrade()
        {
            // Clearing the class checklist here too means a course with no grades, or a failed
            // grade query, never leaves classes from the previous course.
            cblClass.Items.Clear();
            rblGrade.Items.Clear();

            if (rblCourse.Items.Count > 0)
            {
                dsinfo = sy_coursegradeBLL.SelectCourseGrade(lbSemester.Text, rblCourse.SelectedValue);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // The grade column holds '、'-separated values: "7、8" gives items with values
                    // "7" and "8" and texts "7年级" and "8年级"; an empty column still yields one item
                    // with an empty value, because splitting an empty string returns one empty
                    // element.
                    string[] grade = dsinfo.Ds.Tables[0].Rows[0]["grade"].ToString().Split('、');
                    for (int i = 0; i < grade.Length; i++)
                    {
                        ListItem li = new ListItem()
                        {
                            Text = grade[i] + "年级",
                            Value = grade[i]
                        };
                        rblGrade.Items.Add(li);
                    }
                }
                // The first grade is selected before ShowClass because that method reads
                // rblGrade.SelectedValue; with no grades the checklist stays as cleared above.
                if (rblGrade.Items.Count > 0)
                {
                    rblGrade.Items[0].Selected = true;
                    ShowClass();
                }
            }
        }
        //点击添加班级按钮事件
        protected void BtSelectClassClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Each checked class is saved with its own call; if one fails the method returns,
            // classes saved before it stay saved and the grid is not refreshed.
            for (int i = 0; i < cblClass.Items.Count; i++)
            {
                if (cblClass.Items[i].Selected)
                {
                    // rblGrade.Text returns the selected item's value, so the bare grade value is
                    // passed, not the "年级" display text.
                    trinfo = sy_teacherclassBLL.UpdateTeacherClass(lbSemester.Text, rblCourse.SelectedValue, rblGrade.Text, cblClass.Items[i].Value, mg.MgId, mg.MgName);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
            }
            ShowTeacherClass();
            ShowClass();
        }
        //课程改变事件
        protected void RblCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowGrade();
        }
        //年级改变事件
        protected void RblGradeSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowClass();
        }
        //显示班级
        private void ShowClass()
        {
            cblClass.Items.Clear();
            if (rblGrade.Items.Count > 0)
            {
                dsinfo = sy_teacherclassBLL.SelectSemesterNoSelect(lbSemester.Text, rblCourse.SelectedValue, rblGrade.SelectedValue);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                    {
                        ListItem li = new ListItem()
                        {
                            Text = rblGrade.SelectedValue + "(" + dsinfo.Ds.Tables[0].Rows[i]["class"].ToString() + ")班",
                            Value = dsinfo.Ds.Tables[0].Rows[i]["class"].ToString()
                        };
                        cblClass.Items.Add(li);
                    }
                }
                // The add button is shown only when there is a class to tick; when no grade exists
                // this block is skipped and the button keeps its last visibility.
                if (cblClass.Items.Count > 0)
                {
                    btSelectclass.Visible = true;
                }
                else
                {
                    btSelectclass.Visible = false;
                }
            }
        }
        //班主任班级GridView事件
        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            // The first column is hidden but its text is still read as the key when a row is
            // deleted.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division over all cells, the hidden one included: 6 cells give 16% each, so
            // the widths total 96%.
            int cw = 100 / (e.Row.Cells.Count);
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cw.ToString(mg.Cu()) + "%");
            }
        }
        protected void GridView2RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Cells[3] is the status column; approved rows are refused here as well as having
            // their delete link hidden in GridView2RowDataBound.
            if (GridView2.Rows[e.RowIndex].Cells[3].Text.Trim() == "已审核")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('已经审核通过，不能删除。')</script>");
                return;
            }
            trinfo = sy_teacherclassBLL.UpdateTeacherClass(GridView2.Rows[e.RowIndex].Cells[0].Text.Trim(), "", "");
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ShowTeacherClass();
            ShowClass();
        }
        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                var lbdel = (LinkButton)e.Row.FindControl("gvlbdel");
                if (lbdel != null && e.Row.Cells[3].Text.Trim() == "已审核")
                {
                    lbdel.Visible = false;
                }
                else
                {
                    lbdel.Visible = true;
                }
            }
        }
    }
}
