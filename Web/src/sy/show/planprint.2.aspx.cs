/*
 * Renders a printable report page. Page_Load first checks that a login object and a company name
 * are in session. It then reads a report kind from the "type" query value, a semester from "sem"
 * and a comma-separated argument list from "pro", and calls one business-layer query for that
 * kind. Each branch renames or drops columns of the first result table, or copies chosen fields
 * into a new table, then fills three heading labels and binds the result to the single grid. The
 * query objects and the shared result holder dsinfo are page fields, so each request gets fresh
 * instances and each branch overwrites dsinfo.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Web.sy.show
{
    public partial class planprint : System.Web.UI.Page
    {
        /// <summary>
        /// Does all the work on every request, postbacks included, since nothing checks IsPostBack.
        /// A missing or unknown "type", a missing "pro" or "sem", or a "pro" with the wrong number
        /// of comma parts leaves the labels as they are in markup and the grid unbound, with no
        /// message.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // With no login object in session the user is sent to the site root page;
            // Response.Redirect with only a URL ends the response, so the cast below is not
            // reached in that case.
            if(Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            // An object of another type stored under "mg" makes this cast throw
            // InvalidCastException.
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The company name is the prefix of every report title; without it no branch runs and
            // the page renders with nothing bound.
            if (Session["company"] != null)
            {
                // Every case has the same shape: check both query values, decode, split, check the
                // part count, query, stop on error, reshape, label, bind. The required part count
                // is 2 for planbbs, overview and overview_st, 4 for teachercheck and 3 for the
                // rest.
                switch (Request.QueryString["type"])
                {
                    case "plan":
                        // Lesson plan list for one class; both query values must be present or the
                        // case falls through to its break.
                        if (Request.QueryString["pro"] != null && Request.QueryString["sem"] != null)
                        {
                            string strSem = Server.UrlDecode(Request.QueryString["sem"]);
                            // Split keeps empty parts, so "3,,Math" still counts as three parts
                            // with an empty middle one; for "3,2,Math" strParm[0]="3",
                            // strParm[1]="2", strParm[2]="Math", and the label below prints
                            // "3年级2班" with course Math.
                            string[] strParm = Server.UrlDecode(Request.QueryString["pro"]).Split(new char[] { ',' });
                            if (strParm.Length == 3)
                            {
                                // selectPlan is called with semester, strParm[2], strParm[0],
                                // strParm[1], so the parts are passed out of their query-string
                                // order.
                                dsinfo = sy_planBLL.selectPlan(strSem, strParm[2], strParm[0], strParm[1]);
                                // A non-null strException means the query failed; the message is
                                // encoded for a JavaScript string literal and shown in an alert,
                                // and the return leaves the whole handler with the grid unbound.
                                if (dsinfo.strException != null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                                    return;
                                }
                                // The renames give the bound table Chinese display names
                                // (semester, course, grade, class, order number, topic, teacher,
                                // state). The column indexer returns null for a name the result
                                // lacks, so each named column must be present or setting
                                // ColumnName throws.
                                dsinfo.ds.Tables[0].Columns["semestername"].ColumnName = "学期";
                                dsinfo.ds.Tables[0].Columns["coursename"].ColumnName = "学科";
                                dsinfo.ds.Tables[0].Columns["grade"].ColumnName = "年级";
                                dsinfo.ds.Tables[0].Columns["classname"].ColumnName = "班级";
                                dsinfo.ds.Tables[0].Columns["paixu"].ColumnName = "序号";
                                dsinfo.ds.Tables[0].Columns["planname"].ColumnName = "课题";
                                dsinfo.ds.Tables[0].Columns["teachername"].ColumnName = "任课教师";
                                dsinfo.ds.Tables[0].Columns["state"].ColumnName = "状态";
                                // DataColumnCollection.Remove throws ArgumentException if the
                                // column is absent, so the result must contain id.
                                dsinfo.ds.Tables[0].Columns.Remove("id");
                                // The title is company name, semester and "lesson plan list"; the
                                // query-derived values are HTML-encoded before they go into label
                                // text.
                                lbTitle.Text = Session["company"].ToString() + Server.HtmlEncode(strSem) + "教案列表";
                                lbbianhao.Text = "学期：" + Server.HtmlEncode(strSem) + " 学科：" + Server.HtmlEncode(strParm[2]) + " 班级：" + Server.HtmlEncode(strParm[0]) + "年级" + Server.HtmlEncode(strParm[1]) + "班";
                                // The print date follows the server's current culture short date
                                // format.
                                lbDate.Text = "打印时间：" + System.DateTime.Now.ToShortDateString();
                                // With no DataMember the grid shows the DataSet's first table, the
                                // same table that the later branches bind directly.
                                GridView1.DataSource = dsinfo.ds;
                                GridView1.DataBind();
                            }
                        }
                        // Missing query values or a wrong part count reach this break with nothing
                        // bound.
                        break;
                    // Club variant of the plan list: the same selectPlan call and argument order,
                    // but grade is relabeled as the club, course as course category, and the class
                    // column is dropped.
                    case "plan_st":
                        if (Request.QueryString["pro"] != null && Request.QueryString["sem"] != null)
                        {
                            string strSem = Server.UrlDecode(Request.QueryString["sem"]);
                            string[] strParm = Server.UrlDecode(Request.QueryString["pro"]).Split(new char[] { ',' });
                            if (strParm.Length == 3)
                            {
                                dsinfo = sy_planBLL.selectPlan(strSem, strParm[2], strParm[0], strParm[1]);
                                if (dsinfo.strException != null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                                    return;
                                }
                                dsinfo.ds.Tables[0].Columns["semestername"].ColumnName = "学期";
                                dsinfo.ds.Tables[0].Columns["coursename"].ColumnName = "学科类别";
                                dsinfo.ds.Tables[0].Columns["grade"].ColumnName = "社团";
                                dsinfo.ds.Tables[0].Columns["paixu"].ColumnName = "序号";
                                dsinfo.ds.Tables[0].Columns["planname"].ColumnName = "课题";
                                dsinfo.ds.Tables[0].Columns["teachername"].ColumnName = "指导教师";
                                dsinfo.ds.Tables[0].Columns["state"].ColumnName = "状态";
                                dsinfo.ds.Tables[0].Columns.Remove("id");
                                // classname is removed because a club has no class; the result
                                // must still contain the column or Remove throws.
                                dsinfo.ds.Tables[0].Columns.Remove("classname");
                                lbTitle.Text = Session["company"].ToString() + Server.HtmlEncode(strSem) + "社团教案列表";
                                // Here strParm[0] is printed as the club and strParm[2] as the
                                // course category; strParm[1] reaches the query but not the label.
                                lbbianhao.Text = "学期：" + Server.HtmlEncode(strSem) + " 学科类别：" + Server.HtmlEncode(strParm[2]) + " 社团：" + Server.HtmlEncode(strParm[0]);
                                lbDate.Text = "打印时间：" + System.DateTime.Now.ToShortDateString();
                                GridView1.DataSource = dsinfo.ds;
                                GridView1.DataBind();
                            }
                        }
                        break;
                    // Collective lesson preparation list. "pro" has two parts, e.g. "3,Math" gives
                    // strParm[0]="3" shown as grade and strParm[1]="Math" shown as course, and
                    // selectPlanbbs receives semester, strParm[1], strParm[0].
                    case "planbbs":
                        if (Request.QueryString["pro"] != null && Request.QueryString["sem"] != null)
                        {
                            string strSem = Server.UrlDecode(Request.QueryString["sem"]);
                            string[] strParm = Server.UrlDecode(Request.QueryString["pro"]).Split(new char[] { ',' });
                            if (strParm.Length == 2)
                            {
                                dsinfo = sy_planbbsBLL.selectPlanbbs(strSem, strParm[1], strParm[0]);
                                if (dsinfo.strException != null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                                    return;
                                }
                                dsinfo.ds.Tables[0].Columns["semestername"].ColumnName = "学期";
                                dsinfo.ds.Tables[0].Columns["coursename"].ColumnName = "学科";
                                dsinfo.ds.Tables[0].Columns["grade"].ColumnName = "年级";
                                dsinfo.ds.Tables[0].Columns["paixu"].ColumnName = "序号";
                                dsinfo.ds.Tables[0].Columns["planname"].ColumnName = "课题";
                                // This list shows the main preparing teacher and a completion time
                                // instead of class and teacher.
                                dsinfo.ds.Tables[0].Columns["mainteachername"].ColumnName = "主备教师";
                                dsinfo.ds.Tables[0].Columns["state"].ColumnName = "状态";
                                dsinfo.ds.Tables[0].Columns["planend"].ColumnName = "完成时间";
                                dsinfo.ds.Tables[0].Columns.Remove("id");
                                // Unlike the other titles this one carries no semester; the
                                // semester appears only in the second label.
                                lbTitle.Text = Session["company"].ToString() +  "集体备课列表";
                                lbbianhao.Text = "学期：" + Server.HtmlEncode(strSem) + " 学科：" + Server.HtmlEncode(strParm[1]) + " 年级：" + Server.HtmlEncode(strParm[0]);
                                lbDate.Text = "打印时间：" + System.DateTime.Now.ToShortDateString();
                                GridView1.DataSource = dsinfo.ds;
                                GridView1.DataBind();
                            }
                        }
                        break;
                    // Special-room usage record. strParm[2] is printed as the room and passed
                    // first to selectlab_lab_details, followed by semester, strParm[0] and
                    // strParm[1].
                    case "labplan":
                        if (Request.QueryString["pro"] != null && Request.QueryString["sem"] != null)
                        {
                            string strSem = Server.UrlDecode(Request.QueryString["sem"]);
                            string[] strParm = Server.UrlDecode(Request.QueryString["pro"]).Split(new char[] { ',' });
                            if (strParm.Length == 3)
                            {
                                dsinfo = sy_labplanBLL.selectlab_lab_details(strParm[2], strSem, strParm[0], strParm[1]);
                                if (dsinfo.strException != null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                                    return;
                                }
                                // The columns arrive already carrying display names, so this
                                // branch only removes the two key columns and the teacher number
                                // column (教师编号).
                                dsinfo.ds.Tables[0].Columns.Remove("id");
                                dsinfo.ds.Tables[0].Columns.Remove("planid");
                                dsinfo.ds.Tables[0].Columns.Remove("教师编号");
                                lbTitle.Text = Session["company"].ToString() + "专用教室使用记录";
                                lbbianhao.Text = "学期：" + Server.HtmlEncode(strSem) + " 专用教室：" + Server.HtmlEncode(strParm[2]);
                                lbDate.Text = "打印时间：" + System.DateTime.Now.ToShortDateString();
                                // Binding Tables[0] directly shows the same table that binding the
                                // whole DataSet would show.
                                GridView1.DataSource = dsinfo.ds.Tables[0];
                                GridView1.DataBind();
                            }
                        }
                        break;
                    // Same query, argument order and labels as labplan. The extra removals drop
                    // the evaluation columns (experiment preparation, on time, well prepared,
                    // instruments intact, evaluation time), so this list shows room usage without
                    // the evaluation.
                    case "labplan_zy":
                        if (Request.QueryString["pro"] != null && Request.QueryString["sem"] != null)
                        {
                            string strSem = Server.UrlDecode(Request.QueryString["sem"]);
                            string[] strParm = Server.UrlDecode(Request.QueryString["pro"]).Split(new char[] { ',' });
                            if (strParm.Length == 3)
                            {
                                dsinfo = sy_labplanBLL.selectlab_lab_details(strParm[2], strSem, strParm[0], strParm[1]);
                                if (dsinfo.strException != null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                                    return;
                                }
                                dsinfo.ds.Tables[0].Columns.Remove("id");
                                dsinfo.ds.Tables[0].Columns.Remove("planid");
                                dsinfo.ds.Tables[0].Columns.Remove("实验准备");
                                dsinfo.ds.Tables[0].Columns.Remove("教师编号");
                                dsinfo.ds.Tables[0].Columns.Remove("准时实验");
                                dsinfo.ds.Tables[0].Columns.Remove("准备充分");
                                dsinfo.ds.Tables[0].Columns.Remove("仪器完好");
                                dsinfo.ds.Tables[0].Columns.Remove("评价时间");
                                lbTitle.Text = Session["company"].ToString() + "专用教室使用记录";
                                lbbianhao.Text = "学期：" + Server.HtmlEncode(strSem) + " 专用教室：" + Server.HtmlEncode(strParm[2]);
                                lbDate.Text = "打印时间：" + System.DateTime.Now.ToShortDateString();
                                GridView1.DataSource = dsinfo.ds.Tables[0];
                                GridView1.DataBind();
                            }
                        }
                        break;
                    // Student absence list. It uses the same three-part "pro" as the plan list,
                    // passed in the same order to selectPlan_att.
                    case "att":
                        if (Request.QueryString["pro"] != null && Request.QueryString["sem"] != null)
                        {
                            string strSem = Server.UrlDecode(Request.QueryString["sem"]);
                            string[] strParm = Server.UrlDecode(Request.QueryString["pro"]).Split(new char[] { ',' });
                            if (strParm.Length == 3)
                            {
                                dsinfo = sy_planBLL.selectPlan_att(strSem, strParm[2], strParm[0], strParm[1]);
                                if (dsinfo.strException != null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                                    return;
                                }
                                dsinfo.ds.Tables[0].Columns["semestername"].ColumnName = "学期";
                                dsinfo.ds.Tables[0].Columns["coursename"].ColumnName = "学科";
                                dsinfo.ds.Tables[0].Columns["grade"].ColumnName = "年级";
                                dsinfo.ds.Tables[0].Columns["classname"].ColumnName = "班级";
                                dsinfo.ds.Tables[0].Columns["planname"].ColumnName = "课题";
                                dsinfo.ds.Tables[0].Columns["teachername"].ColumnName = "任课教师";
                                // classdate1 becomes the teaching date, classid the lesson period
                                // and att the absent students.
                                dsinfo.ds.Tables[0].Columns["classdate1"].ColumnName = "授课日期";
                                dsinfo.ds.Tables[0].Columns["classid"].ColumnName = "节次";
                                dsinfo.ds.Tables[0].Columns["att"].ColumnName = "缺勤学生";
                                dsinfo.ds.Tables[0].Columns.Remove("id");
                                lbTitle.Text = Session["company"].ToString() + "学生缺勤记录";
                                // The heading shows only semester and course, although grade and
                                // class were also passed to the query.
                                lbbianhao.Text = "学期：" + Server.HtmlEncode(strSem) + " 学科：" + Server.HtmlEncode(strParm[2]);
                                lbDate.Text = "打印时间：" + System.DateTime.Now.ToShortDateString();
                                GridView1.DataSource = dsinfo.ds.Tables[0];
                                GridView1.DataBind();
                            }
                        }
                        break;
                    // Club absence list, using the club column names from plan_st.
                    case "att_st":
                        if (Request.QueryString["pro"] != null && Request.QueryString["sem"] != null)
                        {
                            string strSem = Server.UrlDecode(Request.QueryString["sem"]);
                            string[] strParm = Server.UrlDecode(Request.QueryString["pro"]).Split(new char[] { ',' });
                            if (strParm.Length == 3)
                            {
                                // strParm[1] is not passed to the query; the fourth argument is
                                // the literal "所有" (all). The label below still prints strParm[1]
                                // as the club.
                                dsinfo = sy_planBLL.selectPlan_att(strSem, strParm[2], strParm[0], "所有");
                                if (dsinfo.strException != null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                                    return;
                                }
                                dsinfo.ds.Tables[0].Columns["semestername"].ColumnName = "学期";
                                dsinfo.ds.Tables[0].Columns["coursename"].ColumnName = "学科类别";
                                dsinfo.ds.Tables[0].Columns["grade"].ColumnName = "社团";
                                dsinfo.ds.Tables[0].Columns["planname"].ColumnName = "课题";
                                dsinfo.ds.Tables[0].Columns["teachername"].ColumnName = "任课教师";
                                dsinfo.ds.Tables[0].Columns["classdate1"].ColumnName = "授课日期";
                                dsinfo.ds.Tables[0].Columns["classid"].ColumnName = "节次";
                                dsinfo.ds.Tables[0].Columns["att"].ColumnName = "缺勤学生";
                                dsinfo.ds.Tables[0].Columns.Remove("id");
                                dsinfo.ds.Tables[0].Columns.Remove("classname");
                                lbTitle.Text = Session["company"].ToString() + "学生缺勤记录";
                                // The club shown here comes from strParm[1], while plan_st prints
                                // strParm[0] as the club.
                                lbbianhao.Text = "学期：" + Server.HtmlEncode(strSem) + " 社团：" + Server.HtmlEncode(strParm[1]);
                                lbDate.Text = "打印时间：" + System.DateTime.Now.ToShortDateString();
                                GridView1.DataSource = dsinfo.ds.Tables[0];
                                GridView1.DataBind();
                            }
                        }
                        break;
                    // Room booking change records. The argument order is the same as labplan, and
                    // the result table is bound exactly as returned, with no renaming or removal.
                    case "labplanchange":
                        if (Request.QueryString["pro"] != null && Request.QueryString["sem"] != null)
                        {
                            string strSem = Server.UrlDecode(Request.QueryString["sem"]);
                            string[] strParm = Server.UrlDecode(Request.QueryString["pro"]).Split(new char[] { ',' });
                            if (strParm.Length == 3)
                            {
                                dsinfo = sy_labplanchangeBLL.selectlab_Labplanchange_cn(strParm[2], strSem, strParm[0], strParm[1]);
                                if (dsinfo.strException != null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                                    return;
                                }
                                lbTitle.Text = Session["company"].ToString() + "专用教室申请变更记录";
                                lbbianhao.Text = "学期：" + Server.HtmlEncode(strSem) + " 专用教室：" + Server.HtmlEncode(strParm[2]);
                                lbDate.Text = "打印时间：" + System.DateTime.Now.ToShortDateString();
                                GridView1.DataSource = dsinfo.ds.Tables[0];
                                GridView1.DataBind();
                            }
                        }
                        break;
                    // Teaching work overview. "pro" has two parts: strParm[1] is first looked up
                    // with selectCode to get a display name, then passed to selectoverview
                    // together with strParm[0].
                    case "overview":
                        if (Request.QueryString["pro"] != null && Request.QueryString["sem"] != null)
                        {
                            string strSem = Server.UrlDecode(Request.QueryString["sem"]);
                            string[] strParm = Server.UrlDecode(Request.QueryString["pro"]).Split(new char[] { ',' });
                            if (strParm.Length == 2)
                            {
                                dsinfo = sy_courseBLL.selectCode(strParm[1]);
                                if (dsinfo.strException != null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                                    return;
                                }
                                // Only the first matching row supplies the course name. With no
                                // rows strCoursename keeps its initial empty string and the
                                // heading shows an empty course.
                                if (dsinfo.ds.Tables[0].Rows.Count > 0) { strCoursename = dsinfo.ds.Tables[0].Rows[0]["coursename"].ToString(); }
                                // This second query overwrites dsinfo, so the course lookup result
                                // cannot be reached after this line; its own strException is
                                // checked separately below.
                                dsinfo = sy_planBLL.selectoverview(strSem, strParm[1], strParm[0]);
                                if (dsinfo.strException != null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                                    return;
                                }
                                // Instead of renaming columns, a new four-column table is built
                                // and only grade, class, teacher and progress are copied, each as
                                // a string. Other columns in the result are left out, and each
                                // source row must have grade, class, teachername and process or
                                // the row indexer throws.
                                DataTable dt = new DataTable();
                                dt.Columns.Add("年级");
                                dt.Columns.Add("班级");
                                dt.Columns.Add("任课教师");
                                dt.Columns.Add("完成进度");
                                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                                {
                                    DataRow newrow = dt.NewRow();
                                    newrow["年级"] = dsinfo.ds.Tables[0].Rows[i]["grade"].ToString();
                                    newrow["班级"] = dsinfo.ds.Tables[0].Rows[i]["class"].ToString();
                                    newrow["任课教师"] = dsinfo.ds.Tables[0].Rows[i]["teachername"].ToString();
                                    newrow["完成进度"] = dsinfo.ds.Tables[0].Rows[i]["process"].ToString();
                                    dt.Rows.Add(newrow);
                                }
                                lbTitle.Text = Session["company"].ToString() + "教学业务概况";
                                // The heading shows the looked-up course name, not the raw
                                // strParm[1].
                                lbbianhao.Text = "学期：" + Server.HtmlEncode(strSem) + " 学科：" + Server.HtmlEncode(strCoursename);
                                lbDate.Text = "打印时间：" + System.DateTime.Now.ToShortDateString();
                                GridView1.DataSource = dt;
                                GridView1.DataBind();
                            }
                        }
                        break;
                    // Club overview: the same selectoverview call with no course lookup, so the
                    // heading prints strParm[1] as given.
                    case "overview_st":
                        if (Request.QueryString["pro"] != null && Request.QueryString["sem"] != null)
                        {
                            string strSem = Server.UrlDecode(Request.QueryString["sem"]);
                            string[] strParm = Server.UrlDecode(Request.QueryString["pro"]).Split(new char[] { ',' });
                            if (strParm.Length == 2)
                            {
                                dsinfo = sy_planBLL.selectoverview(strSem, strParm[1], strParm[0]);
                                if (dsinfo.strException != null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                                    return;
                                }
                                // Five string columns are copied: semester, course category, club
                                // (taken from grade), supervising teacher and progress.
                                DataTable dt = new DataTable();
                                dt.Columns.Add("学期");
                                dt.Columns.Add("学科类别");
                                dt.Columns.Add("社团");
                                dt.Columns.Add("指导教师");
                                dt.Columns.Add("完成进度");
                                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                                {
                                    DataRow newrow = dt.NewRow();
                                    newrow["学期"] = dsinfo.ds.Tables[0].Rows[i]["semestername"].ToString();
                                    newrow["学科类别"] = dsinfo.ds.Tables[0].Rows[i]["coursename"].ToString();
                                    newrow["社团"] = dsinfo.ds.Tables[0].Rows[i]["grade"].ToString();
                                    newrow["指导教师"] = dsinfo.ds.Tables[0].Rows[i]["teachername"].ToString();
                                    newrow["完成进度"] = dsinfo.ds.Tables[0].Rows[i]["process"].ToString();
                                    dt.Rows.Add(newrow);
                                }
                                lbTitle.Text = Session["company"].ToString() + "社团业务概况";
                                lbbianhao.Text = "学期：" + Server.HtmlEncode(strSem) + " 学科类别：" + Server.HtmlEncode(strParm[1]);
                                lbDate.Text = "打印时间：" + System.DateTime.Now.ToShortDateString();
                                GridView1.DataSource = dt;
                                GridView1.DataBind();
                            }
                        }
                        break;
                    // Semester plan or summary. strParm[2] is a kind code that serves both as the
                    // last query argument and as the switch below; the query order is semester,
                    // strParm[1], strParm[0], kind.
                    case "semesterplan":
                        if (Request.QueryString["pro"] != null && Request.QueryString["sem"] != null)
                        {
                            string strSem = Server.UrlDecode(Request.QueryString["sem"]);
                            string[] strParm = Server.UrlDecode(Request.QueryString["pro"]).Split(new char[] { ',' });
                            if (strParm.Length == 3)
                            {
                                dsinfo = sy_semester_planBLL.select_Semester_Plan(strSem, strParm[1], strParm[0], strParm[2]);
                                if (dsinfo.strException != null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                                    return;
                                }
                                // semestername and state are renamed and id removed for every
                                // kind, before the kind-specific renames.
                                dsinfo.ds.Tables[0].Columns["semestername"].ColumnName = "学期";
                                dsinfo.ds.Tables[0].Columns["state"].ColumnName = "状态";
                                dsinfo.ds.Tables[0].Columns.Remove("id");
                                string strTitle = "";
                                // jxjh and jxzj (teaching plan, teaching summary) keep the class
                                // column and use teacher headings; stjh and stzj (club plan, club
                                // summary) relabel grade as club and drop classname. Any other
                                // code leaves strTitle empty, so the title is the company name
                                // alone, and the remaining columns keep their raw names.
                                switch (strParm[2])
                                {
                                    case "jxjh":
                                        strTitle = "教学工作计划";
                                        dsinfo.ds.Tables[0].Columns["coursename"].ColumnName = "学科";
                                        dsinfo.ds.Tables[0].Columns["grade"].ColumnName = "年级";
                                        dsinfo.ds.Tables[0].Columns["classname"].ColumnName = "班级";
                                        dsinfo.ds.Tables[0].Columns["teachername"].ColumnName = "任课教师";
                                        break;
                                    case "jxzj":
                                        strTitle = "教学工作总结";
                                        dsinfo.ds.Tables[0].Columns["coursename"].ColumnName = "学科";
                                        dsinfo.ds.Tables[0].Columns["grade"].ColumnName = "年级";
                                        dsinfo.ds.Tables[0].Columns["classname"].ColumnName = "班级";
                                        dsinfo.ds.Tables[0].Columns["teachername"].ColumnName = "任课教师";
                                        break;
                                    case "stjh":
                                        strTitle = "社团工作计划";
                                        dsinfo.ds.Tables[0].Columns["coursename"].ColumnName = "学科类别";
                                        dsinfo.ds.Tables[0].Columns["grade"].ColumnName = "社团";
                                        dsinfo.ds.Tables[0].Columns["teachername"].ColumnName = "指导教师";
                                        dsinfo.ds.Tables[0].Columns.Remove("classname");
                                        break;
                                    case "stzj":
                                        strTitle = "社团工作总结";
                                        dsinfo.ds.Tables[0].Columns["coursename"].ColumnName = "学科类别";
                                        dsinfo.ds.Tables[0].Columns["grade"].ColumnName = "社团";
                                        dsinfo.ds.Tables[0].Columns["teachername"].ColumnName = "指导教师";
                                        dsinfo.ds.Tables[0].Columns.Remove("classname");
                                        break;
                                }
                                lbTitle.Text = Session["company"].ToString() + strTitle;
                                // The second label always says 学科 (course) with strParm[1], for
                                // club kinds as well.
                                lbbianhao.Text = "学期：" + Server.HtmlEncode(strSem) + " 学科：" + Server.HtmlEncode(strParm[1]);
                                lbDate.Text = "打印时间：" + System.DateTime.Now.ToShortDateString();
                                GridView1.DataSource = dsinfo.ds.Tables[0];
                                GridView1.DataBind();
                            }
                        }
                        break;
                    // Inspection records. "pro" must have exactly four parts, passed in order
                    // after the semester to selectchecklist; strParm[2] is also the kind code that
                    // picks the title.
                    case "teachercheck":
                        if (Request.QueryString["pro"] != null && Request.QueryString["sem"] != null)
                        {
                            string strSem = Server.UrlDecode(Request.QueryString["sem"]);
                            string[] strParm = Server.UrlDecode(Request.QueryString["pro"]).Split(new char[] { ',' });
                            if (strParm.Length == 4)
                            {
                                dsinfo = sy_teachercheckBLL.selectchecklist(strSem, strParm[0], strParm[1], strParm[2], strParm[3]);
                                if (dsinfo.strException != null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                                    return;
                                }
                                dsinfo.ds.Tables[0].Columns["checkdate1"].ColumnName = "检查日期";
                                dsinfo.ds.Tables[0].Columns["teacherid"].ColumnName = "教师编号";
                                dsinfo.ds.Tables[0].Columns["teachername"].ColumnName = "教师姓名";
                                dsinfo.ds.Tables[0].Columns["process"].ColumnName = "完成进度";
                                dsinfo.ds.Tables[0].Columns["score"].ColumnName = "分数";
                                dsinfo.ds.Tables[0].Columns["checknote"].ColumnName = "检查备注";
                                dsinfo.ds.Tables[0].Columns["checkername"].ColumnName = "检查人";
                                // semester and coursename are dropped along with id, so the rows
                                // show date, teacher number and name, progress, score, note and
                                // checker, plus any returned column not named here.
                                dsinfo.ds.Tables[0].Columns.Remove("id");
                                dsinfo.ds.Tables[0].Columns.Remove("semester");
                                dsinfo.ds.Tables[0].Columns.Remove("coursename");
                                // Eight codes map to titles: four teaching ones (lesson plan,
                                // teaching essay, plan, summary) and four club-activity ones. The
                                // default leaves lbTitle with whatever text it already had from
                                // markup.
                                switch (strParm[2])
                                {
                                    case "jxja":
                                        lbTitle.Text = Session["company"].ToString() + "教学业务督查记录（教案）";
                                        break;
                                    case "jxsb":
                                        lbTitle.Text = Session["company"].ToString() + "教学业务督查记录（教学随笔）";
                                        break;
                                    case "jxjh":
                                        lbTitle.Text = Session["company"].ToString() + "教学业务督查记录（教学计划）";
                                        break;
                                    case "jxzj":
                                        lbTitle.Text = Session["company"].ToString() + "教学业务督查记录（教学总结）";
                                        break;
                                    case "stja":
                                        lbTitle.Text = Session["company"].ToString() + "社团活动业务督查记录（活动教案）";
                                        break;
                                    case "stsb":
                                        lbTitle.Text = Session["company"].ToString() + "社团活动业务督查记录（活动随笔）";
                                        break;
                                    case "stjh":
                                        lbTitle.Text = Session["company"].ToString() + "社团活动业务督查记录（活动计划）";
                                        break;
                                    case "stzj":
                                        lbTitle.Text = Session["company"].ToString() + "社团活动业务督查记录（活动总结）";
                                        break;
                                    default:
                                        break;
                                }
                                // The heading is semester and strParm[0] separated by two spaces,
                                // with no field captions.
                                lbbianhao.Text = Server.HtmlEncode(strSem) + "  " + Server.HtmlEncode(strParm[0]);
                                lbDate.Text = "打印时间：" + System.DateTime.Now.ToShortDateString();
                                GridView1.DataSource = dsinfo.ds.Tables[0];
                                GridView1.DataBind();
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Replaced by the session object in Page_Load on every request that passes the login
        /// check.
        /// </summary>
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// Business-layer objects, one set per page instance and so per request; each branch uses
        /// only the one or two it needs.
        /// </summary>
        private SY.BLL.SY_Course sy_courseBLL = new SY.BLL.SY_Course();
        private SY.BLL.SY_Plan sy_planBLL = new SY.BLL.SY_Plan();
        /// <summary>
        /// Shared result holder. Each query assigns a new result here, and every branch reads
        /// strException first and touches ds only when that is null.
        /// </summary>
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private SY.BLL.SY_Labplan sy_labplanBLL = new SY.BLL.SY_Labplan();
        private SY.BLL.SY_Labplanchange sy_labplanchangeBLL = new SY.BLL.SY_Labplanchange();
        private SY.BLL.SY_Planbbs sy_planbbsBLL = new SY.BLL.SY_Planbbs();
        private SY.BLL.SY_Semester_plan sy_semester_planBLL = new SY.BLL.SY_Semester_plan();
        private SY.BLL.SY_Teachercheck sy_teachercheckBLL = new SY.BLL.SY_Teachercheck();
        /// <summary>
        /// Course display name for the overview heading; it stays empty unless the course lookup
        /// returns at least one row.
        /// </summary>
        private string strCoursename = "";
    }
}
