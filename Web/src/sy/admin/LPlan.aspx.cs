/*
 * Admin page that lists teaching plans filtered by semester, course, grade and class, with delete,
 * per-row detail links, Excel export and a print view. On first load the filters fill as a chain.
 * ShowSemester picks the semester marked current. ShowCourse loads that semester's courses and
 * calls ShowGrade, which calls ShowClass, which calls ShowPlan to bind GridView1. Changing the
 * course or the grade re-enters the chain at that level, so every lower list is rebuilt and the
 * grid is queried again. Errors from any query are shown as a client alert.
 */
using GARTATRO.Model;
using SY.BLL;
using System;
using System.Web.UI.WebControls;

namespace Web.sy.admin
{
    /// <summary>
    /// 教学安排
    /// </summary>
    public partial class LPlan : System.Web.UI.Page
    {
        /// <summary>
        /// Supplies the permission check in Page_Load and the Excel export in BtExcelClick.
        /// </summary>
        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Holds the result of the last delete call, whose StrException is checked before the grid
        /// is refreshed.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Result of the most recent query. Every Show method and GridView1RowDataBound overwrite
        /// it, so its contents are only meaningful right after the call that filled it.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Replaced in Page_Load by the user object stored in session. Its Cu() supplies the format
        /// provider for the column width strings.
        /// </summary>
        private Mg mg = new Mg();

        private readonly SYSemester sy_semesterBLL = new SYSemester();
        private readonly SYCoursegrade sy_coursegradeBLL = new SYCoursegrade();
        private readonly SYClass sy_classBLL = new SYClass();
        private readonly SYPlan sy_planBLL = new SYPlan();

        /// <summary>
        ///页面初始加载  
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //判断是否登陆
            if (Session["mg"] == null)
            {
                // This Redirect overload ends the response, so the cast below runs only when a
                // session user exists.
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "教务", mg.MgLogin, mg.MgRank);

            // Filters and grid are built only on the first request. On postbacks they keep their
            // state and only the event handlers refresh them.
            if (!Page.IsPostBack)
            {
                ShowSemester();
                ShowCourse();
                // ShowCourse already ends in ShowPlan through ShowGrade and ShowClass. This call
                // also binds the grid when course loading reported an error and the chain stopped.
                ShowPlan();
            }
        }

