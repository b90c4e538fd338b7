/*
 * Lets the signed-in user write, save and submit a plan text for each grade, class and course
 * listed for them in a semester, and shows the review records for that selection. On first load
 * the semester label is filled first, then the course list with values of the form
 * "grade,class,coursecode", then the editor or read-only view, then the review grid. Each step
 * reads controls set by the one before it. All data goes through the SY.BLL objects with the
 * record type "jxjh", and any strException returned is shown in a browser alert and ends that
 * step. A record in state "编辑" opens in the textarea, while any other state shows the read-only
 * panel; the two buttons re-read the record and then update it or insert a new one.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
namespace Web.sy.show
{
    public partial class semester_plan : System.Web.UI.Page
    {
        /// <summary>
        /// Result of the last update or insert; the handlers check strException for an error
        /// message and rowsnum for the number of rows changed.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Shared by every query method and overwritten by each call, so a caller must read what it
        /// needs before calling show or showcheck, which replace it.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Signed-in user read from Session["mg"] on first load and in each button handler;
        /// showteacherclass filters on mgid, and inserts pass mgid and mgname.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        SY.BLL.SY_Teacherclass sy_teacherclassBLL = new SY.BLL.SY_Teacherclass();
        SY.BLL.SY_Check sy_checkBLL = new SY.BLL.SY_Check();
        SY.BLL.SY_Semester_plan sy_semester_planBLL = new SY.BLL.SY_Semester_plan();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks skip this block; the list and button handlers do their own reloading.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                showsemester();
                showteacherclass();
                showplan();
                // showplan already ends with showcheck when a course is selected; this call also
                // covers the case with no course, where the grid ends up hidden and unbound.
                showcheck();
            }

        }

        /// <summary>
        /// For a row with grade 7, class 2, coursename Math and coursecode M01 the item reads
        /// "7年级2班Math" with value "7,2,M01", the form every Split(',') in this page relies on. The
        /// middle filter is passed as an empty string.
        /// </summary>
        private void showteacherclass()
        {
            dsinfo = sy_teacherclassBLL.selectTeacher_class(lbSemester.Text, "", mg.mgid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                ListItem li = new ListItem();
                li.Text = dsinfo.ds.Tables[0].Rows[i]["grade"].ToString() + "年级" + dsinfo.ds.Tables[0].Rows[i]["class"].ToString() + "班" + dsinfo.ds.Tables[0].Rows[i]["coursename"].ToString();
                li.Value = dsinfo.ds.Tables[0].Rows[i]["grade"].ToString() + "," + dsinfo.ds.Tables[0].Rows[i]["class"]
                    .ToString() + "," + dsinfo.ds.Tables[0].Rows[i]["coursecode"].ToString();
                rblCourse.Items.Add(li);

            }
            // Selecting the first item gives the later steps a SelectedValue to split; with no
            // rows nothing is selected and those steps do nothing.
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }
        }
        /// <summary>
        /// Takes semestername from the first row returned for the flag "是"; with no rows lbSemester
        /// keeps its markup text, and every later query filters on this label.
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
                lbSemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }
        /// <summary>
        /// Resets to an empty editor before the lookup, so a course with no stored record shows a
        /// blank textarea ready for a first save.
        /// </summary>
        private void showplan()
        {
            content1.InnerHtml = "";
            plView.Visible = false;
            plEDit.Visible = true;
            string[] ss = rblCourse.SelectedValue.Split(',');
            // An empty SelectedValue splits into one element and a part containing a comma gives
            // more than three, so both skip loading.
            if (ss.Length == 3)
            {
                pl.Visible = true;
                // Arguments run semester, coursecode, grade, class, type; value "7,2,M01" gives
                // (semester, "M01", "7", "2", "jxjh").
                dsinfo = sy_semester_planBLL.select_Semester_Plan(lbSemester.Text, ss[2], ss[0], ss[1], "jxjh");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // lbId carries the record id to update_contents in the button handlers and is
                    // only set when a record exists.
                    lbId.Text = dsinfo.ds.Tables[0].Rows[0]["id"].ToString();

                    if (dsinfo.ds.Tables[0].Rows[0]["state"].ToString() == "编辑")
                    {

                        plEDit.Visible = true;
                        plView.Visible = false;
                        // The handlers store HTML-encoded text, so decoding restores it: "a&lt;b"
                        // in the record shows as "a<b" in the textarea.
                        content1.InnerHtml = Server.HtmlDecode(dsinfo.ds.Tables[0].Rows[0]["sycontents"].ToString());
                    }
                    else
                    {
                        // Any other state, such as "待审核", switches to the read-only panel.
                        show();
                    }
                }
                // A query error above returns before this, leaving the grid unchanged.
                showcheck();
            }
        }
        protected void rblCourse_SelectedIndexChanged(object sender, EventArgs e)
        {
            showplan();
        }

        /// <summary>
        /// Clears and hides the grid first so rows of an earlier selection are not left showing
        /// when no course is selected or the query fails. The category "教学计划审核" picks the review
        /// rows, and the whole DataSet is bound, which GridView shows as its first table.
        /// </summary>
        private void showcheck()
        {
            GridView1.Visible = false;
            GridView1.DataSource = null;
            GridView1.DataBind();
            string[] ss = rblCourse.SelectedValue.Split(',');
            if (ss.Length == 3)
            {
                dsinfo = sy_checkBLL.selectCheck1(lbSemester.Text, ss[2], ss[0], ss[1], "教学计划审核");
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
        /// Submits for review. The record is read again instead of trusting the page, so only a
        /// record still in "编辑" is moved to "待审核"; a record in any other state is left unchanged
        /// and no alert is shown.
        /// </summary>
        protected void btCheck_Click(object sender, EventArgs e)
        {

            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Encoded before storage; show and showplan decode it when displaying.
            string contents = HttpUtility.HtmlEncode(content1.InnerText);

            string[] ss = rblCourse.SelectedValue.Split(',');
            if (ss.Length == 3)
            {
                dsinfo = sy_semester_planBLL.select_Semester_Plan(lbSemester.Text, ss[2], ss[0], ss[1], "jxjh");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    if (dsinfo.ds.Tables[0].Rows[0]["state"].ToString() == "编辑")
                    {
                        trinfo = sy_semester_planBLL.update_contents(lbId.Text, contents, "待审核");
                        if (trinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                            return;
                        }
                        // An update that reports zero rows changed is shown as a failed save.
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

                    // With no record yet one is inserted directly as "待审核", with no success alert.
                    // Semester "S1" and value "7,2,M01" give the title "S17年级2班M01教学计划".
                    string title = lbSemester.Text + ss[0] + "年级" + ss[1] + "班" + ss[2] + "教学计划";
                    trinfo = sy_semester_planBLL.ins_Semester_plan(lbSemester.Text, ss[2], ss[0], ss[1], mg.mgid, mg.mgname, title, contents, "", "待审核", "jxjh");
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            // Shows the stored record read-only; does nothing when no course is selected.
            show();
        }
        /// <summary>
        /// Saves a draft: same lookup as btCheck_Click, but the update or insert keeps state "编辑",
        /// so the text stays editable.
        /// </summary>
        protected void btAddNotice_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            string contents = HttpUtility.HtmlEncode(content1.InnerText);
            string[] ss = rblCourse.SelectedValue.Split(',');
            if (ss.Length == 3)
            {
                dsinfo = sy_semester_planBLL.select_Semester_Plan(lbSemester.Text, ss[2], ss[0], ss[1], "jxjh");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    if (dsinfo.ds.Tables[0].Rows[0]["state"].ToString() == "编辑")
                    {
                        trinfo = sy_semester_planBLL.update_contents(lbId.Text, contents, "编辑");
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
                        // A record already past editing is not changed; it is shown read-only, and
                        // showplan below shows it that way again.
                        show();
                    }
                }
                else
                {

                    string title = lbSemester.Text + ss[0] + "年级" + ss[1] + "班" + ss[2] + "教学计划";
                    trinfo = sy_semester_planBLL.ins_Semester_plan(lbSemester.Text, ss[2], ss[0], ss[1], mg.mgid, mg.mgname, title, contents, "", "编辑", "jxjh");
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }

                }
                // Reloads so the editor shows the saved text and lbId picks up the id of a record
                // just inserted.
                showplan();
            }
        }

        /// <summary>
        /// Fills the read-only panel from the first stored record; with none it hides the panel and
        /// clears its text but leaves plEDit as it was. Ends by refreshing the review grid.
        /// </summary>
        private void show()
        {
            string[] ss = rblCourse.SelectedValue.Split(',');
            if (ss.Length == 3)
            {
                dsinfo = sy_semester_planBLL.select_Semester_Plan(lbSemester.Text, ss[2], ss[0], ss[1], "jxjh");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    plView.Visible = true;
                    plEDit.Visible = false;
                    // Built from the record's own columns, e.g. "学期:S1 学科：Math 班级：7年级2班 教师：T".
                    lbInfo.Text = "学期:" + dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString() + " 学科：" + dsinfo.ds.Tables[0].Rows[0]["coursename"].ToString() + " 班级：" + dsinfo.ds.Tables[0].Rows[0]["grade"]
                          .ToString() + "年级" + dsinfo.ds.Tables[0].Rows[0]["classname"].ToString() + "班 教师：" + dsinfo.ds.Tables[0].Rows[0]["teachername"].ToString();
                    lbBiaoti.Text = dsinfo.ds.Tables[0].Rows[0]["sytitle"].ToString();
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
        /// Handles only request-validation errors, raised for markup-like input such as "&lt;b&gt;"
        /// in the textarea, by writing a message with a back link and clearing the error so the
        /// usual error page is skipped. Other errors stay uncleared.
        /// </summary>
        protected void Page_Error(object sender, System.EventArgs e)
        {
            //最后一次错误
            Server.GetLastError();
            if (System.Web.HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                System.Web.HttpContext.Current.Response.Write("请输入合法字符。" + "<a href=\"javascript:history.back(0);\">返回</a>");
                //清除错误  
                System.Web.HttpContext.Current.Server.ClearError();
            }
        }

        /// <summary>
        /// Hands the request to semester_plan.aspx on the server; the browser is not redirected.
        /// </summary>
        protected void lb_Plan_Click(object sender, EventArgs e)
        {
            Server.Transfer("semester_plan.aspx");
        }

        /// <summary>
        /// Hands the request to semester_sum.aspx on the server without a browser redirect.
        /// </summary>
        protected void bt_sum_Click(object sender, EventArgs e)
        {
            Server.Transfer("semester_sum.aspx");
        }

    }
}
