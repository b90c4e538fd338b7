/*
 * Lets the user held in the session look up stored plans by semester, course, grade and class. It
 * also copies the plans shown into current-semester classes that have no plan yet. The selectors
 * cascade: showCourse fills courses and calls showGrade, which calls showClass, and then
 * showCourse runs the search through showcheck. So a change rebuilds every list below it. Each BLL
 * call returns a datasetinfo or transitinfo; when its strException is set, the message is shown in
 * a browser alert and that step stops. The current semester, course and grade labels set during
 * the search feed viewClass_now and the copy in btTiaojiao_Click.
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
    public class select_plan : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected DropDownList ddlSemester;
        protected DropDownList ddlCourse;
        protected DropDownList ddlGrade;
        protected DropDownList ddlClass;
        protected Button btCha;
        protected GridView GridView1;
        protected HtmlGenericControl divfuzhi;
        protected Label lbSemester_now;
        protected Label lbCourse_now;
        protected Label lbGrade_now;
        protected CheckBoxList cblClass;
        protected CheckBox cbChecked;
        protected Button btTiaojiao;

        /// <summary>
        /// Shared result holders. Each BLL call overwrites dsinfo, so code that still needs an
        /// earlier table must keep its own reference first, as viewClass_now does with TableA.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Replaced on each use by the object in Session["mg"]; its mgid and mgname identify the
        /// user in queries and copies.
        /// </summary>
        mg mg = new mg();
        SY_Class sy_classBLL = new SY_Class();
        SY_Semester sy_semesterBLL = new SY_Semester();
        SY_Teacherclass sy_teacherclassBLL = new SY_Teacherclass();
        SY_Coursegrade sy_coursegradeBLL = new SY_Coursegrade();
        SY_Plan sy_planBLL = new SY_Plan();
        SY_Check sy_checkBLL = new SY_Check();

        protected void Page_Load(object sender, EventArgs e)
        {
            // The lists are built only on the first request; on postbacks the handlers below
            // rebuild whatever depends on the changed selection.
            if (!Page.IsPostBack)
            {
                // Response.Redirect with one argument ends the current response, so nothing below
                // runs for a request without a session user.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (mg)Session["mg"];
                // The current-semester label is filled before the lists because showcheck compares
                // grid rows against it and viewClass_now queries with it.
                viewSemeSter_now();

                showsemester();
                showCourse();
            }

        }
        private void showCourse()
        {
            // Lists only courses of the selected semester in the 常规 category; items show
            // coursename and carry coursecode as their value.
            dsinfo = sy_coursegradeBLL.selectCourse(ddlSemester.Text, "常规");
            if (dsinfo.strException != null)
            {
                // RegisterStartupScript with the same type and empty key registers only once per
                // request, so when several steps fail in one request only the first alert reaches
                // the browser.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlCourse.DataSource = dsinfo.ds.Tables[0];
            ddlCourse.DataTextField = "coursename";
            ddlCourse.DataValueField = "coursecode";
            ddlCourse.DataBind();
            // Grades, and through them classes, must be rebuilt before showcheck, which searches
            // with the grade and class selections.
            showGrade();
            showcheck();

        }
        private void showsemester()
        {
            dsinfo = sy_semesterBLL.selectsemester();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // No DataValueField is set, so each item's value equals its semestername text.
            ddlSemester.DataSource = dsinfo.ds.Tables[0];
            ddlSemester.DataTextField = "semestername";
            ddlSemester.DataBind();

            // Preselects the first semester whose state is 是; if none matches, the first bound
            // item stays selected. Setting Text selects the item with that value, which works here
            // because the value equals the name.
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                if (dsinfo.ds.Tables[0].Rows[i]["state"].ToString() == "是")
                {
                    ddlSemester.Text = dsinfo.ds.Tables[0].Rows[i]["semestername"].ToString();
                    break;
                }
            }

        }
        private void showGrade()
        {
            // Cleared up front so that a course with no grade row ends with only the 所有 item.
            ddlGrade.Items.Clear();
            if (ddlCourse.Items.Count > 0)
            {
                dsinfo = sy_coursegradeBLL.selectCoursegrade(ddlSemester.Text, ddlCourse.SelectedValue);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // The grade column holds several grades joined by 、, so a value like A、B gives
                    // the items A and B in that order. Only the first matching row is read.
                    string[] gradelist = dsinfo.ds.Tables[0].Rows[0]["grade"].ToString().Split('、');
                    ddlGrade.DataSource = gradelist; ddlGrade.DataBind();
                }
            }
            // 所有 is added after the real grades, so the first real grade stays selected when any
            // exist. An alert return above skips this line and leaves the grade list empty.
            ddlGrade.Items.Add("所有");
            showClass();
        }
        /// <summary>
        /// 显示班级
        /// </summary>
        private void showClass()
        {
            ddlClass.Items.Clear();
            // Reads the same course-grade row as showGrade to learn the course category.
            dsinfo = sy_coursegradeBLL.selectCoursegrade(ddlSemester.Text, ddlCourse.SelectedValue);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // With 所有 grades, the class list holds just the item 所有, which showcheck then
                // passes to selectPlan as the class.
                if (ddlGrade.Text == "所有")
                {
                    ddlClass.Items.Add("所有");
                    return;
                }
                // For the 实验 category, only classes whose 计划审核 check is in state 审核通过 for this
                // semester, course and grade are offered. Other categories offer every class of
                // the grade from the class table.
                if (dsinfo.ds.Tables[0].Rows[0]["categories"].ToString() == "实验")
                {
                    dsinfo = sy_checkBLL.selectCheck(ddlSemester.Text, ddlCourse.SelectedValue, ddlGrade.Text, "审核通过", "计划审核");
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    ddlClass.DataSource = dsinfo.ds.Tables[0];
                    ddlClass.DataTextField = "classname";
                    ddlClass.DataBind();
                }
                else
                {
                    dsinfo = sy_classBLL.selectClass(ddlSemester.Text, ddlGrade.Text);
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        // The first class row holds all class names joined by 、 and is trimmed
                        // before splitting; each piece becomes an item whose value equals its
                        // text.
                        string[] gradelist = dsinfo.ds.Tables[0].Rows[0]["classname"].ToString().Trim().Split('、');
                        for (int i = 0; i < gradelist.Length; i++)
                        {
                            ddlClass.Items.Add(gradelist[i]);
                        }
                    }
                }
            }

        }
        /// <summary>
        /// 显示查询计划
        /// </summary>
        private void showcheck()
        {
            // With no classes, for example when showClass found no course-grade row, the grid is
            // emptied and the copy panel hidden instead of searching.
            if (ddlClass.Items.Count > 0)
            {
                // ddlGrade.Text and ddlClass.Text return the selected values, which equal the
                // displayed text because those items carry no separate value.
                dsinfo = sy_planBLL.selectPlan(ddlSemester.Text, ddlCourse.SelectedValue, ddlGrade.Text, ddlClass.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();

                if (GridView1.Rows.Count > 0)
                {
                    // ListControl.Text returns SelectedValue, so lbCourse_now holds the course
                    // code, not the name. viewClass_now and the copy pass it where other calls
                    // pass ddlCourse.SelectedValue.
                    lbCourse_now.Text = ddlCourse.Text;
                    lbGrade_now.Text = ddlGrade.Text;
                    divfuzhi.Visible = true;
                    dsinfo = sy_coursegradeBLL.selectCoursegrade(ddlSemester.Text, ddlCourse.SelectedValue);
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    // The checkbox appears, pre-ticked, only when the first plan's hidden semester
                    // cell matches the current semester and the course category is 实验.
                    if (GridView1.Rows[0].Cells[2].Text == lbSemester_now.Text && dsinfo.ds.Tables[0].Rows[0]["categories"].ToString() == "实验")
                    {
                        cbChecked.Checked = true; cbChecked.Visible = true;
                    }
                    else { cbChecked.Checked = false; cbChecked.Visible = false; }
                }
            }
            else { GridView1.DataSource = null; GridView1.DataBind(); divfuzhi.Visible = false; }
            // Runs after both branches to rebuild the copy targets and set the final panel
            // visibility; an alert return above skips it.
            viewClass_now();
        }
        /// <summary>
        /// A semester change reloads courses, grades and classes, and reruns the search.
        /// </summary>
        protected void ddlSemester_SelectedIndexChanged(object sender, EventArgs e)
        {
            showCourse();
            // showCourse has already called showGrade and showcheck, so this call rebuilds the
            // grade and class lists once more without repeating the search.
            showGrade();
        }

        protected void ddlGrade_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the class list is rebuilt; the grid keeps its old results until btCha is
            // clicked.
            showClass();
        }

        protected void ddlCourse_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebuilds grades and classes for the new course; the search itself runs only on
            // btCha.
            showGrade();
        }

        protected void btCha_Click(object sender, EventArgs e)
        {
            showcheck();
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // These columns are hidden from display, but their text is still read on the server.
            // Cell 0 is the plan id for links and copies, cell 2 is the semester compared in
            // showcheck, and cell 9 is the course passed to selectCoursegrade. This runs for
            // header and footer rows too, so every row needs at least ten cells.
            e.Row.Cells[0].Visible = false;
            e.Row.Cells[2].Visible = false;
            e.Row.Cells[9].Visible = false;
        }
        /// <summary>
        /// 显示现在学期
        /// </summary>
        private void viewSemeSter_now()
        {
            // Takes the first semester whose state is 是; if none exists, the label keeps its
            // markup value.
            dsinfo = sy_semesterBLL.selectsemester("是");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbSemester_now.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }
        /// <summary>
        /// 显示班级
        /// </summary>
        private void viewClass_now()
        {
            // Also reached from postback handlers, so the session is checked here rather than
            // relying on Page_Load.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (mg)Session["mg"];
            cblClass.Items.Clear();
            // Lists the classes linked to this user for the current semester and for the course
            // code and grade held in the labels.
            dsinfo = sy_teacherclassBLL.selectClass(lbSemester_now.Text, mg.mgid, lbCourse_now.Text, lbGrade_now.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Kept in its own variable because the selectPlan calls in the loop overwrite
                // dsinfo.
                DataTable TableA = dsinfo.ds.Tables[0];
                for (int j = 0; j < TableA.Rows.Count; j++)
                {
                    dsinfo = sy_planBLL.selectPlan(lbSemester_now.Text, lbCourse_now.Text, lbGrade_now.Text, TableA.Rows[j]["class"].ToString());
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    // A class becomes a copy target only if it has no plan yet for the current
                    // semester, course and grade. For example, with three linked classes of which
                    // one already has a plan, two checkboxes appear.
                    if (dsinfo.ds.Tables[0].Rows.Count == 0)
                    {
                        cblClass.Items.Add(TableA.Rows[j]["class"].ToString());
                    }
                }
            }
            // The copy panel is shown only when the grid shows plans and at least one target class
            // exists. This overrides the visibility set in showcheck.
            if (cblClass.Items.Count == 0 || GridView1.Rows.Count == 0)
            {
                divfuzhi.Visible = false;
            }
            else
            {
                divfuzhi.Visible = true;
            }
        }

        protected void btTiaojiao_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (mg)Session["mg"];
            // With the box ticked, copies are stored as 审核通过 and get a check record; otherwise
            // they are stored as 编辑 with no check record.
            string strstate = "审核通过";
            if (cbChecked.Checked == false)
            {
                strstate = "编辑";
            }
            // Every selected class receives a copy of every grid row, in grid order.
            for (int i = 0; i < cblClass.Items.Count; i++)
            {
                if (!cblClass.Items[i].Selected) continue;
                for (int j = 0; j < GridView1.Rows.Count; j++)
                {
                    // Cell 0 is the hidden id of the source plan, and j + 1 gives a 1-based
                    // position, so the first row is copied as 1. Semester, course and grade come
                    // from the labels, not the dropdowns, so copies go to the current semester.
                    trinfo = sy_planBLL.insPlan_copy(GridView1.Rows[j].Cells[0].Text, j + 1, lbSemester_now.Text, lbCourse_now.Text, lbGrade_now.Text, cblClass.Items[i].Value, mg.mgid, mg.mgname, strstate);
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        // An error ends the whole copy; plans already inserted for earlier rows
                        // and classes remain, since nothing here undoes them.
                        return;
                    }
                }

                if (cbChecked.Checked == true)
                {
                    // Adds one 计划审核 check record per class, entered under the user system with the
                    // name 系统 and an empty string argument.
                    trinfo = sy_checkBLL.insPlancheck("计划审核", lbSemester_now.Text, lbCourse_now.Text, lbGrade_now.Text, cblClass.Items[i].Value, strstate, "", "system", "系统");
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('复制完成')</script>");
            // The class list is not rebuilt here, so classes just copied to still appear until the
            // next search.
            divfuzhi.Visible = false;
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Runs for every row, header and footer included, with one course-grade query per row
            // that uses hidden cell 9 as the course. Rows whose lookup returns nothing keep their
            // default controls.
            dsinfo = sy_coursegradeBLL.selectCoursegrade(ddlSemester.Text, e.Row.Cells[9].Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                String strcategories = dsinfo.ds.Tables[0].Rows[0]["categories"].ToString();
                // The course category only chooses the detail page: 实验 opens plandetailsview_sy1,
                // 专业 opens plandetailsview_zy1, and any other category opens plandetailsview_pt1.
                switch (strcategories)
                {
                    case "实验":
                        if (e.Row.RowType == DataControlRowType.DataRow)
                        {
                            Label Label_select = (Label)e.Row.FindControl("Label_select");
                            HyperLink HyperLink_select = (HyperLink)e.Row.FindControl("HyperLink_select");
                            // A plan whose status cell 7 reads 完成 gets a detail link carrying its
                            // id from hidden cell 0; any other status shows the label instead.
                            if (e.Row.Cells[7].Text.Trim() == "完成")
                            {
                                Label_select.Visible = false;
                                HyperLink_select.Visible = true;
                                HyperLink_select.NavigateUrl = "plandetailsview_sy1.aspx?id=" + e.Row.Cells[0].Text;
                            }
                            else
                            {
                                Label_select.Visible = true;
                                HyperLink_select.Visible = false;
                            }
                        }
                        break;
                    case "专业":
                        if (e.Row.RowType == DataControlRowType.DataRow)
                        {
                            Label Label_select = (Label)e.Row.FindControl("Label_select");
                            HyperLink HyperLink_select = (HyperLink)e.Row.FindControl("HyperLink_select");
                            if (e.Row.Cells[7].Text.Trim() == "完成")
                            {
                                Label_select.Visible = false;
                                HyperLink_select.Visible = true;
                                HyperLink_select.NavigateUrl = "plandetailsview_zy1.aspx?id=" + e.Row.Cells[0].Text;
                            }
                            else
                            {
                                Label_select.Visible = true;
                                HyperLink_select.Visible = false;
                            }
                        }
                        break;
                    default:
                        if (e.Row.RowType == DataControlRowType.DataRow)
                        {
                            Label Label_select = (Label)e.Row.FindControl("Label_select");
                            HyperLink HyperLink_select = (HyperLink)e.Row.FindControl("HyperLink_select");
                            if (e.Row.Cells[7].Text.Trim() == "完成")
                            {
                                Label_select.Visible = false;
                                HyperLink_select.Visible = true;
                                HyperLink_select.NavigateUrl = "plandetailsview_pt1.aspx?id=" + e.Row.Cells[0].Text;

                            }
                            else
                            {
                                Label_select.Visible = true;
                                HyperLink_select.Visible = false;
                            }
                        }
                        break;
                }
            }
        }
    }
}