        #region  显示学期
        /// <summary>
        /// 显示学期
        /// </summary>
        private void ShowSemester()
        {
            dsinfo = sy_semesterBLL.Select();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                ddlSemester.DataSource = dsinfo.Ds.Tables[0];
                ddlSemester.DataTextField = "semestername";
                ddlSemester.DataBind();

                // Setting Text selects the first semester whose state is "是". If no row is marked,
                // the first bound item stays selected.
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    if (dsinfo.Ds.Tables[0].Rows[i]["state"].ToString() == "是")
                    {
                        ddlSemester.Text = dsinfo.Ds.Tables[0].Rows[i]["semestername"].ToString();
                        break;
                    }
                }
            }
        }
        #endregion

        #region 显示课程
        /// <summary>
        /// 显示课程
        /// </summary>
        private void ShowCourse()
        {
            // Only courses of the "常规" kind for the selected semester are listed. Names are
            // displayed and course codes are kept as values for the later queries.
            dsinfo = sy_coursegradeBLL.SelectCourse(ddlSemester.Text, "常规");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                ddlcourse.DataSource = dsinfo.Ds;
                ddlcourse.DataTextField = "coursename";
                ddlcourse.DataValueField = "coursecode";
                ddlcourse.DataBind();

                ShowGrade();
            }
        }
        #endregion

        #region  显示年级
        /// <summary>
        /// 显示年级
        /// </summary>
        private void ShowGrade()
        {
            ddlGrade.Items.Clear();
            // With no courses the grade query is skipped, and the list ends up holding only "所有".
            if (ddlcourse.Items.Count > 0)
            {
                dsinfo = sy_coursegradeBLL.SelectCourseGrade(ddlSemester.Text, ddlcourse.SelectedValue);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    // Returning here skips both the "所有" item and ShowClass, so the grade list
                    // stays empty and the class list and grid keep their old contents.
                    return;
                }
                else if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // The first row's grade field is one string split on '、'. For example, "A、B"
                    // gives items A and B, and "所有" is appended after them, so A is selected by
                    // default.
                    string[] gradestr = dsinfo.Ds.Tables[0].Rows[0]["grade"].ToString().Split('、');
                    ddlGrade.DataSource = gradestr;
                    ddlGrade.DataBind();
                }
            }
            ddlGrade.Items.Add("所有");
            ShowClass();
        }

        #endregion

        #region 显示班级
        /// <summary>
        /// 显示班级
        /// </summary>
        private void ShowClass()
        {
            ddlClass.Items.Clear();
            // The class query runs only for a concrete grade. "所有" is selected either by the user
            // or because it is the only item when no grades were found.
            if (ddlGrade.Text != "所有")
            {
                dsinfo = sy_classBLL.SelectClass(ddlSemester.SelectedValue, ddlGrade.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                else if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // Uses the same '、'-separated format as grades: the first row's classname
                    // field becomes one list item per class.
                    string[] classstr = dsinfo.Ds.Tables[0].Rows[0]["classname"].ToString().Split('、');
                    ddlClass.DataSource = classstr;
                    ddlClass.DataBind();
                }
            }
            // "所有" is appended last, and the chain ends by querying the plan grid again with the
            // new filters.
            ddlClass.Items.Add("所有");
            ShowPlan();
        }
        #endregion

        #region 显示计划
        /// <summary>
        /// 显示计划
        /// </summary>
        private void ShowPlan()
        {
            dsinfo = sy_planBLL.SelectPlan(ddlSemester.Text, ddlcourse.SelectedValue, ddlGrade.Text, ddlClass.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                // The row count is read before DataBind because binding raises
                // GridView1RowDataBound, which overwrites dsinfo for each data row.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    btPrintView.Visible = true;
                    btExcel.Visible = true;
                    lb_m.Text = "";
                }
                else
                {
                    btPrintView.Visible = false;
                    btExcel.Visible = false;
                    lb_m.Text = "没有查到数据。";
                }
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
            }
        }
        #endregion

        #region 样式

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the first column, which holds the plan id. The hidden cell keeps its text, and
            // both the delete handler and the detail links read it.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Width is split evenly with integer division across all cells, including the hidden
            // one. For example, 7 cells give 14% each.
            int wid = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + wid.ToString(mg.Cu()) + "%");
            }
        }

        #endregion

        #region 删除
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The hidden first cell gives the id of the plan to delete.
            string id = GridView1.Rows[e.RowIndex].Cells[0].Text;
            trinfo = sy_planBLL.DelPlan(id);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
            }
            else
            {
                // Rebinding refreshes both the rows and the visibility of the print and Excel
                // buttons.
                ShowPlan();
            }
        }

        #endregion

        #region 鼠标事件
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // The course's categories are read again for each data row, from the first result
                // row, and decide which detail page the row's link opens.
                dsinfo = sy_coursegradeBLL.SelectCourseGrade(ddlSemester.Text, ddlcourse.SelectedValue);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                }
                else if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    HyperLink hk = (HyperLink)e.Row.FindControl("HyperLink_select");
                    // For example, "实验" links to PlanDetailsViewSy1.aspx?id=<plan id> and "专业" to
                    // PlanDetailsViewZy1.aspx. Any other value links to PlanDetailsViewPt1.aspx.
                    switch (dsinfo.Ds.Tables[0].Rows[0]["categories"].ToString())
                    {
                        case "实验":
                            hk.NavigateUrl = "/sy/show/PlanDetailsViewSy1.aspx?id=" + e.Row.Cells[0].Text;
                            break;
                        case "专业":
                            hk.NavigateUrl = "/sy/show/PlanDetailsViewZy1.aspx?id=" + e.Row.Cells[0].Text;
                            break;
                        default:
                            hk.NavigateUrl = "/sy/show/PlanDetailsViewPt1.aspx?id=" + e.Row.Cells[0].Text;
                            break;
                    }
                }
            }
        }
        #endregion

        #region 事件

        protected void DdlCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            // A new course changes the available grades, classes and plans, so the chain restarts
            // at grades.
            ShowGrade();
        }

        protected void DdlGradeSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowClass();
        }

        protected void BtChaClick(object sender, EventArgs e)
        {
            ShowPlan();
        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Repeats ShowPlan's query so the export contains exactly what the current filters
            // select.
            dsinfo = sy_planBLL.SelectPlan(ddlSemester.Text, ddlcourse.SelectedValue, ddlGrade.Text, ddlClass.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                // Columns are renamed to the sheet's display headers, and id is removed so it does
                // not appear in the export.
                dsinfo.Ds.Tables[0].Columns["semestername"].ColumnName = "学期";
                dsinfo.Ds.Tables[0].Columns["coursename"].ColumnName = "学科";
                dsinfo.Ds.Tables[0].Columns["grade"].ColumnName = "年级";
                dsinfo.Ds.Tables[0].Columns["classname"].ColumnName = "班级";
                dsinfo.Ds.Tables[0].Columns["paixu"].ColumnName = "序号";
                dsinfo.Ds.Tables[0].Columns["planname"].ColumnName = "课题";
                dsinfo.Ds.Tables[0].Columns["teachername"].ColumnName = "任课教师";
                dsinfo.Ds.Tables[0].Columns["state"].ColumnName = "状态";
                dsinfo.Ds.Tables[0].Columns.Remove("id");
                if (dsinfo.StrException == null)
                    LsC.DtToExcel(dsinfo.Ds.Tables[0], Page);
            }
        }
        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            // Filters are joined as "grade,class,course code", for example "所有,所有,<code>", and
            // URL-encoded along with the semester.
            string term = ddlGrade.Text + "," + ddlClass.Text + "," + ddlcourse.SelectedValue;
            // Server.Transfer runs the print page within this request, handing it the type,
            // filters and semester in the query string.
            Server.Transfer("/sy/show/PlanPrint.aspx?type=plan&pro=" + Server.UrlEncode(term) + "&sem=" + Server.UrlEncode(ddlSemester.Text));
        }
        #endregion
    }
}
