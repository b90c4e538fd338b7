/*
 * Lets a signed-in teacher write, save and submit the teaching plan for one of their classes in
 * the current semester, and shows the plan's review records. Page_Load fills the semester label,
 * then the class list, then the plan and its reviews. The order matters because each step reads
 * the control that the step before it set. The save and submit handlers read the plan's state
 * again, then either update the stored row by the id kept in lbId or insert a new one, using the
 * posted HiddenField1 text as the content. A plan in state 编辑 opens in the edit panel, and any
 * other state is shown read-only through Show; the shared dsinfo and trinfo fields are overwritten
 * by each query or write and read right after it.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Data.SqlClient;
using System.Data;
using System.Web.Configuration;
using System.Security.Cryptography;
namespace Web.sy.show
{
    public partial class SemesterPlan : System.Web.UI.Page
    {
        /// <summary>
        /// Result of the latest insert or update; the handlers read StrException for an error and
        /// SuccessRows for how many rows changed.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Result of the latest query, overwritten by every Show method and handler, so each one
        /// reads it straight after its own call.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Replaced by the session's user object in Page_Load and the save handlers; its MgId
        /// filters the class list and, with MgName, is stored on new plans.
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        readonly SY.BLL.SYTeacherClass sy_teacherclassBLL = new SY.BLL.SYTeacherClass();
        readonly SY.BLL.SYCheck sy_checkBLL = new SY.BLL.SYCheck();
        readonly SY.BLL.SYSemesterPlan sy_semester_planBLL = new SY.BLL.SYSemesterPlan();

        /// <summary>
        /// Plan text for the edit area: emptied by ShowPlan, filled from the decoded stored
        /// contents while the plan is still 编辑, and set back to the posted HiddenField1 value when
        /// a save fails and the handler returns, so the user's text is kept.
        /// </summary>
        public string InitialContent { get; set; }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Without a signed-in user in the session, the request is sent to the site root
                // page.
                if (Session["mg"] == null)
                {

                    Response.Redirect("/Default.aspx");

                }
                mg = ((GARTATRO.Model.Mg)Session["mg"]);

                // Order matters: ShowTeacherClass queries by lbSemester.Text, and ShowPlan and
                // ShowCheck read rblCourse's selected value, which ShowTeacherClass sets to the
                // first class.
                ShowSemester();
                ShowTeacherClass();
                ShowPlan();
                ShowCheck();
            }
        }
        /// <summary>
        /// 显示教师班级
        /// </summary>
        private void ShowTeacherClass()
        {

            // Lists the user's classes for the current semester; each item's value packs grade,
            // class and course code as "grade,class,coursecode", e.g. "3,2,C", which every other
            // method splits back into those three parts.
            dsinfo = sy_teacherclassBLL.SelectTeacherClass(lbSemester.Text, "", mg.MgId);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript
                    .RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" +
                        dsinfo.StrException + "')</script>");
                return;
            }
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                ListItem item = new ListItem
                {
                    Text = dsinfo.Ds.Tables[0].Rows[i]["grade"].ToString() + "年级" + dsinfo.Ds.Tables[0].Rows[i]["class"].ToString() + "班" + dsinfo.Ds.Tables[0].Rows[i]["coursename"].ToString(),
                    Value = dsinfo.Ds.Tables[0].Rows[i]["grade"].ToString() + "," + dsinfo.Ds.Tables[0].Rows[i]["class"].ToString() + "," + dsinfo.Ds.Tables[0].Rows[i]["coursecode"].ToString()
                };
                rblCourse.Items.Add(item);

            }
            // Preselecting the first class lets ShowPlan load a plan without a click; with no
            // classes, SelectedValue stays empty.
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }
        }
        /// <summary>
        /// 当前学期
        /// </summary>
        private void ShowSemester()
        {
            // Queries semesters by the flag 是 and takes the first row's name; if no row matches,
            // lbSemester is left unchanged.
            dsinfo = sy_semesterBLL.Select("是");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript
                    .RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" +
                        dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }

        /// <summary>
        /// 显示计划
        /// </summary>
        private void ShowPlan()
        {
            // Starts from an empty edit area, which stays empty when no plan row exists yet, so
            // the user writes a new plan.
            InitialContent = string.Empty;
            plView.Visible = false;
            plEDit.Visible = true;
            // Splitting "3,2,C" gives grade str[0]="3", class str[1]="2" and course code
            // str[2]="C"; an empty selection gives one empty part and a value with an extra comma
            // gives more than three, so either case skips loading.
            string[] str = rblCourse.SelectedValue.Split(',');
            if (str.Length == 3)
            {
                pl.Visible = true;
                dsinfo = sy_semester_planBLL.Select(lbSemester.Text, str[2], str[0], str[1], "jxjh");
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript
                        .RegisterStartupScript(this.GetType(), "",
                        "<script>alert('" +
                            dsinfo.StrException + "')</script>");
                    return;
                }

                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // Kept in lbId for the save handlers, which update the plan by this id on a
                    // later postback.
                    lbId.Text = dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();
                    // Only a plan still in state 编辑 can be edited; any other state, such as 待审核
                    // after submission, is shown read-only by Show.
                    if (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString() == "编辑")
                    {
                        plEDit.Visible = true;
                        plView.Visible = false;
                        // Contents are stored URL-encoded, so they are decoded before going back
                        // into the edit area.
                        InitialContent = HttpUtility.UrlDecode(dsinfo.Ds.Tables[0].Rows[0]["sycontents"].ToString());
                    }
                    else
                    {
                        Show();
                    }

                }
                ShowCheck();
            }
        }

        /// <summary>
        /// Runs on postback when another class is picked; ShowPlan reloads that class's plan, view
        /// mode and review list.
        /// </summary>
        protected void RblCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowPlan();
        }
        private void ShowCheck()
        {
            // The grid is cleared and hidden first, so reviews of a previous class do not remain
            // if no class is selected or the query fails.
            GridView1.Visible = false;
            GridView1.DataSource = null;
            GridView1.DataBind();
            string[] str = rblCourse.SelectedValue.Split(',');
            if (str.Length == 3)
            {
                // Review records are looked up by the same semester, course, grade and class, with
                // the review kind 教学计划审核.
                dsinfo = sy_checkBLL.SelectCheck1(lbSemester.Text, str[2], str[0], str[1], "教学计划审核");
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript
                        .RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" +
                        dsinfo.StrException + "')</script>");
                    return;
                }
                GridView1.Visible = true;
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
            }

        }

        /// <summary>
        /// Submits the plan for review: an editable existing plan is updated to 待审核, a missing plan
        /// is inserted as 待审核, and a plan already in another state is left as it is and only shown.
        /// </summary>
        protected void BtCheckClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {

                Response.Redirect("/Default.aspx");

            }
            mg = ((GARTATRO.Model.Mg)Session["mg"]);


            string[] str = rblCourse.SelectedValue.Split(',');
            if (str.Length == 3)
            {
                // The state is read again from the database rather than from the page, so a plan
                // whose state moved past 编辑 after rendering is not updated.
                dsinfo = sy_semester_planBLL.Select(lbSemester.Text, str[2], str[0], str[1], "jxjh");
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript
                        .RegisterStartupScript(this.GetType(), "",
                        "<script>alert('" +
                            dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    if (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString() == "编辑")
                    {
                        // Updates the row whose id ShowPlan stored in lbId with the posted editor
                        // text from HiddenField1.
                        trinfo = sy_semester_planBLL.UpContents(lbId.Text, HiddenField1.Value, "待审核");
                        if (trinfo.StrException != null)
                        {
                            this.Page.ClientScript
                                .RegisterStartupScript(this.GetType(), "",
                                "<script>alert('" +
                                    trinfo.StrException + "')</script>");
                            return;
                        }
                        if (trinfo.SuccessRows > 0)
                        {
                            this.Page.ClientScript
                                .RegisterStartupScript(this.GetType(), "",
                                "<script>alert('保存成功。')</script>");
                        }
                        else
                        {
                            this.Page.ClientScript
                               .RegisterStartupScript(this.GetType(), "",
                               "<script>alert('保存失败。')</script>");
                        }
                    }

                }
                else
                {
                    // The title joins the semester name, grade, class and course code; e.g.
                    // semester S with "3,2,C" gives S3年级2班C教学计划.
                    string sytitle = lbSemester.Text + str[0] + "年级" + str[1] + "班" + str[2] + "教学计划";
                    trinfo = sy_semester_planBLL.Ins(lbSemester.Text, str[2], str[0], str[1], mg.MgId, mg.MgName,
                        sytitle, HiddenField1.Value, "", "待审核", "jxjh");
                    if (trinfo.StrException != null)
                    {
                        this.Page.ClientScript
                            .RegisterStartupScript(this.GetType(), "",
                            "<script>alert('" +
                                trinfo.StrException + "')</script>");
                        // Puts the posted text back into the edit area so it is not lost after the
                        // error.
                        InitialContent = HiddenField1.Value;
                        return;
                    }
                    if (trinfo.SuccessRows > 0)
                    {
                        this.Page.ClientScript
                            .RegisterStartupScript(this.GetType(), "",
                            "<script>alert('保存成功。')</script>");
                    }
                    else
                    {
                        this.Page.ClientScript
                           .RegisterStartupScript(this.GetType(), "",
                           "<script>alert('保存失败。')</script>");
                        InitialContent = HiddenField1.Value;
                        return;
                    }


                }
            }
            // Reached after a successful insert or after the update branch, whatever its row
            // count; switches to the read-only view of the stored plan.
            Show();

        }





        /// <summary>
        /// Saves the plan as a draft in state 编辑, updating an editable row or inserting a new one,
        /// then reloads it through ShowPlan so the edit area shows the stored text.
        /// </summary>
        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {

                Response.Redirect("/Default.aspx");

            }
            mg = ((GARTATRO.Model.Mg)Session["mg"]);
            string[] str = rblCourse.SelectedValue.Split(',');
            if (str.Length == 3)
            {
                dsinfo = sy_semester_planBLL.Select(lbSemester.Text, str[2], str[0], str[1], "jxjh");
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript
                        .RegisterStartupScript(this.GetType(), "",
                        "<script>alert('" +
                            dsinfo.StrException + "')</script>");
                    InitialContent = HiddenField1.Value;
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    if (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString() == "编辑")
                    {
                        trinfo = sy_semester_planBLL.UpContents(lbId.Text, HiddenField1.Value, "编辑");
                        if (trinfo.StrException != null)
                        {
                            this.Page.ClientScript
                                .RegisterStartupScript(this.GetType(), "",
                                "<script>alert('" +
                                    trinfo.StrException + "')</script>");
                            InitialContent = HiddenField1.Value;
                            return;
                        }
                        if (trinfo.SuccessRows > 0)
                        {
                            this.Page.ClientScript
                                .RegisterStartupScript(this.GetType(), "",
                                "<script>alert('保存成功。')</script>");
                        }
                        else
                        {
                            this.Page.ClientScript
                               .RegisterStartupScript(this.GetType(), "",
                               "<script>alert('保存失败。')</script>");
                            InitialContent = HiddenField1.Value;
                        }
                    }
                    else
                    {
                        // A plan past 编辑 is not overwritten; it is shown read-only, and the
                        // ShowPlan call below renders it the same way again.
                        Show();
                    }



                }
                else
                {
                    string sytitle = lbSemester.Text + str[0] + "年级" + str[1] + "班" + str[2] + "教学计划";
                    trinfo = sy_semester_planBLL.Ins(lbSemester.Text, str[2], str[0], str[1], mg.MgId, mg.MgName,
                        sytitle, HiddenField1.Value, "", "编辑", "jxjh");
                    if (trinfo.StrException != null)
                    {
                        this.Page.ClientScript
                            .RegisterStartupScript(this.GetType(), "",
                            "<script>alert('" +
                                trinfo.StrException + "')</script>");
                        InitialContent = HiddenField1.Value;
                        return;
                    }
                    if (trinfo.SuccessRows > 0)
                    {
                        this.Page.ClientScript
                            .RegisterStartupScript(this.GetType(), "",
                            "<script>alert('保存成功。')</script>");
                    }
                    else
                    {
                        this.Page.ClientScript
                           .RegisterStartupScript(this.GetType(), "",
                           "<script>alert('保存失败。')</script>");
                        InitialContent = HiddenField1.Value;
                        return;
                    }


                }
                // Reloading from the database sets InitialContent to the stored, decoded contents
                // and refreshes the review list.
                ShowPlan();
            }


        }

        /// <summary>
        /// Shows the stored plan read-only: it makes plView visible, hides plEDit, and fills the
        /// header line, title and decoded contents; with no stored row, the view is hidden and
        /// emptied.
        /// </summary>
        private void Show()
        {
            string[] str = rblCourse.SelectedValue.Split(',');
            if (str.Length == 3)
            {
                dsinfo = sy_semester_planBLL.Select(lbSemester.Text, str[2], str[0], str[1], "jxjh");
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript
                        .RegisterStartupScript(this.GetType(), "",
                        "<script>alert('" +
                            dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    plView.Visible = true;
                    plEDit.Visible = false;
                    lbInfo.Text = "学期:" + dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString() +
                       " 学科：" + dsinfo.Ds.Tables[0].Rows[0]["coursename"].ToString() +
                    " 班级：" + dsinfo.Ds.Tables[0].Rows[0]["grade"].ToString() + "年级" +
                        dsinfo.Ds.Tables[0].Rows[0]["classname"].ToString() + "班 教师：" +
                        dsinfo.Ds.Tables[0].Rows[0]["teachername"].ToString();
                    lbBiaoti.Text = dsinfo.Ds.Tables[0].Rows[0]["sytitle"].ToString();
                    // The decoded contents are set as the element's inner HTML, so markup in them
                    // is rendered rather than shown as text.
                    viewneirong.InnerHtml = HttpUtility.UrlDecode(dsinfo.Ds.Tables[0].Rows[0]["sycontents"].ToString());
                }
                else
                {
                    plView.Visible = false;
                    viewneirong.InnerHtml = "";
                    lbInfo.Text = "";
                }
                ShowCheck();
            }
        }

        /// <summary>
        /// Handles the error ASP.NET raises when posted values, such as markup in the editor's
        /// hidden field, fail request validation. It writes a short message with a back link and
        /// clears the error so the default error page is not shown; other errors pass through.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception lastErrorWrapper = Server.GetLastError();
            Exception lastError = Context.Server.GetLastError();
            if (lastError is HttpRequestValidationException)
            {
                System.Web.HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                System.Web.HttpContext.Current.Server.ClearError();
            }
        }

        protected void LbPlanClick(object sender, EventArgs e)
        {
            // Server.Transfer runs SemesterPlan.aspx again on the server within the same request,
            // with no browser redirect, so the address bar does not change.
            Server.Transfer("SemesterPlan.aspx");

        }

        protected void BtSumClick(object sender, EventArgs e)
        {
            // Hands the request to SemesterSum.aspx on the server in the same way.
            Server.Transfer("SemesterSum.aspx");
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {

            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division spreads 100% over the cells: 3 cells give 33% each and 7 give 14%
            // each, and the remainder is left unassigned.
            int width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                // Applied to every cell of every row type, because RowCreated fires for header and
                // data rows alike.
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
    }
}
