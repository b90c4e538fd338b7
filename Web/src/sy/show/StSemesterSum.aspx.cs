/*
 * Lets the session user write, save and submit an activity summary for one of their classes in the
 * current semester, and lists its review records. On first load it fills lbSemester, then
 * rblCourse, then loads the summary and the review grid. Every query keys on lbSemester.Text and
 * the comma-split rblCourse value, so ShowSemester must run before ShowTeacherClass, and
 * ShowTeacherClass before ShowPlan and ShowCheck. A summary row stays in state "编辑" while only
 * saved, which shows the editor seeded with InitialContent. Submitting stores "待审核" and switches
 * to the read-only view; the editor's text arrives in HiddenField1.
 */
using GARTATRO.Model;
using System;
using System.Linq;
using System.Data;
using System.Web.UI.WebControls;

namespace Web.sy.show
{
    public partial class StSemesterSum : System.Web.UI.Page
    {
        /// <summary>
        /// Result of the last insert or update: StrException is set on failure and SuccessRows
        /// counts changed rows.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Shared by every query method and overwritten by each call, so each method reads it right
        /// after its own query.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Holds the session user only after Page_Load or a button handler copies it from
        /// Session["mg"]; until then it is the fresh instance created here.
        /// </summary>
        private Mg mg = new Mg();
        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        private readonly SY.BLL.SYTeacherClass sy_teacherclassBLL = new SY.BLL.SYTeacherClass();
        private readonly SY.BLL.SYCheck sy_checkBLL = new SY.BLL.SYCheck();
        private readonly SY.BLL.SYSemesterPlan sy_semester_planBLL = new SY.BLL.SYSemesterPlan();
        /// <summary>
        /// 初始化显示内容
        /// </summary>
        public string InitialContent { get; set; }
        /// <summary>
        /// Loads data only on the first request; postbacks rely on view state to keep lbSemester,
        /// lbId and the rblCourse items.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect with the default endResponse ends the request here, so the
                    // cast below never sees a null session value.
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                // Order matters: later calls read lbSemester.Text and the item preselected by
                // ShowTeacherClass.
                ShowSemester();
                ShowTeacherClass();
                ShowPlan();
                ShowCheck();
            }
        }
        /// <summary>
        /// 显示授课班级列表
        /// </summary>
        private void ShowTeacherClass()
        {
            // Classes for the current semester name and the user's MgId.
            dsinfo = sy_teacherclassBLL.SelectSt(lbSemester.Text, mg.MgId);
            if (dsinfo.StrException != null)
            {
                //异常信息
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            int i = 0;
            for (i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                ListItem li = new ListItem();
                li.Text = dsinfo.Ds.Tables[0].Rows[i]["grade"].ToString();
                // Packs grade, class and course code into one value; every reader splits on commas
                // and needs exactly three parts, e.g. "G,C,K" gives str[0]=G, str[1]=C, str[2]=K,
                // passed on as (semester, K, G, C).
                li.Value = dsinfo.Ds.Tables[0].Rows[i]["grade"].ToString() + "," + dsinfo.Ds.Tables[0].Rows[i]["class"].ToString() + "," + dsinfo.Ds.Tables[0].Rows[i]["coursecode"].ToString();
                rblCourse.Items.Add(li);
            }
            if (rblCourse.Items.Count > 0)
            {
                // Preselects the first class so ShowPlan and ShowCheck have a value on first load.
                rblCourse.Items[0].Selected = true;
            }
        }
        /// <summary>
        /// 显示学期名称
        /// </summary>
        private void ShowSemester()
        {
            // Only the first returned row's name is used; with no rows lbSemester keeps its markup
            // text.
            dsinfo = sy_semesterBLL.Select("是");
            if (dsinfo.StrException != null)
            {
                //异常信息
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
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
            // Starts in editor mode with empty content, so a class with no stored summary opens a
            // blank editor.
            InitialContent = string.Empty;
            plView.Visible = false;
            plEDit.Visible = true;
            // With nothing selected SelectedValue is "" and Split gives one part, so nothing is
            // loaded and pl stays as it was.
            string[] str = rblCourse.SelectedValue.Split(',');
            if (str.Length == 3)
            {
                pl.Visible = true;
                // The "stzj" tag picks summary records out of the plan table this BLL serves.
                dsinfo = sy_semester_planBLL.Select(lbSemester.Text, str[2], str[0], str[1], "stzj");
                if (dsinfo.StrException != null)
                {
                    //异常信息
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // Kept in a label so view state carries the record id to the save and submit
                    // handlers.
                    lbId.Text = dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();
                    // Only "编辑" stays editable; any other state, such as "待审核", goes to the
                    // read-only view.
                    if (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString() == "编辑")
                    {
                        plEDit.Visible = true;
                        plView.Visible = false;
                        // Contents are stored URL-encoded and decoded here for the editor.
                        InitialContent = System.Web.HttpUtility.UrlDecode(dsinfo.Ds.Tables[0].Rows[0]["sycontents"].ToString());
                    }
                    else                                 //显示计划
                    {
                        Show();
                    }
                }
                ShowCheck();
            }
        }
        /// <summary>
        /// A selection change reloads the summary and review grid for the new class.
        /// </summary>
        protected void RblCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowPlan();
        }
        /// <summary>
        /// 显示审核
        /// </summary>
        private void ShowCheck()
        {
            // Clears the grid first so no rows from the previously selected class remain when
            // nothing is selected or the query fails.
            GridView1.Visible = false;
            GridView1.DataSource = null;
            GridView1.DataBind();
            string[] str = rblCourse.SelectedValue.Split(',');
            if (str.Length == 3)
            {
                // Review rows are filtered by this literal review category as well as semester,
                // course, grade and class.
                dsinfo = sy_checkBLL.SelectCheck1(lbSemester.Text, str[2], str[0], str[1], "社团活动总结审核");
                if (dsinfo.StrException != null)
                {
                    //异常信息
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                GridView1.Visible = true;
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
            }
        }
        /// <summary>
        /// 提交
        /// </summary>
        protected void BtCheckClick(object sender, EventArgs e)
        {
            // Submits for review: an editable row is updated to "待审核", a missing row is inserted
            // as "待审核", and a row in any other state is left unchanged; Show then displays
            // whatever is stored.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            string[] str = rblCourse.SelectedValue.Split(',');
            if (str.Length == 3)
            {
                dsinfo = sy_semester_planBLL.Select(lbSemester.Text, str[2], str[0], str[1], "stzj");
                if (dsinfo.StrException != null)
                {
                    //异常信息
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0 )
                {
                    if (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString() == "编辑")
                    {
                        // Updates by lbId.Text from view state, the id ShowPlan last loaded, not
                        // by the row just queried.
                        trinfo = sy_semester_planBLL.UpContents(lbId.Text, HiddenField1.Value, "待审核");
                        if (trinfo.StrException != null)
                        {
                            //异常信息
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            return;
                        }
                        // SuccessRows of 0 means no record matched lbId.
                        if (trinfo.SuccessRows > 0)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('保存成功。')</script>");
                        }
                        else
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('保存失败。')</script>");
                        }
                    }
                }
                else
                {
                    // Title is semester plus grade plus the suffix, e.g. semester "S" and grade
                    // "G" give "SG活动总结".
                    string title = lbSemester.Text + str[0] + "活动总结";
                    trinfo = sy_semester_planBLL.Ins(lbSemester.Text, str[2], str[0], str[1], mg.MgId, mg.MgName, title, HiddenField1.Value, "", "待审核", "stzj");
                    if (trinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
            }
            // Runs even when no class is selected; Show repeats the three-part check itself.
            Show();
        }
        /// <summary>
        /// Saves a draft: an editable row is updated keeping "编辑", a missing row is inserted as
        /// "编辑", and a row in another state is only shown read-only; on success ShowPlan reloads
        /// from the database.
        /// </summary>
        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            string[] str = rblCourse.SelectedValue.Split(',');
            if (str.Length == 3)
            {
                dsinfo = sy_semester_planBLL.Select(lbSemester.Text, str[2], str[0], str[1], "stzj");
                if (dsinfo.StrException != null)
                {
                    //异常信息
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    // Each failure path puts the unsaved text back into InitialContent so the
                    // editor is not emptied.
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
                            //异常信息
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            InitialContent = HiddenField1.Value;
                            return;
                        }
                        if (trinfo.SuccessRows > 0)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('保存成功。')</script>");
                        }
                        else
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('保存失败。')</script>");
                            InitialContent = HiddenField1.Value;
                        }                        
                    }
                    else
                    {
                        Show();
                    }
                }
                else
                {
                    string title = lbSemester.Text + str[0] + "活动总结";
                    trinfo = sy_semester_planBLL.Ins(lbSemester.Text, str[2], str[0], str[1], mg.MgId, mg.MgName, title, HiddenField1.Value, "", "编辑", "stzj");
                    if (trinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
                // Reloads from the database, replacing InitialContent with the stored contents.
                ShowPlan();
            }            
        }
        /// <summary>
        /// 活动计划内容显示
        /// </summary>
        private void Show()
        {
            // Fills the read-only view from the stored row and refreshes the review grid.
            string[] str = rblCourse.SelectedValue.Split(',');
            if (str.Length == 3)
            {
                dsinfo = sy_semester_planBLL.Select(lbSemester.Text, str[2], str[0], str[1], "stzj");
                if (dsinfo.StrException != null)
                {
                    //异常信息
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    plView.Visible = true;
                    plEDit.Visible = false;
                    lbInfo.Text = "学期:" + dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString() + " 社团名称：" + dsinfo.Ds.Tables[0].Rows[0]["grade"].ToString() + " 指导教师：" + dsinfo.Ds.Tables[0].Rows[0]["teachername"].ToString();
                    lbBiaoti.Text = dsinfo.Ds.Tables[0].Rows[0]["sytitle"].ToString();
                    // Stored contents are URL-decoded and written as raw HTML into the view.
                    viewneirong.InnerHtml = System.Web.HttpUtility.UrlDecode(dsinfo.Ds.Tables[0].Rows[0]["sycontents"].ToString());
                }
                else
                {
                    // With no stored row the view is hidden and its labels cleared.
                    plView.Visible = false;
                    viewneirong.InnerHtml = "";
                    lbInfo.Text = "";
                }
                ShowCheck();
            }
        }
        /// <summary>
        /// A request-validation failure, e.g. markup posted in HiddenField1, gets a short message
        /// with a back link; ClearError stops the default error page. Other errors pass through.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception error = Server.GetLastError();
            Exception error1 = System.Web.HttpContext.Current.Server.GetLastError();
            if (error1 is System.Web.HttpRequestValidationException)
            {
                System.Web.HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                System.Web.HttpContext.Current.Server.ClearError();
            }
        }
        /// <summary>
        /// 活动计划
        /// </summary>
        protected void BtPlanClick(object sender, EventArgs e)
        {
            // Server.Transfer runs the plan page in this request, so the browser URL does not
            // change.
            Server.Transfer("StSemesterPlan.aspx");
        }
        /// <summary>
        /// Gives each column an equal whole-number share of the width, e.g. 4 cells give 25% each,
        /// 3 cells give 33% each (99% total) because of integer division.
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");//打散，允许自动折行
            int j = 100 / e.Row.Cells.Count;//因为它列宽是平均的
            for (int i = 0; i < e.Row.Cells.Count; i++)//循环动态设置各列宽为平均,防止过长暴行
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + j.ToString(mg.Cu()) + "%");
            }
        }

    }
}
