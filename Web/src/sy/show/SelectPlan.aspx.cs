/*
 * Shows the plans for one semester, course, grade and class, and copies the shown plans into
 * classes of the current semester that have none. The filters cascade: ShowSemester fills
 * ddlSemester, then ShowCourse fills ddlCourse and calls ShowGrade, which calls ShowClass, before
 * ShowCheck loads GridView1. ShowCheck records the course and grade of a search that returned rows
 * in lbCourse_now and lbGrade_now, and ViewClassNow reads those with lbSemester_now to list copy
 * targets. BtTijiaoClick writes every grid row to each ticked target through InsCopy. A non-null
 * StrException from any BLL call is shown as an alert and ends the current method.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using GARTATRO.Model;
using SY.BLL;

namespace Web.sy.show
{
    public partial class SelectPlan : System.Web.UI.Page
    {
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private readonly SY.BLL.SYClass sy_classBLL = new SY.BLL.SYClass();
        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        private readonly SY.BLL.SYTeacherClass sy_teacherclassBLL = new SY.BLL.SYTeacherClass();
        private readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        private readonly SY.BLL.SYPlan sy_planBLL = new SY.BLL.SYPlan();
        private readonly SY.BLL.SYCheck sy_checkBLL = new SY.BLL.SYCheck();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                // ViewSemeSterNow must run first because ShowCourse ends in ShowCheck and
                // ViewClassNow, which compare against and query with lbSemester_now; ShowSemester
                // must precede ShowCourse because the course query takes ddlSemester.Text.
                ViewSemeSterNow();
                ShowSemester();
                ShowCourse();
            }
        }
        //显示课程
        private void ShowCourse()
        {
            // ddlSemester.Text is the selected value, which equals the semester name because
            // ShowSemester sets no value field.
            dsinfo = sy_coursegradeBLL.SelectCourse(ddlSemester.Text, "常规");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            ddlCourse.DataSource = dsinfo.Ds.Tables[0];
            ddlCourse.DataTextField = "coursename";
            ddlCourse.DataValueField = "coursecode";
            ddlCourse.DataBind();
            // A DropDownList with items always has one selected, the first after binding, so
            // ShowGrade and ShowCheck work from the first course without an explicit selection.
            ShowGrade();
            ShowCheck();

        }
        //显示学期
        private void ShowSemester()
        {
            // Select() with no argument returns every semester, unlike the "是" lookup in
            // ViewSemeSterNow.
            dsinfo = sy_semesterBLL.Select();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            this.ddlSemester.DataSource = dsinfo.Ds.Tables[0];
            this.ddlSemester.DataTextField = "semestername";
            this.ddlSemester.DataBind();
            // Setting Text selects the item with that value; the first row whose state is "是"
            // wins, and with none the first semester stays selected.
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                if (dsinfo.Ds.Tables[0].Rows[i]["state"].ToString() == "是")
                {
                    ddlSemester.Text = dsinfo.Ds.Tables[0].Rows[i]["semestername"].ToString();
                    return;
                }
            }
        }
        //显示年级
        private void ShowGrade()
        {
            ddlGrade.Items.Clear();
            if (ddlCourse.Items.Count > 0)
            {
                dsinfo = sy_coursegradeBLL.SelectCourseGrade(ddlSemester.Text, ddlCourse.SelectedValue);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // The '、'-separated grades are bound as both text and value, so "7、8" gives
                    // items "7" and "8".
                    string[] grade = dsinfo.Ds.Tables[0].Rows[0]["grade"].ToString().Split('、');
                    ddlGrade.DataSource = grade;
                    ddlGrade.DataBind();
                }
            }
            // The "所有" entry is added after binding, so it is last, and it is the only entry when
            // there is no course or no grade row; ShowClass treats it specially.
            ddlGrade.Items.Add("所有");
            ShowClass();
        }
        //显示班级
        private void ShowClass()
        {
            ddlClass.Items.Clear();
            // The course's row is fetched again to read its categories; with no row the class list
            // stays empty and ShowCheck will clear the grid.
            dsinfo = sy_coursegradeBLL.SelectCourseGrade(ddlSemester.Text, ddlCourse.SelectedValue);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // For the "所有" grade the only class offered is "所有", and both texts go to
                // SelectPlan unchanged.
                if (ddlGrade.Text == "所有")
                {
                    ddlClass.Items.Add("所有");
                    return;
                }
                // For category "实验" the classes come from check records matched with the literals
                // "审核通过" and "计划审核"; other categories take the classes listed for the semester and
                // grade.
                if (dsinfo.Ds.Tables[0].Rows[0]["categories"].ToString() == "实验")
                {
                    dsinfo = sy_checkBLL.SelectCheck(ddlSemester.Text, ddlCourse.SelectedValue, ddlGrade.Text, "审核通过", "计划审核");
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    ddlClass.DataSource = dsinfo.Ds.Tables[0];
                    ddlClass.DataTextField = "classname";
                    ddlClass.DataBind();
                }
                else
                {
                    dsinfo = sy_classBLL.SelectClass(ddlSemester.Text, ddlGrade.Text);
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }

                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        // Only the first row is read; its classname is trimmed at both ends and
                        // split on '、', so "1、2、3" gives classes "1", "2" and "3".
                        string[] classname = dsinfo.Ds.Tables[0].Rows[0]["classname"].ToString().Trim().Split('、');
                        for (int i = 0; i < classname.Length; i++)
                        {
                            ddlClass.Items.Add(classname[i]);
                        }
                    }
                }
            }
        }
        //显示表格
        private void ShowCheck()
        {
            if (ddlClass.Items.Count > 0)
            {
                dsinfo = sy_planBLL.SelectPlan(ddlSemester.Text, ddlCourse.SelectedValue, ddlGrade.Text, ddlClass.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
                if (GridView1.Rows.Count > 0)
                {
                    // A DropDownList's Text is its selected value, so lbCourse_now receives the
                    // coursecode, not the course name shown in the list.
                    lbCourse_now.Text = ddlCourse.Text;
                    lbGrade_now.Text = ddlGrade.Text;
                    divfuzhi.Visible = true;
                    dsinfo = sy_coursegradeBLL.SelectCourseGrade(ddlSemester.Text, ddlCourse.SelectedValue);
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    // The first row's hidden semester cell decides the box: it is ticked and shown
                    // only when the listed plans belong to the current semester and the course
                    // category is "实验"; otherwise a copy will store the state "编辑".
                    if (GridView1.Rows[0].Cells[2].Text == lbSemester_now.Text && dsinfo.Ds.Tables[0].Rows[0]["categories"].ToString() == "实验")
                    {
                        cbChecked.Checked = true;//审核通过
                        cbChecked.Visible = true;
                    }
                    else
                    {
                        cbChecked.Checked = false;//编辑
                        cbChecked.Visible = false;
                    }
                }
            }
            else
            {
                // With no class to search, the grid is emptied and the copy panel hidden instead
                // of querying.
                GridView1.DataSource = null;
                GridView1.DataBind();
                divfuzhi.Visible = false;
            }
            ViewClassNow();
        }
        //学期改变事件
        protected void DdlSemesterSelectedIndexChanged(object sender, EventArgs e)
        {
            // ShowCourse already rebuilds grades, classes and the grid; this extra ShowGrade
            // repeats the grade and class rebuild without touching the grid.
            ShowCourse();
            ShowGrade();
        }
        //年级改变事件
        protected void DdlGradeSelectedIndexChanged(object sender, EventArgs e)
        {
            // Grade and course changes only rebuild the lists below them; the grid is refreshed
            // when the query button runs ShowCheck.
            ShowClass();
        }
        //课程
        protected void DdlCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowGrade();
        }
        //查询按钮
        protected void BtChaClick(object sender, EventArgs e)
        {
            ShowCheck();
        }
        //显示当前学期
        private void ViewSemeSterNow()
        {
            dsinfo = sy_semesterBLL.Select("是");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Only the first row is used; with none, lbSemester_now keeps its markup text.
                lbSemester_now.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }
        //显示GridView事件
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hidden columns still carry data read elsewhere: Cells[0] the plan id for copying and
            // detail links, Cells[2] the semester compared in ShowCheck, and Cells[9] the course
            // code used in GridView1RowDataBound.
            e.Row.Cells[0].Visible = false;
            e.Row.Cells[2].Visible = false;
            e.Row.Cells[9].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division over every cell, hidden ones included: with 12 cells each gets 8%.
            int cw = 100 / (e.Row.Cells.Count);
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cw.ToString(mg.Cu()) + "%");
            }
        }
        //显示班级
        private void ViewClassNow()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            cblClass.Items.Clear();
            // Lists the classes tied to mg.MgId for the current semester and the last searched
            // course and grade.
            dsinfo = sy_teacherclassBLL.SelectClass(lbSemester_now.Text, mg.MgId, lbCourse_now.Text, lbGrade_now.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // The class table is kept in dtstd because dsinfo is overwritten by the per-class
                // plan query inside the loop.
                DataTable dtstd = dsinfo.Ds.Tables[0];
                for (int i = 0; i < dtstd.Rows.Count; i++)
                {
                    dsinfo = sy_planBLL.SelectPlan(lbSemester_now.Text, lbCourse_now.Text, lbGrade_now.Text, dtstd.Rows[i]["class"].ToString());
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    // A class is offered as a copy target only when it has no plan yet: with
                    // classes 1, 2 and 3 where only 2 has plans, the checklist shows 1 and 3.
                    if (dsinfo.Ds.Tables[0].Rows.Count == 0)
                    {
                        cblClass.Items.Add(dtstd.Rows[i]["class"].ToString());
                    }
                }
            }
            // This overrides the visibility set in ShowCheck, so the copy panel appears only when
            // the grid shows plans and there is at least one class without a plan. The lb*_now
            // labels may still hold values from an earlier search.
            if (cblClass.Items.Count == 0 || GridView1.Rows.Count == 0)
            {
                divfuzhi.Visible = false;
            }
            else
            {
                divfuzhi.Visible = true;
            }


        }
        //提交按钮
        protected void BtTijiaoClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Ticking cbChecked stores the copies as "审核通过" and adds a check record per class;
            // otherwise they are stored as "编辑" with no check record.
            string strstate = "审核通过";
            if (!cbChecked.Checked)
            {
                strstate = "编辑";
            }
            // With 4 grid rows and 2 ticked classes this makes 8 InsCopy calls, plus 2
            // InsPlanCheck calls when the box is ticked; a failure returns at once, keeping the
            // rows already written.
            for (int j = 0; j < cblClass.Items.Count; j++)
            {
                if (!cblClass.Items[j].Selected) continue;
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    // Each plan row is copied once per checked target class. The sequence number i
                    // + 1 follows the grid order, starting at 1. Cells[0] is the hidden plan id.
                    trinfo = sy_planBLL.InsCopy(GridView1.Rows[i].Cells[0].Text, i + 1, lbSemester_now.Text, lbCourse_now.Text, lbGrade_now.Text, cblClass.Items[j].Value, mg.MgId, mg.MgName, strstate);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
                if (cbChecked.Checked)
                {
                    // The check record is written after all of the class's plan rows, with
                    // "system" and "系统" in the last two arguments.
                    trinfo = sy_checkBLL.InsPlanCheck("计划审核", lbSemester_now.Text, lbCourse_now.Text, lbGrade_now.Text, cblClass.Items[j].Value, strstate, "", "system", "系统");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
            }

            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('复制完成')</script>");
            // The panel is hidden but the checklist is not rebuilt; a new search lists the
            // remaining targets.
            divfuzhi.Visible = false;
        }
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Runs for every row, header and footer included, and queries the category per row
            // from the hidden Cells[9] and the selected semester; only data rows change any
            // control.
            dsinfo = sy_coursegradeBLL.SelectCourseGrade(ddlSemester.Text, e.Row.Cells[9].Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                string plantype = dsinfo.Ds.Tables[0].Rows[0]["categories"].ToString();
                switch (plantype)
                {
                    // The three branches differ only in the detail page: "实验" links to
                    // PlanDetailsViewSy1.aspx, "专业" to PlanDetailsViewZy1.aspx, and any other
                    // category to PlanDetailsViewPt1.aspx.
                    case "实验":
                        if (e.Row.RowType == DataControlRowType.DataRow)
                        {
                            Label lbSelect = (Label)e.Row.FindControl("Label_select");
                            HyperLink hlSelect = (HyperLink)e.Row.FindControl("HyperLink_select");
                            // A row whose status cell reads "完成" shows a link carrying its plan id
                            // from Cells[0]; other rows show the plain label instead.
                            if (e.Row.Cells[7].Text.Trim() == "完成")
                            {
                                lbSelect.Visible = false;
                                hlSelect.Visible = true;
                                hlSelect.NavigateUrl = "PlanDetailsViewSy1.aspx?id=" + e.Row.Cells[0].Text;
                            }
                            else
                            {
                                lbSelect.Visible = true;
                                hlSelect.Visible = false;
                            }
                        }
                        break;
                    case "专业":
                        if (e.Row.RowType == DataControlRowType.DataRow)
                        {
                            Label lbSelect = (Label)e.Row.FindControl("Label_select");
                            HyperLink hlSelect = (HyperLink)e.Row.FindControl("HyperLink_select");
                            if (e.Row.Cells[7].Text.Trim() == "完成")
                            {
                                lbSelect.Visible = false;
                                hlSelect.Visible = true;
                                hlSelect.NavigateUrl = "PlanDetailsViewZy1.aspx?id=" + e.Row.Cells[0].Text;
                            }
                            else
                            {
                                lbSelect.Visible = true;
                                hlSelect.Visible = false;
                            }
                        }
                        break;
                    default:
                        if (e.Row.RowType == DataControlRowType.DataRow)
                        {
                            Label lbSelect = (Label)e.Row.FindControl("Label_select");
                            HyperLink hlSelect = (HyperLink)e.Row.FindControl("HyperLink_select");
                            if (e.Row.Cells[7].Text.Trim() == "完成")
                            {
                                lbSelect.Visible = false;
                                hlSelect.Visible = true;
                                hlSelect.NavigateUrl = "PlanDetailsViewPt1.aspx?id=" + e.Row.Cells[0].Text;
                            }
                            else
                            {
                                lbSelect.Visible = true;
                                hlSelect.Visible = false;
                            }
                        }
                        break;
                }

            }
        }
    }
}
