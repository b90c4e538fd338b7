/*
 * Lets an administrator manage the club classes of the current semester. The page reads the active
 * semester name into lbSemester, lists that semester's courses in rblCourse, and shows the classes
 * of the selected course in GridView3. Each lookup feeds the next: the semester label must be
 * filled before courses are bound, and a course must be selected before the class grid is bound.
 * Handlers add a class, assign a teacher by staff number or name, mark every row that has a
 * teacher as reviewed, and delete a class only once its plans, summaries, lesson plans and notes
 * are gone. Each back-end result carries strException, which, when not null, is shown in an alert.
 */
using GARTATRO.BLL;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.DataVisualization.Charting;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace Web.sy.admin
{
    public partial class login_course_st_add : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        /// <summary>
        /// trinfo and dsinfo are shared by all handlers and overwritten by each back-end call, so
        /// each strException check must directly follow the call that filled it.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Replaced by the login object from the session in Page_Load before any handler reads
        /// mgrank.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        SY.BLL.SY_Coursegrade sy_coursegradeBLL = new SY.BLL.SY_Coursegrade();
        SY.BLL.SY_Teacherclass sy_teacherclassBLL = new SY.BLL.SY_Teacherclass();
        SY.BLL.SY_Lab sy_labBLL = new SY.BLL.SY_Lab();
        SY.BLL.SY_Semester_plan sy_Semester_planBLL = new SY.BLL.SY_Semester_plan();
        SY.BLL.SY_Plan sy_planBLL = new SY.BLL.SY_Plan();
        SY.BLL.SY_Suibi sy_suibiBLL = new SY.BLL.SY_Suibi();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect(string) ends the response, so the cast below is not reached when
            // no login object is stored.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Access requires the rank text to contain one of the two administrator rank names.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("教务管理员"))
            {
                // On a postback the script is written and Response.End stops the request, so the
                // control event handlers that run after Page_Load never execute.
                if (Page.IsPostBack)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    Response.End();
                }
                // On the first request the alert and parent redirect run in the browser, and the
                // return skips all data binding.
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            if (!Page.IsPostBack)
            {

                // Order matters: showsemester fills lbSemester, showCourse needs it and selects
                // the first course, and showteacherclass reads that selection.
                showsemester();
                showCourse();
                showteacherclass();





            }

        }

        private void showCourse()
        {
            // Courses are queried by the semester name currently in lbSemester together with a
            // fixed category string.
            dsinfo = sy_coursegradeBLL.selectCourse(lbSemester.Text, "社团");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            }
            else
            {
                rblCourse.DataSource = dsinfo.ds;
                // Only DataTextField is set, so each item's value equals its course name, and
                // rblCourse.SelectedValue later passes on the course name.
                rblCourse.DataTextField = "coursename";
                rblCourse.DataBind();
                if (rblCourse.Items.Count > 0)
                {
                    // Pre-selecting the first course gives showteacherclass a value; with no
                    // courses SelectedValue is an empty string.
                    rblCourse.Items[0].Selected = true;
                }
            }

        }
        private void showteacherclass()
        {
            // Classes are looked up by semester name and course name; GridView3.EditIndex is not
            // touched here, so an edited row keeps rendering its edit template after rebinding.
            dsinfo = sy_teacherclassBLL.selectSemester(lbSemester.Text, rblCourse.SelectedValue);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            }
            else
            {
                GridView3.DataSource = dsinfo.ds;
                GridView3.DataBind();
                if (GridView3.Rows.Count > 0)
                {
                    // The review button is offered only when the grid has at least one class.
                    btChecked.Visible = true;
                }
                else
                {
                    btChecked.Visible = false;
                }
            }

        }

        private void showsemester()
        {
            // Only the first returned semester's name is used; if no row comes back, lbSemester
            // keeps its markup text.
            dsinfo = sy_semesterBLL.selectsemester("是");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            }
            else
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lbSemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
                }
            }
        }

        protected void rblCourse_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A course change rebinds the class grid for the newly selected course.
            showteacherclass();
        }

        protected void GridView3_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Setting EditIndex before rebinding makes the chosen row render its edit template,
            // which holds tbEditTeachd.
            GridView3.EditIndex = e.NewEditIndex;
            showteacherclass();
        }

        protected void GridView3_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            string code = GridView3.Rows[e.RowIndex].Cells[0].Text;
            // The typed text may be a staff number or a name and is resolved through selectstaff
            // below. An empty value skips the lookup, so the update stores empty id and name.
            string teachid = ((TextBox)GridView3.Rows[e.RowIndex].FindControl("tbEditTeachd")).Text.Trim();
            string teachname = "";
            if (teachid != "")
            {
                dsinfo = staffBLL.selectstaff(teachid);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                else
                {
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        // Exactly one match is required: the typed value is replaced by that
                        // record's staff number and its name is taken. A name shared by two staff
                        // members stops with the alert asking for a staff number, and no match
                        // stops with the not-found alert.
                        if (dsinfo.ds.Tables[0].Rows.Count == 1)
                        {
                            teachid = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString();
                            teachname = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
                        }
                        else
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查到多条记录，请填写人员编号。')</script>");
                            return;
                        }
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有查到此人员。')</script>");
                        return;
                    }


                }
            }

            // The hidden first cell holds the class key; this three-argument overload stores the
            // resolved teacher id and name.
            trinfo = sy_teacherclassBLL.updateteacherclass(GridView3.Rows[e.RowIndex].Cells[0].Text, teachid, teachname);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
            }
            else
            {

                // Edit mode is left only after a successful update; on failure the row stays in
                // edit mode.
                GridView3.EditIndex = -1;
                showteacherclass();

            }

        }

        protected void GridView3_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView3.EditIndex = -1;
            showteacherclass();
        }

        protected void btChecked_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView3.Rows.Count; i++)
            {

                // Rows whose teacher label is empty are skipped, so only classes with an assigned
                // teacher are marked.
                if (((Label)GridView3.Rows[i].Cells[2].FindControl("lbviewTeacher")).Text.Trim() != "")
                {

                    // The two-argument overload writes the reviewed status. The loop stops at the
                    // first failure, rows already updated keep their status, and the grid is not
                    // rebound on that path.
                    trinfo = sy_teacherclassBLL.updateteacherclass(GridView3.Rows[i].Cells[0].Text, "已审核");
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            showteacherclass();
        }

        protected void GridView3_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 0 carries the class key and is hidden for every row, header included, while
            // handlers still read its Text.
            e.Row.Cells[0].Visible = false;
        }

        protected void btAdd_Click(object sender, EventArgs e)
        {
            if (tbName.Text.Trim() == "")
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填名称。')</script>");
                return;
            }
            // The new class is inserted under the current semester and selected course with the
            // trimmed name, "0" and two empty strings as the remaining arguments.
            trinfo = sy_teacherclassBLL.insteacher(lbSemester.Text, rblCourse.SelectedValue, tbName.Text.Trim(), "0", "", "");
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            showteacherclass();
        }

        protected void GridView3_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The class's records are identified by semester, the course text in cell 1 and
            // Label1. Deletion runs in dependency order: "stjh" plans, "stzj" summaries, lesson
            // plans with their lab arrangements, notes, and finally the class. After each delete
            // the same records are queried again, and any remaining row stops the handler before
            // the class is removed. Steps already done stay done.
            Label label5 = (Label)GridView3.Rows[e.RowIndex].FindControl("Label1");
            //删除计划
            //查询是否已经计划
            trinfo = sy_Semester_planBLL.delSemestePlan(lbSemester.Text, GridView3.Rows[e.RowIndex].Cells[1].Text.Trim(), label5.Text, "stjh");
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            dsinfo = sy_Semester_planBLL.select_Semester_Plan(lbSemester.Text, GridView3.Rows[e.RowIndex].Cells[1].Text.Trim(), label5.Text, "stjh");
            if (dsinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            // A plan row that survives the delete above blocks removal of the class.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('已经存在社团活动计划，不能删除。')</script>"); return;
            }
            //删除总结
            trinfo = sy_Semester_planBLL.delSemestePlan(lbSemester.Text, GridView3.Rows[e.RowIndex].Cells[1].Text.Trim(), label5.Text, "stzj");
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            dsinfo = sy_Semester_planBLL.select_Semester_Plan(lbSemester.Text, GridView3.Rows[e.RowIndex].Cells[1].Text.Trim(), label5.Text, "stzj");
            if (dsinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('已经存在社团活动总结，不能删除。')</script>"); return;
            }
            ////删除教案
            //查找此班级课程的计划安排
            dsinfo = sy_planBLL.selectPlan_list(lbSemester.Text, GridView3.Rows[e.RowIndex].Cells[1].Text.Trim(), label5.Text, "0");
            if (dsinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // For each lesson plan, its lab arrangements are deleted by the plan id before the
                // plan itself, so no arrangement is left pointing at a removed plan.
                for (int ip = 0; ip < dsinfo.ds.Tables[0].Rows.Count; ip++)
                {
                    SY.BLL.SY_Labplan labplanBLL = new SY.BLL.SY_Labplan();
                    //删除具体安排
                    trinfo = labplanBLL.dellanplan(dsinfo.ds.Tables[0].Rows[ip]["id"].ToString());
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return;
                    }
                    //删除计划
                    trinfo = sy_planBLL.delPlan(dsinfo.ds.Tables[0].Rows[ip]["id"].ToString());
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return;
                    }
                }
            }
            // The list is queried again after the loop; any row still present means a lesson plan
            // could not be removed, and the class is kept.
            dsinfo = sy_planBLL.selectPlan_list(lbSemester.Text, GridView3.Rows[e.RowIndex].Cells[1].Text.Trim(), label5.Text, "0");
            if (dsinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('已经存在社团教案，不能删除。')</script>"); return;
            }
            //删除随笔
            trinfo = sy_suibiBLL.delsuibi(lbSemester.Text, GridView3.Rows[e.RowIndex].Cells[1].Text.Trim(), label5.Text, "0");
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return;
            }
            //查询是否存在课程随笔记录
            dsinfo = sy_suibiBLL.selectPlan_list(lbSemester.Text, GridView3.Rows[e.RowIndex].Cells[1].Text.Trim(), label5.Text, "0");
            if (dsinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            // The same re-query guard applies to notes: a surviving note stops the handler before
            // the class delete.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('已经存在社团随笔，不能删除。')</script>"); return;
            }
            //删除班级
            trinfo = sy_teacherclassBLL.delClass(GridView3.Rows[e.RowIndex].Cells[0].Text.Trim());
            // delClass is reached only after all four kinds of dependent records were cleared, and
            // it removes the class by the hidden key in cell 0.
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            // The grid is rebound only after a successful class delete, so the removed row
            // disappears.
            showteacherclass();

        }

        protected void GridView3_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's current background is saved in the page-global script variable c on
                // mouseover and restored on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
    }
}
