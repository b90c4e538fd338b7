/*
 * Lets the signed-in user assign teachers to the rows of their club courses in the current
 * semester, add rows, and mark assigned rows as checked. The first load shows the current semester
 * in lbSemester and lists the user's courses, selecting the first one. ShowTeacherClass reloads
 * the grid for that semester and course, and every edit, update, cancel, check and add ends by
 * calling it. An edited teacher entry is looked up in the staff records and saved only when it
 * matches exactly one person or is left blank.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.sy.show
{
    public class MStTeacherSet : Page
    {
        readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        readonly SY.BLL.SYTeacherClass sy_teacherclassBLL = new SY.BLL.SYTeacherClass();

        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm fom;
        protected Label lbSemester;
        protected Button btChecked;
        protected RadioButtonList rblCourse;
        protected GridView GridView1;
        protected TextBox tbName;
        protected Button btAdd;
        protected RequiredFieldValidator RequiredFieldValidator11;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                { Response.Redirect("/Default.aspx"); }
                mg = (GARTATRO.Model.Mg)Session["mg"];

                ShowSemester();
                ShowCourse();
            }
        }
        void ShowSemester()
        {
            // Asks only for semesters in state "是" and shows the first. With none, the label stays
            // empty and later queries run with an empty semester.
            dsinfo = sy_semesterBLL.Select("是");
            if (dsinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>"); return; }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }
        /// <summary>
        /// Reads the user from the session itself, since Page_Load sets mg only on the first load.
        /// </summary>
        void ShowCourse()
        {
            if (Session["mg"] == null)
            { Response.Redirect("/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            //0课程名称，1课程代码，2任课老师
            dsinfo = sy_coursegradeBLL.SelecStaffId(lbSemester.Text, mg.MgId, "社团");
            if (dsinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>"); return; }
            rblCourse.DataSource = dsinfo.Ds;
            rblCourse.DataTextField = "coursename";
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();

            // Selecting the first course here makes rblCourse.SelectedValue usable by every
            // handler. With no courses the grid is never bound.
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
                ShowTeacherClass(lbSemester.Text, rblCourse.SelectedValue);
            }
        }

        protected void RblCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowTeacherClass(lbSemester.Text, rblCourse.SelectedValue);
        }
        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Setting EditIndex and rebinding makes the grid show that row's edit template.
            GridView1.EditIndex = e.NewEditIndex;
            ShowTeacherClass(lbSemester.Text, rblCourse.SelectedValue);
        }
        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            string strGh = GridView1.Rows[e.RowIndex].Cells[0].Text;
            // The key passed to the update is the first cell's text, which GridView1RowCreated
            // hides from view but keeps in the row.
            TextBox tb = (TextBox)GridView1.Rows[e.RowIndex].FindControl("tbEditTeachd");
            string strTeachd = tb.Text.Trim();
            string strTeach = "";
            // A blank entry skips the lookup and saves empty number and name, which clears the
            // assignment.
            if (!string.IsNullOrWhiteSpace(strTeachd))
            {
                dsinfo = staffBLL.GetStaffA(strTeachd);
                if (dsinfo.StrException != null)
                { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>"); return; }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // One match replaces the typed text with that person's staff number and name.
                    // Several matches or none show an alert and leave the row in edit mode.
                    if (dsinfo.Ds.Tables[0].Rows.Count == 1)
                    {
                        strTeachd = dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString();
                        strTeach = dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查到多条记录，请填写人员编号。')</script>"); return;
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有查到此人员。')</script>"); return;
                }
            }
            trinfo = sy_teacherclassBLL.UpdateTeacherClass(GridView1.Rows[e.RowIndex].Cells[0].Text,
                strTeachd, strTeach);
            if (trinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>"); return; }

            // Leaving edit mode happens only after a successful update, so a failed save keeps the
            // editor open.
            GridView1.EditIndex = -1;
            ShowTeacherClass(lbSemester.Text, rblCourse.SelectedValue);
        }
        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView1.EditIndex = -1;
            ShowTeacherClass(lbSemester.Text, rblCourse.SelectedValue);
        }
        protected void BtCheckedClick(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                Label lb = (Label)GridView1.Rows[i].Cells[2].FindControl("lbviewTeacher");
                // Only rows whose shown teacher label is not blank are marked with "已审核". The loop
                // stops at the first failure, and rows updated before it keep their new state.
                if (!string.IsNullOrWhiteSpace(lb.Text.Trim()))
                {
                    trinfo = sy_teacherclassBLL.UpdateTeacherClass(GridView1.Rows[i].Cells[0].Text, "已审核");
                    if (trinfo.StrException != null)
                    { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>"); return; }

                }
            }
            ShowTeacherClass(lbSemester.Text, rblCourse.SelectedValue);
        }

        void ShowTeacherClass(string strSemester, string strCourse)
        {
            // A blank course leaves the grid and check button as they were.
            if (!string.IsNullOrWhiteSpace(strCourse))
            {
                dsinfo = sy_teacherclassBLL.SelectSemester(strSemester, strCourse);
                if (dsinfo.StrException != null)
                { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>"); return; }
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
                // The check button is shown only when the grid has rows.
                if (GridView1.Rows.Count > 0)
                {
                    btChecked.Visible = true;
                }
                else
                {
                    btChecked.Visible = false;
                }
            }
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Width is split evenly with integer division, counting the hidden first cell. For 6
            // cells each gets 16%, which fills 96% of the row.
            int iw = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + iw.ToString(mg.Cu()) + "%");
            }
        }
        protected void BtAddClick(object sender, EventArgs e)
        {
            // A blank name stops the insert with an alert.
            if (string.IsNullOrWhiteSpace(tbName.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填名称。')</script>");
                return;
            }

            // Adds a row for the shown semester and the selected course, with the typed name, "0"
            // and two empty values, then reloads the grid so the new row appears.
            trinfo = sy_teacherclassBLL.InsTeacher(lbSemester.Text, rblCourse.SelectedValue, tbName.Text.Trim(), "0", "", "");
            if (trinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>"); return; }
            ShowTeacherClass(lbSemester.Text, rblCourse.SelectedValue);
        }
    }
}
