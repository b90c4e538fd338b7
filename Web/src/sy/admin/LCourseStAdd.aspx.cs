/*
 * Manages the classes attached to a course in the current semester. Page_Load rejects requests
 * with no Session["mg"] and runs the permission check on every request. On first load it chains
 * ShowSemester, ShowCourse and ShowTeacherClass, each feeding the next: the semester label filters
 * the course list, and the selected course filters the grid. The grid edit, update, cancel, add
 * and delete handlers write through the SY.BLL objects and then call ShowTeacherClass to rebind.
 * Each BLL result is checked for StrException, which is shown in a browser alert before the
 * handler returns.
 */
using System;
using Web.App_Code;
using GARTATRO.Model;
using GARTATRO.BLL;

namespace Web.sy.admin
{
    public class LCourseStAdd : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Label lbSemester;
        protected System.Web.UI.WebControls.Button btChecked;
        protected System.Web.UI.WebControls.RadioButtonList rblCourse;
        protected System.Web.UI.WebControls.GridView GridView3;
        protected System.Web.UI.WebControls.TextBox tbName;
        protected System.Web.UI.WebControls.Button btAdd;

        private readonly LsClass LsC = new LsClass();
        private readonly LSStaff staffBLL = new LSStaff();
        /// <summary>
        /// trinfo and dsinfo are reused by every handler to hold the latest write result and the
        /// latest query result. Each call overwrites them, so read them only right after the call
        /// that filled them.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Replaced by the session object in Page_Load on every request, not only on first load.
        /// </summary>
        private Mg mg = new Mg();
        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        private readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        private readonly SY.BLL.SYTeacherClass sy_teacherclassBLL = new SY.BLL.SYTeacherClass();
        private readonly SY.BLL.SYSemesterPlan sy_Semester_planBLL = new SY.BLL.SYSemesterPlan();
        private readonly SY.BLL.SYPlan sy_planBLL = new SY.BLL.SYPlan();
        private readonly SY.BLL.SYSuibi sy_suibiBLL = new SY.BLL.SYSuibi();


        protected void Page_Load(object sender, EventArgs e)
        {
            // Unlike the data loading below, this check runs on postbacks too. Response.Redirect
            // ends the response, so the cast never sees null.
            if (this.Session["mg"] == null)
            {
                this.Response.Redirect("/admin/Default.aspx");
            }

            this.mg = (GARTATRO.Model.Mg)this.Session["mg"];

            this.LsC.PermissionsAdmin(this.Page, "教务", this.mg.MgLogin, this.mg.MgRank);

            if (!this.Page.IsPostBack)
            {
                // The order matters: ShowCourse reads lbSemester.Text, and ShowTeacherClass reads
                // rblCourse.SelectedValue, which ShowCourse sets by selecting the first course.
                this.ShowSemester();

                this.ShowCourse();

                this.ShowTeacherClass();

            }
        }
        private void ShowCourse()
        {
            // Lists courses for the semester shown in lbSemester, with the literal "社团" as the
            // second filter. On an error the list stays unbound, and ShowTeacherClass then queries
            // with an empty SelectedValue.
            this.dsinfo = this.sy_coursegradeBLL.SelectCourse(lbSemester.Text, "社团");
            if (this.dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + this.dsinfo.StrException + "')</script>");

                return;
            }

