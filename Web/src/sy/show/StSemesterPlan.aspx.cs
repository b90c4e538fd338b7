/*
 * Lets a club teacher write, save and submit the current semester's activity plan for each club
 * they lead, and see that plan's review records. On first load the current semester is shown, then
 * the user's clubs fill a radio list whose values pack "grade,class,coursecode", and the plan and
 * review grid for the first club are displayed. A plan in state "编辑" opens in the editor through
 * InitialContent; any other state switches to the read-only view built by Show. Saving stores
 * HiddenField1.Value with state "编辑", and submitting stores it with "待审核"; either one inserts a
 * new plan when none exists for the club.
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
    /// 标题：社团-学期活动计划页面
    /// </summary>
    public partial class StSemesterPlan : System.Web.UI.Page
    {
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Fields are rebuilt per request, so handlers reload mg from the session; only first-load
        /// code and later handlers that do so use the real user.
        /// </summary>
        Mg mg = new Mg();
        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        private readonly SY.BLL.SYTeacherClass sy_teacherclassBLL = new SY.BLL.SYTeacherClass();
        private readonly SY.BLL.SYCheck sy_checkBLL = new SY.BLL.SYCheck();
        private readonly SY.BLL.SYSemesterPlan sy_semester_planBLL = new SY.BLL.SYSemesterPlan();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Lists and labels are built once; postbacks rely on view state for the radio items,
            // lbSemester and lbId.
            if (Page.IsPostBack == false)
            {
                if (Session["mg"] == null)
                    Response.Redirect("/Default.aspx");
                mg = (Mg)Session["mg"];
                // ShowSemester must run first because every later step reads lbSemester.Text, and
                // ShowTeacherClass must precede ShowPlan, which reads the selected radio value.
                ShowSemester();
                ShowTeacherClass();
                ShowPlan();
                // ShowPlan already ran ShowCheck when a club was selected; with no club selected,
                // this call only hides and clears the grid.
                ShowCheck();
            }
        }
        //显示教学班
        private void ShowTeacherClass()
        {
            // Uses the mg that Page_Load just took from the session.
            dsinfo = sy_teacherclassBLL.SelectSt(lbSemester.Text, mg.MgId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                ListItem radText = new ListItem();
                radText.Text = dsinfo.Ds.Tables[0].Rows[i]["grade"].ToString();
                // The value packs three fields, so grade G, class 2 and code C1 give "G,2,C1";
                // handlers split it back as index 0 grade, 1 class, 2 course code.
                radText.Value = dsinfo.Ds.Tables[0].Rows[i]["grade"].ToString() + "," + dsinfo.Ds.Tables[0].Rows[i]["class"].ToString() + "," + dsinfo.Ds.Tables[0].Rows[i]["coursecode"].ToString();
                rblCourse.Items.Add(radText);
            }
            if (rblCourse.Items.Count > 0)
            {

                // The first club is preselected so ShowPlan has a value; with no clubs,
                // SelectedValue is empty, splitting yields one element, and every handler skips
                // its work.
                rblCourse.Items[0].Selected = true;
            }
        }

        //显示学期
        private void ShowSemester()
        {

            // Takes the first semester flagged "是"; if none exists the label stays empty.
            dsinfo = sy_semesterBLL.Select("是");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }

        //显示计划
        private void ShowPlan()
        {
            // InitialContent is a plain property that is not kept across postbacks, so it is reset
            // here and set only when an editable plan is found; the editor panel is the default.
            InitialContent = string.Empty;
            plView.Visible = false;
            plEDit.Visible = true;
            string[] resultAr = rblCourse.SelectedValue.Split(',');
            // Guards against a missing selection or a field containing a comma, either of which
            // changes the element count.
            if (resultAr.Length == 3)
            {
                pl.Visible = true;
                // Arguments run in the order semester, course code, grade, class, then the fixed
                // type "stjh".
                dsinfo = sy_semester_planBLL.Select(lbSemester.Text, resultAr[2], resultAr[0], resultAr[1], "stjh");
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // lbId keeps the plan id across postbacks through the label's view state, and
                    // UpContents later uses it as the update key.
                    lbId.Text = dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();
                    if (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString() == "编辑")
                    {
                        plEDit.Visible = true;
                        plView.Visible = false;
                        // Stored content is read back through HttpUtility.UrlDecode before it is
                        // placed in the editor.
                        InitialContent = HttpUtility.UrlDecode(dsinfo.Ds.Tables[0].Rows[0]["sycontents"].ToString());
                    }
                    else
                    {
                        // Any state other than "编辑" locks the plan into the read-only view.
                        Show();
                    }
                }
                ShowCheck();

            }
        }

        protected void RblCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowPlan();
        }

        //显示审核
        private void ShowCheck()
        {
            // Cleared first so a failed query or a missing selection leaves no stale review rows
            // on screen.
            GridView1.Visible = false;
            GridView1.DataSource = null;
            GridView1.DataBind();
            string[] resultAr = rblCourse.SelectedValue.Split(',');
            if (resultAr.Length == 3)
            {
                dsinfo = sy_checkBLL.SelectCheck1(lbSemester.Text, resultAr[2], resultAr[0], resultAr[1], "社团活动计划审核");
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                GridView1.Visible = true;
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
            }


        }

        /// <summary>
        /// Submits the plan for review, then always ends on the read-only view.
        /// </summary>
        protected void BtCheckClick(object sender, EventArgs e)
        {

            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (Mg)Session["mg"];
            string[] resultAr = rblCourse.SelectedValue.Split(',');
            if (resultAr.Length == 3)
            {
                dsinfo = sy_semester_planBLL.Select(lbSemester.Text, resultAr[2], resultAr[0], resultAr[1], "stjh");
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {

                    // Only a plan still in "编辑" is updated; a plan in any other state is left
                    // unchanged, but Show still runs below.
                    if (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString() == "编辑")
                    {
                        // Relies on lbId having been set by the last ShowPlan for this same club.
                        trinfo = sy_semester_planBLL.UpContents(lbId.Text, HiddenField1.Value, "待审核");
                        if (trinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            return;
                        }

                        // Zero affected rows means no plan matched lbId.
                        if (trinfo.SuccessRows > 0)
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('保存成功。')</script>");
                        }
                        else
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('保存失败。')</script>");
                        }
                    }

                }
                else
                {
                    // The new plan's title is the semester name, then the grade, then "活动计划".
                    string develop_name = lbSemester.Text + resultAr[0] + "活动计划";
                    trinfo = sy_semester_planBLL.Ins(lbSemester.Text, resultAr[2], resultAr[0], resultAr[1], mg.MgId, mg.MgName, develop_name, HiddenField1.Value, "", "待审核", "stjh");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
            }

            // Reached after a successful update or insert, and also when nothing was saved; with
            // no valid selection, Show does nothing.
            Show();

        }
        //保存编辑的内容
        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            // Saves a draft without submitting it.
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (Mg)Session["mg"];
            string[] resultAr = rblCourse.SelectedValue.Split(',');
            if (resultAr.Length == 3)
            {
                dsinfo = sy_semester_planBLL.Select(lbSemester.Text, resultAr[2], resultAr[0], resultAr[1], "stjh");
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    // The user's text is put back into the editor because InitialContent is not
                    // carried over from the previous request.
                    InitialContent = HiddenField1.Value;
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {

                    if (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString() == "编辑")
                    {
                        // The state stays "编辑", so the plan remains editable.
                        trinfo = sy_semester_planBLL.UpContents(lbId.Text, HiddenField1.Value, "编辑");
                        if (trinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            InitialContent = HiddenField1.Value;
                            return;
                        }

                        if (trinfo.SuccessRows > 0)
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('保存成功。')</script>");
                        }
                        else
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('保存失败。')</script>");
                            InitialContent = HiddenField1.Value;
                        }
                    }
                    else
                    {
                        // A plan that has left "编辑" is not overwritten; the read-only view is
                        // shown instead.
                        Show();
                    }

                }
                else
                {
                    string develop_name = lbSemester.Text + resultAr[0] + "活动计划";
                    // A first save inserts the plan in state "编辑" with an empty fourth-from-last
                    // argument.
                    trinfo = sy_semester_planBLL.Ins(lbSemester.Text, resultAr[2], resultAr[0], resultAr[1], mg.MgId, mg.MgName, develop_name, HiddenField1.Value, "", "编辑", "stjh");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
                // Reloads from the store so the editor shows the saved content and lbId receives
                // the id of a newly inserted plan.
                ShowPlan();
            }
        }

        //查看

        private void Show()
        {
            string[] resultAr = rblCourse.SelectedValue.Split(',');
            if (resultAr.Length == 3)
            {
                // Re-queries instead of reusing the caller's result, so it always shows the stored
                // state.
                dsinfo = sy_semester_planBLL.Select(lbSemester.Text, resultAr[2], resultAr[0], resultAr[1], "stjh");
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    plView.Visible = true;
                    plEDit.Visible = false;
                    lbInfo.Text = "学期:" + dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString() + " 社团名称：" + dsinfo.Ds.Tables[0].Rows[0]["grade"].ToString() + " 指导教师：" + dsinfo.Ds.Tables[0].Rows[0]["teachername"].ToString() + "";
                    lbBiaoti.Text = dsinfo.Ds.Tables[0].Rows[0]["sytitle"].ToString();
                    // Decoded content is inserted as raw HTML into the view container.
                    viewneirong.InnerHtml = HttpUtility.UrlDecode(dsinfo.Ds.Tables[0].Rows[0]["sycontents"].ToString());

                }
                else
                {
                    // With no stored plan, the view panel is hidden and its fields blanked.
                    plView.Visible = false;
                    viewneirong.InnerHtml = "";
                    lbInfo.Text = "";
                }

                // ShowPlan also calls ShowCheck after this, so the grid may be loaded twice in one
                // request.
                ShowCheck();

            }
        }
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception ex = Server.GetLastError();
            // Only request validation exceptions are handled: a message with a back link is
            // written and the error cleared so it stops there; other errors are left untouched.
            if (Server.GetLastError() is HttpRequestValidationException) //确认错误类型
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError(); //清除总错误
            }
        }

        //活动计划统计
        protected void BtSumClick(object sender, EventArgs e)
        {
            // Server.Transfer runs the summary page within this request, so the browser URL does
            // not change.
            Server.Transfer("StSemesterSum.aspx");
        }
        //放在内容中的值
        public string InitialContent { get; set; }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Columns share the width evenly with integer division: 5 cells give 100 / 5 = 20, so
            // each cell gets width:20%.
            int cw = (100 / (e.Row.Cells.Count));
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cw.ToString(mg.Cu()) + "%");
            }
        }
    }
}
