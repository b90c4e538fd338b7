/*
 * Lets the signed-in staff member assign teachers to classes for the current semester and then
 * mark those assignments as reviewed. The semester label, course list and grade list are filled in
 * that order, because each query reads the result of the one before it. Every change of course,
 * grade or edit state ends in showteacherclass, which reloads the grid from the database. Saving
 * an edited row looks up the entered staff member and stores that person's id and name.
 * btChecked_Click marks every row that already has a teacher.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.BLL;
using LS.Common;
using System.Security.Cryptography;

namespace Web.sy.show
{
    public partial class m_teacherset : System.Web.UI.Page
    {
        LS_Staff staffBLL = new LS_Staff();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        SY.BLL.SY_Coursegrade sy_coursegradeBLL = new SY.BLL.SY_Coursegrade();
        SY.BLL.SY_Teacherclass sy_teacherclassBLL = new SY.BLL.SY_Teacherclass();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                // Order matters: showCourse queries by lbSemester.Text and selects the first
                // course, and showGrade reads that selection.
                showsemester();
                showCourse();
                showGrade();
            }
        }

        private void showsemester()
        {
            // Only the first row of the semesters filtered by "是" is shown; with no rows the label
            // keeps its markup text.
            dsinfo = sy_semesterBLL.selectsemester("是");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }

        private void showCourse()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Courses are those linked to this staff id in the label's semester, filtered by "常规".
            // The first one is selected so showGrade has a SelectedValue to use.
            dsinfo = sy_coursegradeBLL.select_staffid(lbSemester.Text, mg.mgid, "常规");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            rblCourse.DataSource = dsinfo.ds;
            rblCourse.DataTextField = "coursename";
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }
        }

        protected void rblCourse_SelectedIndexChanged(object sender, EventArgs e)
        {
            showGrade();
        }

        private void showGrade()
        {
            // The list is cleared first because it is rebuilt on every course change; with no
            // courses it stays empty and the grid is left unchanged.
            rblGrade.Items.Clear();
            if (rblCourse.Items.Count > 0)
            {
                dsinfo = sy_coursegradeBLL.selectCoursegrade(lbSemester.Text, rblCourse.SelectedValue);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Grades are stored as one '、'-separated string in the first matching row. A
                    // value of 一、二、三, for example, gives three radio items, each with the same
                    // text and value.
                    rblGrade.DataSource = dsinfo.ds.Tables[0].Rows[0]["grade"].ToString().Split('、');
                    rblGrade.DataBind();
                }
                // The first grade is selected and its classes are shown. With no grade, the grid
                // is emptied and the review button hidden so no stale rows remain on screen.
                if (rblGrade.Items.Count > 0)
                {
                    rblGrade.Items[0].Selected = true;
                    showteacherclass(lbSemester.Text, rblCourse.SelectedValue, rblGrade.Text);
                }
                else
                {
                    GridView1.DataSource = null;
                    GridView1.DataBind();
                    btChecked.Visible = false;
                }
            }
        }

        protected void rblGrade_SelectedIndexChanged(object sender, EventArgs e)
        {
            showteacherclass(lbSemester.Text, rblCourse.SelectedValue, rblGrade.Text);
        }

        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Setting EditIndex does not redraw the row by itself; the grid must be bound again
            // for the edit template to appear.
            GridView1.EditIndex = e.NewEditIndex;
            showteacherclass(lbSemester.Text, rblCourse.SelectedValue, rblGrade.Text);
        }

        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            string tid = ((TextBox)GridView1.Rows[e.RowIndex].FindControl("tbEditTeachd")).Text.Trim();
            string strTeacher = "";
            // An empty box skips the lookup and saves an empty id and name to the row.
            if (tid != "")
            {
                dsinfo = staffBLL.selectstaff(tid);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Only a single match is accepted; its staff number and name replace whatever
                    // was typed in the box.
                    if (dsinfo.ds.Tables[0].Rows.Count == 1)
                    {
                        tid = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString();
                        strTeacher = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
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
            // Cells[0] is the column hidden by GridView1_RowCreated; it supplies the row
            // identifier passed to the update.
            trinfo = sy_teacherclassBLL.updateteacherclass(GridView1.Rows[e.RowIndex].Cells[0].Text, tid, strTeacher);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // EditIndex is reset only after a successful save; every earlier return leaves it
            // unchanged.
            GridView1.EditIndex = -1;
            showteacherclass(lbSemester.Text, rblCourse.SelectedValue, rblGrade.Text);
        }

        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView1.EditIndex = -1;
            showteacherclass(lbSemester.Text, rblCourse.SelectedValue, rblGrade.Text);
        }

        protected void btChecked_Click(object sender, EventArgs e)
        {
            // Only rows whose teacher label is non-empty are marked "已审核". The loop stops at the
            // first failed update, so earlier rows are already changed and the grid is not
            // reloaded.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                string strid = GridView1.Rows[i].Cells[0].Text;
                string strTeacher = ((Label)GridView1.Rows[i].Cells[2].FindControl("lbviewTeacher")).Text.Trim();
                if (strTeacher != "")
                {
                    trinfo = sy_teacherclassBLL.updateteacherclass(strid, "已审核");
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            showteacherclass(lbSemester.Text, rblCourse.SelectedValue, rblGrade.Text);
        }

        private void showteacherclass(string strSemester, string strCourse, string strGrade)
        {
            dsinfo = sy_teacherclassBLL.selectClass(strSemester, strCourse, strGrade);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            // The review button stays visible only while the grid has rows.
            if (GridView1.Rows.Count > 0)
            {
                btChecked.Visible = true;
            }
            else
            {
                btChecked.Visible = false;
            }
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the identifier column in every row; the update and review handlers still read
            // its text by index.
            e.Row.Cells[0].Visible = false;
        }
    }
}
