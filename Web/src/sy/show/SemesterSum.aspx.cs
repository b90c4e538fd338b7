/*
 * Two teacher pages built on the SY business classes. SemesterSum lets a teacher write a teaching
 * summary for one of their grade, class and course items in the current semester, save it as a
 * draft or submit it, and see its review records. StPlan lists, adds, edits, deletes and opens the
 * plans for a chosen class. Both pages load the semester name into lbSemester, fill rblCourse with
 * "grade,class,coursecode" values, and key every later query on the semester plus the three split
 * parts. A result whose StrException is set is shown in an alert and ends that step.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using GARTATRO.Model;

namespace Web.sy.show
{
    /// <summary>
    /// Teaching summary page. While the record is in the "编辑" state, the plEDit panel holds the
    /// editor. For any other state, the plView panel shows the stored title and contents read-only.
    /// </summary>
    public class SemesterSum : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        /// <summary>
        /// Holds the current semester name. Every query passes its Text as the semester key, so
        /// ShowSemester has to run before the other loaders.
        /// </summary>
        protected Label lbSemester;
        protected Button bt_plan;
        /// <summary>
        /// Holds the id of the loaded summary record. ShowPlan sets it, and the save handlers read
        /// it when they update existing contents.
        /// </summary>
        protected Label lbId;
        /// <summary>
        /// Each item's Value is "grade,class,coursecode". Every loader and handler splits it and
        /// requires exactly three parts before touching data.
        /// </summary>
        protected RadioButtonList rblCourse;
        protected Panel pl;
        protected Panel plEDit;
        /// <summary>
        /// Carries the editor contents posted back on save. The handlers store this value as the
        /// record contents, and when a save fails they copy it back into InitialContent.
        /// </summary>
        protected HiddenField HiddenField1;
        protected Button btAddNotice;
        protected Button btCheck;
        protected Panel plView;
        protected Label lbBiaoti;
        protected Label lbInfo;
        protected HtmlGenericControl viewneirong;
        protected GridView GridView1;

        /// <summary>
        /// These result holders are shared by every method. Each query or write overwrites them, so
        /// a value read after calling another loader comes from that loader's query.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Replaced by the session's Mg object on first load and in each button handler. Its MgId
        /// and MgName are passed as the teacher.
        /// </summary>
        private Mg mg = new Mg();
        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        private readonly SY.BLL.SYTeacherClass sy_teacherclassBLL = new SY.BLL.SYTeacherClass();
        private readonly SY.BLL.SYCheck sy_checkBLL = new SY.BLL.SYCheck();

        private readonly SY.BLL.SYSemesterPlan sy_semester_planBLL = new SY.BLL.SYSemesterPlan();

        /// <summary>
        /// Draft contents for the editor, URL-decoded from the stored record. It is empty when
        /// there is no draft or the record has left the draft state.
        /// </summary>
        public string InitialContent { get; set; }

        /// <summary>
        /// Runs only on first load. Without a session it redirects to the start page, and the
        /// redirect ends the response. Otherwise it loads in the order the data needs: semester,
        /// then the course list with its first item selected, then the summary and review records
        /// for that item.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }

                mg = (Mg)Session["mg"];

                ShowSemester();
                ShowTeacherClass();
                ShowPlan();
                ShowCheck();
            }
        }

        /// <summary>
        /// Lists the teacher's assignments for the semester. Item Text is grade + "年级" + class +
        /// "班" + course name, and Value is "grade,class,coursecode". With no rows nothing gets
        /// selected, and the empty SelectedValue splits into one part, so the later loaders do
        /// nothing.
        /// </summary>
        private void ShowTeacherClass()
        {
            dsinfo = sy_teacherclassBLL.SelectTeacherClass(lbSemester.Text, "", mg.MgId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                        "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                ListItem item;

                item = new ListItem();

                item.Text = dsinfo.Ds.Tables[0].Rows[i]["grade"] + "年级" +
                            dsinfo.Ds.Tables[0].Rows[i]["class"] + "班" +
                            dsinfo.Ds.Tables[0].Rows[i]["coursename"];
                item.Value = dsinfo.Ds.Tables[0].Rows[i]["grade"] + "," +
                            dsinfo.Ds.Tables[0].Rows[i]["class"] + "," +
                            dsinfo.Ds.Tables[0].Rows[i]["coursecode"];

                rblCourse.Items.Add(item);
            }

            if (rblCourse.Items.Count > 0)
            {
                // Selecting the first item gives ShowPlan and ShowCheck a value on first load
                // without a user click.
                rblCourse.Items[0].Selected = true;
            }
        }

        #region 显示学期

        private void ShowSemester()
        {
            // Takes the first semester flagged "是". With no rows, lbSemester keeps its markup
            // text.
            dsinfo = sy_semesterBLL.Select("是");

            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                        "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }

        #endregion

       
        /// <summary>
        /// First resets to an empty edit panel, then loads the "jxzj" record for the selected item.
        /// A record in the "编辑" state fills lbId and InitialContent. Any other state calls Show to
        /// switch to the read-only view. With no record, the empty editor stays. The review grid is
        /// rebuilt at the end.
        /// </summary>
        private void ShowPlan()
        {
            InitialContent = string.Empty;
            plView.Visible = false;
            plEDit.Visible = true;
            // For Value "7,3,C01" this gives ["7","3","C01"]. Select then receives course C01,
            // grade 7 and class 3, in that order.
            string[] idstrs = rblCourse.SelectedValue.Split(',');
            if (idstrs.Length == 3)
            {
                pl.Visible = true;
                dsinfo = sy_semester_planBLL.Select(lbSemester.Text, idstrs[2], idstrs[0], idstrs[1],
                                                    "jxzj");
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                            "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    lbId.Text = dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();

                    if (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString() == "编辑")
                    {
                        plEDit.Visible = true;
                        plView.Visible = false;
                        // Contents are stored URL-encoded, so decoding here restores the editor's
                        // markup.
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
        /// Switching course reloads the record, the panel choice and the review rows for the new
        /// item.
        /// </summary>
        protected void RblCourseSelectedIndexChanged(object sender, System.EventArgs e)
        {
            ShowPlan();
        }

        #region 显示审核情况

        /// <summary>
        /// Clears and hides the grid first, so an empty selection or a failed query leaves no rows
        /// from the previous course. When the query succeeds, it binds the "教学总结审核" review records
        /// for the selected item.
        /// </summary>
        private void ShowCheck()
        {
            GridView1.Visible = false;
            GridView1.DataSource = null;
            GridView1.DataBind();


            string[] idstrs = rblCourse.SelectedValue.Split(',');
            if (idstrs.Length == 3)
            {
                dsinfo = sy_checkBLL.SelectCheck1(lbSemester.Text, idstrs[2], idstrs[0], idstrs[1], "教学总结审核");

                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                            "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                GridView1.Visible = true;
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
            }
        }

        #endregion

 /// <summary>
 /// Submits the summary for review. An existing draft is updated with the posted contents and state
 /// "待审核". With no record, a new one is inserted in that state. A record in any other state is left
 /// unchanged. Errors return early with the typed text restored. Otherwise Show displays what is
 /// stored.
 /// </summary>
 protected void BtCheckClick(object sender, System.EventArgs e)
        {
            // Postbacks skip Page_Load's session check, so each handler repeats it before reading
            // the session object.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (Mg)Session["mg"];


            string[] idstrs = rblCourse.SelectedValue.Split(',');
            if (idstrs.Length == 3)
            {
                dsinfo = sy_semester_planBLL.Select(lbSemester.Text, idstrs[2], idstrs[0], idstrs[1],
                                                    "jxzj");
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                            "<script>alert('" + dsinfo.StrException + "')</script>");
                    this.InitialContent = this.HiddenField1.Value;
                    return;
                }

                // The state is read again from the database before writing, so a record that left
                // "编辑" after the page was rendered is not overwritten.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    if (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString() == "编辑")
                    {
                        trinfo = sy_semester_planBLL.UpContents(lbId.Text, HiddenField1.Value, "待审核");
                        if (trinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                                    "<script>alert('" + trinfo.StrException + "')</script>");
                            this.InitialContent = this.HiddenField1.Value;
                            return;
                        }

                        // SuccessRows of zero means no row was changed for lbId, so the save is
                        // reported as failed and the typed text is kept.
                        if (trinfo.SuccessRows > 0)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                                    "<script>alert('保存成功。')</script>");
                        }
                        else
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                                    "<script>alert('保存失败。')</script>");
                            this.InitialContent = this.HiddenField1.Value;
                        }
                    }
                }
                else
                {
                    // For Value "7,3,C01" the title is the semester name followed by
                    // "7年级3班C01教学总结".
                    string sytitle = lbSemester.Text + idstrs[0] + "年级" + idstrs[1] + "班" + idstrs[2] + "教学总结";
                    trinfo = sy_semester_planBLL.Ins(lbSemester.Text, idstrs[2], idstrs[0], idstrs[1],
                                                     mg.MgId, mg.MgName, sytitle, HiddenField1.Value, "", "待审核",
                                                     "jxzj");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                                "<script>alert('" + trinfo.StrException + "')</script>");
                        this.InitialContent = this.HiddenField1.Value;
                        return;
                    }
                }
            }

            Show();
        }

        /// <summary>
        /// Saves without submitting. It does the same lookup as BtCheckClick, but writes state
        /// "编辑", so the record stays editable. Afterwards ShowPlan reloads the record, so the
        /// editor shows the stored contents, or the view shows a record that is no longer a draft.
        /// </summary>
        protected void BtAddNoticeClick(object sender, System.EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (Mg)Session["mg"];


            string[] idstrs = rblCourse.SelectedValue.Split(',');
            if (idstrs.Length == 3)
            {
                dsinfo = sy_semester_planBLL.Select(lbSemester.Text, idstrs[2], idstrs[0], idstrs[1],
                                                    "jxzj");
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                            "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    if (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString() == "编辑")
                    {
                        trinfo = sy_semester_planBLL.UpContents(lbId.Text, HiddenField1.Value, "编辑");
                        if (trinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                                    "<script>alert('" + trinfo.StrException + "')</script>");
                            return;
                        }

                        if (trinfo.SuccessRows > 0)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                                    "<script>alert('保存成功。')</script>");
                        }
                        else
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                                    "<script>alert('保存失败。')</script>");
                        }
                    }
                    else
                    {
                        // The record is past draft, so nothing is written and the read-only view
                        // is shown.
                        Show();
                    }
                }
                else
                {
                    string sytitle = lbSemester.Text + idstrs[0] + "年级" + idstrs[1] + "班" + idstrs[2] + "教学总结";
                    trinfo = sy_semester_planBLL.Ins(lbSemester.Text, idstrs[2], idstrs[0], idstrs[1],
                                                     mg.MgId, mg.MgName, sytitle, HiddenField1.Value, "", "编辑",
                                                     "jxzj");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                                "<script>alert('" + trinfo.StrException + "')</script>");
                        this.InitialContent = this.HiddenField1.Value;
                        return;
                    }
                }

                ShowPlan();
            }
        }

        /// <summary>
        /// Loads the selected item's summary record. When found, it swaps to the view panel and
        /// builds a header from the semester, course, grade, class and teacher columns. It also
        /// sets the title and renders the URL-decoded contents as HTML. With no record, it hides
        /// the view and clears its text. Either way, the review grid is rebuilt.
        /// </summary>
        private void Show()
        {
            string[] idstrs = rblCourse.SelectedValue.Split(',');
            if (idstrs.Length == 3)
            {
                dsinfo = sy_semester_planBLL.Select(lbSemester.Text, idstrs[2], idstrs[0], idstrs[1],
                                                    "jxzj");
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                            "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    plView.Visible = true;
                    plEDit.Visible = false;
                    lbInfo.Text = "学期:" + dsinfo.Ds.Tables[0].Rows[0]["semestername"] + " 学科：" +
                                  dsinfo.Ds.Tables[0].Rows[0]["coursename"] + " 班级：" +
                                  dsinfo.Ds.Tables[0].Rows[0]["grade"] +
                                  "年级" + dsinfo.Ds.Tables[0].Rows[0]["classname"] + "班 教师：" +
                                  dsinfo.Ds.Tables[0].Rows[0]["teachername"];
                    lbBiaoti.Text = dsinfo.Ds.Tables[0].Rows[0]["sytitle"].ToString();
                    viewneirong.InnerHtml =
                        HttpUtility.UrlDecode(dsinfo.Ds.Tables[0].Rows[0]["sycontents"].ToString());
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

        #region 功能2：数据验证异常处理

        /// <summary>
        /// Handles only request validation failures, where posted text is rejected by the
        /// framework. It writes a message with a history-back link and clears the error so no error
        /// page follows. Other errors pass through.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception exc = Server.GetLastError();

            // Handle specific exception.
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        #endregion

        /// <summary>
        /// Server.Transfer runs SemesterPlan.aspx within the same request, so the browser address
        /// stays on this page.
        /// </summary>
        protected void BtPlanClick(object sender, System.EventArgs e)
        {
            Server.Transfer("SemesterPlan.aspx");
        }

        /// <summary>
        /// Runs for every row, header included, and gives each cell an equal integer share of the
        /// width. With 4 cells, ib is 25 and each cell gets "width:25%". With 3 cells, ib is 33 and
        /// the cells total 99%.
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            int ib = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style",
                                              "width:" + ib.ToString(mg.Cu()) + "%");
            }
        }
    }

    /// <summary>
    /// Plan list page for one class item. Plans appear in GridView2, and every row action reads
    /// column 0 as the plan id and column 3 as its state. Only rows in state "编辑" can be edited or
    /// deleted. Selecting a row opens a details page chosen by course category.
    /// </summary>
    public class StPlan : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected Label lbSemester;
        protected RadioButtonList rblCourse;
        /// <summary>
        /// Shown whenever a valid three-part selection exists.
        /// </summary>
        protected HtmlGenericControl divadd;
        protected Label lbCatrgories;
        protected TextBox tbPlanname;
        protected Button btAddPlan;
        protected RequiredFieldValidator RequiredFieldValidator11;
        protected GridView GridView2;

        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        private readonly SY.BLL.SYTeacherClass sy_teacherclassBLL = new SY.BLL.SYTeacherClass();
        private readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        private readonly SY.BLL.SYPlan sy_planBLL = new SY.BLL.SYPlan();

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }

                mg = (Mg)Session["mg"];

                ShowSemester();
                ShowTeacherClass();
                ShowPlan();
            }
        }

        #region 显示班级

        /// <summary>
        /// Works like the summary page's list but uses SelectSt, and the item text is only the
        /// grade. The Value keeps all three parts, so items for different classes of one grade
        /// share a label.
        /// </summary>
        private void ShowTeacherClass()
        {
            dsinfo = sy_teacherclassBLL.SelectSt(lbSemester.Text, mg.MgId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                        "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                ListItem item;

                item = new ListItem();

                item.Text = dsinfo.Ds.Tables[0].Rows[i]["grade"].ToString();
                item.Value = dsinfo.Ds.Tables[0].Rows[i]["grade"] + "," +
                            dsinfo.Ds.Tables[0].Rows[i]["class"] + "," +
                            dsinfo.Ds.Tables[0].Rows[i]["coursecode"];

                rblCourse.Items.Add(item);
            }

            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }
        }

        #endregion

        #region 显示学期

        private void ShowSemester()
        {
            dsinfo = sy_semesterBLL.Select("是");

            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                        "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }

        #endregion

        /// <summary>
        /// Lists plans only when a course-grade row exists for the semester and course code.
        /// Without that row, the grid is not rebound and keeps its earlier contents. Rebinding also
        /// applies whatever EditIndex the edit handlers set.
        /// </summary>
        private void ShowPlan()
        {
            string[] idstrs = rblCourse.SelectedValue.Split(',');
            if (idstrs.Length == 3)
            {
                divadd.Visible = true;

                dsinfo = sy_coursegradeBLL.SelectCourseGrade(lbSemester.Text, idstrs[2]);

                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                            "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    dsinfo = sy_planBLL.SelectPlanList(lbSemester.Text, idstrs[2], idstrs[0], idstrs[1]);

                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                                "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }


                    GridView2.DataSource = dsinfo.Ds;
                    GridView2.DataBind();
                }
            }
        }

        /// <summary>
        /// Reloads the plan list for the newly chosen class.
        /// </summary>
        protected void RblCourseSelectedIndexChanged(object sender, System.EventArgs e)
        {
            ShowPlan();
        }

        /// <summary>
        /// New plans go to the end of the order: with 3 rows in the grid, paixu is 4. They start in
        /// the "编辑" state so they can still be edited and deleted. The grid is rebound after a
        /// successful insert.
        /// </summary>
        protected void BtAddPlanClick(object sender, System.EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (Mg)Session["mg"];

            int paixu = GridView2.Rows.Count + 1;

            string[] idstrs = rblCourse.SelectedValue.Split(',');
            if (idstrs.Length == 3)
            {
                trinfo = sy_planBLL.Ins(paixu, lbSemester.Text, idstrs[2], idstrs[0], idstrs[1],
                                        mg.MgId, mg.MgName, tbPlanname.Text.Trim(), "编辑");

                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                            "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                ShowPlan();
            }
        }

        #region 功能2：数据验证异常处理

        protected void Page_Error(object sender, EventArgs e)
        {
            Exception exc = Server.GetLastError();
            // Handle specific exception.
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        #endregion

        /// <summary>
        /// Hides the id column in every row but still counts it when sharing out the width. With 5
        /// cells, each cell, hidden one included, gets 20%.
        /// </summary>
        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int ib = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style",
                                              "width:" + ib.ToString(mg.Cu()) + "%");
            }
        }

        /// <summary>
        /// Deletes by the hidden id only when the state cell reads "编辑"; any other state gets an
        /// alert instead. The grid is rebound only after a successful delete.
        /// </summary>
        protected void GridView2RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (GridView2.Rows[e.RowIndex].Cells[3].Text.Trim() == "编辑")
            {
                trinfo = sy_planBLL.DelPlan(GridView2.Rows[e.RowIndex].Cells[0].Text.Trim());
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                            "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                        "<script>alert('计划提交审核后不能删除。')</script>");
                return;
            }


            ShowPlan();
        }

        /// <summary>
        /// Opens the editor row only for a plan still in "编辑". Otherwise it clears the edit index,
        /// rebinds and alerts.
        /// </summary>
        protected void GridView2_RowEditing(object sender, GridViewEditEventArgs e)
        {
            if (GridView2.Rows[e.NewEditIndex].Cells[3].Text.Trim() == "编辑")
            {
                GridView2.EditIndex = e.NewEditIndex;
                ShowPlan();
            }
            else
            {
                GridView2.EditIndex = -1;
                ShowPlan();
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                        "<script>alert('计划提交审核后不能修改。')</script>");
            }
        }

        /// <summary>
        /// Reads the tbeditplanname and tbeditpaixu template boxes of the row being edited. The
        /// order goes through Convert.ToInt16, so "12" gives 12. Text such as "" or "a" throws
        /// FormatException, which alerts and returns with the row still in edit mode.
        /// </summary>
        protected void GridView2_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            string planname =
                ((TextBox)GridView2.Rows[e.RowIndex].FindControl("tbeditplanname")).Text.Trim();

            int paixu;
            try
            {
                paixu = Convert.ToInt16(((TextBox)GridView2.Rows[e.RowIndex].FindControl("tbeditpaixu")).Text.Trim(),mg.Cu());
            }
            catch (FormatException)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('序号必须为数字。')</script>");
                return;
            }

            // Writes the order and name by the hidden id, then closes the editor and rebinds.
            trinfo = sy_planBLL.UpdateState(GridView2.Rows[e.RowIndex].Cells[0].Text, paixu,planname);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                        "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            GridView2.EditIndex = -1;
            ShowPlan();
        }

        /// <summary>
        /// Leaving edit mode needs a rebind, or the row keeps rendering as the editor.
        /// </summary>
        protected void GridView2_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView2.EditIndex = -1;
            ShowPlan();
        }

        /// <summary>
        /// Edit and delete links are made visible here only for rows whose state cell is "编辑";
        /// other rows keep their markup visibility. The view link is made visible on every data
        /// row.
        /// </summary>
        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                LinkButton btedit = (LinkButton)e.Row.FindControl("LinkButton3");
                LinkButton btdel = (LinkButton)e.Row.FindControl("LinkButton4");
                LinkButton btsee = (LinkButton)e.Row.FindControl("LinkButton5");
                if (btedit != null && btdel != null)
                {
                    if (e.Row.Cells[3].Text.Trim() == "编辑")
                    {
                        btedit.Visible = true;
                        btdel.Visible = true;
                    }
                }
                btsee.Visible = true;
            }
        }

        /// <summary>
        /// Opens a plan by transferring to a page chosen by course category and row state, with the
        /// hidden id in the query string. For "实验", state "完成" goes to StPlanDetailsViewSy.aspx and
        /// other states to StPlanDetails.aspx. "专业" and "普通" follow the same split. Any other
        /// category, or no course-grade row, leaves the page unchanged.
        /// </summary>
        protected void GridView2SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            string[] idstrs = rblCourse.SelectedValue.Split(',');
            if (idstrs.Length == 3)
            {
                dsinfo = sy_coursegradeBLL.SelectCourseGrade(lbSemester.Text, idstrs[2]);

                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                            "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    switch (dsinfo.Ds.Tables[0].Rows[0]["categories"].ToString())
                    {
                        case "实验":
                            if (GridView2.Rows[e.NewSelectedIndex].Cells[3].Text == "完成")
                            {
                                Server.Transfer("StPlanDetailsViewSy.aspx?id=" +
                                                GridView2.Rows[e.NewSelectedIndex].Cells[0].Text);
                            }
                            else
                            {
                                Server.Transfer("StPlanDetails.aspx?id=" +
                                                GridView2.Rows[e.NewSelectedIndex].Cells[0].Text);
                            }

                            break;
                        case "专业":
                            if (GridView2.Rows[e.NewSelectedIndex].Cells[3].Text == "完成")
                            {
                                Server.Transfer("StPlanDetailsViewZy.aspx?id=" +
                                                GridView2.Rows[e.NewSelectedIndex].Cells[0].Text);
                            }
                            else
                            {
                                Server.Transfer("StPlanDetailsZy.aspx?id=" +
                                                GridView2.Rows[e.NewSelectedIndex].Cells[0].Text);
                            }

                            break;
                        case "普通":
                            if (GridView2.Rows[e.NewSelectedIndex].Cells[3].Text == "完成")
                            {
                                Server.Transfer("StPlanDetailsViewPt.aspx?id=" +
                                                GridView2.Rows[e.NewSelectedIndex].Cells[0].Text);
                            }
                            else
                            {
                                Server.Transfer("StPlanDetailsPt.aspx?id=" +
                                                GridView2.Rows[e.NewSelectedIndex].Cells[0].Text);
                            }

                            break;
                    }
                }
            }
        }
    }
}