            rblCourse.DataSource = this.dsinfo.Ds;
            rblCourse.DataTextField = "coursename";
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();
            // Preselects the first course so the grid has a course to filter by; with no courses,
            // nothing is selected.
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }
        }
        private void ShowTeacherClass()
        {
            // Queries by semester name and selected course value. After an error the grid keeps
            // its previous binding, and btChecked keeps its previous visibility.
            this.dsinfo = this.sy_teacherclassBLL.SelectSemester(this.lbSemester.Text, this.rblCourse.SelectedValue);
            if (this.dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + this.dsinfo.StrException + "')</script>");

                return;
            }

            this.GridView3.DataSource = this.dsinfo.Ds;
            this.GridView3.DataBind();
            // The review button appears only when at least one class row is bound.
            if (this.GridView3.Rows.Count > 0)
            {
                this.btChecked.Visible = true;
            }
            else
            {
                this.btChecked.Visible = false;
            }
        }
        private void ShowSemester()
        {
            // Takes the first row returned for the literal "是" as the current semester. With no
            // rows, lbSemester keeps its markup text, and every later query uses that text.
            this.dsinfo = this.sy_semesterBLL.Select("是");
            if (this.dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + this.dsinfo.StrException + "')</script>");

                return;
            }

            if (this.dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                this.lbSemester.Text = this.dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }
        /// <summary>
        /// Rebinds the grid for the newly selected course. GridView3.EditIndex is not reset, so an
        /// open edit row index carries over to the new list.
        /// </summary>
        protected void RblCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            this.ShowTeacherClass();
        }

        protected void GridView3_RowEditing(object sender, System.Web.UI.WebControls.GridViewEditEventArgs e)
        {
            // Rebinding after setting EditIndex is what makes the edit template render for that
            // row.
            this.GridView3.EditIndex = e.NewEditIndex;
            this.ShowTeacherClass();
        }

        protected void GridView3_RowUpdating(object sender, System.Web.UI.WebControls.GridViewUpdateEventArgs e)
        {
            // Cell 0 holds the record id, which RowCreated hides from view.
            string id = this.GridView3.Rows[e.RowIndex].Cells[0].Text;
            string teacherid = ((System.Web.UI.WebControls.TextBox)this.GridView3.Rows[e.RowIndex].FindControl("tbEditTeachd")).Text.Trim();
            string teachername = "";
            // A blank entry skips the lookup and saves an empty id and name. Otherwise GetStaffA
            // must return exactly one row, whose "人员编号" and "姓名" columns replace the typed text,
            // so the stored values come from the staff record. Zero or several matches raise an
            // alert and return with the row still in edit mode.
            if (!string.IsNullOrWhiteSpace(teacherid))
            {
                this.dsinfo = this.staffBLL.GetStaffA(teacherid);
                if (this.dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + this.dsinfo.StrException + "')</script>");

                    return;
                }
                if (this.dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    if (this.dsinfo.Ds.Tables[0].Rows.Count == 1)
                    {
                        teacherid = this.dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString();
                        teachername = this.dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查到多条记录，请填写人员编号。')</script>");

                        return;
                    }
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有查到此人员。')</script>");
                    return;
                }
            }
            this.trinfo = this.sy_teacherclassBLL.UpdateTeacherClass(id, teacherid, teachername);
            if (this.trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + this.trinfo.StrException + "')</script>");

                return;
            }

            // The grid leaves edit mode only after a successful update, so the row stays open for
            // correction when any check above fails.
            this.GridView3.EditIndex = -1;
            this.ShowTeacherClass();
        }

        protected void GridView3_RowCancelingEdit(object sender, System.Web.UI.WebControls.GridViewCancelEditEventArgs e)
        {
            this.GridView3.EditIndex = -1;
            this.ShowTeacherClass();
        }

        protected void BtCheckedClick(object sender, EventArgs e)
        {
            // Marks each row that shows a teacher in lbviewTeacher with "已审核" through the
            // two-argument UpdateTeacherClass; rows without one are skipped. The loop stops on the
            // first error, and rows already updated stay updated.
            for (int i = 0; i < this.GridView3.Rows.Count; i++)
            {
                if (!string.IsNullOrWhiteSpace(((System.Web.UI.WebControls.Label)this.GridView3.Rows[i].Cells[2].FindControl("lbviewTeacher")).Text))
                {
                    this.trinfo = this.sy_teacherclassBLL.UpdateTeacherClass(this.GridView3.Rows[i].Cells[0].Text, "已审核");
                    if (this.trinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + this.trinfo.StrException + "')</script>");

                        return;
                    }
                }
            }

            this.ShowTeacherClass();
        }

        protected void GridView3_RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Runs for header, data and footer rows alike, so hiding cell 0 keeps the id column
            // out of view on every row type.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division counts all cells, including the hidden one. With 5 cells each gets
            // 20%, so the visible 4 share 80%; with 3 cells each gets 33%, 99% in all.
            var counts = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + counts.ToString(this.mg.Cu()) + "%");
            }
        }

        protected void BtAddClick(object sender, EventArgs e)
        {
            // Only the name is required. The class goes to the current semester and the selected
            // course, with "0" and two empty strings as the remaining arguments.
            if (string.IsNullOrWhiteSpace(this.tbName.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填名称。')</script>");

                return;
            }

            this.trinfo = this.sy_teacherclassBLL.InsTeacher(this.lbSemester.Text, this.rblCourse.SelectedValue, this.tbName.Text.Trim(), "0", "","");
            if (this.trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + this.trinfo.StrException + "')</script>");

                return;
            }

            this.ShowTeacherClass();
        }

        protected void GridView3_RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // The semester label, the row's cell 1 text and its Label1 text form the key shared by
            // every lookup and delete below.
            System.Web.UI.WebControls.Label lbPlancategory = (System.Web.UI.WebControls.Label)this.GridView3.Rows[e.RowIndex].FindControl("Label1");

            // Dependent records are removed in a fixed order: "stjh" semester plans, then "stzj"
            // semester plans, then plan entries with their lab plans, then suibi entries, and
            // finally the class row itself. After each delete the same key is queried again, and
            // any remaining row stops the handler with an alert. So the class row is deleted only
            // when every dependent query comes back empty.
            this.trinfo = this.sy_Semester_planBLL.Del(this.lbSemester.Text, this.GridView3.Rows[e.RowIndex].Cells[1].Text.Trim(), lbPlancategory.Text, "stjh");
            if (this.trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + this.trinfo.StrException + "')</script>");

                return;
            }

            this.dsinfo = this.sy_Semester_planBLL.Select(this.lbSemester.Text, this.GridView3.Rows[e.RowIndex].Cells[1].Text.Trim(), lbPlancategory.Text, "stjh");
            if (this.dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + this.dsinfo.StrException + "')</script>");

                return;
            }
            if (this.dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // A return at any of these checks leaves the deletes already made in effect.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('已经存在社团活动计划，不能删除。')</script>");

                return;
            }

            this.trinfo = this.sy_Semester_planBLL.Del(this.lbSemester.Text, this.GridView3.Rows[e.RowIndex].Cells[1].Text.Trim(), lbPlancategory.Text, "stzj");
            if (this.trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + this.trinfo.StrException + "')</script>");

                return;
            }

            this.dsinfo = this.sy_Semester_planBLL.Select(this.lbSemester.Text, this.GridView3.Rows[e.RowIndex].Cells[1].Text.Trim(), lbPlancategory.Text, "stzj");
            if (this.dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + this.dsinfo.StrException + "')</script>");

                return;
            }
            if (this.dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('已经存在社团活动总结，不能删除。')</script>");

                return;
            }
            // For each listed plan id, the SYLabPlan record is deleted first and then the plan
            // entry through DelPlan, one id at a time. A failure returns with the earlier ids
            // already gone.
            this.dsinfo = this.sy_planBLL.SelectPlanList(this.lbSemester.Text, this.GridView3.Rows[e.RowIndex].Cells[1].Text.Trim(), lbPlancategory.Text, "0");
            if (this.dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + this.dsinfo.StrException + "')</script>");

                return;
            }
            if (this.dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < this.dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    SY.BLL.SYLabPlan sylPlan = new SY.BLL.SYLabPlan();
                    this.trinfo = sylPlan.Del(this.dsinfo.Ds.Tables[0].Rows[i]["id"].ToString());
                    if (this.trinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + this.trinfo.StrException + "')</script>");

                        return;
                    }
                    this.trinfo = this.sy_planBLL.DelPlan(this.dsinfo.Ds.Tables[0].Rows[i]["id"].ToString());
                    if (this.trinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + this.trinfo.StrException + "')</script>");

                        return;
                    }
                }
            }

            // Re-queries with the same arguments to confirm the loop left no plan entries behind.
            this.dsinfo = this.sy_planBLL.SelectPlanList(this.lbSemester.Text, this.GridView3.Rows[e.RowIndex].Cells[1].Text.Trim(), lbPlancategory.Text, "0");
            if (this.dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + this.dsinfo.StrException + "')</script>");

                return;
            }

            if (this.dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('已经存在社团教案，不能删除。')</script>");

                return;
            }
            this.trinfo = this.sy_suibiBLL.Del(this.lbSemester.Text, this.GridView3.Rows[e.RowIndex].Cells[1].Text.Trim(), lbPlancategory.Text, "0");
            if (this.trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + this.trinfo.StrException + "')</script>");

                return;
            }

            this.dsinfo = this.sy_suibiBLL.SelectPlanList(this.lbSemester.Text, this.GridView3.Rows[e.RowIndex].Cells[1].Text.Trim(), lbPlancategory.Text, "0");
            if (this.dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + this.dsinfo.StrException + "')</script>");

                return;
            }
            if (this.dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('已经存在社团随笔，不能删除。')</script>");

                return;
            }
            // Deletes by the hidden id in cell 0, not by the cell 1 text used for the dependent
            // records above.
            this.trinfo = this.sy_teacherclassBLL.DelClass(this.GridView3.Rows[e.RowIndex].Cells[0].Text.Trim());
            if (this.trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + this.trinfo.StrException + "')</script>");

                return;
            }

            this.ShowTeacherClass();
        }

        protected void GridView3_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // The hover script keeps the old color in a page-global variable c, so each mouseout
            // restores the color saved by the last mouseover.
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                //鼠标经过时，行背景色变 

                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");

                //鼠标移出时，行背景色恢复 

                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            }
        }
    }
}
