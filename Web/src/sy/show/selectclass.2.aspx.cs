/*
 * Lets the session user link classes of the current semester to themselves. A course radio list, a
 * grade radio list and a checkbox list of the classes returned for that course and grade sit
 * beside a grid of the classes already linked to the user. Page_Load fills these in order because
 * showGrade needs the selected course and showclass needs the selected grade. Linking or removing
 * a class updates the teacher-class records and then rebuilds both the grid and the class list
 * from the database.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SY.BLL;
using GARTATRO.Model;

namespace Web.sy.show
{
    public class selectclass : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected Label lbSemester;
        protected GridView GridView2;
        protected RadioButtonList rblCourse;
        protected RadioButtonList rblGrade;
        protected CheckBoxList cblClass;
        protected Button btSelectclass;

        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Filled from Session["mg"] in Page_Load and in each handler; mgid and mgname identify the
        /// user.
        /// </summary>
        mg mg = new mg();
        SY_Semester sy_semesterBLL = new SY_Semester();
        SY_Teacherclass sy_teacherclassBLL = new SY_Teacherclass();
        SY_Coursegrade sy_coursegradeBLL = new SY_Coursegrade();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (mg)Session["mg"];

                // The semester comes first because every later query uses lbSemester.Text.
                // showGrade already calls showclass when a grade exists.
                showsemester();
                showCourse();
                showGrade();
                showclass();
                showteacherclass();
            }
        }

        private void showteacherclass()
        {
            // Lists the classes linked to this user in the current semester; the second argument
            // is passed empty.
            dsinfo = sy_teacherclassBLL.selectTeacher_class(lbSemester.Text, "", mg.mgid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();

        }
        private void showCourse()
        {
            dsinfo = sy_coursegradeBLL.selectCourse(lbSemester.Text, "常规");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Binding the DataSet uses its first table. The first course is then selected so that
            // showGrade has a value to query with.
            rblCourse.DataSource = dsinfo.ds;
            rblCourse.DataTextField = "coursename";
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }
        }
        private void showsemester()
        {
            dsinfo = sy_semesterBLL.selectsemester("是");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0) { lbSemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString(); }

        }

        private void showGrade()
        {
            // Both lists are cleared first so that a course with no course-grade row leaves no
            // stale grades or classes.
            cblClass.Items.Clear();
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
                    // Grades are stored joined by 、. Each piece becomes an item whose value is the
                    // bare grade and whose text adds 年级, so later calls use the value.
                    string[] gradelist = dsinfo.ds.Tables[0].Rows[0]["grade"].ToString().Split('、');
                    for (int j = 0; j < gradelist.Length; j++)
                    {
                        ListItem li = new ListItem();
                        li.Text = gradelist[j] + "年级";
                        li.Value = gradelist[j];
                        rblGrade.Items.Add(li);
                    }
                }
                if (rblGrade.Items.Count > 0)
                {
                    // Selecting an item in code raises no change event, so showclass is called
                    // directly.
                    rblGrade.Items[0].Selected = true;
                    showclass();
                }
            }

        }
        protected void btSelectclass_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (mg)Session["mg"];
            // Each checked class is linked to this user with the selected course code and grade.
            // rblGrade.Text returns the selected value, the bare grade without 年级.
            for (int i = 0; i < cblClass.Items.Count; i++)
            {
                if (cblClass.Items[i].Selected)
                {
                    trinfo = sy_teacherclassBLL.updateteacherclass(lbSemester.Text, rblCourse.SelectedValue, rblGrade.Text, cblClass.Items[i].Value, mg.mgid, mg.mgname);
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        // An error ends the loop; classes already updated stay updated, and the
                        // lists are not refreshed.
                        return;
                    }
                }
            }
            showteacherclass();
            showclass();
        }
        protected void rblCourse_SelectedIndexChanged(object sender, EventArgs e)
        {
            showGrade();
        }
        protected void rblGrade_SelectedIndexChanged(object sender, EventArgs e)
        {
            showclass();
        }
        private void showclass()
        {
            cblClass.Items.Clear();
            if (rblGrade.Items.Count > 0)
            {
                dsinfo = sy_teacherclassBLL.selectSemester_noselect(lbSemester.Text, rblCourse.SelectedValue, rblGrade.SelectedValue);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    for (int j = 0; j < dsinfo.ds.Tables[0].Rows.Count; j++)
                    {
                        ListItem li = new ListItem();
                        // The text reads grade(class)班, while the value holds the class alone.
                        li.Text = rblGrade.SelectedValue + "(" + dsinfo.ds.Tables[0].Rows[j]["class"].ToString() + ")班";
                        li.Value = dsinfo.ds.Tables[0].Rows[j]["class"].ToString();
                        cblClass.Items.Add(li);
                    }
                }
                // The button shows only when there is a class to pick. With no grades this block
                // is skipped and the button keeps its previous visibility.
                if (cblClass.Items.Count > 0)
                {
                    btSelectclass.Visible = true;
                }
                else { btSelectclass.Visible = false; }
            }
        }
        /// <summary>
        /// 隐藏标识列
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 0 holds the record id read by GridView2_RowDeleting; it is hidden from display
            // only.
            e.Row.Cells[0].Visible = false;
        }

        protected void GridView2_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (mg)Session["mg"];
            // Rows whose status cell 3 is 已审核 cannot be removed. This repeats on the server the
            // rule RowDataBound applies by hiding the delete link.
            if (GridView2.Rows[e.RowIndex].Cells[3].Text.Trim() == "已审核")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('已经审核通过，不能删除。')</script>");
                return;
            }
            // Calls the three-argument overload with the row's hidden id and two empty strings,
            // then rebuilds both lists.
            trinfo = sy_teacherclassBLL.updateteacherclass(GridView2.Rows[e.RowIndex].Cells[0].Text.Trim(), "", "");
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            showteacherclass();
            showclass();
        }

        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                LinkButton lbitem = (LinkButton)e.Row.FindControl("gvlbdel");
                if (lbitem != null)
                {
                    // The delete link gvlbdel is hidden on 已审核 rows and shown on all others; rows
                    // without that control are left alone.
                    if (e.Row.Cells[3].Text.Trim()=="已审核")
                    {
                        lbitem.Visible = false;
                    }
                    else
                    {
                        lbitem.Visible = true;
                    }
                }
            }
        }
    }
}
