/*
 * Builds a review page where the signed-in user picks a course, a grade and a teacher for the
 * current semester, sees that teacher's documents in four categories with counts, and records a
 * score and note for each category. Selection flows down one chain on first load and on each
 * selection change: showsemester, showCourse, showGrade, viewteacher, then viewteacherYW_all,
 * which rebinds the document lists and calls the four view methods that read existing check
 * records. Each save button either updates today's record or inserts a new one, then refreshes
 * only its own category. Every query and save keys on lbSemester.Text and the selected values, so
 * the controls must be filled in that order.
 */
using System;
using System.Data;

using System.Web.UI;

using System.Web.UI.WebControls;

using GARTATRO.Model;
using SY.BLL;
using GARTATRO.BLL;
using System.Data.SqlClient;

using System.Web;

using KQ.BLL;

namespace Web.sy.show
{
    /// <summary>
    /// Code-behind for the page; the control fields below are matched by ID to the markup's server
    /// controls.
    /// </summary>
    public class m_teachercheck : System.Web.UI.Page
    {
        /// <summary>
        /// Result of the most recent save call; its strException is checked after each insert or
        /// update.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Shared result holder reused by every query on the page; each call overwrites it, so a
        /// value must be read before the next query runs.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Replaced with the object stored in Session["mg"] before use; its mgid and mgname go into
        /// queries and saves, and its cu() is passed when parsing check dates.
        /// </summary>
        mg mg = new mg();

        /// <summary>
        /// One business-layer instance per table used here, created with each page instance.
        /// </summary>
        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        SY.BLL.SY_Coursegrade sy_coursegradeBLL = new SY.BLL.SY_Coursegrade();
        SY.BLL.SY_Teacherclass sy_teacherclassBLL = new SY.BLL.SY_Teacherclass();
        SY.BLL.SY_Semester_plan sy_Semester_planBLL = new SY.BLL.SY_Semester_plan();
        SY.BLL.SY_Teachercheck sy_teachercheckBLL = new SY.BLL.SY_Teachercheck();
        SY.BLL.SY_Suibi sy_suibiBLL = new SY.BLL.SY_Suibi();

        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm fom;
        protected Label lbSemester;
        protected HyperLink HyperLink1;
        protected RadioButtonList rblCourse;
        protected RadioButtonList rblGrade;
        protected DropDownList ddlTeacher;
        protected LinkButton lbtJiaoan;
        protected Panel plJiaoan;
        protected GridView GridView4;
        protected GridView gvJiaoanview;
        protected TextBox tbJiaoanScore;
        protected TextBox tbJiaoanNote;
        protected Button btAddjiaoan;
        protected RequiredFieldValidator RequiredFieldValidator9;
        protected RegularExpressionValidator RegularExpressionValidator17;
        protected LinkButton lbtJiaoan_c;
        protected LinkButton lbtSuibi;
        protected Panel plSuibi;
        protected DataList DataList1;
        protected GridView gvSuibiScore;
        protected TextBox tbSuibi;
        protected TextBox tbSuibiNote;
        protected Button btAddSuibi;
        protected RequiredFieldValidator RequiredFieldValidator10;
        protected RegularExpressionValidator RegularExpressionValidator18;
        protected LinkButton lbtSuibi_c;
        protected LinkButton lbtJihua;
        protected Panel plJihua;
        protected GridView GridView1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divJihuaScore_view;
        protected Label lbJihuaScore;
        protected Label lbJihuaNote;
        protected Label lbJihuaDate;
        protected Label lbJihuaid;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divJihuaScore;
        protected TextBox tbJihuaScore;
        protected TextBox tbJihuaNote;
        protected Button btAddjihua;
        protected RequiredFieldValidator RequiredFieldValidator11;
        protected RegularExpressionValidator RegularExpressionValidator19;
        protected LinkButton lbtJihua_c;
        protected LinkButton lbtZongji;
        protected Panel plZongjie;
        protected GridView GridView2;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divZongjie_view;
        protected Label lbZongjieScore;
        protected Label lbZongjieNote;
        protected Label lbZongjieDate;
        protected Label lbZongjieid;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divZongjie;
        protected TextBox tbZongjieScore;
        protected TextBox tbZongjieNote;
        protected Button btAddzongfen;
        protected RequiredFieldValidator RequiredFieldValidator12;
        protected RegularExpressionValidator RegularExpressionValidator20;
        protected LinkButton lbtZongjie_c;


