/*
 * Manages the collective plan list for one course and grade in the current semester. Users can add
 * entries with an order number and a main teacher, and can edit or delete entries while they are
 * in the "编辑" state. The list can also be exported to Excel or opened in a print view. First load
 * runs ShowSemester and then the chain ShowCourse, ShowGrade, ShowTeacher, ShowPlan, where each
 * step selects its first item so the next query has a value. Course and grade changes re-enter the
 * chain at their own level, and every GridView2 row action ends by rebinding through ShowPlan. The
 * fields dsinfo and trinfo are overwritten by each BLL call and read only right after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace Web.sy.show
{
    public partial class MPlanBbs : System.Web.UI.Page
    {
        /// <summary>
        /// Used only by BtExcelClick, which hands it the export table and this page.
        /// </summary>
        private readonly LsClass LsC = new LsClass();
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Re-created on every request. Only Page_Load on first load, ShowCourse and BtAddPlanClick
        /// load it from Session["mg"], so other postbacks call Cu() on this new instance.
        /// </summary>
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        private readonly SY.BLL.SYTeacherClass sy_teacherclassBLL = new SY.BLL.SYTeacherClass();
        private readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        private readonly SY.BLL.SYPlanBbs sy_planbbsBLL = new SY.BLL.SYPlanBbs();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                // ShowSemester must run first, because every later query passes lbSemester.Text.
                ShowSemester();
                ShowCourse();
            }
        }
        private void ShowSemester()
        {
            dsinfo = sy_semesterBLL.Select("是");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }
        private void ShowCourse()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Courses are filtered by semester, the session's MgId and the fixed "常规" argument.
            // rblCourse shows coursename and posts back coursecode.
            dsinfo = sy_coursegradeBLL.SelectNoShiyanStaffId(lbSemester.Text, mg.MgId,"常规");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            rblCourse.DataSource = dsinfo.Ds;
            rblCourse.DataTextField = "coursename";
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }
            else
            {
                // With no courses, the user gets an alert and a script sends the browser to
                // MOverView.aspx. Returning here skips ShowGrade, so grades, teachers and plans
                // stay unbound.
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('暂无集体备课学科。');window.location.href='MOverView.aspx'</script>");
                return;
            }
            ShowGrade();
           
        }
        private void ShowGrade()
        {
            // Only the grade list is cleared here; ShowTeacher clears the teacher list and the
            // grid itself.
            rblGrade.Items.Clear();
            if (rblCourse.Items.Count > 0)
            {
                dsinfo = sy_coursegradeBLL.SelectCourseGrade(lbSemester.Text, rblCourse.SelectedValue);
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // Grades arrive as one string split on "、". For example "A、B" gives the items
                    // "A" and "B". Only the first returned row is read.
                    rblGrade.DataSource = dsinfo.Ds.Tables[0].Rows[0]["grade"].ToString().Split(Convert.ToChar("、"));
                    rblGrade.DataBind();
                    if (rblGrade.Items.Count > 0)
                    {
                        rblGrade.Items[0].Selected = true;
                    }
                }
            }
            ShowTeacher();
        }
        private void ShowTeacher()
        {
            // The grid is emptied before the teacher query, so a failed query, which returns
            // before ShowPlan, leaves no plans from the previous selection on screen.
            GridView2.DataSource = null;
            GridView2.DataBind();
            rblTeacher.Items.Clear();
            if (rblGrade.Items.Count > 0)
            {
                // Teachers are looked up by semester, course code, grade and an empty fourth
                // argument. Items are built by hand, with teachername as text and teacherid as
                // value.
                dsinfo = sy_teacherclassBLL.SelectTeacher(lbSemester.Text, rblCourse.SelectedValue, rblGrade.SelectedValue, "");
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                    {
                        System.Web.UI.WebControls.ListItem itm = new System.Web.UI.WebControls.ListItem
                        {
                            Text = dsinfo.Ds.Tables[0].Rows[i]["teachername"].ToString(),
                            Value = dsinfo.Ds.Tables[0].Rows[i]["teacherid"].ToString()
                        };
                        rblTeacher.Items.Add(itm);
                    }
                    if (rblTeacher.Items.Count > 0)
                    {
                        // The first teacher is preselected because BtAddPlanClick reads
                        // rblTeacher.SelectedItem.
                        rblTeacher.Items[0].Selected = true;
                    }
                }
            }
            ShowPlan();
        }
        private void ShowPlan()
        {
            // Plans are filtered by semester, course and grade only, not by teacher, so the list
            // does not change with the chosen teacher.
            dsinfo = sy_planbbsBLL.Select(lbSemester.Text, rblCourse.SelectedValue, rblGrade.Text);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // The print and Excel buttons appear only when the query returned at least one plan.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                btPrintView.Visible = true;
                btExcel.Visible = true;
            }
            else
            {
                btPrintView.Visible = false;
                btExcel.Visible = false;
            }
            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();
        }
        protected void RblCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowGrade();
        }

        protected void BtAddPlanClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Guards the SelectedItem reads below: with no teacher items, SelectedItem is null.
            if (rblTeacher.Items.Count==0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先安排任课教师。')</script>");
                return;
            }
            // The new entry's order number is one more than the rows now in the grid. With 3 rows
            // shown, it gets 4.
            int pz = GridView2.Rows.Count + 1;
            trinfo = sy_planbbsBLL.Ins(pz, lbSemester.Text, rblCourse.SelectedValue, rblGrade.SelectedValue, rblTeacher.SelectedItem.Value, rblTeacher.SelectedItem.Text, tbPlanname.Text.Trim());
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ShowPlan();
        }
        protected void GridView2RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division over all cells, including the hidden id cell: with 7 cells each
            // gets 14%, which adds up to 98%.
            int h = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + h.ToString(mg.Cu()) + "%");
            }
        }

        protected void GridView2RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // Only rows whose trimmed status cell reads "编辑" can be deleted. Other rows get an
            // alert, and the grid is not rebound.
            if (GridView2.Rows[e.RowIndex].Cells[4].Text.Trim() == "编辑")
            {
                trinfo = sy_planbbsBLL.Del(GridView2.Rows[e.RowIndex].Cells[0].Text.Trim());
                if (trinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('只有编辑状态才能删除。')</script>");
                return;
            }
            ShowPlan();
        }

        protected void GridView2_RowEditing(object sender, System.Web.UI.WebControls.GridViewEditEventArgs e)
        {
            // Edit mode is allowed only for rows in the "编辑" state. Both branches call ShowPlan
            // because the grid is bound in code, and a change to EditIndex shows only after the
            // next DataBind.
            if (GridView2.Rows[e.NewEditIndex].Cells[4].Text.Trim() == "编辑")
            {
                GridView2.EditIndex = e.NewEditIndex;
                ShowPlan();
            }
            else
            {
                GridView2.EditIndex = -1;
                ShowPlan();
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('只有编辑状态才能修改。')</script>");
            }

        }

        protected void GridView2_RowUpdating(object sender, System.Web.UI.WebControls.GridViewUpdateEventArgs e)
        {
            // The edit row's template must contain tbeditplanname and tbeditpaixu, because both
            // are cast and read without a null check.
            string planname = ((System.Web.UI.WebControls.TextBox)GridView2.Rows[e.RowIndex].FindControl("tbeditplanname")).Text.Trim();
            // Blank or non-numeric text is refused with a message; Convert.ToInt16 still throws on
            // values outside -32768 to 32767.
            int paixu;
            try
            {
                paixu = Convert.ToInt16(((System.Web.UI.WebControls.TextBox)GridView2.Rows[e.RowIndex].FindControl("tbeditpaixu")).Text.Trim(),mg.Cu());
            }
            catch (FormatException)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('序号必须为数字。')</script>");
                return;
            }
            // On failure the grid stays in edit mode without a rebind, so the entered values
            // remain in the text boxes. On success EditIndex is reset before rebinding.
            trinfo = sy_planbbsBLL.UpState(GridView2.Rows[e.RowIndex].Cells[0].Text, paixu, planname);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            GridView2.EditIndex = -1;
            ShowPlan();
        }

        protected void GridView2_RowCancelingEdit(object sender, System.Web.UI.WebControls.GridViewCancelEditEventArgs e)
        {
            // Leaving edit mode also needs a rebind for the row to return to display form.
            GridView2.EditIndex = -1;
            ShowPlan();
        }
        protected void GridView2RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                System.Web.UI.WebControls.LinkButton btnDelete = (System.Web.UI.WebControls.LinkButton)e.Row.FindControl("LinkButton3");
                System.Web.UI.WebControls.LinkButton btnUpdate = (System.Web.UI.WebControls.LinkButton)e.Row.FindControl("LinkButton4");
                System.Web.UI.WebControls.HyperLink HyperLink1 = (System.Web.UI.WebControls.HyperLink)e.Row.FindControl("HyperLink1");
                // The detail link target is set on every data row, before the button check.
                HyperLink1.NavigateUrl = "PlanBbsDetailsView.aspx?id=" + e.Row.Cells[0].Text;
                // If LinkButton3 or LinkButton4 is not found in a row, the visibility of all three
                // controls is left as the template sets it.
                if (btnDelete != null && btnUpdate != null)
                {
                    // Rows in the "编辑" state show the delete and edit buttons and hide the detail
                    // link; any other state shows only the link.
                    if (e.Row.Cells[4].Text.Trim() == "编辑")
                    {
                        btnDelete.Visible = true;
                        btnUpdate.Visible = true;
                        HyperLink1.Visible = false;
                    }
                    else
                    {
                        btnDelete.Visible = false;
                        btnUpdate.Visible = false;
                        HyperLink1.Visible = true;
                    }
                }
            }
        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            // The export runs the plan query again instead of reading GridView2. On a query error
            // nothing is exported and no message is shown.
            dsinfo = sy_planbbsBLL.Select(lbSemester.Text, rblCourse.SelectedValue, rblGrade.Text);
            if (dsinfo.StrException == null)
            {
                // Every column named here must exist in the result, because Columns[name] returns
                // null for a missing one. The renames give the spreadsheet Chinese headers, and
                // the id column is dropped before export.
                dsinfo.Ds.Tables[0].Columns["semestername"].ColumnName = "学期";
                dsinfo.Ds.Tables[0].Columns["coursename"].ColumnName = "学科";
                dsinfo.Ds.Tables[0].Columns["grade"].ColumnName = "年级";
                dsinfo.Ds.Tables[0].Columns["paixu"].ColumnName = "序号";
                dsinfo.Ds.Tables[0].Columns["planname"].ColumnName = "课题";
                dsinfo.Ds.Tables[0].Columns["mainteachername"].ColumnName = "主备教师";
                dsinfo.Ds.Tables[0].Columns["state"].ColumnName = "状态";
                dsinfo.Ds.Tables[0].Columns["planend"].ColumnName = "完成时间";
                dsinfo.Ds.Tables[0].Columns.Remove("id");
                LsC.DtToExcel(dsinfo.Ds.Tables[0], this.Page);
            }
        }

        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            // Grade and course code are joined with a comma. For example "A" and "C01" give
            // "A,C01", which is sent URL-encoded as "A%2cC01".
            string pro = rblGrade.Text + "," + rblCourse.SelectedValue;
            // Server.Transfer runs PlanPrint.aspx within this request, so the browser's address
            // stays on this page.
            Server.Transfer("PlanPrint.aspx?type=planbbs&pro=" + Server.UrlEncode(pro) + "&sem=" + Server.UrlEncode(lbSemester.Text));
        }

        protected void RblGradeSelectedIndexChanged(object sender, EventArgs e)
        {
            // A grade change reloads the teacher list and, through ShowTeacher, the plan list.
            ShowTeacher();
        }
        
    }
}
