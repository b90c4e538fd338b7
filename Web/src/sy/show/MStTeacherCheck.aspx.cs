/*
 * Code-behind for a Web Forms page where a user picks a course and a teacher for the semester
 * returned by sy_semesterBLL, reviews that teacher's records, and enters check scores for four
 * record kinds keyed "stjh", "stzj", "stsb" and "stja". On the first request Page_Load fills the
 * semester label, then ShowCourse binds the course list, which cascades through ViewTeacher into
 * ViewTeacherYWAll; that binds the record lists and then each View* method that shows existing
 * checks. Every query returns a result holder, and a non-null StrException is shown in a browser
 * alert and ends the current step. The Bt*Click handlers validate the score, update the latest
 * check when it is dated today or insert a new one, and rebind only their own check view. State
 * between postbacks lives in the session entry "mg" and in control values such as the date and id
 * labels and the last grid row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using GARTATRO.Model;
using SY.BLL;




namespace Web.sy.show
{
    /// <summary>
    /// MStTeacherCheck 的摘要说明
    /// </summary>
    public partial class MStTeacherCheck : System.Web.UI.Page
    {
        /// <summary>
        /// Result of the last insert or update; each Bt*Click handler checks its StrException after
        /// writing.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Shared by every query method and overwritten by each, including GridView4_RowDataBound
        /// while GridView4 binds, so each method reads it straight after its own query.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Reloaded from Session["mg"] in Page_Load, ShowCourse and each Bt*Click handler; row
        /// events and view methods run on other postbacks use this initial instance.
        /// </summary>
        Mg mg = new Mg();

        /// <summary>
        /// Business-layer objects created once per page instance and used for every query and write
        /// on the page.
        /// </summary>
        readonly SYSemester sy_semesterBLL = new SYSemester();
        readonly SYCoursegrade sy_coursegradeBLL = new SYCoursegrade();
        readonly SYTeacherClass sy_teacherclassBLL = new SYTeacherClass();
        readonly SYSemesterPlan sy_Semester_planBLL = new SYSemesterPlan();
        readonly SYTeacherCheck sy_teachercheckBLL = new SYTeacherCheck();
        readonly SYPlan sy_planBLL = new SYPlan();
        readonly SYSuibi sy_suibiBLL = new SYSuibi();

        /// <summary>
        /// Running score sum and data-row count for GvViewRowDataBound; a new page instance handles
        /// each request, so both start at zero per request and are not reset within it.
        /// </summary>
        decimal dZongfen;
        int dRow;


        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first request; later postbacks rely on view state to keep the
            // course list, teacher list and labels.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect with one argument ends the request, so the cast below is
                    // not reached without a session entry.
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                // ShowSemester must run first because the course, teacher, record and check
                // queries all use lbSemester.Text as the semester key.
                ShowSemester();
                ShowCourse();
            }

        }
        /// <summary>
        /// 查看学期
        /// </summary>
        private void ShowSemester()
        {
            // Only the first returned row is used; with no rows lbSemester keeps its markup text
            // and later queries use that instead.
            dsinfo = sy_semesterBLL.Select("是");
            if (dsinfo.StrException != null)
            {
                // The error text is shown in a startup alert and the method returns with the label
                // unchanged.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }
        /// <summary>
        /// 查看课程
        /// </summary>
        private void ShowCourse()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            // Courses are listed by SelecStaffId for the semester label, the session user's MgId
            // and the category "社团".
            mg = (Mg)Session["mg"];
            //查看
            dsinfo = sy_coursegradeBLL.SelecStaffId(lbSemester.Text, mg.MgId, "社团");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            else
            {
                // Course names are shown and course codes are the values that later queries
                // receive through rblCourse.SelectedValue.
                rblCourse.DataSource = dsinfo.Ds;
                rblCourse.DataTextField = "coursename";
                rblCourse.DataValueField = "coursecode";
                rblCourse.DataBind();
                // Selecting the first course gives ViewTeacher a SelectedValue to query with; with
                // no courses nothing is selected and ViewTeacher only clears the views.
                if (rblCourse.Items.Count > 0)
                {
                    rblCourse.Items[0].Selected = true;
                }
                ViewTeacher();
            }

        }
        /// <summary>
        /// A course change rebuilds the teacher list and, through it, every record list and check
        /// view.
        /// </summary>
        protected void RblCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            ViewTeacher();
        }
        /// <summary>
        /// RowCreated fires for header, data and footer rows alike; cell 0 is hidden on each of
        /// them.
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division spreads the width evenly and the hidden cell is still counted: 5
            // cells give 20% each, 3 cells give 33% each.
            int i = 100 / e.Row.Cells.Count;
            for (int j = 0; j < e.Row.Cells.Count; j++)
            {
                e.Row.Cells[j].Attributes.Add("style", "width:" + i.ToString(mg.Cu()) + "%");
            }
        }
        /// <summary>
        /// A teacher change reloads the records and checks without rebuilding the course or teacher
        /// lists.
        /// </summary>
        protected void DdlTeacherSelectedIndexChanged(object sender, EventArgs e)
        {
            ViewTeacherYWAll();
        }
        /// <summary>
        /// 查看教师
        /// </summary>
        private void ViewTeacher()
        {
            // Clearing first means a course without teachers, or a failed query, leaves an empty
            // list rather than the previous course's teachers.
            ddlTeacher.Items.Clear();
            if (rblCourse.Items.Count > 0)
            {
                dsinfo = sy_teacherclassBLL.SelectTeacher(lbSemester.Text, rblCourse.SelectedValue, "", "0");
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                ddlTeacher.DataSource = dsinfo.Ds.Tables[0];
                ddlTeacher.DataTextField = "teachername";
                ddlTeacher.DataValueField = "teacherid";
                ddlTeacher.DataBind();
            }
            // Called even when there is no course so the views reset; with an empty list
            // ddlTeacher.SelectedValue is the empty string.
            ViewTeacherYWAll();
        }
        /// <summary>
        /// 查看所有计划
        /// </summary>
        private void ViewTeacherYWAll()
        {
            //计划
            GridView1.DataSource = null;
            // The four lists are emptied and plJihua, plZongjie and plSuibi hidden before
            // querying, so an error return below leaves no rows from the previous teacher on
            // screen.
            GridView1.DataBind();
            //总结
            GridView2.DataSource = null;
            GridView2.DataBind();
            //随笔
            DataList1.DataSource = null;
            DataList1.DataBind();
            //教案
            GridView4.DataSource = null;
            GridView4.DataBind();
            plJihua.Visible = false;
            plZongjie.Visible = false;
            plSuibi.Visible = false;
            //查看该教师
            //查看计划表
            //查看社团活动学期计划表
            dsinfo = sy_Semester_planBLL.SelectTeacher(lbSemester.Text,
                rblCourse.SelectedValue, ddlTeacher.SelectedValue, "stjh");
            // Each failed query returns at once, skipping the remaining record queries and all
            // four check views.
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds.Tables[0];
            GridView1.DataBind();
            // The link text carries the bound row count, e.g. three plans give "显示社团活动计划（3篇)".
            lbtJihua.Text = "显示社团活动计划（" + GridView1.Rows.Count.ToString() + "篇)";

            //查看工作总结
            dsinfo = sy_Semester_planBLL.SelectTeacher(lbSemester.Text,
                rblCourse.SelectedValue, ddlTeacher.SelectedValue, "stzj");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.Ds.Tables[0];
            GridView2.DataBind();
            lbtZongji.Text = "显示社团活动总结（" + GridView2.Rows.Count.ToString() + "篇)";

            //查看随笔
            dsinfo = sy_suibiBLL.SelectSemesterPlanTeacher(lbSemester.Text,
                rblCourse.SelectedValue, ddlTeacher.SelectedValue, "stsb");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.Ds.Tables[0];
            DataList1.DataBind();
            // DataList counts come from Items, not Rows; BtAddSuibiClick later reuses this count
            // in its text.
            lbtSuibi.Text = "显示社团活动随笔（" + DataList1.Items.Count.ToString() + "篇)";

            //查看已完成的教案
            dsinfo = sy_planBLL.SelectPlanTeacher(lbSemester.Text,
                  rblCourse.SelectedValue, ddlTeacher.SelectedValue, "完成");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView4.DataSource = dsinfo.Ds.Tables[0];
            GridView4.DataBind();
            // Binding GridView4 fires GridView4_RowDataBound, which reassigns dsinfo, so the count
            // is read from the grid rather than from the query result; the check views below run
            // only when all four record queries succeeded.
            lbtJiaoan.Text = "显示社团活动教案（" + GridView4.Rows.Count.ToString() + "篇)";


            //查看考核
            ViewJihua();
            ViewZongjie();
            ViewSuibi();
            ViewJiaoan();
        }
        //查看考核计划
        private void ViewJihua()
        {
            // Only the first returned check row is shown in the labels.
            dsinfo = sy_teachercheckBLL.SelectCheckList(lbSemester.Text,
                rblCourse.SelectedValue, ddlTeacher.SelectedValue, "stjh");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                divJihuaScore_view.Visible = true;
                lbJihuaScore.Text = dsinfo.Ds.Tables[0].Rows[0]["score"].ToString();
                lbJihuaDate.Text = dsinfo.Ds.Tables[0].Rows[0]["checkdate"].ToString();
                // The id and date labels persist through view state and tell BtAddjihuaClick
                // whether to update or insert.
                lbJihuaid.Text = dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["checknote"].ToString()))
                {
                    // A blank or whitespace note clears the label instead of showing only the
                    // prefix.
                    lbJihuaNote.Text = "考核备注：" + dsinfo.Ds.Tables[0].Rows[0]["checknote"].ToString();
                }
                else
                {
                    lbJihuaNote.Text = "";
                }
                // The entry form stays open when the check is dated today or has no date; a check
                // dated on any other day is shown read-only, e.g. yesterday's check hides
                // divJihuaScore.
                if (!string.IsNullOrWhiteSpace(lbJihuaDate.Text))
                {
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
            else
            {
                // With no check the entry form is shown and all labels are emptied, so
                // BtAddjihuaClick sees an empty date and inserts.
                divJihuaScore.Visible = true;
                divJihuaScore_view.Visible = false;
                lbJihuaScore.Text = "";
                lbJihuaDate.Text = "";
                lbJihuaid.Text = "";
                lbJihuaNote.Text = "";
            }
        }
        //查看考核总结
        private void ViewZongjie()
        {
            // Same flow as ViewJihua for kind "stzj", driving divZongjie and the labels
            // BtAddZongfenClick reads.
            dsinfo = sy_teachercheckBLL.SelectCheckList(lbSemester.Text,
                rblCourse.SelectedValue, ddlTeacher.SelectedValue, "stzj");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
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
                    // Editable only on the check's own day, as in ViewJihua.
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
        //查看考核随笔
        private void ViewSuibi()
        {
            // Unlike ViewJihua, every check row is bound; BtAddSuibiClick compares against the
            // last bound row.
            dsinfo = sy_teachercheckBLL.SelectCheckList(lbSemester.Text,
                rblCourse.SelectedValue, ddlTeacher.SelectedValue, "stsb");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            gvSuibiScore.DataSource = dsinfo.Ds.Tables[0];
            gvSuibiScore.DataBind();
        }
        private void ViewJiaoan()
        {
            // Binds all "stja" checks; BtAddJiaoanClick compares against the last bound row.
            dsinfo = sy_teachercheckBLL.SelectCheckList(lbSemester.Text,
                 rblCourse.SelectedValue, ddlTeacher.SelectedValue, "stja");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            gvJiaoanview.DataSource = dsinfo.Ds.Tables[0];
            gvJiaoanview.DataBind();
        }
        /// <summary>
        /// Each link pair only shows or hides its panel; the lists were already bound by
        /// ViewTeacherYWAll.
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
        //计划考核
        protected void BtAddjihuaClick(object sender, EventArgs e)
        {
            // A missing session ends the request through the redirect before any write.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            if (string.IsNullOrWhiteSpace(tbJihuaScore.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写分数。')</script>");
                return;
            }
            decimal zongfen;
            try
            {
                // Any parse failure is caught, e.g. "85.5" gives 85.5 while "abc" raises the
                // format alert.
                zongfen = Convert.ToDecimal(tbJihuaScore.Text.Trim());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('分数格式不正确。')</script>");
                return;
            }

            // lbJihuaDate today updates check lbJihuaid; an empty date inserts; any other date
            // issues neither call, and trinfo keeps the value it held before.
            if (!string.IsNullOrWhiteSpace(lbJihuaDate.Text))
            {
                if (Convert.ToDateTime(lbJihuaDate.Text.Trim(), mg.Cu()).Date == DateTime.Now.Date)
                {
                    //更新
                    trinfo = sy_teachercheckBLL.UpdateTeacherChecked(zongfen, tbJihuaNote.Text.Trim(),
                       "", mg.MgId, mg.MgName, lbJihuaid.Text);
                }
            }
            else
            {
                //添加
                if (ddlTeacher.SelectedItem == null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择教师。')</script>");
                    return;
                }
                // The insert stores semester, course code, teacher id and name, kind "stjh",
                // score, note, an empty text argument and the session user's id and name.
                trinfo = sy_teachercheckBLL.InsTeacherChecked(lbSemester.Text,
                 rblCourse.SelectedValue, ddlTeacher.SelectedValue, ddlTeacher.SelectedItem.Text,
                 "stjh", zongfen, tbJihuaNote.Text.Trim(), "", mg.MgId, mg.MgName);
            }
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            // Rebinding refreshes the date and id labels, so a second click on the same day
            // updates instead of inserting again.
            ViewJihua();
        }
        //总结考核
        protected void BtAddZongfenClick(object sender, EventArgs e)
        {
            // Mirrors BtAddjihuaClick for kind "stzj", using the Zongjie labels and text boxes.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            if (string.IsNullOrWhiteSpace(tbZongjieScore.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写分数。')</script>");
                return;
            }
            decimal zongfen;
            try
            {
                zongfen = Convert.ToDecimal(tbZongjieScore.Text.Trim());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('分数格式不正确。')</script>");
                return;
            }
            // Same decision as the plan check: today updates lbZongjieid, empty inserts, another
            // date writes nothing.
            if (!string.IsNullOrWhiteSpace(lbZongjieDate.Text.Trim()))
            {
                if (Convert.ToDateTime(lbZongjieDate.Text.Trim(), mg.Cu()).Date == DateTime.Now.Date)
                {
                    //更新
                    trinfo = sy_teachercheckBLL.UpdateTeacherChecked(zongfen, tbZongjieNote.Text.Trim(),
                       "", mg.MgId, mg.MgName, lbZongjieid.Text);
                }
            }
            else
            {
                //添加
                if (ddlTeacher.SelectedItem == null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择教师。')</script>");
                    return;
                }
                trinfo = sy_teachercheckBLL.InsTeacherChecked(lbSemester.Text,
                 rblCourse.SelectedValue, ddlTeacher.SelectedValue, ddlTeacher.SelectedItem.Text,
                 "stzj", zongfen, tbZongjieNote.Text.Trim(), "", mg.MgId, mg.MgName);
            }

            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ViewZongjie();
        }
        //添加随笔分数
        protected void BtAddSuibiClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            if (string.IsNullOrWhiteSpace(tbSuibi.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写分数。')</script>");
                return;
            }
            decimal zongfen;
            try
            {
                // Parsed with mg.Cu(), unlike the plan and summary handlers, which use the default
                // culture.
                zongfen = Convert.ToDecimal(tbSuibi.Text.Trim(), mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('分数格式不正确。')</script>");
                return;
            }
            // Checked before branching because every insert path below reads
            // ddlTeacher.SelectedItem.Text.
            if (ddlTeacher.SelectedItem == null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择教师。')</script>");
                return;
            }
            // The last bound check row decides: its "lbcheckdate" label dated today updates that
            // row's id from cell 0, otherwise, or with no rows, a new "stsb" check is inserted.
            if (gvSuibiScore.Rows.Count > 0)
            {
                if (Convert.ToDateTime(((Label)gvSuibiScore.Rows[gvSuibiScore.Rows.Count - 1].FindControl("lbcheckdate")).Text, mg.Cu()).Date == DateTime.Now.Date)
                {
                    //更新
                    trinfo = sy_teachercheckBLL.UpdateTeacherChecked(zongfen, tbSuibiNote.Text.Trim(),
                       "本学期累计完成" + DataList1.Items.Count.ToString(mg.Cu()) + "篇", mg.MgId, mg.MgName,
                       gvSuibiScore.Rows[gvSuibiScore.Rows.Count - 1].Cells[0].Text);
                }
                else
                {
                    //添加
                    trinfo = sy_teachercheckBLL.InsTeacherChecked(lbSemester.Text,
                        rblCourse.SelectedValue, ddlTeacher.SelectedValue, ddlTeacher.SelectedItem.Text,
                        "stsb", zongfen, tbSuibiNote.Text.Trim(),
                        "本学期累计完成" + DataList1.Items.Count.ToString(mg.Cu()) + "篇", mg.MgId, mg.MgName);
                }

            }
            else
            {
                //添加
                trinfo = sy_teachercheckBLL.InsTeacherChecked(lbSemester.Text,
                    rblCourse.SelectedValue, ddlTeacher.SelectedValue, ddlTeacher.SelectedItem.Text,
                    "stsb", zongfen, tbSuibiNote.Text.Trim(),
                    "本学期累计完成" + DataList1.Items.Count.ToString(mg.Cu()) + "篇", mg.MgId, mg.MgName);

            }
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            // Rebinding makes a same-day repeat click find this check in the last row.
            ViewSuibi();
        }
        /// <summary>
        /// Same flow as BtAddSuibiClick for kind "stja", with the count taken from GridView4 rows.
        /// </summary>
        protected void BtAddJiaoanClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            if (string.IsNullOrWhiteSpace(tbJiaoanScore.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写分数。')</script>");
                return;
            }
            decimal zongfen;
            try
            {
                zongfen = Convert.ToDecimal(tbJiaoanScore.Text.Trim(), mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('分数格式不正确。')</script>");
                return;
            }
            if (ddlTeacher.SelectedItem == null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择教师。')</script>");
                return;
            }
            if (gvJiaoanview.Rows.Count > 0)
            {
                // A last row dated today is updated by its cell 0 id; otherwise a new check is
                // inserted.
                if (Convert.ToDateTime(((Label)gvJiaoanview.Rows[gvJiaoanview.Rows.Count - 1].FindControl("lbcheckdate")).Text, mg.Cu()).Date == DateTime.Now.Date)
                {
                    //更新
                    trinfo = sy_teachercheckBLL.UpdateTeacherChecked(zongfen, tbJiaoanNote.Text.Trim(),
                        "本学期累计完成" + GridView4.Rows.Count.ToString(mg.Cu()) + "篇", mg.MgId, mg.MgName, gvJiaoanview.Rows[gvJiaoanview.Rows.Count - 1].Cells[0].Text);
                }
                else
                {
                    //添加
                    trinfo = sy_teachercheckBLL.InsTeacherChecked(lbSemester.Text,
                                rblCourse.SelectedValue, ddlTeacher.SelectedValue, ddlTeacher.SelectedItem.Text,
                                "stja", zongfen, tbJiaoanNote.Text.Trim(), "本学期累计完成" + GridView4.Rows.Count.ToString(mg.Cu()) + "篇", mg.MgId, mg.MgName);
                }

            }
            else
            {
                //添加
                trinfo = sy_teachercheckBLL.InsTeacherChecked(lbSemester.Text,
                            rblCourse.SelectedValue, ddlTeacher.SelectedValue, ddlTeacher.SelectedItem.Text,
                            "stja", zongfen, tbJiaoanNote.Text.Trim(), "本学期累计完成" + GridView4.Rows.Count.ToString(mg.Cu()) + "篇", mg.MgId, mg.MgName);

            }

            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Rebinding refreshes gvJiaoanview, which the next click compares against.
            ViewJiaoan();

        }
        //查看考核分数
        protected void GvViewRowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Cell 3 holds the score; each data row adds to the running sum and count.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                dZongfen += Convert.ToDecimal(e.Row.Cells[3].Text, mg.Cu());
                dRow++;

            }
            // GridView binds the footer after all data rows, so it sees the full sum; with no data
            // rows the footer is left unchanged and no division by zero occurs.
            if (e.Row.RowType == DataControlRowType.Footer && dRow > 0)
            {
                e.Row.Cells[1].Text = "平均分";
                // Example: scores 80, 85 and 86 give 251 / 3, shown rounded to two places as
                // 83.67.
                e.Row.Cells[3].Text = Math.Round(dZongfen / dRow, 2).ToString(mg.Cu());
            }
        }
        protected void GvviewRowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 0 is hidden from the page, but BtAddSuibiClick and BtAddJiaoanClick still read
            // the check id from it.
            e.Row.Cells[0].Visible = false;
        }
        protected void GridView4_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // The course-grade query runs once for every row bound, header and footer included;
            // only the first result row's categories is used.
            dsinfo = sy_coursegradeBLL.SelectCourseGrade(lbSemester.Text, rblCourse.SelectedValue);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // The category picks the detail page: "实验", "专业", or any other value for the
                // default page.
                HyperLink hyperLink_select = (HyperLink)e.Row.FindControl("HyperLink_select");
                switch (dsinfo.Ds.Tables[0].Rows[0]["categories"].ToString())
                {
                    case "实验":
                        if (e.Row.RowType == DataControlRowType.DataRow)
                        {
                            // Cell 0 carries the plan id, e.g. id 12 under "实验" links to
                            // "StPlanDetailsViewSy.aspx?id=12".
                            hyperLink_select.NavigateUrl = "StPlanDetailsViewSy.aspx?id=" + e.Row.Cells[0].Text;
                        }
                        break;
                    case "专业":
                        if (e.Row.RowType == DataControlRowType.DataRow)
                        {
                            hyperLink_select.NavigateUrl = "StPlanDetailsViewZy.aspx?id=" + e.Row.Cells[0].Text;
                        }
                        break;
                    default:
                        // Any category other than the two named cases links to the Pt detail page.
                        if (e.Row.RowType == DataControlRowType.DataRow)
                        {
                            hyperLink_select.NavigateUrl = "StPlanDetailsViewPt.aspx?id=" + e.Row.Cells[0].Text;
                        }
                        break;
                }

            }
        }
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // FindControl runs for every row, but the result is used only on data rows.
            HyperLink hyperLink_select = (HyperLink)e.Row.FindControl("HyperLink_select");
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Cell 0, hidden by GridView1RowCreated, supplies the id, e.g. id 7 links to
                // "SemesterPlanV.aspx?id=7&type=m".
                hyperLink_select.NavigateUrl = "SemesterPlanV.aspx?id=" + e.Row.Cells[0].Text + "&type=m";
            }
        }
    }
}