        /// <summary>
        /// Runs the fill chain only on the first request; postbacks rely on the controls keeping
        /// their lists, selections and label text between requests.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // Without a session object the user is sent to /default.aspx; Response.Redirect
                // ends the response, so nothing below runs in that case.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];

                // showsemester must run first because showCourse and everything after it read the
                // semester name from lbSemester.
                showsemester();
                showCourse();

            }

        }


        #region 显示学期
        private void showsemester()
        {
            // Asks for semesters flagged "是" and takes the name from the first row; if none come
            // back, the label keeps its markup text and later queries run with that.
            dsinfo = sy_semesterBLL.selectsemester("是");
            if (dsinfo.strException != null)
            {
                // Errors become a browser alert, with the message escaped for a JavaScript string
                // literal. Every alert on the page uses the same type and empty key, so within one
                // request only the first registered alert is emitted.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
            }

        }
        #endregion




        /*课程*/
        #region 显示课程
        private void showCourse()
        {
            // Checked again here because showCourse reads mg itself rather than relying on
            // Page_Load having set it.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];


            // Lists the courses linked to the signed-in user's mgid for this semester with the
            // "常规" filter; coursename is shown and coursecode is the value passed down the chain.
            dsinfo = sy_coursegradeBLL.select_staffid(lbSemester.Text, mg.mgid, "常规");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }

            rblCourse.DataSource = dsinfo.ds;
            rblCourse.DataTextField = "coursename";
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();
            // Preselects the first course so rblCourse.SelectedValue is not empty when showGrade
            // queries grades.
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }
            // Runs even with no courses; showGrade then skips its query and still calls
            // viewteacher.
            showGrade();


        }
        #endregion
        /// <summary>
        /// A new course restarts the chain from grades, which in turn reloads teachers and
        /// documents.
        /// </summary>
        protected void rblCourse_SelectedIndexChanged(object sender, EventArgs e)
        {
            showGrade();
        }
        #region 显示年级
        /// <summary>
        /// 显示年级
        /// </summary>
        private void showGrade()
        {
            // Cleared first so a course with no grade row leaves the list empty instead of showing
            // the previous course's grades.
            rblGrade.Items.Clear();
            if (rblCourse.Items.Count > 0)
            {
                dsinfo = sy_coursegradeBLL.selectCoursegrade(lbSemester.Text, rblCourse.SelectedValue);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }

                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // The grade column is one string split on "、" into separate list items, so
                    // "A、B" gives two radio buttons, A and B. Only the first returned row is used.
                    rblGrade.DataSource = dsinfo.ds.Tables[0].Rows[0]["grade"].ToString().Split('、');
                    rblGrade.DataBind();

                }
                // With grades, the first is preselected for viewteacher; without any, GridView1 is
                // emptied here, and viewteacher will also skip its teacher query.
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
            viewteacher();

        }
        #endregion
        /// <summary>
        /// A different grade reloads teachers and all document lists.
        /// </summary>
        protected void rblGrade_SelectedIndexChanged(object sender, EventArgs e)
        {
            viewteacher();
        }


        /// <summary>
        /// Hides the first column, which holds the record id that GridView1_RowDataBound puts into
        /// each row link.
        /// </summary>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;

        }
        /// <summary>
        /// Choosing another teacher reloads only the document lists and check records, not the
        /// course or grade lists.
        /// </summary>
        protected void ddlTeacher_SelectedIndexChanged(object sender, EventArgs e)
        {
            viewteacherYW_all();
        }
        #region 显示授课老师及文件
        /// <summary>
        /// 显示授课老师
        /// </summary>
        private void viewteacher()
        {
            // Emptied first so that with no grade the dropdown has no teacher and the downstream
            // queries receive an empty SelectedValue.
            ddlTeacher.Items.Clear();
            if (rblGrade.Items.Count > 0)
            {
                // Filters by semester, course code and grade text with an empty last argument;
                // teachername is shown and teacherid is the value. No item is selected here, so
                // the dropdown's first item is the one used downstream.
                dsinfo = sy_teacherclassBLL.selectTeacher(lbSemester.Text, rblCourse.SelectedValue, rblGrade.SelectedItem.Text, "");
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }
                ddlTeacher.DataSource = dsinfo.ds.Tables[0];
                ddlTeacher.DataTextField = "teachername";
                ddlTeacher.DataValueField = "teacherid";
                ddlTeacher.DataBind();
            }
            // Runs even when no grade exists, so the grids below are always cleared for the
            // current selection.
            viewteacherYW_all();

        }



        /// <summary>
        /// Reloads all four document lists for the selected course and teacher, then the four check
        /// records. Every list is cleared and three panels hidden first, so an error partway leaves
        /// earlier lists filled, later ones empty and the check sections not refreshed, since each
        /// failure returns before the view calls.
        /// </summary>
        private void viewteacherYW_all()
        {
            GridView1.DataSource = null;
            GridView1.DataBind();

            GridView2.DataSource = null;
            GridView2.DataBind();

            DataList1.DataSource = null;
            DataList1.DataBind();


            GridView4.DataSource = null;
            GridView4.DataBind();

            // Collapses the expandable panels after a selection change; plJiaoan's visibility is
            // not changed here.
            plJihua.Visible = false;
            plZongjie.Visible = false;
            plSuibi.Visible = false;


            // Documents of category "jxjh" feed GridView1 and the count shown on lbtJihua; for
            // example, 3 bound rows give a link text ending in "（3篇)".
            dsinfo = sy_Semester_planBLL.select_Semester_Plan_teacher(lbSemester.Text, rblCourse.SelectedValue, ddlTeacher.SelectedValue, "jxjh");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }

            GridView1.DataSource = dsinfo.ds.Tables[0];
            GridView1.DataBind();
            lbtJihua.Text = "显示教学计划（" + GridView1.Rows.Count.ToString() + "篇)";


            // Same query with category "jxzj", feeding GridView2 and the count on lbtZongji.
            dsinfo = sy_Semester_planBLL.select_Semester_Plan_teacher(lbSemester.Text, rblCourse.SelectedValue, ddlTeacher.SelectedValue, "jxzj");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }

            GridView2.DataSource = dsinfo.ds.Tables[0];
            GridView2.DataBind();
            lbtZongji.Text = "显示教学总结（" + GridView2.Rows.Count.ToString() + "篇)";


            // The "jxsb" documents go to DataList1, whose item count also becomes the running
            // total saved with each btAddSuibi score.
            dsinfo = sy_suibiBLL.select_Semester_Plan_teacher(lbSemester.Text, rblCourse.SelectedValue, ddlTeacher.SelectedValue, "jxsb");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }

            DataList1.DataSource = dsinfo.ds.Tables[0];
            DataList1.DataBind();
            lbtSuibi.Text = "显示教学随笔（" + DataList1.Items.Count.ToString() + "篇)";


            // This list comes from a separate plan table filtered by the status "完成"; its row
            // count labels lbtJiaoan and is saved with each btAddjiaoan score.
            SY.BLL.SY_Plan sy_PlanBLL = new SY.BLL.SY_Plan();
            dsinfo = sy_PlanBLL.select_Plan_teacher(lbSemester.Text, rblCourse.SelectedValue, ddlTeacher.SelectedValue, "完成");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }

            GridView4.DataSource = dsinfo.ds.Tables[0];
            GridView4.DataBind();
            lbtJiaoan.Text = "显示教案（" + GridView4.Rows.Count.ToString() + "篇)";



            // Check records are read only after all four lists are bound; each view method shows
            // the scores for the same course and teacher.
            viewjihua();
            viewzongjie();
            viewsuibi();
            viewjiaoan();

        }

        /// <summary>
        /// Shows the "jxjh" check record: with a row, the first row's score, date, id and note fill
        /// the view labels; without one, the labels are blanked and only the entry form shows.
        /// </summary>
        private void viewjihua()
        {

            dsinfo = sy_teachercheckBLL.selectchecklist(lbSemester.Text, rblCourse.SelectedValue, ddlTeacher.SelectedValue, "jxjh");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                divJihuaScore_view.Visible = true;
                // lbJihuaid and lbJihuaDate keep these values across the postback, so btAddjihua
                // knows which row to update and whether it may.
                lbJihuaScore.Text = dsinfo.ds.Tables[0].Rows[0]["score"].ToString();
                lbJihuaDate.Text = dsinfo.ds.Tables[0].Rows[0]["checkdate"].ToString();
                lbJihuaid.Text = dsinfo.ds.Tables[0].Rows[0]["id"].ToString();
                // The "考核备注：" prefix is added only to a non-empty note, so an empty note shows
                // nothing.
                if (dsinfo.ds.Tables[0].Rows[0]["checknote"].ToString() != "")
                {
                    lbJihuaNote.Text = "考核备注：" + dsinfo.ds.Tables[0].Rows[0]["checknote"].ToString();
                }
                else
                {
                    lbJihuaNote.Text = "";
                }
                // The entry form stays open only while the stored check is from today or has no
                // date; a record dated any earlier day hides divJihuaScore, so the score can only
                // be viewed. The date is parsed using mg.cu().
                if (lbJihuaDate.Text.Trim() != "")
                {
                    if (Convert.ToDateTime(lbJihuaDate.Text.Trim(), mg.cu()).Date == System.DateTime.Now.Date)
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
                divJihuaScore.Visible = true;
                divJihuaScore_view.Visible = false;
                lbJihuaScore.Text = "";
                lbJihuaDate.Text = "";
                lbJihuaid.Text = "";
                lbJihuaNote.Text = "";

            }
        }
        /// <summary>
        /// Same logic as viewjihua for the "jxzj" category, filling the Zongjie labels and toggling
        /// divZongjie.
        /// </summary>
        private void viewzongjie()
        {

            dsinfo = sy_teachercheckBLL.selectchecklist(lbSemester.Text, rblCourse.SelectedValue, ddlTeacher.SelectedValue, "jxzj");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                divZongjie_view.Visible = true;
                lbZongjieScore.Text = dsinfo.ds.Tables[0].Rows[0]["score"].ToString();
                lbZongjieDate.Text = dsinfo.ds.Tables[0].Rows[0]["checkdate"].ToString();
                lbZongjieid.Text = dsinfo.ds.Tables[0].Rows[0]["id"].ToString();
                if (dsinfo.ds.Tables[0].Rows[0]["checknote"].ToString() != "")
                {
                    lbZongjieNote.Text = "考核备注：" + dsinfo.ds.Tables[0].Rows[0]["checknote"].ToString();
                }
                else
                {
                    lbZongjieNote.Text = "";
                }

                // A record from today or one with no date keeps divZongjie open for editing; an
                // older one leaves only the view.
                if (lbZongjieDate.Text.Trim() != "")
                {
                    if (Convert.ToDateTime(lbZongjieDate.Text.Trim(), mg.cu()).Date == System.DateTime.Now.Date)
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
        /// Unlike the single-record sections, all "jxsb" check records are bound to gvSuibiScore,
        /// one row per check; btAddSuibi reads the last row to choose between update and insert.
        /// </summary>
        private void viewsuibi()
        {
            dsinfo = sy_teachercheckBLL.selectchecklist(lbSemester.Text, rblCourse.SelectedValue, ddlTeacher.SelectedValue, "jxsb");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }

            gvSuibiScore.DataSource = dsinfo.ds.Tables[0];
            gvSuibiScore.DataBind();


        }
        /// <summary>
        /// Binds every "jxja" check record to gvJiaoanview; btAddjiaoan uses its last row the same
        /// way.
        /// </summary>
        private void viewjiaoan()
        {

            dsinfo = sy_teachercheckBLL.selectchecklist(lbSemester.Text, rblCourse.SelectedValue, ddlTeacher.SelectedValue, "jxja");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }

            gvJiaoanview.DataSource = dsinfo.ds.Tables[0];
            gvJiaoanview.DataBind();


        }
        #endregion
        /// <summary>
        /// These link buttons only toggle panel visibility; the data inside was already bound by
        /// viewteacherYW_all.
        /// </summary>
        protected void lbtJihua_Click(object sender, EventArgs e)
        {
            plJihua.Visible = true;

        }
        protected void lbtJihua_c_Click(object sender, EventArgs e)
        {
            plJihua.Visible = false;

        }
        protected void lbtZongji_Click(object sender, EventArgs e)
        {
            plZongjie.Visible = true;

        }
        protected void lbtZongjie_c_Click(object sender, EventArgs e)
        {
            plZongjie.Visible = false;

        }
        protected void lbtSuibi_Click(object sender, EventArgs e)
        {
            plSuibi.Visible = true;
        }
        protected void lbtSuibi_c_Click(object sender, EventArgs e)
        {
            plSuibi.Visible = false;
        }
        protected void lbtJiaoan_Click(object sender, EventArgs e)
        {
            plJiaoan.Visible = true;

        }
        protected void lbtJiaoan_c_Click(object sender, EventArgs e)
        {
            plJiaoan.Visible = false;

        }

        #region 保存考核记录
        /// <summary>
        /// 教学计划考核记录
        /// </summary>
        protected void btAddjihua_Click(object sender, EventArgs e)
        {
            // mg must come from the session here because its mgid and mgname are saved with the
            // check and its cu() parses the stored date.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];


            // A blank score stops the save with an alert before any parsing.
            if (tbJihuaScore.Text.Trim() == "")
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写分数。')</script>");
                return;
            }
            double score = 0;
            try
            {
                score = Convert.ToDouble(tbJihuaScore.Text.Trim());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('分数格式不正确。')</script>");
                return;
            }
            // A filled date label means the shown record is updated by lbJihuaid only if it is
            // dated today; for an older date nothing is saved. An empty date label leads to
            // inserting a new "jxjh" record for the selected teacher.
            if (lbJihuaDate.Text.Trim() != "")
            {
                if (Convert.ToDateTime(lbJihuaDate.Text.Trim(), mg.cu()).Date == System.DateTime.Now.Date)
                {
                    trinfo = sy_teachercheckBLL.updateteacherchecked(score, tbJihuaNote.Text.Trim(), "", mg.mgid, mg.mgname, lbJihuaid.Text);
                }
            }
            else
            {
                if (ddlTeacher.SelectedItem == null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择授课老师。')</script>");
                    return;
                }
                trinfo = sy_teachercheckBLL.insteacherchecked(lbSemester.Text, rblCourse.SelectedValue, ddlTeacher.SelectedValue, ddlTeacher.SelectedItem.Text, "jxjh", score, tbJihuaNote.Text.Trim(), "", mg.mgid, mg.mgname);

            }
            // A failed save alerts and skips the refresh, so the form keeps what was typed.
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }

            // Rereads the record so the view labels show the saved score, and the id and date are
            // ready for another save today.
            viewjihua();

        }
        /// <summary>
        /// Mirrors btAddjihua for the "jxzj" category, using the Zongjie controls and lbZongjieid.
        /// </summary>
        protected void btAddzongfen_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];


            if (tbZongjieScore.Text.Trim() == "")
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写分数。')</script>");
                return;
            }
            double score = 0;
            try
            {
                score = Convert.ToDouble(tbZongjieScore.Text.Trim());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('分数格式不正确。')</script>");
                return;
            }
            // Same rule: update today's record by lbZongjieid, save nothing for an older one, and
            // insert when the date label is empty.
            if (lbZongjieDate.Text.Trim() != "")
            {
                if (Convert.ToDateTime(lbZongjieDate.Text.Trim(), mg.cu()).Date == System.DateTime.Now.Date)
                {
                    trinfo = sy_teachercheckBLL.updateteacherchecked(score, tbZongjieNote.Text.Trim(), "", mg.mgid, mg.mgname, lbZongjieid.Text);
                }
            }
            else
            {
                if (ddlTeacher.SelectedItem == null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择授课老师。')</script>");
                    return;
                }
                trinfo = sy_teachercheckBLL.insteacherchecked(lbSemester.Text, rblCourse.SelectedValue, ddlTeacher.SelectedValue, ddlTeacher.SelectedItem.Text, "jxzj", score, tbZongjieNote.Text.Trim(), "", mg.mgid, mg.mgname);

            }
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }

            viewzongjie();

        }
        /// <summary>
        /// Saves a "jxsb" score; unlike the plan and summary sections, an older check never blocks
        /// saving, because a new record is added on each new day.
        /// </summary>
        protected void btAddSuibi_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];


            if (tbSuibi.Text.Trim() == "")
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写分数。')</script>");
                return;
            }
            double score = 0;
            try
            {
                score = Convert.ToDouble(tbSuibi.Text.Trim());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('分数格式不正确。')</script>");
                return;
            }
            // Checked before the insert calls below, which read ddlTeacher.SelectedItem.Text.
            if (ddlTeacher.SelectedItem == null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择授课老师。')</script>");
                return;
            }
            // The last grid row is taken as the latest check. If its lbcheckdate label is today,
            // that row is updated by the id in its hidden first cell; otherwise, or with no rows,
            // a new record is inserted. So two saves on one day leave one row, and saves on two
            // days leave two.
            if (gvSuibiScore.Rows.Count > 0)
            {
                if (Convert.ToDateTime(((Label)gvSuibiScore.Rows[gvSuibiScore.Rows.Count - 1].FindControl("lbcheckdate")).Text.ToString(), mg.cu()).Date == System.DateTime.Now.Date)
                {
                    // The summary text records the DataList1 count at save time; for example, 4
                    // items give "本学期累计完成4篇".
                    trinfo = sy_teachercheckBLL.updateteacherchecked(score, tbSuibiNote.Text.Trim(), "本学期累计完成" + DataList1.Items.Count.ToString() + "篇", mg.mgid, mg.mgname, gvSuibiScore.Rows[gvSuibiScore.Rows.Count - 1].Cells[0].Text);
                }
                else
                {
                    trinfo = sy_teachercheckBLL.insteacherchecked(lbSemester.Text, rblCourse.SelectedValue, ddlTeacher.SelectedValue, ddlTeacher.SelectedItem.Text, "jxsb", score, tbSuibiNote.Text.Trim(), "本学期累计完成" + DataList1.Items.Count.ToString() + "篇", mg.mgid, mg.mgname);
                }
            }
            else
            {
                trinfo = sy_teachercheckBLL.insteacherchecked(lbSemester.Text, rblCourse.SelectedValue, ddlTeacher.SelectedValue, ddlTeacher.SelectedItem.Text, "jxsb", score, tbSuibiNote.Text.Trim(), "本学期累计完成" + DataList1.Items.Count.ToString() + "篇", mg.mgid, mg.mgname);

            }
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }

            viewsuibi();

        }
        /// <summary>
        /// Same update-or-insert rule as btAddSuibi for the category "jxja", using gvJiaoanview and
        /// the GridView4 row count.
        /// </summary>
        protected void btAddjiaoan_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];


            if (tbJiaoanScore.Text.Trim() == "")
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写分数。')</script>");
                return;
            }
            double score = 0;
            try
            {
                score = Convert.ToDouble(tbJiaoanScore.Text.Trim());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('分数格式不正确。')</script>");
                return;
            }
            if (ddlTeacher.SelectedItem == null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择授课老师。')</script>");
                return;
            }
            if (gvJiaoanview.Rows.Count > 0)
            {
                if (Convert.ToDateTime(((Label)gvJiaoanview.Rows[gvJiaoanview.Rows.Count - 1].FindControl("lbcheckdate")).Text.ToString(), mg.cu()).Date == System.DateTime.Now.Date)
                {
                    // The id comes from the hidden first cell of the last row, so that column must
                    // hold the check record id.
                    trinfo = sy_teachercheckBLL.updateteacherchecked(score, tbJiaoanNote.Text.Trim(), "本学期累计完成" + GridView4.Rows.Count.ToString() + "篇", mg.mgid, mg.mgname, gvJiaoanview.Rows[gvJiaoanview.Rows.Count - 1].Cells[0].Text);
                }
                else
                {
                    trinfo = sy_teachercheckBLL.insteacherchecked(lbSemester.Text, rblCourse.SelectedValue, ddlTeacher.SelectedValue, ddlTeacher.SelectedItem.Text, "jxja", score, tbJiaoanNote.Text.Trim(), "本学期累计完成" + GridView4.Rows.Count.ToString() + "篇", mg.mgid, mg.mgname);
                }
            }
            else
            {
                trinfo = sy_teachercheckBLL.insteacherchecked(lbSemester.Text, rblCourse.SelectedValue, ddlTeacher.SelectedValue, ddlTeacher.SelectedItem.Text, "jxja", score, tbJiaoanNote.Text.Trim(), "本学期累计完成" + GridView4.Rows.Count.ToString() + "篇", mg.mgid, mg.mgname);

            }
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }

            // Rebinding gvJiaoanview shows the new or updated row, which the next save on the same
            // day finds as the last row.
            viewjiaoan();

        }

        #endregion



        #region gridview统计
        /// <summary>
        /// Running sum and count for the footer average; both are page fields, so they accumulate
        /// over every data row bound through gvview_RowDataBound within one request.
        /// </summary>
        private double dZongfen = 0.0;
        private int dRow = 0;
        /// <summary>
        /// Adds the fourth cell of each data row as a number and, at the footer, writes the label
        /// and the average rounded to two places. Example: scores 80, 90 and 85.5 give 255.5 / 3 =
        /// 85.1666…, shown as 85.17.
        /// </summary>
        protected void gvview_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                dZongfen += Convert.ToDouble(e.Row.Cells[3].Text);
                dRow += 1;
            }
            if (e.Row.RowType == DataControlRowType.Footer)
            {
                // With no data rows the footer is left unchanged, which avoids dividing by zero.
                if (dRow > 0)
                {
                    e.Row.Cells[1].Text = "平均分";
                    e.Row.Cells[3].Text = Math.Round(dZongfen / dRow, 2).ToString();
                }
            }
        }
        /// <summary>
        /// Hides the first column, which holds the check record id that the save handlers read from
        /// Cells[0].
        /// </summary>
        protected void gvview_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;

        }




        #endregion
        /// <summary>
        /// Sets each plan row's HyperLink_select to a detail page chosen by the course's category.
        /// The course-grade query runs for every row, header and footer included, and the row type
        /// is checked only inside each case.
        /// </summary>
        protected void GridView4_RowDataBound(object sender, GridViewRowEventArgs e)
        {




            dsinfo = sy_coursegradeBLL.selectCoursegrade(lbSemester.Text, rblCourse.SelectedValue);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }

            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                HyperLink HyperLink_select = (HyperLink)e.Row.FindControl("HyperLink_select");
                // Only the first course-grade row's categories value counts: "实验" links to
                // plandetailsview_sy1.aspx, "专业" to plandetailsview_zy1.aspx, and anything else to
                // plandetailsview_pt1.aspx, each with the hidden first cell as id, e.g. "?id=12".
                switch (dsinfo.ds.Tables[0].Rows[0]["categories"].ToString())
                {
                    case "实验":
                        if (e.Row.RowType == DataControlRowType.DataRow)
                        {
                            HyperLink_select.NavigateUrl = "plandetailsview_sy1.aspx?id=" + e.Row.Cells[0].Text;
                        }
                        break;
                    case "专业":
                        if (e.Row.RowType == DataControlRowType.DataRow)
                        {
                            HyperLink_select.NavigateUrl = "plandetailsview_zy1.aspx?id=" + e.Row.Cells[0].Text;
                        }
                        break;
                    default:
                        if (e.Row.RowType == DataControlRowType.DataRow)
                        {
                            HyperLink_select.NavigateUrl = "plandetailsview_pt1.aspx?id=" + e.Row.Cells[0].Text;
                        }
                        break;

                }

            }

        }
        /// <summary>
        /// Points each data row's HyperLink_select at semester_plan_v.aspx with the id from the
        /// hidden first cell and type=m; header and footer rows are skipped.
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {

            HyperLink HyperLink_select = (HyperLink)e.Row.FindControl("HyperLink_select");
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                HyperLink_select.NavigateUrl = "semester_plan_v.aspx?id=" + e.Row.Cells[0].Text + "&type=m";
            }

        }
    }
}
