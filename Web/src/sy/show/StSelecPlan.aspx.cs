/*
 * Lets a club teacher copy an existing activity plan into grades of the current semester. The
 * semester, course and grade dropdowns are filled in that order, on first load and again whenever
 * the semester changes, because each query reads the selection made by the step before it. The
 * grid then lists the plan rows for the chosen filter. When the grid has rows, ViewClassNow offers
 * as copy targets only those of the user's grades in the current semester that have no plan yet.
 * BtTijiaoClick inserts every grid row into each checked grade, and a failed query is reported by
 * a startup alert script before the method returns early.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;

namespace Web.sy.show
{
    /// <summary>
    /// 标题：社团-教学计划复制页面
    /// </summary>
    public partial class StSelecPlan : System.Web.UI.Page
    {
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Page fields are rebuilt on every request, so handlers that need the user object reload
        /// it from Session["mg"] instead of trusting this default.
        /// </summary>
        Mg mg = new Mg();
        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        private readonly SY.BLL.SYTeacherClass sy_teacherclassBLL = new SY.BLL.SYTeacherClass();
        private readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        private readonly SY.BLL.SYPlan sy_planBLL = new SY.BLL.SYPlan();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Lists are built only on the first request; postbacks rely on the controls' view
            // state to keep their items and selections.
            if (Page.IsPostBack == false)
            {
                // A missing session object sends the request to the site root page.
                if (Session["mg"] == null)
                    Response.Redirect("/Default.aspx");
                mg = (Mg)Session["mg"];

                // The current-semester label is the target of every copy, whatever semester is
                // chosen in ddlSemester as the source.
                ViewSemeSterNow();


                // Order matters here: ShowCourse reads ddlSemester.Text, ShowGrade reads the
                // selected course, and ShowGv reads the selected grade.
                ShowSemester();

                ShowCourse();

                ShowGrade();

                ShowGv();
            }
        }
        //显示教学班
        private void ShowCourse()
        {
            //显示活动方案名称

            dsinfo = sy_coursegradeBLL.SelectCourse(ddlSemester.Text, "社团");
            // On a failed query the list keeps its previous items, and the caller's later steps
            // still run against them.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Text is coursename and value is coursecode, so both SelectedValue and Text of this
            // list yield the course code.
            ddlCourse.DataSource = dsinfo.Ds.Tables[0];
            ddlCourse.DataTextField = "coursename";
            ddlCourse.DataValueField = "coursecode";
            ddlCourse.DataBind();
        }

        //显示学期
        private void ShowSemester()
        {

            dsinfo = sy_semesterBLL.Select();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Only a text field is bound, so each item's value equals the semester name.
            ddlSemester.DataSource = dsinfo.Ds.Tables[0];
            ddlSemester.DataTextField = "semestername";
            ddlSemester.DataBind();

            // Preselects the first row whose state is "是"; if no row matches, the list keeps its
            // default first item.
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                if (dsinfo.Ds.Tables[0].Rows[i]["state"].ToString() == "是")
                {
                    ddlSemester.Text = dsinfo.Ds.Tables[0].Rows[i]["semestername"].ToString();
                    break;
                }
            }
        }

        //显示年级

        private void ShowGrade()
        {
            // Cleared before the check so a semester without courses leaves no stale grades, which
            // in turn makes ShowGv empty the grid.
            ddlGrade.Items.Clear();
            if (ddlCourse.Items.Count > 0)
            {
                dsinfo = sy_teacherclassBLL.SelectTeacherCourseDis(ddlSemester.Text, ddlCourse.SelectedValue, "", "社团");

                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                ddlGrade.DataSource = dsinfo.Ds;
                ddlGrade.DataTextField = "grade";
                ddlGrade.DataBind();

            }
        }
        //显示计划
        private void ShowGv()
        {
            if (ddlGrade.Items.Count > 0)
            {
                // DropDownList.Text returns the selected value, so this passes the grade name and
                // the course code.
                dsinfo = sy_planBLL.SelectPlan(ddlSemester.Text, ddlCourse.SelectedValue, ddlGrade.Text, "0");
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
                if (GridView1.Rows.Count > 0)
                {
                    // Because ddlCourse.Text is the selected value, lbCourse_now holds the course
                    // code, which ViewClassNow and BtTijiaoClick both pass on.
                    lbCourse_now.Text = ddlCourse.Text;
                    divfuzhi.Visible = true;
                    // The copy panel shown above may be hidden again by ViewClassNow when no
                    // target grade is left.
                    ViewClassNow();
                }
                else
                    divfuzhi.Visible = false;
            }
            else
            {
                // With no grade there is nothing to query, so the grid is emptied and the copy
                // panel hidden.
                GridView1.DataSource = null;
                GridView1.DataBind();
                divfuzhi.Visible = false;
            }

        }




        /// <summary>
        /// Rebuilds the whole chain because each later list depends on the semester.
        /// </summary>
        protected void DdlSemesterSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowCourse();
            ShowGrade();
            ShowGv();
        }

        /// <summary>
        /// Refreshes only the grid, using whatever grade is now selected.
        /// </summary>
        protected void BtChaClick(object sender, EventArgs e)
        {
            ShowGv();
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Columns 0, 2 and 7 are hidden but stay in Cells, and RowDataBound and BtTijiaoClick
            // still read the text of cells 0 and 7.
            e.Row.Cells[0].Visible = false;
            e.Row.Cells[2].Visible = false;

            e.Row.Cells[7].Visible = false;


            e.Row.Style.Add("word-break", "overflow-wrap");
            // Width is split evenly over all cells, hidden ones included, using integer division:
            // 9 cells give 100 / 9 = 11, so each cell gets width:11%.
            int cw = (100 / (e.Row.Cells.Count));
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cw.ToString(mg.Cu()) + "%");
            }
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {

            // Runs for every row, header included, with one query per row keyed on the text of
            // cell 7; only data rows are changed below.
            dsinfo = sy_coursegradeBLL.SelectCourseGrade(ddlSemester.Text, e.Row.Cells[7].Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // With no matching course-grade row, the label and link keep the visibility set in the
            // row template.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                string categories = dsinfo.Ds.Tables[0].Rows[0]["categories"].ToString();
                // The category picks the details page: "实验" opens the Sy page, "专业" opens the Zy
                // page, and any other value opens the Pt page.
                switch (categories)
                {
                    case "实验":
                        if (e.Row.RowType == DataControlRowType.DataRow)
                        {
                            Label Label_select = (Label)e.Row.FindControl("Label_select");
                            HyperLink HyperLink_select = (HyperLink)e.Row.FindControl("HyperLink_select");
                            // Only a row whose trimmed status cell equals "完成" gets a link
                            // carrying the row id from cell 0; other rows show the label instead.
                            if (e.Row.Cells[5].Text.Trim() == "完成")
                            {
                                Label_select.Visible = false;
                                HyperLink_select.Visible = true;
                                HyperLink_select.NavigateUrl = "StPlanDetailsViewSy.aspx?id=" + e.Row.Cells[0].Text;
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
                            if (e.Row.Cells[5].Text.Trim() == "完成")
                            {
                                Label_select.Visible = false;
                                HyperLink_select.Visible = true;
                                HyperLink_select.NavigateUrl = "StPlanDetailsViewZy.aspx?id=" + e.Row.Cells[0].Text;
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
                            if (e.Row.Cells[5].Text.Trim() == "完成")
                            {
                                Label_select.Visible = false;
                                HyperLink_select.Visible = true;
                                HyperLink_select.NavigateUrl = "StPlanDetailsViewPt.aspx?id=" + e.Row.Cells[0].Text;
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
        //显示当前学期
        private void ViewSemeSterNow()
        {
            // Uses the first semester flagged "是"; if none exists the label stays empty, and
            // copies then target an empty semester name.
            dsinfo = sy_semesterBLL.Select("是");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbSemester_now.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }

        //显示班级
        private void ViewClassNow()
        {
            // The session is re-read here because ShowGv also runs from postback handlers, where
            // mg was rebuilt with the page.
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (Mg)Session["mg"];
            cblClass.Items.Clear();
            // Lists the grades that the current user teaches for this course code in the current
            // semester.
            dsinfo = sy_teacherclassBLL.SelectSt(lbSemester_now.Text, mg.MgId, lbCourse_now.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // The table is kept in a local because dsinfo is overwritten by the plan query
                // inside the loop.
                DataTable dtGrade = dsinfo.Ds.Tables[0];
                for (int i = 0; i < dtGrade.Rows.Count; i++)
                {
                    // One plan query runs per grade, and only grades with zero plan rows become
                    // checkboxes: for grades A, B and C where B already has a plan, only A and C
                    // are offered.
                    dsinfo = sy_planBLL.SelectPlan(lbSemester_now.Text, lbCourse_now.Text, dtGrade.Rows[i]["grade"].ToString(), "0");
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        // Returning here leaves a partly filled list, with divfuzhi left as ShowGv
                        // set it.
                        return;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count == 0)
                    {
                        cblClass.Items.Add(dtGrade.Rows[i]["grade"].ToString());
                    }
                }
            }
            // The copy panel is shown only when at least one target grade remains.
            if (cblClass.Items.Count == 0)
                divfuzhi.Visible = false;
            else
                divfuzhi.Visible = true;
        }

        protected void BtTijiaoClick(object sender, EventArgs e)
        {

            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (Mg)Session["mg"];
            for (int i = 0; i < cblClass.Items.Count; i++)
            {
                // Unchecked grades are skipped; each checked grade receives every grid row.
                if (!cblClass.Items[i].Selected) continue;
                for (int j = 0; j < GridView1.Rows.Count; j++)
                {
                    // Grid row j is inserted as sequence number j + 1, so the first row becomes 1;
                    // the source is the hidden id in cell 0, and the target is the current
                    // semester, the course code in lbCourse_now and the checked grade.
                    trinfo = sy_planBLL.InsCopy(GridView1.Rows[j].Cells[0].Text, j + 1, lbSemester_now.Text, lbCourse_now.Text, cblClass.Items[i].Value, "0", mg.MgId, mg.MgName, "编辑");
                    if (trinfo.StrException != null)
                    {
                        // Stops at the first failure; rows already inserted for earlier grades or
                        // rows are not reversed by this method.
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
            }
            // The checkbox list is not rebuilt here, so copied grades stay listed until
            // ViewClassNow runs again.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('复制完成')</script>");
            divfuzhi.Visible = false;
        }

    }
}
