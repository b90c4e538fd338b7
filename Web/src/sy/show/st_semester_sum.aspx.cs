/*
 * Lets a signed-in user write, save and submit a per-course activity summary for the current
 * semester, and lists the review records for it. On first load it finds the current semester,
 * fills the course radio list, then loads any stored summary and the review grid. Later, course
 * changes and button clicks repeat the same lookup, keyed by the semester label and the selected
 * course value. That value packs grade, class and course code into one comma-joined string; every
 * consumer splits it and acts only when it yields exactly three parts. A stored summary in state
 * "编辑" is shown in the editor, and any other state switches the page to a read-only view.
 */
using LS.Common;
using GARTATRO.Model;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace Web.sy.show
{
    public partial class st_semester_sum : System.Web.UI.Page
    {
        /// <summary>
        /// Result of the last insert or update: callers check strException first, then rowsnum.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Shared by every query method and overwritten on each call, so a value read from it is
        /// only good until the next query runs. For example, showplan calls showcheck, which
        /// replaces it.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Filled from Session["mg"] only in Page_Load and the two save handlers. Other postback
        /// paths see the fresh default instance created here.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        SY.BLL.SY_Teacherclass sy_teacherclassBLL = new SY.BLL.SY_Teacherclass();
        SY.BLL.SY_Check sy_checkBLL = new SY.BLL.SY_Check();
        SY.BLL.SY_Semester_plan sy_semester_planBLL = new SY.BLL.SY_Semester_plan();
        /// <summary>
        /// Runs only on the first request; on postbacks the label and radio list keep their values
        /// from view state. The order matters: showteacherclass needs the semester label set by
        /// showsemester, and showplan and showcheck need the course that showteacherclass
        /// preselects.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
                mg = (GARTATRO.Model.mg)Session["mg"];
                showsemester();
                showteacherclass();
                showplan();
                showcheck();
            }
        }
        /// <summary>
        /// Builds one radio item per row of the user's courses for the semester. The item text is
        /// the grade, and the value is "grade,class,coursecode": grade "A", class "3" and code "C1"
        /// give "A,3,C1". A comma inside any of the three fields makes the later splits yield more
        /// than three parts, and every consumer then skips its work.
        /// </summary>
        private void showteacherclass()
        {
            dsinfo = sy_teacherclassBLL.select_st(lbSemester.Text, mg.mgid);
            if (dsinfo.strException != null)
            {
                // The error text is shown as a browser alert and the list stays empty, so the
                // later loads find no selection.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                ListItem li = new ListItem();
                li.Text = dsinfo.ds.Tables[0].Rows[i]["grade"].ToString();
                li.Value = dsinfo.ds.Tables[0].Rows[i]["grade"].ToString() + "," + dsinfo.ds.Tables[0].Rows[i]["class"].ToString() + "," + dsinfo.ds.Tables[0].Rows[i]["coursecode"].ToString();
                rblCourse.Items.Add(li);
            }
            // Preselecting the first course gives showplan and showcheck a value to split on first
            // load; with no rows, SelectedValue is empty and they do nothing.
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }
        }

        /// <summary>
        /// Takes the semestername of the first row returned for the flag "是". With no rows, the
        /// label keeps its markup text, and every later query uses that text as the semester.
        /// </summary>
        private void showsemester()
        {
            dsinfo = sy_semesterBLL.selectsemester("是");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                this.lbSemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }
        /// <summary>
        /// Resets the page to an empty, editable editor with the view hidden, then fetches the
        /// "stzj" record for the semester and selected course. If a record exists, its id goes to
        /// lbId. In state "编辑", its decoded content goes into the editor; otherwise show() renders
        /// it read-only. With no record, the editor stays empty, ready for a new summary.
        /// </summary>
        private void showplan()
        {
            content1.InnerHtml = "";
            plView.Visible = false;
            plEDit.Visible = true;
            string[] strinfo = rblCourse.SelectedValue.Split(',');
            if (strinfo.Length == 3)
            {
                // The course panel is shown only once a valid three-part selection exists.
                pl.Visible = true;
                dsinfo = sy_semester_planBLL.select_Semester_Plan(lbSemester.Text, strinfo[2], strinfo[0], strinfo[1], "stzj");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // The label carries the record id to later postbacks, where update_contents
                    // uses it to target the row.
                    lbId.Text = dsinfo.ds.Tables[0].Rows[0]["id"].ToString();
                    if (dsinfo.ds.Tables[0].Rows[0]["state"].ToString() == "编辑")
                    {
                        plEDit.Visible = true;
                        plView.Visible = false;
                        // Stored content is HTML-encoded by the save handlers; decoding here and
                        // assigning InnerText gives back the text the user typed.
                        content1.InnerText = Server.HtmlDecode(dsinfo.ds.Tables[0].Rows[0]["sycontents"].ToString());
                    }
                    else
                    {
                        // Any state other than "编辑", such as "待审核" after submitting, shows the
                        // summary read-only.
                        show();
                    }
                }
                showcheck();
            }
        }
        protected void rblCourse_SelectedIndexChanged(object sender, EventArgs e)
        {
            showplan();
        }
        /// <summary>
        /// Clears and hides the grid first, so a skipped or failed query leaves no rows from a
        /// previously selected course. It then binds the review records of type "社团活动总结审核" for the
        /// semester and course.
        /// </summary>
        private void showcheck()
        {
            GridView1.Visible = false;
            GridView1.DataSource = null;
            GridView1.DataBind();
            string[] strinfo = rblCourse.SelectedValue.Split(',');
            if (strinfo.Length == 3)
            {
                dsinfo = sy_checkBLL.selectCheck1(lbSemester.Text, strinfo[2], strinfo[0], strinfo[1], "社团活动总结审核");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                GridView1.Visible = true;
                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();
            }
        }
        /// <summary>
        /// Submits the summary for review. It re-reads the stored record instead of relying on page
        /// state, so the state check uses the current value. An existing record in "编辑" gets the
        /// new content and state "待审核". A record in any other state is left untouched. With no
        /// record, a new one is inserted directly as "待审核". Finally it shows the read-only view.
        /// </summary>
        protected void btCheck_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Encoding before storage pairs with the HtmlDecode calls in showplan and show.
            string content = System.Web.HttpUtility.HtmlEncode(content1.InnerText);
            string[] strinfo = rblCourse.SelectedValue.Split(',');
            if (strinfo.Length == 3)
            {
                dsinfo = sy_semester_planBLL.select_Semester_Plan(lbSemester.Text, strinfo[2], strinfo[0], strinfo[1], "stzj");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {

                    if (dsinfo.ds.Tables[0].Rows[0]["state"].ToString() == "编辑")
                    {
                        // Updates by the id that showplan stored in lbId, not by the record just
                        // fetched.
                        trinfo = sy_semester_planBLL.update_contents(lbId.Text, content, "待审核");
                        if (trinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                            return;
                        }
                        // A count of zero means no row matched that id.
                        if (trinfo.rowsnum > 0)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('保存成功。')</script>");

                        }
                        else
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('保存失败。')</script>");
                        }
                    }
                }
                else
                {
                    // Semester "S1" with grade "A" gives the title "S1A活动总结".
                    string title = lbSemester.Text + strinfo[0] + "活动总结";
                    // Stores the user's id and name from mg. The insert path shows no success
                    // alert; the view switch that follows is the only feedback.
                    trinfo = sy_semester_planBLL.ins_Semester_plan(lbSemester.Text, strinfo[2], strinfo[0], strinfo[1], mg.mgid, mg.mgname, title, content, "", "待审核", "stzj");
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            // Runs even when nothing was saved. Without a valid selection, show does nothing.
            show();
        }
        /// <summary>
        /// Saves a draft. It follows the same lookup as btCheck_Click but keeps or creates the
        /// record in state "编辑" so it stays editable. An existing record in another state is only
        /// shown read-only.
        /// </summary>
        protected void btAddNotice_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            string content = System.Web.HttpUtility.HtmlEncode(content1.InnerText);
            string[] strinfo = rblCourse.SelectedValue.Split(',');
            if (strinfo.Length == 3)
            {
                dsinfo = sy_semester_planBLL.select_Semester_Plan(lbSemester.Text, strinfo[2], strinfo[0], strinfo[1], "stzj");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    if (dsinfo.ds.Tables[0].Rows[0]["state"].ToString() == "编辑")
                    {
                        // Keeping "编辑" leaves the record editable for further drafts.
                        trinfo = sy_semester_planBLL.update_contents(lbId.Text, content, "编辑");
                        if (trinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                            return;
                        }
                        if (trinfo.rowsnum > 0)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('保存成功。')</script>");

                        }
                        else
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('保存失败。')</script>");
                        }
                    }
                    else
                    {
                        this.show();
                    }
                }
                else
                {
                    string title = lbSemester.Text + strinfo[0] + "活动总结";
                    // The new record starts in "编辑", so showplan below reloads it into the editor.
                    trinfo = sy_semester_planBLL.ins_Semester_plan(lbSemester.Text, strinfo[2], strinfo[0], strinfo[1], mg.mgid, mg.mgname, title, content, "", "编辑", "stzj");
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
                // Reloads from storage so the page reflects what was actually saved, including the
                // new lbId after an insert.
                showplan();
            }
        }
        /// <summary>
        /// Read-only view of the stored summary. It builds a header line from semestername, grade
        /// and teachername, then shows the title and the decoded content. With no record, it hides
        /// the view and clears its text. With a valid selection it always refreshes the review
        /// grid.
        /// </summary>
        private void show()
        {
            string[] strinfo = rblCourse.SelectedValue.Split(',');
            if (strinfo.Length == 3)
            {
                dsinfo = sy_semester_planBLL.select_Semester_Plan(lbSemester.Text, strinfo[2], strinfo[0], strinfo[1], "stzj");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    plView.Visible = true;
                    plEDit.Visible = false;
                    lbInfo.Text = "学期:" + dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString() + " 社团名称：" + dsinfo.ds.Tables[0].Rows[0]["grade"].ToString()
                        + " 指导教师：" + dsinfo.ds.Tables[0].Rows[0]["teachername"].ToString();
                    lbBiaoti.Text = dsinfo.ds.Tables[0].Rows[0]["sytitle"].ToString();
                    // Assigned as InnerHtml, so the decoded content is rendered as markup, unlike
                    // the editor, which uses InnerText.
                    viewneirong.InnerHtml = Server.HtmlDecode(dsinfo.ds.Tables[0].Rows[0]["sycontents"].ToString());
                }
                else
                {
                    plView.Visible = false;
                    viewneirong.InnerHtml = "";
                    lbInfo.Text = "";
                }
                showcheck();
            }
        }
        /// <summary>
        /// Handles only request validation failures, which ASP.NET raises when posted text looks
        /// like markup. It writes a message with a back link and clears the error so the standard
        /// error page does not appear; any other error passes through.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Server.GetLastError();

            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }
        /// <summary>
        /// Server.Transfer runs the plan page within this same request, so the browser's address
        /// stays on this page.
        /// </summary>
        protected void bt_plan_Click(object sender, EventArgs e)
        {
            Server.Transfer("st_semester_plan.aspx");
        }
    }
}
