/*
 * Runs the page on which the user stored in Session["mg"] picks a course, a grade and a teacher
 * for the current semester, then scores that teacher's teaching plans, summaries, essays and
 * lesson plans. On the first request the choices cascade: semester, then courses, then grades,
 * then teachers, then the four document lists and their check records. Each selection handler
 * restarts the cascade from its own level. Every step reads its query result from the shared
 * dsinfo field and stops at the first non-null StrException, which it shows in a browser alert.
 * The save handlers either update today's check record or insert a new one, then reload that
 * kind's check display only.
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
using SY.BLL;

namespace Web.sy.show
{
    public partial class MTeacherCheck : System.Web.UI.Page
    {
        /// <summary>
        /// trinfo receives the result of each insert or update; dsinfo is scratch space that every
        /// query overwrites, so each method reads its result before the next query runs.
        /// </summary>
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        SY.BLL.SYTeacherClass sy_teacherclassBLL = new SY.BLL.SYTeacherClass();
        SY.BLL.SYSemesterPlan sy_Semester_planBLL = new SY.BLL.SYSemesterPlan();
        SY.BLL.SYTeacherCheck sy_teachercheckBLL = new SY.BLL.SYTeacherCheck();
        SY.BLL.SYSuibi sy_suibiBLL = new SY.BLL.SYSuibi();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first request. On postbacks the lists and labels keep their values
            // through view state, and the selection handlers rebuild only the levels below the one
            // that changed.
            if (!this.Page.IsPostBack)
            {
                // Response.Redirect with one argument ends the request, so the cast below runs
                // only when a session value exists.
                if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
                mg = (GARTATRO.Model.Mg)(Session["mg"]);
                ShowSemester();
                ShowCourse();
            }
        }
        /// <summary>
        /// The first returned row's semestername becomes lbSemester.Text, and every later query
        /// uses that label text as its semester key.
        /// </summary>
        void ShowSemester()
        {
            ///显示当前学期
            dsinfo = sy_semesterBLL.Select("是");
            if(dsinfo.StrException!=null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // With no rows the label keeps its existing text, and the queries that follow use
            // whatever text it holds.
            if(dsinfo.Ds.Tables[0].Rows.Count>0)
            {
                lbSemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }

        /// <summary>
        /// 查询课程
        /// </summary>
        void ShowCourse()
        {
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Loads the courses for this user's MgId in the given semester, passing "常规" as the
            // third filter.
            dsinfo = sy_coursegradeBLL.SelecStaffId(lbSemester.Text, mg.MgId,"常规");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            rblCourse.DataSource = dsinfo.Ds;
            rblCourse.DataTextField = "coursename";
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();
            // Preselecting the first course gives ShowGrade a SelectedValue. With no courses,
            // SelectedValue is an empty string.
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }
            ShowGrade();
        }
        //课程选择
        protected void RblCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowGrade();
        }
        void ShowGrade()
        {
            // Clearing first stops the previous course's grades from lingering. If the query below
            // fails, the early return leaves the list empty and skips ViewTeacher.
            rblGrade.Items.Clear();
            if (rblCourse.Items.Count > 0)
            {
                dsinfo = sy_coursegradeBLL.SelectCourseGrade(lbSemester.Text, rblCourse.SelectedValue);
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                        "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // The grade column holds several grades joined by '、'. For example, "A、B"
                    // becomes two radio items, "A" and "B". Only the first course-grade row is
                    // used.
                    rblGrade.DataSource = dsinfo.Ds.Tables[0].Rows[0]["grade"].ToString().Split('、');
                    rblGrade.DataBind();
                }
                // Selecting the first grade lets ViewTeacher read SelectedItem. When no grades
                // exist, the plan grid is emptied here.
                if (rblGrade.Items.Count > 0)
                {
                    rblGrade.Items[0].Selected = true;
                }
                else
                {
                    GridView1.DataSource = null;
                    GridView1.DataBind();
                }
            }
            // Runs even when there are no courses, so the teacher list and the document lists are
            // still reset.
            ViewTeacher();
        }
        //单位选择
        protected void RblGradeSelectedIndexChanged(object sender, EventArgs e)
        {
            ViewTeacher();
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // The first cell is hidden on every row, header and footer included.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Splits the width evenly with integer division over all cells, counting the hidden
            // one. For example, 6 cells give 100 / 6 = 16, so each cell gets "width:16%".
            int mycewidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + mycewidth.ToString(mg.Cu()) + "%");
            }
        }
        protected void DdlTeacherSelectedIndexChanged(object sender, EventArgs e)
        {
            ViewTeacherYWAll();
        }

        void ViewTeacher()
        {
            ddlTeacher.Items.Clear();
            // The guard is needed because rblGrade.SelectedItem is null when the list has no
            // items, and the call below reads its Text.
            if (rblGrade.Items.Count > 0)
            {
                dsinfo = sy_teacherclassBLL.SelectTeacher(lbSemester.Text, rblCourse.SelectedValue, rblGrade.SelectedItem.Text,"");
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                        "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                ddlTeacher.DataSource = dsinfo.Ds.Tables[0];
                ddlTeacher.DataTextField = "teachername";
                ddlTeacher.DataValueField = "teacherid";
                ddlTeacher.DataBind();
            }
            // Runs even when no teachers were loaded, in which case ddlTeacher.SelectedValue is an
            // empty string.
            ViewTeacherYWAll();

        }
        void ViewTeacherYWAll()
        {
            // Clearing all four lists first means a failing query leaves them empty rather than
            // showing the previous teacher's documents. The plan, summary and essay panels are
            // collapsed again on every reload.
            GridView1.DataSource = null;
            GridView1.DataBind();
            GridView2.DataSource = null;
            GridView2.DataBind();
            DataList1.DataSource = null;
            DataList1.DataBind();
            GridView4.DataSource = null;
            GridView4.DataBind();
            plJihua.Visible = false;
            plZongjie.Visible = false;
            plSuibi.Visible = false;

            //教学计划
            dsinfo = sy_Semester_planBLL.SelectTeacher(lbSemester.Text, rblCourse.SelectedValue, ddlTeacher.SelectedValue, "jxjh");
            // An early return here also skips the later queries and all four check views, so later
            // sections keep the empty state set above.
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds.Tables[0];
            GridView1.DataBind();
            // The link text counts the bound rows. For example, 3 rows give "显示教学计划（3篇)".
            lbtJihua.Text = "显示教学计划（" + GridView1.Rows.Count.ToString() + "篇)";
            //教学总结
            dsinfo = sy_Semester_planBLL.SelectTeacher(lbSemester.Text, rblCourse.SelectedValue, ddlTeacher.SelectedValue, "jxzj");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.Ds.Tables[0];
            GridView2.DataBind();
            lbtZongji.Text = "显示教学总结（" + GridView2.Rows.Count.ToString() + "篇)";
            //教学随笔
            dsinfo = sy_suibiBLL.SelectSemesterPlanTeacher(lbSemester.Text, rblCourse.SelectedValue, ddlTeacher.SelectedValue, "jxsb");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.Ds.Tables[0];
            DataList1.DataBind();
            lbtSuibi.Text = "显示教学随笔（" + DataList1.Items.Count.ToString() + "篇)";
            //教案
            SY.BLL.SYPlan syplanBLL = new SY.BLL.SYPlan();
            dsinfo = syplanBLL.SelectPlanTeacher(lbSemester.Text, rblCourse.SelectedValue, ddlTeacher.SelectedValue, "完成");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView4.DataSource = dsinfo.Ds.Tables[0];
            GridView4.DataBind();
            lbtJiaoan.Text = "显示教案（" + GridView4.Rows.Count.ToString() + "篇)";
            // The check views run only after all four lists have loaded without error.
            ViewJihua();
            ViewZongjie();
            ViewSuibi();
            ViewJiaoan();
        }
        /// <summary>
        /// 显示教学计划考核
        /// </summary>
        void ViewJihua()
        {
            // Fetches the "jxjh" check records for the chosen semester, course and teacher. Only
            // the first returned row is shown.
            dsinfo = sy_teachercheckBLL.SelectCheckList(lbSemester.Text, rblCourse.SelectedValue, ddlTeacher.SelectedValue, "jxjh");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                divJihuaScore_view.Visible = true;
                lbJihuaScore.Text = dsinfo.Ds.Tables[0].Rows[0]["score"].ToString();
                lbJihuaDate.Text = dsinfo.Ds.Tables[0].Rows[0]["checkdate"].ToString();
                // The id and date labels carry the record's identity into BtAddjihuaClick on the
                // next postback. That handler uses them to decide between update and insert.
                lbJihuaid.Text = dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["checknote"].ToString()))
                {
                    lbJihuaNote.Text = "考核备注：" + dsinfo.Ds.Tables[0].Rows[0]["checknote"].ToString();
                }
                else {
                    lbJihuaNote.Text = "";
                }
                // The score entry block stays open only when the existing check is dated today or
                // has no date. A check from another day is shown read-only.
                if (!string.IsNullOrWhiteSpace(lbJihuaDate.Text))
                {
                    // Only the calendar day is compared. A check saved earlier today counts as
                    // today, while one from yesterday hides the entry block.
                    if (Convert.ToDateTime(lbJihuaDate.Text.Trim(), mg.Cu()).Date == DateTime.Now.Date)
                    {
                        divJihuaScore.Visible = true;
                    }
                    else
                    {
                        divJihuaScore.Visible = false;
                    }
                }
                else
                {
                    divJihuaScore.Visible = true;
                }
            }
            else {
                // With no check yet, the entry block is shown and the labels are cleared. The
                // empty date label then makes the save handler insert.
                divJihuaScore.Visible = true;
                divJihuaScore_view.Visible = false;
                lbJihuaScore.Text = "";
                lbJihuaDate.Text = "";
                lbJihuaid.Text = "";
                lbJihuaNote.Text = "";
            }
        }
        /// <summary>
        /// 显示教学总结
        /// </summary>
        void ViewZongjie()
        {
            // Works like ViewJihua but for "jxzj", using the summary labels and divs. Those labels
            // feed BtAddZongfenClick in the same way.
            dsinfo = sy_teachercheckBLL.SelectCheckList(lbSemester.Text, rblCourse.SelectedValue, ddlTeacher.SelectedValue, "jxzj");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                divZongjie_view.Visible = true;
                lbZongjieScore.Text = dsinfo.Ds.Tables[0].Rows[0]["score"].ToString();
                lbZongjieDate.Text = dsinfo.Ds.Tables[0].Rows[0]["checkdate"].ToString();
                lbZongjieid.Text = dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["checknote"].ToString()))
                {
                    lbZongjieNote.Text = "考核备注：" + dsinfo.Ds.Tables[0].Rows[0]["checknote"].ToString();
                }
                else
                {
                    lbZongjieNote.Text = "";
                }
                if (!string.IsNullOrWhiteSpace(lbZongjieDate.Text))
                {
                    if (Convert.ToDateTime(lbZongjieDate.Text.Trim(), mg.Cu()).Date == DateTime.Now.Date)
                    {
                        divZongjie.Visible = true;
                    }
                    else
                    {
                        divZongjie.Visible = false;
                    }
                }
                else
                {
                    divZongjie.Visible = true;
                }
            }
            else
            {
                divZongjie.Visible = true;
                divZongjie_view.Visible = false;
                lbZongjieScore.Text = "";
                lbZongjieDate.Text = "";
                lbZongjieid.Text = "";
                lbZongjieNote.Text = "";
            }
        }
        /// <summary>
        /// 显示教学随笔
        /// </summary>
        void ViewSuibi()
        {
            // Binds every "jxsb" check row. BtAddSuibiClick later reads the last bound row to
            // decide between update and insert.
            dsinfo = sy_teachercheckBLL.SelectCheckList(lbSemester.Text, rblCourse.SelectedValue, ddlTeacher.SelectedValue, "jxsb");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            gvSuibiScore.DataSource = dsinfo.Ds.Tables[0];
            gvSuibiScore.DataBind();
        }
        void ViewJiaoan()
        {
            // Binds every "jxja" check row. BtAddJiaoanClick reads the last bound row the same way
            // BtAddSuibiClick does.
            dsinfo = sy_teachercheckBLL.SelectCheckList(lbSemester.Text, rblCourse.SelectedValue, ddlTeacher.SelectedValue, "jxja");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            gvJiaoanview.DataSource = dsinfo.Ds.Tables[0];
            gvJiaoanview.DataBind();
        }


        #region 教学计划
        /// <summary>
        /// These handlers only show or hide a section's panel and query nothing.
        /// </summary>
        protected void LbtJihuaClick(object sender, EventArgs e)
        {
            plJihua.Visible = true;
        }
        protected void LbtJihuaCClick(object sender, EventArgs e)
        {
            plJihua.Visible = false;
        }
        protected void LbtZongjiClick(object sender, EventArgs e)
        {
            plZongjie.Visible = true;
        }
        protected void LbtZongjieCClick(object sender, EventArgs e)
        {
            plZongjie.Visible = false;
        }
        protected void LbtSuibiClick(object sender, EventArgs e)
        {
            plSuibi.Visible = true;
        }
        protected void LbtSuibiCClick(object sender, EventArgs e)
        {
            plSuibi.Visible = false;
        }
        protected void LbtJiaoanClick(object sender, EventArgs e)
        {
            plJiaoan.Visible = true;
        }
        protected void LbtJiaoanCClick(object sender, EventArgs e)
        {
            plJiaoan.Visible = false;
        }
        protected void BtAddjihuaClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // An empty score is rejected before parsing, so the catch below deals only with text
            // that is present but not a number.
            if (string.IsNullOrWhiteSpace(tbJihuaScore.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('请填写分数。')</script>");
                return;
            }
            decimal d;
            try
            {
                d = Convert.ToDecimal(tbJihuaScore.Text.Trim());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('分数格式不正确。')</script>");
                return;
            }
            // A non-empty date label means a check already exists. If it is dated today it is
            // updated by the id in lbJihuaid; if it is from another day, neither call is made.
            if (!string.IsNullOrWhiteSpace(lbJihuaDate.Text))
            {
                if (Convert.ToDateTime(lbJihuaDate.Text.Trim(), mg.Cu()).Date == DateTime.Now.Date)
                {//修改
                    trinfo = sy_teachercheckBLL.UpdateTeacherChecked(d, tbJihuaNote.Text.Trim(), "", mg.MgId, mg.MgName, lbJihuaid.Text);
                }
            }
            else
            {//新增
                // Inserting needs a selected teacher because the teacher's id and display text are
                // both stored.
                if (ddlTeacher.SelectedItem == null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                        "<script>alert('请选择教师。')</script>");
                    return;
                }
                trinfo = sy_teachercheckBLL.InsTeacherChecked(lbSemester.Text, rblCourse.SelectedValue, ddlTeacher.SelectedValue, ddlTeacher.SelectedItem.Text,
                    "jxjh", d, tbJihuaNote.Text.Trim(), "", mg.MgId, mg.MgName);
            }
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Reloading refreshes the labels. After an insert, the date label reads today, so a
            // second save the same day updates that record instead of inserting another.
            ViewJihua();
        }
        /// <summary>
        /// Same flow as BtAddjihuaClick for the "jxzj" kind, using the summary score, note and
        /// labels.
        /// </summary>
        protected void BtAddZongfenClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            if (string.IsNullOrWhiteSpace(tbZongjieScore.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('请填写分数。')</script>");
                return;
            }
            decimal d;
            try
            {
                d = Convert.ToDecimal(tbZongjieScore.Text.Trim(), mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('分数格式不正确。')</script>");
                return;
            }
            if (!string.IsNullOrWhiteSpace(lbZongjieDate.Text))
            {
                if (Convert.ToDateTime(lbZongjieDate.Text.Trim(), mg.Cu()).Date == DateTime.Now.Date)
                {//修改
                    trinfo = sy_teachercheckBLL.UpdateTeacherChecked(d, tbZongjieNote.Text.Trim(), "", mg.MgId, mg.MgName, lbZongjieid.Text);
                }
            }
            else
            {//新增
                if (ddlTeacher.SelectedItem == null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                        "<script>alert('请选择教师。')</script>");
                    return;
                }
                trinfo = sy_teachercheckBLL.InsTeacherChecked(lbSemester.Text, rblCourse.SelectedValue, ddlTeacher.SelectedValue, ddlTeacher.SelectedItem.Text,
                    "jxzj", d, tbZongjieNote.Text.Trim(), "", mg.MgId, mg.MgName);
            }
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ViewZongjie();
        }
        /// <summary>
        /// Essay checks are not tracked through labels. The latest decision comes from the last row
        /// of gvSuibiScore, and the third argument records the essay count.
        /// </summary>
        protected void BtAddSuibiClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            if (string.IsNullOrWhiteSpace(tbSuibi.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('请填写分数。')</script>");
                return;
            }
            decimal d;
            try
            {
                d = Convert.ToDecimal(tbSuibi.Text.Trim(), mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('分数格式不正确。')</script>");
                return;
            }
            // Checked before branching because both insert paths below read
            // ddlTeacher.SelectedItem.Text.
            if (ddlTeacher.SelectedItem == null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('请选择教师。')</script>");
                return;
            }
            if (gvSuibiScore.Rows.Count > 0)
            {
                // Reads the lbcheckdate label in the last bound row. Only when that date is today
                // is the row updated; otherwise a new row is inserted.
                if (Convert.ToDateTime(((Label)gvSuibiScore.Rows[gvSuibiScore.Rows.Count - 1].FindControl("lbcheckdate")).Text, mg.Cu()).Date == DateTime.Now.Date)
                {//修改
                    // The record id is taken from the row's first cell text. With 5 essays in
                    // DataList1, the third argument becomes "本学期累计完成5篇".
                    trinfo = sy_teachercheckBLL.UpdateTeacherChecked(d, tbSuibiNote.Text.Trim(),
                        "本学期累计完成" + DataList1.Items.Count.ToString(mg.Cu()) + "篇", mg.MgId, mg.MgName, gvSuibiScore.Rows[gvSuibiScore.Rows.Count - 1].Cells[0].Text);
                }
                else
                {
                    //新增
                    trinfo = sy_teachercheckBLL.InsTeacherChecked(lbSemester.Text, rblCourse.SelectedValue, ddlTeacher.SelectedValue, ddlTeacher.SelectedItem.Text,
                    "jxsb", d, tbSuibiNote.Text.Trim(), "本学期累计完成" + DataList1.Items.Count.ToString(mg.Cu()) + "篇", mg.MgId, mg.MgName);

                }
            }
            else
            {
                //新增
                trinfo = sy_teachercheckBLL.InsTeacherChecked(lbSemester.Text, rblCourse.SelectedValue, ddlTeacher.SelectedValue, ddlTeacher.SelectedItem.Text,
                    "jxsb", d, tbSuibiNote.Text.Trim(), "本学期累计完成" + DataList1.Items.Count.ToString(mg.Cu()) + "篇", mg.MgId, mg.MgName);
            }
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ViewSuibi();
        }
        /// <summary>
        /// Same flow as BtAddSuibiClick for "jxja". The count comes from GridView4's rows, so 4
        /// lesson plans give "本学期累计完成4篇".
        /// </summary>
        protected void BtAddJiaoanClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            if (string.IsNullOrWhiteSpace(tbJiaoanScore.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('请填写分数。')</script>");
                return;
            }
            decimal d;
            try
            {
                d = Convert.ToDecimal(tbJiaoanScore.Text.Trim(), mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('分数格式不正确。')</script>");
                return;
            }
            if (ddlTeacher.SelectedItem == null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('请选择教师。')</script>");
                return;
            }
            if (gvJiaoanview.Rows.Count > 0)
            {
                if (Convert.ToDateTime(((Label)gvJiaoanview.Rows[gvJiaoanview.Rows.Count - 1].FindControl("lbcheckdate")).Text, mg.Cu()).Date == DateTime.Now.Date)
                {//修改
                    trinfo = sy_teachercheckBLL.UpdateTeacherChecked(d, tbJiaoanNote.Text.Trim(),
                        "本学期累计完成" + GridView4.Rows.Count.ToString(mg.Cu()) + "篇", mg.MgId, mg.MgName, gvJiaoanview.Rows[gvJiaoanview.Rows.Count - 1].Cells[0].Text);
                }
                else
                {
                    //新增
                    trinfo = sy_teachercheckBLL.InsTeacherChecked(lbSemester.Text, rblCourse.SelectedValue, ddlTeacher.SelectedValue, ddlTeacher.SelectedItem.Text,
                        "jxja", d, tbJiaoanNote.Text.Trim(), "本学期累计完成" + GridView4.Rows.Count.ToString(mg.Cu()) + "篇", mg.MgId, mg.MgName);
                }
            }
            else
            {
                //新增
                trinfo = sy_teachercheckBLL.InsTeacherChecked(lbSemester.Text, rblCourse.SelectedValue, ddlTeacher.SelectedValue, ddlTeacher.SelectedItem.Text,
                    "jxja", d, tbJiaoanNote.Text.Trim(), "本学期累计完成" + GridView4.Rows.Count.ToString(mg.Cu()) + "篇", mg.MgId, mg.MgName);
            }
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ViewJiaoan();
        }
        #endregion

        /// <summary>
        /// Running totals for GvViewRowDataBound. A page instance is created per request, so these
        /// start at zero each request.
        /// </summary>
        decimal dZongfen = 0;
        int dRow = 0;
        //GridView统计
        protected void GvViewRowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Each data row's fourth cell is parsed as a decimal score and added to the total,
                // and the row counter is incremented.
                dZongfen = dZongfen + Convert.ToDecimal(e.Row.Cells[3].Text);
                dRow = dRow + 1;
            }
            if (e.Row.RowType == DataControlRowType.Footer)
            {
                // Skipping the footer text when no data rows were bound avoids dividing by zero.
                if (dRow > 0)
                {
                    e.Row.Cells[1].Text = "平均分";
                    // The average is rounded to two places. For example, scores 80, 85 and 82
                    // total 247, and 247 / 3 = 82.333… is shown as 82.33.
                    e.Row.Cells[3].Text = Math.Round(dZongfen / dRow, 2).ToString();
                }
            }
        }
        //GridView隐藏列
        protected void GvviewRowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the first cell of every row, which holds the record id.
            e.Row.Cells[0].Visible = false;
        }

        #region 教案查看
        protected void GridView4_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Queries the course's grade row once per created row, header and footer included. The
            // first row's categories value then chooses the detail page.
            dsinfo = sy_coursegradeBLL.SelectCourseGrade(lbSemester.Text, rblCourse.SelectedValue);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                HyperLink HyperLink_select = (HyperLink)e.Row.FindControl("HyperLink_select");
                // "实验" and "专业" each link to their own detail page, and any other value links to
                // PlanDetailsViewPt1.aspx. The id comes from the row's first cell.
                switch (dsinfo.Ds.Tables[0].Rows[0]["categories"].ToString())
                {
                    case "实验":
                        // Only data rows contain HyperLink_select, so the lookup above is null on
                        // header and footer rows and is used inside this check only.
                        if (e.Row.RowType == DataControlRowType.DataRow)
                        {
                            HyperLink_select.NavigateUrl = "PlanDetailsViewSy1.aspx?id=" + e.Row.Cells[0].Text;
                        }
                        break;
                    case "专业":
                        if (e.Row.RowType == DataControlRowType.DataRow)
                        {
                            HyperLink_select.NavigateUrl = "PlanDetailsViewZy1.aspx?id=" + e.Row.Cells[0].Text;
                        }
                        break;
                    default:
                        if (e.Row.RowType == DataControlRowType.DataRow)
                        {
                            HyperLink_select.NavigateUrl = "PlanDetailsViewPt1.aspx?id=" + e.Row.Cells[0].Text;
                        }
                        break;
                }
            }
        }

        #endregion

        #region 教学计划查看
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // FindControl returns null on header and footer rows, so the link is read only inside
            // the data-row branch below. The id again comes from the hidden first cell.
            HyperLink HyperLink_select = (HyperLink)e.Row.FindControl("HyperLink_select");
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                HyperLink_select.NavigateUrl = "SemesterPlanV.aspx?id=" + e.Row.Cells[0].Text + "&type=m";
            }
        }

        #endregion
    }
}
