/*
 * Renders a printable report page. On load it checks the session, picks a report from the type
 * query value, and fetches data through one of the SY.BLL objects using the sem value and the
 * comma-separated pro value. It then renames or removes columns, fills the three heading labels
 * and binds the result to GridView1. Every branch writes its query result into the shared dsinfo
 * field, and every branch stops with a startup alert when StrException is set. While the grid
 * builds its rows, GridView1RowCreated gives each cell in a row an equal share of the width.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using LS.Common;
using GARTATRO.BLL;
using GARTATRO.Model;
using System.Data;

namespace Web.sy.show
{
    public partial class PlanPrint : System.Web.UI.Page
    {
        /// <summary>
        /// Replaced in Page_Load by the object stored under Session["mg"], then read again in
        /// GridView1RowCreated when the cell widths are formatted.
        /// </summary>
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        /// <summary>
        /// One BLL instance per page instance, created on each request. Each report branch below
        /// uses only the object that serves its query.
        /// </summary>
        SY.BLL.SYCourse sy_courseBLL = new SY.BLL.SYCourse();
        SY.BLL.SYPlan sy_planBLL = new SY.BLL.SYPlan();

        /// <summary>
        /// Shared result holder that each branch overwrites. Callers first check StrException, then
        /// read Ds.Tables[0]. The overview branch reuses it for two queries in a row.
        /// </summary>
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        SY.BLL.SYLabPlan sy_labplanBLL = new SY.BLL.SYLabPlan();
        SY.BLL.SYLabPlanChange sy_labplanchangeBLL = new SY.BLL.SYLabPlanChange();
        SY.BLL.SYPlanBbs sy_planbbsBLL = new SY.BLL.SYPlanBbs();
        SY.BLL.SYSemesterPlan sy_semester_planBLL = new SY.BLL.SYSemesterPlan();
        SY.BLL.SYTeacherCheck sy_teachercheckBLL = new SY.BLL.SYTeacherCheck();

        /// <summary>
        /// Filled only by the overview branch, from the course lookup. It stays empty when that
        /// lookup returns no row.
        /// </summary>
        string strCoursename = "";

        /// <summary>
        /// Runs on every load, including postbacks, because there is no IsPostBack check. Each
        /// request rebuilds the report from the query string.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                // Response.Redirect(string) ends the response, so the cast below does not run for
                // a request without the session entry.
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // The company session value is the prefix of every report title. When it is missing
            // the page renders with empty labels and no grid data, and it does not redirect.
            if (Session["company"] != null)
            {
                // Each case expects its own count of comma-separated parts in pro and passes them
                // to its BLL call in its own order. A null or unmatched type goes to default and
                // binds nothing.
                switch (Request.QueryString["type"])
                {
                    case "plan":
                        #region 教案信息
                        // Both query values must be present. If either is absent the branch leaves
                        // the grid unbound and shows no message.
                        if (Request.QueryString["pro"] != null && Request.QueryString["sem"] != null)
                        {
                            string strSemester = Server.UrlDecode(Request.QueryString["sem"]);
                            // The split does no trimming, so a space after a comma stays in the
                            // next part. An extra comma changes the part count, and the length
                            // check then skips the report.
                            string[] strPara = Server.UrlDecode(Request.QueryString["pro"]).Split(',');
                            // The heading below reads part 0 as the grade, part 1 as the class and
                            // part 2 as the subject. SelectPlan receives semester, part 2, part 0,
                            // part 1 in that order.
                            if (strPara.Length == 3)
                            {
                                dsinfo = sy_planBLL.SelectPlan(strSemester, strPara[2], strPara[0], strPara[1]);
                                // A non-null StrException marks a failed query. The branch shows
                                // the message in a browser alert and returns before any column
                                // work on Ds.
                                if (dsinfo.StrException != null)
                                {
                                    // JavaScriptStringEncode escapes quotes and line breaks so the
                                    // message fits inside the single-quoted alert argument. The
                                    // empty key is enough because at most one alert is registered
                                    // before the return.
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                                    return;
                                }

                                // The renamed names are what the grid receives as column names.
                                // Columns[name] returns null for an absent column, so a column
                                // missing from the query result raises NullReferenceException on
                                // these lines.
                                dsinfo.Ds.Tables[0].Columns["semestername"].ColumnName = "学期";
                                dsinfo.Ds.Tables[0].Columns["coursename"].ColumnName = "学科";
                                dsinfo.Ds.Tables[0].Columns["grade"].ColumnName = "年级";
                                dsinfo.Ds.Tables[0].Columns["classname"].ColumnName = "班级";
                                dsinfo.Ds.Tables[0].Columns["paixu"].ColumnName = "序号";
                                dsinfo.Ds.Tables[0].Columns["planname"].ColumnName = "课题";
                                dsinfo.Ds.Tables[0].Columns["teachername"].ColumnName = "任课教师";
                                dsinfo.Ds.Tables[0].Columns["state"].ColumnName = "状态";
                                // The key column is dropped before binding. Remove throws
                                // ArgumentException when the name is not in the table, so this
                                // list must match what SelectPlan returns.
                                dsinfo.Ds.Tables[0].Columns.Remove("id");

                                // The semester comes straight from the query string, so it is
                                // HTML-encoded before it goes into the label text.
                                lbTitle.Text = Session["company"].ToString() + HttpUtility.HtmlEncode(strSemester) + "教案列表";
                                // The whole line is encoded at once, which covers every
                                // query-derived part. For example, sem S1 with pro 3,2,X yields
                                // the semester S1, subject X, then 3 followed by the grade word
                                // and 2 followed by the class word.
                                lbbianhao.Text = HttpUtility.HtmlEncode("学期：" + strSemester + " 学科：" + strPara[2] + " 班级：" + strPara[0] + "年级" + strPara[1] + "班");
                                // ToShortDateString formats with the current thread culture, so
                                // the printed date layout follows the culture the request runs
                                // under.
                                lbDate.Text = "打印时间：" + DateTime.Now.ToShortDateString();

                                // The whole DataSet is bound. With no DataMember set, the grid
                                // uses the first table, which is the one just reshaped.
                                GridView1.DataSource = dsinfo.Ds;
                                GridView1.DataBind();
                            }
                        }
                        #endregion
                        break;
                    case "plan_st":
                        #region 社团教案信息
                        if (Request.QueryString["pro"] != null && Request.QueryString["sem"] != null)
                        {
                            string strSemester = Server.UrlDecode(Request.QueryString["sem"]);
                            string[] strPara = Server.UrlDecode(Request.QueryString["pro"]).Split(',');
                            if (strPara.Length == 3)
                            {
                                // This is the same query with the same argument order as the plan
                                // case. Only the labels and the column handling differ for the
                                // club-style report.
                                dsinfo = sy_planBLL.SelectPlan(strSemester, strPara[2], strPara[0], strPara[1]);
                                if (dsinfo.StrException != null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                    return;
                                }

                                dsinfo.Ds.Tables[0].Columns["semestername"].ColumnName = "学期";
                                // The course and grade columns are relabelled as category and
                                // club. The same query result therefore serves both the class
                                // report and the club report.
                                dsinfo.Ds.Tables[0].Columns["coursename"].ColumnName = "学科类别";
                                dsinfo.Ds.Tables[0].Columns["grade"].ColumnName = "社团";
                                dsinfo.Ds.Tables[0].Columns["paixu"].ColumnName = "序号";
                                dsinfo.Ds.Tables[0].Columns["planname"].ColumnName = "课题";
                                dsinfo.Ds.Tables[0].Columns["teachername"].ColumnName = "指导教师";
                                dsinfo.Ds.Tables[0].Columns["state"].ColumnName = "状态";
                                dsinfo.Ds.Tables[0].Columns.Remove("id");
                                // classname is removed here rather than renamed, so this printout
                                // has one column fewer than the plan report and each cell gets a
                                // wider share.
                                dsinfo.Ds.Tables[0].Columns.Remove("classname");

                                lbTitle.Text = Session["company"].ToString() + HttpUtility.HtmlEncode(strSemester) + "社团教案列表";
                                // Only parts 2 and 0 appear in the heading. Part 1 still reaches
                                // SelectPlan as its last argument.
                                lbbianhao.Text = HttpUtility.HtmlEncode("学期：" + strSemester + " 学科类别：" + strPara[2] + " 社团：" + strPara[0]);
                                lbDate.Text = "打印时间：" + DateTime.Now.ToShortDateString();

                                GridView1.DataSource = dsinfo.Ds;
                                GridView1.DataBind();
                            }
                        }
                        #endregion
                        break;
                    case "planbbs":
                        #region 集体备课
                        if (Request.QueryString["pro"] != null && Request.QueryString["sem"] != null)
                        {
                            string strSemester = Server.UrlDecode(Request.QueryString["sem"]);
                            string[] strPara = Server.UrlDecode(Request.QueryString["pro"]).Split(',');
                            // Two parts are expected here. The heading reads part 0 as the grade
                            // and part 1 as the subject, and Select receives semester, part 1,
                            // part 0.
                            if (strPara.Length == 2)
                            {
                                dsinfo = sy_planbbsBLL.Select(strSemester, strPara[1], strPara[0]);
                                if (dsinfo.StrException != null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                    return;
                                }

                                dsinfo.Ds.Tables[0].Columns["semestername"].ColumnName = "学期";
                                dsinfo.Ds.Tables[0].Columns["coursename"].ColumnName = "学科";
                                dsinfo.Ds.Tables[0].Columns["grade"].ColumnName = "年级";
                                dsinfo.Ds.Tables[0].Columns["paixu"].ColumnName = "序号";
                                dsinfo.Ds.Tables[0].Columns["planname"].ColumnName = "课题";
                                dsinfo.Ds.Tables[0].Columns["mainteachername"].ColumnName = "主备教师";
                                dsinfo.Ds.Tables[0].Columns["state"].ColumnName = "状态";
                                // planend is specific to this query and becomes the
                                // completion-time column. Like every rename here, it fails if the
                                // query stops returning that column.
                                dsinfo.Ds.Tables[0].Columns["planend"].ColumnName = "完成时间";
                                dsinfo.Ds.Tables[0].Columns.Remove("id");

                                // The title leaves out the semester, which appears only in the
                                // heading line below.
                                lbTitle.Text = Session["company"].ToString() + "集体备课列表";
                                lbbianhao.Text = HttpUtility.HtmlEncode("学期：" + strSemester + " 学科：" + strPara[1] + " 年级：" + strPara[0]);
                                lbDate.Text = "打印时间：" + DateTime.Now.ToShortDateString();

                                GridView1.DataSource = dsinfo.Ds;
                                GridView1.DataBind();
                            }
                        }
                        #endregion
                        break;
                    case "labplan":
                        #region 专用教室--教室记录
                        if (Request.QueryString["pro"] != null && Request.QueryString["sem"] != null)
                        {
                            string strSemester = Server.UrlDecode(Request.QueryString["sem"]);
                            string[] strPara = Server.UrlDecode(Request.QueryString["pro"]).Split(',');
                            // labplan and labplan_zy make the same SelectDetails call with the
                            // same arguments. They differ only in which columns are removed before
                            // binding.
                            if (strPara.Length == 3)
                            {
                                // Part 2, which the heading shows as the room, comes first,
                                // followed by the semester and then parts 0 and 1.
                                dsinfo = sy_labplanBLL.SelectDetails(strPara[2], strSemester, strPara[0], strPara[1]);
                                if (dsinfo.StrException != null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                    return;
                                }

                                // This query already returns display-ready column names, so only
                                // identifier columns are removed. Each Remove throws if the name
                                // is absent.
                                dsinfo.Ds.Tables[0].Columns.Remove("id");
                                dsinfo.Ds.Tables[0].Columns.Remove("planid");
                                dsinfo.Ds.Tables[0].Columns.Remove("教师编号");

                                lbTitle.Text = Session["company"].ToString() + "专用教室使用记录";
                                lbbianhao.Text = HttpUtility.HtmlEncode("学期：" + strSemester + " 专用教室：" + strPara[2]);
                                lbDate.Text = "打印时间：" + DateTime.Now.ToShortDateString();

                                // The first table is bound directly rather than the DataSet. The
                                // grid shows the same rows either way.
                                GridView1.DataSource = dsinfo.Ds.Tables[0];
                                GridView1.DataBind();
                            }
                        }
                        #endregion
                        break;
                    case "labplan_zy":
                        #region 专用教室--指导教师评价记录
                        if (Request.QueryString["pro"] != null && Request.QueryString["sem"] != null)
                        {
                            string strSemester = Server.UrlDecode(Request.QueryString["sem"]);
                            string[] strPara = Server.UrlDecode(Request.QueryString["pro"]).Split(',');
                            if (strPara.Length == 3)
                            {
                                dsinfo = sy_labplanBLL.SelectDetails(strPara[2], strSemester, strPara[0], strPara[1]);
                                if (dsinfo.StrException != null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                    return;
                                }

                                // This variant removes five columns that labplan keeps, together
                                // with the same three identifier columns. The printout is narrower
                                // and each remaining cell gets a larger share in
                                // GridView1RowCreated.
                                dsinfo.Ds.Tables[0].Columns.Remove("id");
                                dsinfo.Ds.Tables[0].Columns.Remove("planid");
                                dsinfo.Ds.Tables[0].Columns.Remove("实验准备");
                                dsinfo.Ds.Tables[0].Columns.Remove("教师编号");
                                dsinfo.Ds.Tables[0].Columns.Remove("准时实验");
                                dsinfo.Ds.Tables[0].Columns.Remove("准备充分");
                                dsinfo.Ds.Tables[0].Columns.Remove("仪器完好");
                                dsinfo.Ds.Tables[0].Columns.Remove("评价时间");

                                lbTitle.Text = Session["company"].ToString() + "专用教室使用记录";
                                lbbianhao.Text = HttpUtility.HtmlEncode("学期：" + strSemester + " 专用教室：" + strPara[2]);
                                lbDate.Text = "打印时间：" + DateTime.Now.ToShortDateString();

                                GridView1.DataSource = dsinfo.Ds.Tables[0];
                                GridView1.DataBind();
                            }
                        }
                        #endregion
                        break;
                    case "att":
                        #region 学生缺勤-教案
                        if (Request.QueryString["pro"] != null && Request.QueryString["sem"] != null)
                        {
                            string strSemester = Server.UrlDecode(Request.QueryString["sem"]);
                            string[] strPara = Server.UrlDecode(Request.QueryString["pro"]).Split(',');
                            if (strPara.Length == 3)
                            {
                                // SelectPlanAtt takes the same argument order as SelectPlan:
                                // semester, part 2, part 0, part 1.
                                dsinfo = sy_planBLL.SelectPlanAtt(strSemester, strPara[2], strPara[0], strPara[1]);
                                if (dsinfo.StrException != null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                    return;
                                }

                                dsinfo.Ds.Tables[0].Columns["semestername"].ColumnName = "学期";
                                // The subject header here is made from the coursecode column, not
                                // coursename as in the plan report.
                                dsinfo.Ds.Tables[0].Columns["coursecode"].ColumnName = "学科";
                                dsinfo.Ds.Tables[0].Columns["grade"].ColumnName = "年级";
                                dsinfo.Ds.Tables[0].Columns["classname"].ColumnName = "班级";
                                dsinfo.Ds.Tables[0].Columns["planname"].ColumnName = "课题";
                                dsinfo.Ds.Tables[0].Columns["teachername"].ColumnName = "任课教师";
                                dsinfo.Ds.Tables[0].Columns["classdate1"].ColumnName = "授课日期";
                                dsinfo.Ds.Tables[0].Columns["classid"].ColumnName = "节次";
                                dsinfo.Ds.Tables[0].Columns["att"].ColumnName = "缺勤学生";
                                // Only id is removed. classdate1 and classid are kept and
                                // relabelled as lesson date and period.
                                dsinfo.Ds.Tables[0].Columns.Remove("id");

                                lbTitle.Text = Session["company"].ToString() + "学生缺勤记录";
                                lbbianhao.Text = HttpUtility.HtmlEncode("学期：" + strSemester + " 学科：" + strPara[2]);
                                lbDate.Text = "打印时间：" + DateTime.Now.ToShortDateString();

                                GridView1.DataSource = dsinfo.Ds.Tables[0];
                                GridView1.DataBind();
                            }
                        }
                        #endregion
                        break;
                    case "att_st":
                        #region 学生缺勤-社团教案
                        if (Request.QueryString["pro"] != null && Request.QueryString["sem"] != null)
                        {
                            string strSemester = Server.UrlDecode(Request.QueryString["sem"]);
                            string[] strPara = Server.UrlDecode(Request.QueryString["pro"]).Split(',');
                            if (strPara.Length == 3)
                            {
                                // The club variant passes part 0 and the fixed string 所有 in place
                                // of part 1. Part 1 does not reach the query and is used only in
                                // the heading below.
                                dsinfo = sy_planBLL.SelectPlanAtt(strSemester, strPara[2], strPara[0], "所有");
                                if (dsinfo.StrException != null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                    return;
                                }

                                dsinfo.Ds.Tables[0].Columns["semestername"].ColumnName = "学期";
                                dsinfo.Ds.Tables[0].Columns["coursecode"].ColumnName = "学科类别";
                                dsinfo.Ds.Tables[0].Columns["grade"].ColumnName = "社团";
                                dsinfo.Ds.Tables[0].Columns["planname"].ColumnName = "课题";
                                dsinfo.Ds.Tables[0].Columns["teachername"].ColumnName = "任课教师";
                                dsinfo.Ds.Tables[0].Columns["classdate1"].ColumnName = "授课日期";
                                dsinfo.Ds.Tables[0].Columns["classid"].ColumnName = "节次";
                                dsinfo.Ds.Tables[0].Columns["att"].ColumnName = "缺勤学生";
                                dsinfo.Ds.Tables[0].Columns.Remove("id");
                                // As in plan_st, classname is removed so the club printout carries
                                // no class column.
                                dsinfo.Ds.Tables[0].Columns.Remove("classname");

                                lbTitle.Text = Session["company"].ToString() + "学生缺勤记录";
                                lbbianhao.Text = HttpUtility.HtmlEncode("学期：" + strSemester + " 社团：" + strPara[1]);
                                lbDate.Text = "打印时间：" + DateTime.Now.ToShortDateString();

                                GridView1.DataSource = dsinfo.Ds.Tables[0];
                                GridView1.DataBind();
                            }
                        }
                        #endregion
                        break;
                    case "labplanchange":
                        #region 专用教室申请变更记录
                        if (Request.QueryString["pro"] != null && Request.QueryString["sem"] != null)
                        {
                            string strSemester = Server.UrlDecode(Request.QueryString["sem"]);
                            string[] strPara = Server.UrlDecode(Request.QueryString["pro"]).Split(',');
                            if (strPara.Length == 3)
                            {
                                //取专用教室变化的数据：
                                dsinfo = sy_labplanchangeBLL.Select(strPara[2], strSemester, strPara[0], strPara[1]);
                                // This branch does no renaming or removal. The grid gets the
                                // columns exactly as the query returns them, so header text
                                // changes only through the BLL query.
                                if (dsinfo.StrException != null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                    return;
                                }

                                lbTitle.Text = Session["company"].ToString() + "专用教室申请变更记录";
                                lbbianhao.Text = HttpUtility.HtmlEncode("学期：" + strSemester + " 专用教室：" + strPara[2]);
                                lbDate.Text = "打印时间：" + DateTime.Now.ToShortDateString();

                                // The table is bound as returned, including any identifier columns
                                // the query includes.
                                GridView1.DataSource = dsinfo.Ds.Tables[0];
                                GridView1.DataBind();
                            }
                        }
                        #endregion
                        break;
                    case "overview":
                        #region 教学业务概况
                        if (Request.QueryString["pro"] != null && Request.QueryString["sem"] != null)
                        {
                            string strSemester = Server.UrlDecode(Request.QueryString["sem"]);
                            string[] strPara = Server.UrlDecode(Request.QueryString["pro"]).Split(',');
                            // Two parts are expected. Part 1 is the course code used by both
                            // lookups, and part 0 is passed only to SelectOverView.
                            if (strPara.Length == 2)
                            {
                                //取课程名称：
                                dsinfo = sy_courseBLL.SelectCode(strPara[1]);
                                // The course lookup can fail on its own. The branch then returns
                                // before the overview query runs.
                                if (dsinfo.StrException != null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                    return;
                                }

                                // Only the first row is read. This must happen before dsinfo is
                                // overwritten by the overview query below, or the course result
                                // would be lost.
                                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                                    strCoursename = dsinfo.Ds.Tables[0].Rows[0]["coursename"].ToString();

                                //取数据：
                                dsinfo = sy_planBLL.SelectOverView(strSemester, strPara[1], strPara[0]);
                                // This is the second check on dsinfo, now holding the overview
                                // result. A failure here still shows the alert, even though the
                                // course lookup succeeded.
                                if (dsinfo.StrException != null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                    return;
                                }

                                // A fresh table with four columns is built instead of renaming in
                                // place. Extra columns in the result are left out, and a missing
                                // source column makes the Rows[i][name] read throw
                                // ArgumentException.
                                DataTable dt = new DataTable();
                                dt.Columns.Add("年级");
                                dt.Columns.Add("班级");
                                dt.Columns.Add("任课教师");
                                dt.Columns.Add("完成进度");

                                // Each source row becomes one output row in the same order. An
                                // empty result binds a grid with headers and no rows.
                                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                                {
                                    DataRow dr = dt.NewRow();
                                    dr["年级"] = dsinfo.Ds.Tables[0].Rows[i]["grade"].ToString();
                                    dr["班级"] = dsinfo.Ds.Tables[0].Rows[i]["class"].ToString();
                                    dr["任课教师"] = dsinfo.Ds.Tables[0].Rows[i]["teachername"].ToString();
                                    // Values are stored as strings, and a DBNull value becomes an
                                    // empty string through ToString.
                                    dr["完成进度"] = dsinfo.Ds.Tables[0].Rows[i]["process"].ToString();

                                    dt.Rows.Add(dr);
                                }

                                lbTitle.Text = Session["company"].ToString() + "教学业务概况";
                                // The subject shown is the looked-up course name, not the code
                                // from pro. It is empty when the lookup found no row.
                                lbbianhao.Text = HttpUtility.HtmlEncode("学期：" + strSemester + " 学科：" + strCoursename);
                                lbDate.Text = "打印时间：" + DateTime.Now.ToShortDateString();

                                GridView1.DataSource = dt;
                                GridView1.DataBind();
                            }
                        }
                        #endregion
                        break;
                    case "overview_st":
                        #region 社团业务概况
                        if (Request.QueryString["pro"] != null && Request.QueryString["sem"] != null)
                        {
                            string strSemester = Server.UrlDecode(Request.QueryString["sem"]);
                            string[] strPara = Server.UrlDecode(Request.QueryString["pro"]).Split(',');
                            // Part 0 must exist to pass the length check but is not used
                            // afterwards. Both the query and the heading use part 1.
                            if (strPara.Length == 2)
                            {
                                //取数据：
                                dsinfo = sy_planBLL.SelectOverView(strSemester, strPara[1]);
                                // This two-argument SelectOverView overload takes only the
                                // semester and part 1.
                                if (dsinfo.StrException != null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                    return;
                                }

                                // The copy approach matches the overview case, with semester and
                                // category columns added and club and guidance-teacher labels in
                                // place of grade and class.
                                DataTable dt = new DataTable();
                                dt.Columns.Add("学期");
                                dt.Columns.Add("学科类别");
                                dt.Columns.Add("社团");
                                dt.Columns.Add("指导教师");
                                dt.Columns.Add("完成进度");

                                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                                {
                                    DataRow dr = dt.NewRow();
                                    dr["学期"] = dsinfo.Ds.Tables[0].Rows[i]["semestername"].ToString();
                                    dr["学科类别"] = dsinfo.Ds.Tables[0].Rows[i]["coursename"].ToString();
                                    dr["社团"] = dsinfo.Ds.Tables[0].Rows[i]["grade"].ToString();
                                    dr["指导教师"] = dsinfo.Ds.Tables[0].Rows[i]["teachername"].ToString();
                                    dr["完成进度"] = dsinfo.Ds.Tables[0].Rows[i]["process"].ToString();

                                    dt.Rows.Add(dr);
                                }

                                // The title is the company prefix plus a fixed suffix. The
                                // semester appears only in the heading line.
                                lbTitle.Text = Session["company"].ToString() + "社团业务概况";
                                lbbianhao.Text = HttpUtility.HtmlEncode("学期：" + strSemester + " 学科类别：" + strPara[1]);
                                lbDate.Text = "打印时间：" + DateTime.Now.ToShortDateString();

                                GridView1.DataSource = dt;
                                GridView1.DataBind();
                            }
                        }
                        #endregion
                        break;
                    case "semesterplan":
                        #region 学期计划、总结
                        if (Request.QueryString["pro"] != null && Request.QueryString["sem"] != null)
                        {
                            string strSemester = Server.UrlDecode(Request.QueryString["sem"]);
                            string[] strPara = Server.UrlDecode(Request.QueryString["pro"]).Split(',');
                            // Part 2 is both the last argument to Select and the report kind
                            // chosen by the switch below. The first two query arguments are parts
                            // 1 and 0.
                            if (strPara.Length == 3)
                            {
                                dsinfo = sy_semester_planBLL.Select(strSemester, strPara[1], strPara[0], strPara[2]);
                                if (dsinfo.StrException != null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                    return;
                                }

                                // semestername and state are renamed and id is removed for every
                                // kind. The other renames depend on the kind.
                                dsinfo.Ds.Tables[0].Columns["semestername"].ColumnName = "学期";
                                dsinfo.Ds.Tables[0].Columns["state"].ColumnName = "状态";
                                dsinfo.Ds.Tables[0].Columns.Remove("id");

                                string strTitle = "";
                                // For a kind outside the four codes, strTitle stays empty and
                                // coursename, grade, classname and teachername keep their query
                                // names in the printout.
                                switch (strPara[2])
                                {
                                    // The two teaching kinds share the same four renames and
                                    // differ only in the title text.
                                    case "jxjh":
                                        strTitle = "教学工作计划";
                                        dsinfo.Ds.Tables[0].Columns["coursename"].ColumnName = "学科";
                                        dsinfo.Ds.Tables[0].Columns["grade"].ColumnName = "年级";
                                        dsinfo.Ds.Tables[0].Columns["classname"].ColumnName = "班级";
                                        dsinfo.Ds.Tables[0].Columns["teachername"].ColumnName = "任课教师";
                                        break;
                                    case "jxzj":
                                        strTitle = "教学工作总结";
                                        dsinfo.Ds.Tables[0].Columns["coursename"].ColumnName = "学科";
                                        dsinfo.Ds.Tables[0].Columns["grade"].ColumnName = "年级";
                                        dsinfo.Ds.Tables[0].Columns["classname"].ColumnName = "班级";
                                        dsinfo.Ds.Tables[0].Columns["teachername"].ColumnName = "任课教师";
                                        break;
                                    // The two club kinds remove classname and relabel the other
                                    // columns as category, club and guidance teacher, matching the
                                    // other club reports.
                                    case "stjh":
                                        strTitle = "社团工作计划";
                                        dsinfo.Ds.Tables[0].Columns["coursename"].ColumnName = "学科类别";
                                        dsinfo.Ds.Tables[0].Columns["grade"].ColumnName = "社团";
                                        dsinfo.Ds.Tables[0].Columns["teachername"].ColumnName = "指导教师";
                                        dsinfo.Ds.Tables[0].Columns.Remove("classname");
                                        break;
                                    case "stzj":
                                        strTitle = "社团工作总结";
                                        dsinfo.Ds.Tables[0].Columns["coursename"].ColumnName = "学科类别";
                                        dsinfo.Ds.Tables[0].Columns["grade"].ColumnName = "社团";
                                        dsinfo.Ds.Tables[0].Columns["teachername"].ColumnName = "指导教师";
                                        dsinfo.Ds.Tables[0].Columns.Remove("classname");
                                        break;
                                }

                                // The title is the company prefix plus the kind-specific text, or
                                // the prefix alone when the kind was not matched.
                                lbTitle.Text = Session["company"].ToString() + strTitle;
                                // The heading labels part 1 as the subject for every kind,
                                // including the club kinds.
                                lbbianhao.Text = HttpUtility.HtmlEncode("学期：" + strSemester + " 学科：" + strPara[1]);
                                lbDate.Text = "打印时间：" + DateTime.Now.ToShortDateString();

                                GridView1.DataSource = dsinfo.Ds.Tables[0];
                                GridView1.DataBind();
                            }
                        }
                        #endregion
                        break;
                    case "teachercheck":
                        #region 督导检查
                        if (Request.QueryString["pro"] != null && Request.QueryString["sem"] != null)
                        {
                            string strSemester = Server.UrlDecode(Request.QueryString["sem"]);
                            string[] strPara = Server.UrlDecode(Request.QueryString["pro"]).Split(',');
                            // Four parts are passed to SelectCheckList in order, after the
                            // semester. Part 2 also picks the title, and part 0 appears in the
                            // heading.
                            if (strPara.Length == 4)
                            {
                                dsinfo = sy_teachercheckBLL.SelectCheckList(strSemester, strPara[0], strPara[1], strPara[2], strPara[3]);
                                if (dsinfo.StrException != null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                    return;
                                }

                                // teacherid is kept and relabelled here, unlike the lab reports,
                                // which remove their teacher id column.
                                dsinfo.Ds.Tables[0].Columns["checkdate1"].ColumnName = "检查日期";
                                dsinfo.Ds.Tables[0].Columns["teacherid"].ColumnName = "教师编号";
                                dsinfo.Ds.Tables[0].Columns["teachername"].ColumnName = "教师姓名";
                                dsinfo.Ds.Tables[0].Columns["process"].ColumnName = "完成进度";
                                dsinfo.Ds.Tables[0].Columns["score"].ColumnName = "分数";
                                dsinfo.Ds.Tables[0].Columns["checknote"].ColumnName = "检查备注";
                                dsinfo.Ds.Tables[0].Columns["checkername"].ColumnName = "检查人";
                                dsinfo.Ds.Tables[0].Columns.Remove("id");
                                // The semester and coursecode columns are removed. The heading
                                // line carries the semester instead.
                                dsinfo.Ds.Tables[0].Columns.Remove("semester");
                                dsinfo.Ds.Tables[0].Columns.Remove("coursecode");

                                // Eight codes each set a title. Any other value leaves lbTitle
                                // with the text it already has from the page markup.
                                switch (strPara[2])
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
                                }
                                // The semester and part 0 are joined with two spaces and encoded
                                // together as one string.
                                lbbianhao.Text = HttpUtility.HtmlEncode(strSemester + "  " + strPara[0]);
                                lbDate.Text = "打印时间：" + DateTime.Now.ToShortDateString();

                                GridView1.DataSource = dsinfo.Ds.Tables[0];
                                GridView1.DataBind();
                            }
                        }
                        #endregion
                        break;
                    // Unmatched types reach here and leave every label and the grid as the markup
                    // defines them.
                    default:
                        break;
                }
            }
        }

        #region 宽度调整
        /// <summary>
        /// Raised for every row the grid creates, including header and footer rows, so headers and
        /// data cells get the same widths.
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Adds a word-break entry to the row's inline style. Each cell then gets its own style
            // attribute in the loop below.
            e.Row.Style.Add("word-break", "overflow-wrap");
            int columnCount = e.Row.Cells.Count;
            // Integer division truncates. For example, 7 columns give 14 each, 98 percent in
            // total, and 3 columns give 33 each, 99 percent in total.
            int width = 100 / columnCount;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                // The width number is produced by int.ToString with the value returned by mg.Cu().
                // mg here is the session object loaded in Page_Load.
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
        #endregion
    }
}
