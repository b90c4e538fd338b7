/*
 * Manages the course-grade entries of category "社团" for the active semester. Admins attach a club
 * category to that semester, delete an entry that has no plan data, and set its staff member and
 * labs. lbSemester holds the semester whose state is "是", and the grid query and the insert both
 * read its text, so showsemester must run before showCoursegrade. Selecting a grid row swaps the
 * panel plZong for the edit panel plEditCourse and fills the form from the row's cells; btEDit
 * checks the staff entry, saves, and swaps the panels back. The handlers rely on fixed cell
 * positions: 0 id, 1 course, 3 and 4 staff, 5 labs.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using GARTATRO.Model;
using GARTATRO.BLL;
using SY.BLL;

namespace Web.sy.admin
{
    public partial class login_st_course : System.Web.UI.Page
    {
        SY_Course sy_courseBLL = new SY_Course();
        LS_Staff staffBLL = new LS_Staff();
        transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Every query overwrites this shared field, so its contents always belong to the most
        /// recent call.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SY_Semester sy_semesterBLL = new SY_Semester();
        SY_Coursegrade sy_coursegradeBLL = new SY_Coursegrade();
        SY_Teacherclass sy_teacherclassBLL = new SY_Teacherclass();
        SY_Lab sy_labBLL = new SY_Lab();
        protected void Page_Load(object sender, EventArgs e)
        {
            // With no login in the session the user goes to the admin login page;
            // Response.Redirect ends the response before the cast.
            if (Session["mg"] == null)//验证用户是否登陆
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Contains matches substrings, so either role name anywhere in mgrank grants access.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("教务管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                // Ending the response here keeps an unauthorised user from reaching the list
                // bindings.
                Response.End();
                return;
            }
            // showsemester comes first because showCoursegrade queries with lbSemester.Text;
            // showLab must fill the lab checkboxes before any row is selected for editing.
            if (!Page.IsPostBack)
            {
                showsemester();
                showCourse();
                showLab();
                showCoursegrade();

            }
        }
        void showCourse()
        {
            // This lists every "社团" course, not only the ones already attached to the semester;
            // these are the choices for adding a new entry.
            dsinfo = sy_courseBLL.selectCourse("社团");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlCourse.DataSource = dsinfo.ds.Tables[0];
            ddlCourse.DataTextField = "coursename";
            ddlCourse.DataValueField = "coursecode";
            ddlCourse.DataBind();
        }
        void showsemester()
        {
            // Only the first row of the "是" query is used. With no row, or after a query error,
            // the label keeps its markup text, and later queries use that text.
            dsinfo = sy_semesterBLL.selectsemester("是");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
            }

        }
        //显示专业实验室
        void showLab()
        {
            dsinfo = sy_labBLL.selectlab();
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Only DataTextField is set, so each checkbox's value equals its lab name; the
            // row-selection code relies on this when it matches by text.
            cblEditLab.DataSource = dsinfo.ds;
            cblEditLab.DataTextField = "labname";
            cblEditLab.DataBind();
        }
        void showCoursegrade()
        {

            // The grid shows this semester's entries in category "社团", read from the label text
            // rather than a drop-down.
            dsinfo = sy_coursegradeBLL.selectCourse(lbSemester.Text, "社团");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();

        }


        protected void btCoursegrade_Click(object sender, EventArgs e)
        {
            // The guard stops an insert when no "社团" course exists to choose from.
            if (ddlCourse.Items.Count == 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先设置社团类别。')</script>");
                return;
            }
            // The new entry takes the label's semester, the chosen course code, an empty third
            // argument and the category "社团"; the grid is rebound only when the insert reports no
            // exception.
            trinfo = sy_coursegradeBLL.inscoursegrade(lbSemester.Text, ddlCourse.SelectedValue, "", "社团");
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            showCoursegrade();

        }

        protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // The id column is hidden in every row and the header, while the delete and select
            // handlers still read it from cell 0.
            e.Row.Cells[0].Visible = false;
        }

        protected void GridView2_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            SY_Plan sy_planBLL = new SY_Plan();
            // The entry is kept while selectPlan_course returns any row for the text in cell 1;
            // only an empty result lets the delete go ahead.
            dsinfo = sy_planBLL.selectPlan_course(GridView2.Rows[e.RowIndex].Cells[1].Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('此学科存在实验数据，不能删除。')</script>");
                return;
            }
            // The record to delete is found by the id in the hidden first cell, not by the course
            // text checked above.
            string id = GridView2.Rows[e.RowIndex].Cells[0].Text;
            trinfo = sy_coursegradeBLL.delCoursegrade(id);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            showCoursegrade();
        }

        protected void GridView2_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // The edit panel replaces the list panel until btEDit completes a save.
            plEditCourse.Visible = true;
            plZong.Visible = false;
            // Clearing first keeps the labs ticked for a previously selected row from carrying
            // over.
            cblEditLab.ClearSelection();
            lbEditId.Text = GridView2.Rows[e.NewSelectedIndex].Cells[0].Text.Trim();
            lbEditCourse.Text = GridView2.Rows[e.NewSelectedIndex].Cells[1].Text.Trim();
            // GridView renders an empty cell as "&nbsp;". Teacher text is only filled when the teacher
            // cell is non-empty.
            tbEditTeacher.Text = "";
            if (GridView2.Rows[e.NewSelectedIndex].Cells[3].Text.Trim() != "&nbsp;")
            {
                tbEditTeacher.Text = GridView2.Rows[e.NewSelectedIndex].Cells[3].Text.Trim() + "，" + GridView2.Rows[e.NewSelectedIndex].Cells[4].Text.Trim();
            }
            // Cell 5 holds lab names joined by "、". For example "L1、L3" ticks L1 and L3 if the
            // list has them; names not in the list are skipped, and so is the "&nbsp;" of an empty
            // cell.
            string[] arr = GridView2.Rows[e.NewSelectedIndex].Cells[5].Text.Trim().Split(new char[] { '、' });
            for (int i = 0; i < arr.Length; i++)
            {
                if (arr[i] != "&nbsp;")
                {
                    ListItem a = new ListItem();
                    a.Text = arr[i];
                    // IndexOf compares both value and text. A new item whose value is unset
                    // reports its text as its value, so it matches a bound item only when the
                    // names are identical.
                    int index = cblEditLab.Items.IndexOf(a);
                    if (index >= 0)
                    {
                        cblEditLab.Items[index].Selected = true;
                    }
                }
            }


        }

        protected void btEDit_Click(object sender, EventArgs e)
        {
            // The teacher box may hold the preloaded "cell3，cell4" form; only the part before the
            // full-width comma is kept, so "A01，Name" becomes "A01".
            string tempstaff = tbEditTeacher.Text.Trim();
            if (tempstaff.Contains("，"))
            {
                tempstaff = tempstaff.Substring(0, tempstaff.IndexOf("，"));
            }
            // A blank entry skips the lookup and saves an empty staff value and name, which clears
            // the assignment.
            string tempteachername = "";
            if (tempstaff != "")
            {
                //验证任课教师是否有效
                dsinfo = staffBLL.selectstaff(tempstaff);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // The lookup must find exactly one staff record: none and several both stop the
                // save with an alert, and a single match supplies the "姓名" value as the name.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    if (dsinfo.ds.Tables[0].Rows.Count == 1)
                    {
                        tempteachername = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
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
            // Checked lab names are joined with "、" and the trailing separator is trimmed, so L1
            // and L3 give "L1、L3", and no ticks give an empty string.
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < cblEditLab.Items.Count; i++)
            {
                if (cblEditLab.Items[i].Selected)
                {
                    sb.Append(cblEditLab.Items[i].Text + "、");
                }
            }
            trinfo = sy_coursegradeBLL.updatemanager(lbEditId.Text, tempstaff, tempteachername, sb.ToString().TrimEnd(new char[] { '、' }), "");
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // The form is reset and the panels are swapped back only after a successful update; on
            // an error the edit panel stays open with the user's input.
            GridView2.EditIndex = -1;
            showCoursegrade();
            lbEditId.Text = "";
            tbEditTeacher.Text = "";
            lbEditCourse.Text = "";
            cblEditLab.ClearSelection();
            plEditCourse.Visible = false;
            plZong.Visible = true;
        }
        /// <summary>
        /// Data rows highlight on hover; the previous colour is kept in the page-global script
        /// variable c and restored on mouse-out.
        /// </summary>
        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //鼠标经过时，行背景色变
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");

                //鼠标移出时，行背景色变
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
    }
}
