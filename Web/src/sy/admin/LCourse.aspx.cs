/*
 * Runs an admin page that assigns courses to grades for the current semester, and then classes and
 * teachers to each course-grade pair. On first load the semester label is filled first, because
 * most later queries filter on lbSemester.Text. After that the course list, the course-grade grid,
 * the lab list and the grade check lists are bound. A selection cascades from rblCourse to
 * rblGrade to GridView3 through ShowSemesterCourse, ShowRblGrade and ShowTeacherClass. Grades,
 * labs and class names travel as strings joined with "、" and are split apart again on read.
 * Business calls report failure through StrException, which is shown as a browser alert before the
 * handler returns.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using SY.BLL;
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.sy.admin
{
    public partial class LCourse : Page
    {
        private readonly LsClass LsC = new LsClass();
        private readonly LSStaff staffBLL = new LSStaff();

        /// <summary>
        /// Shared result of the write calls. Each call overwrites it, so it is checked right after
        /// the call that set it.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Shared result of the read calls. Each call replaces it, so a table that is still needed
        /// after another query must be held in a local first, as Button2Click does with dt.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();

        private readonly SYClass sy_classBLL = new SYClass();
        private readonly SYSemester sy_semesterBLL = new SYSemester();
        private readonly SYCoursegrade sy_coursegradeBLL = new SYCoursegrade();
        private readonly SYTeacherClass sy_teacherclassBLL = new SYTeacherClass();
        private readonly SYLab sy_labBLL = new SYLab();
        private readonly SYPlan sy_planBLL = new SYPlan();
        private readonly SYCourse sy_courseBLL = new SYCourse();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect(string) ends the request by default, so nothing below runs without
            // a session object.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }

            // mg is loaded and the rights checked on every request, postbacks included.
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "教务", mg.MgLogin, mg.MgRank);
            if (!Page.IsPostBack)
            {
                // Must run before the other loaders: it sets lbSemester.Text, which they pass as
                // the semester filter. If the semester query returns no rows, the label keeps its
                // markup value.
                ShowSemester();
                ShowCourse();
                ShowSemesterCourse();
                // Also rebinds rblCourse through ShowSemesterCourse. That call selects the first
                // course and loads its grades and class table.
                ShowCourseGrade();
                ShowLab();
                ShowClass();
            }
        }

        //生成本学期学科
        private void ShowSemesterCourse()
        {
            // Cleared first so that a rebind after an insert or delete does not keep stale items.
            rblCourse.Items.Clear();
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
            if (rblCourse.Items.Count > 0)
            {
                // The first course is preselected so the grade list and GridView3 always follow a
                // concrete course. With no courses, rblGrade and GridView3 are left as they were.
                rblCourse.Items[0].Selected = true;
                ShowRblGrade();
            }
        }

        //生成学科表单
        private void ShowCourse()
        {
            dsinfo = sy_courseBLL.SelectCourse("常规");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // Feeds the course picker used by BtCourseGradeClick. The value field is the course
            // code passed to Ins.
            ddlCourse.DataSource = dsinfo.Ds.Tables[0];
            ddlCourse.DataTextField = "coursename";
            ddlCourse.DataValueField = "coursecode";
            ddlCourse.DataBind();
        }

        //生成实验室下拉列表
        private void ShowLab()
        {
            dsinfo = sy_labBLL.SelectLab();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            cblEditLab.DataSource = dsinfo.Ds;
            cblEditLab.DataTextField = "labname";
            // No value field is set, so each item is identified only by its lab name.
            // GridView2SelectedIndexChanging and BtEDitClick match and read items by that text.
            cblEditLab.DataBind();
        }

        //生成学科年级表格
        private void ShowCourseGrade()
        {
            dsinfo = sy_coursegradeBLL.SelectCourse(lbSemester.Text, "常规");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();

            // Keeps the radio list of courses in step with the grid after every insert, delete or
            // edit that calls this method.
            ShowSemesterCourse();
        }

        //生成学科班级表格
        private void ShowTeacherClass(string strSemester, string strCourse, string strGrade)
        {
            dsinfo = sy_teacherclassBLL.SelectClass(strSemester, strCourse, strGrade);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            GridView3.DataSource = dsinfo.Ds;
            GridView3.DataBind();
            // The approve button is shown only when there is at least one class row to approve.
            if (GridView3.Rows.Count > 0)
            {
                btChecked.Visible = true;
            }
            else
            {
                btChecked.Visible = false;
            }
        }

        //生成班级选择
        private void ShowClass()
        {
            dsinfo = sy_classBLL.SelectClassSemester(lbSemester.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // One query feeds both the add list and the edit list, so both always offer the same
            // grades for the semester.
            cblGrade.DataSource = dsinfo.Ds;
            cblGrade.DataTextField = "grade";
            cblGrade.DataBind();
            cblEditGrade.DataSource = dsinfo.Ds;
            cblEditGrade.DataTextField = "grade";
            cblEditGrade.DataBind();
        }

        //显示学期
        private void ShowSemester()
        {
            dsinfo = sy_semesterBLL.Select("是");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Only the first returned row is used, even if several semesters match.
                lbSemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }

        protected void BtCourseGradeClick(object sender, EventArgs e)
        {
            // A selected value is needed for Ins below, so an empty course list stops here.
            if (ddlCourse.Items.Count == 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先设置学科。')</script>");
                return;
            }

            StringBuilder sbGrade = new StringBuilder();
            for (int i = 0; i < cblGrade.Items.Count; i++)
            {
                if (cblGrade.Items[i].Selected)
                {
                    // Builds "G1、G2、" from the checked items. The trailing separator is removed
                    // below, giving "G1、G2".
                    sbGrade.Append(cblGrade.Items[i].Text + "、");
                }
            }
            // No checked grade leaves the builder empty, and the insert is refused.
            if (sbGrade.ToString().Trim().Length == 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择年级。')</script>");
                return;
            }

            //添加
            trinfo = sy_coursegradeBLL.Ins(lbSemester.Text, ddlCourse.SelectedValue, sbGrade.ToString().Trim().TrimEnd('、'), "常规");
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ShowCourseGrade();
        }

        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 0 holds the record id. It is hidden but still read by the delete and select
            // handlers.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer share of the row width. Seven cells give 100 / 7 = 14, so each cell is 14%
            // wide. The hidden id cell is included in the count.
            int wid = 100 / e.Row.Cells.Count;
            for (int n = 0; n < e.Row.Cells.Count; n++)
            {
                e.Row.Cells[n].Attributes.Add("style", "width:" + wid.ToString(mg.Cu()) + "%");
            }
        }

        //显示删除提示
        protected void GridView2RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Cell 1 holds the course code. Any plan row for it blocks the deletion.
            dsinfo = sy_planBLL.SelectCourse(GridView2.Rows[e.RowIndex].Cells[1].Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('此学科存在实验数据，不能删除。')</script>");
                return;
            }

            string strId = GridView2.Rows[e.RowIndex].Cells[0].Text;
            trinfo = sy_coursegradeBLL.DelCourseGrade(strId);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ShowCourseGrade();
        }

        //检查安排
        protected void Button2Click(object sender, EventArgs e)
        {
            dsinfo = sy_coursegradeBLL.SelectCourse(lbSemester.Text, "常规");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Held in a local because dsinfo is overwritten by the class and teacher-class queries
            // inside the loop.
            DataTable dt = dsinfo.Ds.Tables[0];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string strCourse = dt.Rows[i]["coursecode"].ToString();
                // One course row can cover several grades. For example, "G1、G2" is handled as two
                // passes.
                string[] strGradeA = dt.Rows[i]["grade"].ToString().Split('、');
                foreach (string strGrade in strGradeA)
                {
                    // Only the first returned row's class name string is used for the grade.
                    dsinfo = sy_classBLL.SelectClass(lbSemester.Text, strGrade);
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        string[] strClassA = dsinfo.Ds.Tables[0].Rows[0]["classname"].ToString().Split('、');
                        for (int n = 0; n < strClassA.Length; n++)//添加
                        {
                            // One teacher-class row is requested per class, with empty teacher
                            // number and name. Teachers are filled in later through GridView3.
                            trinfo = sy_teacherclassBLL.InsTeacher(lbSemester.Text, strCourse, strGrade, strClassA[n], "", "");
                            if (trinfo.StrException != null)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                return;
                            }
                        }

                        //删除调整余班
                        dsinfo = sy_teacherclassBLL.SelectClass(lbSemester.Text, strCourse, strGrade);
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            DataTable dtTeacherClass = dsinfo.Ds.Tables[0];
                            for (int n = 0; n < dtTeacherClass.Rows.Count; n++)
                            {
                                // Removes teacher-class rows whose class is no longer listed for
                                // the grade. For example, with classes "1、2、3" and rows for 1, 2
                                // and 4, only the row for 4 is deleted.
                                if (!Array.Exists(strClassA, s => s == dtTeacherClass.Rows[n]["class"].ToString()))
                                {
                                    trinfo = sy_teacherclassBLL.DelClass(dtTeacherClass.Rows[n]["id"].ToString());
                                }
                            }
                        }
                    }
                }
            }

            // Refreshes the grade list and GridView3 so that the inserted and removed rows are
            // shown.
            ShowRblGrade();
        }

        //显示编辑框
        protected void GridView2SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Swaps the main panel for the edit panel. BtEDitClick swaps them back after a
            // successful save.
            plEditCourse.Visible = true;
            plZong.Visible = false;
            // Both lists are cleared before marking the row's values, so the checks from an
            // earlier row do not carry over.
            cblEditLab.ClearSelection();
            cblEditGrade.ClearSelection();
            lbEditId.Text = GridView2.Rows[e.NewSelectedIndex].Cells[0].Text.Trim();
            lbEditCourse.Text = GridView2.Rows[e.NewSelectedIndex].Cells[1].Text.Trim();
            // An empty GridView cell renders as "&nbsp;", so that text means "no manager". Cell 4
            // is the manager number and cell 5 the name, joined with "，".
            if (GridView2.Rows[e.NewSelectedIndex].Cells[4].Text.Trim() != "&nbsp;")
            {
                tbEditTeacher.Text = GridView2.Rows[e.NewSelectedIndex].Cells[4].Text.Trim()
                    + "，" + GridView2.Rows[e.NewSelectedIndex].Cells[5].Text.Trim();
            }

            // Lab and grade cells hold names joined with "、". Each name is found again by text in
            // the edit lists; a name missing from a list is skipped.
            string[] strLab = GridView2.Rows[e.NewSelectedIndex].Cells[6].Text.Trim().Split('、');
            for (int i = 0; i < strLab.Length; i++)
            {
                if (strLab[i] != "&nbsp;")
                {
                    ListItem li = new ListItem() { Text = strLab[i] };
                    // The bound items have no separate value, so the lookup relies on the visible
                    // text matching exactly.
                    int idx = cblEditLab.Items.IndexOf(li);
                    if (idx >= 0)
                    {
                        cblEditLab.Items[idx].Selected = true;
                    }
                }
            }

            // Cell 3 holds the grades, checked in the edit grade list the same way as the labs.
            string[] strGrade = GridView2.Rows[e.NewSelectedIndex].Cells[3].Text.Trim().Split('、');
            for (int i = 0; i < strGrade.Length; i++)
            {
                if (strGrade[i] != "&nbsp;")
                {
                    ListItem li = new ListItem() { Text = strGrade[i] };
                    int idx = cblEditGrade.Items.IndexOf(li);
                    if (idx >= 0)
                    {
                        cblEditGrade.Items[idx].Selected = true;
                    }
                }
            }
        }
        protected void BtEDitClick(object sender, EventArgs e)
        {
            string strTeacher = tbEditTeacher.Text.Trim();
            // The edit box holds "number，name" as filled in on select. Only the part before the
            // full-width comma is used for the lookup, so "1001，X" looks up "1001".
            if (strTeacher.Contains('，'))
            {
                strTeacher = strTeacher.Substring(0, strTeacher.IndexOf("，"));
            }
            string strTeacher1 = "";
            // A blank teacher skips the lookup, and empty number and name are passed to
            // UpdateManager.
            if (!string.IsNullOrWhiteSpace(strTeacher))
            {
                dsinfo = staffBLL.GetStaffA(strTeacher);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // Exactly one match is required. Several matches ask for the staff number
                    // instead, and no match is refused. Either way the handler returns before
                    // saving.
                    if (dsinfo.Ds.Tables[0].Rows.Count == 1)
                    {
                        strTeacher = dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString();
                        strTeacher1 = dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();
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

            StringBuilder sbLab = new StringBuilder();
            for (int i = 0; i < cblEditLab.Items.Count; i++)
            {
                if (cblEditLab.Items[i].Selected)
                {
                    sbLab.Append(cblEditLab.Items[i].Text + "、");
                }
            }

            StringBuilder sbGrade = new StringBuilder();
            for (int i = 0; i < cblEditGrade.Items.Count; i++)
            {
                if (cblEditGrade.Items[i].Selected)
                {
                    sbGrade.Append(cblEditGrade.Items[i].Text + "、");
                }
            }

            //修改
            trinfo = sy_coursegradeBLL.UpdateManager(lbEditId.Text, strTeacher, strTeacher1, sbLab.ToString().TrimEnd('、'), sbGrade.ToString().TrimEnd('、'));
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // The edit fields are reset only after a successful save. On error the panel stays
            // open with the entered values.
            GridView2.EditIndex = -1;
            ShowCourseGrade();

            lbEditId.Text = "";
            tbEditTeacher.Text = "";
            lbEditCourse.Text = "";
            cblEditLab.ClearSelection();
            plEditCourse.Visible = false;
            plZong.Visible = true;
        }

        //切换学科
        protected void RblCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowRblGrade();
        }
        private void ShowRblGrade()
        {
            rblGrade.Items.Clear();
            // A RadioButtonList with nothing selected returns an empty SelectedValue, which is
            // passed on as the course.
            dsinfo = sy_coursegradeBLL.SelectCourseGrade(lbSemester.Text, rblCourse.SelectedValue);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // The grade string of the first matching row is split into one radio item per
                // grade.
                rblGrade.DataSource = dsinfo.Ds.Tables[0].Rows[0]["grade"].ToString().Split('、');
                rblGrade.DataBind();
            }

            if (rblGrade.Items.Count > 0)
            {
                // Selects the first grade and loads its classes, so GridView3 always matches the
                // visible selection.
                rblGrade.Items[0].Selected = true; ShowTeacherClass(lbSemester.Text, rblCourse.SelectedValue, rblGrade.Text);
            }
            else//清空表
            {
                // With no grades, the class table is emptied and the approve button hidden, so no
                // rows from a previous course remain.
                GridView3.DataSource = null;
                GridView3.DataBind();
                btChecked.Visible = false;
            }
        }

        //切换班级
        protected void RblGradeSelectedIndexChanged(object sender, EventArgs e)
        {
            // ListControl.Text returns the selected value, so this passes the course code, the
            // same as SelectedValue in ShowRblGrade.
            ShowTeacherClass(lbSemester.Text, rblCourse.Text, rblGrade.Text);
        }
        protected void GridView3_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // The grid must be rebound after EditIndex changes for the edit template row to
            // render.
            GridView3.EditIndex = e.NewEditIndex;
            ShowTeacherClass(lbSemester.Text, rblCourse.Text, rblGrade.Text);
        }
        protected void GridView3_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // Cell 0 holds the teacher-class id. The teacher comes from the edit template's text
            // box.
            string strId = GridView3.Rows[e.RowIndex].Cells[0].Text;
            string strTeacher = ((TextBox)GridView3.Rows[e.RowIndex].FindControl("tbEditTeachd")).Text.Trim();
            string strTeacher1 = "";
            // Same lookup rules as BtEDitClick, except the input is not split at "，". A full
            // number or name is expected here.
            if (!string.IsNullOrWhiteSpace(strTeacher))
            {
                dsinfo = staffBLL.GetStaffA(strTeacher);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    if (dsinfo.Ds.Tables[0].Rows.Count == 1)
                    {
                        strTeacher = dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString();
                        strTeacher1 = dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();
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
            // Saves the resolved staff number and name. A blank input saves both empty.
            trinfo = sy_teacherclassBLL.UpdateTeacherClass(strId, strTeacher, strTeacher1);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            // Leaves edit mode only after a successful update.
            GridView3.EditIndex = -1;
            ShowTeacherClass(lbSemester.Text, rblCourse.Text, rblGrade.Text);
        }
        protected void GridView3_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView3.EditIndex = -1;
            ShowTeacherClass(lbSemester.Text, rblCourse.Text, rblGrade.Text);
        }

        //审核老师班级
        protected void BtCheckedClick(object sender, EventArgs e)
        {
            // Only rows with a teacher shown in lbviewTeacher are marked; rows without one are
            // skipped. The loop stops at the first failure, so rows already updated stay marked.
            for (int n = 0; n < GridView3.Rows.Count; n++)//更新
            {
                string strteacher = ((Label)GridView3.Rows[n].Cells[2].FindControl("lbviewTeacher")).Text;
                if (!string.IsNullOrWhiteSpace(strteacher))
                {
                    string strid = GridView3.Rows[n].Cells[0].Text;
                    trinfo = sy_teacherclassBLL.UpdateTeacherClass(strid, "已审核");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
            }
            ShowTeacherClass(lbSemester.Text, rblCourse.Text, rblGrade.Text);
        }

        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Header and footer rows get no hover effect. The previous colour is kept in the
            // page-level script variable c and restored on mouse out.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
    }
}
