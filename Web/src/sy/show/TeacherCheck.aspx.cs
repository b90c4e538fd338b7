/*
 * Shows a teacher their own check results for the current semester. It finds the flagged semester,
 * lists the teacher's courses as radio buttons, and for the selected course fetches four kinds of
 * check records by type code. Each record set passes through DsinfoDengdi, which turns numeric
 * scores into four grade bands and appends an average row; two sets are bound to grids and two are
 * summarised in labels. The first request runs this chain in order, and changing the course reruns
 * the four views, each reloading the session user itself.
 */
using System;
using System.CodeDom;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.sy.show
{
    public partial class TeacherCheck : System.Web.UI.Page
    {
        /// <summary>
        /// dsinfo is overwritten by every query; each view reads it right after its own call.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        private readonly SY.BLL.SYTeacherClass sy_teacherclassBLL = new SY.BLL.SYTeacherClass();
        private readonly SY.BLL.SYTeacherCheck sy_teachercheckBLL = new SY.BLL.SYTeacherCheck();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Setup runs only on the first request; later postbacks rely on control state, and the
            // course change handler reruns the views.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                    Response.Redirect("/Default.aspx");
                mg = (GARTATRO.Model.Mg)Session["mg"];
                ShowSemester();
                ShowCourse();
                // With no courses there is no selected value to query by, so the four views are
                // skipped and their controls stay empty.
                if (rblCourse.Items.Count > 0)
                {
                    ViewJiaoan();
                    ViewSuibi();
                    ViewJihua();
                    ViewZongjie();
                }
            }
        }

        #region "=====方法====="

        private void ShowSemester()
        {
            dsinfo = sy_semesterBLL.Select("是");
            if (dsinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>"); return; }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }
        private void ShowCourse()
        {
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Lists the teacher's courses for the semester in lbSemester with the category value
            // passed here; coursename is shown and coursecode becomes each item's value.
            dsinfo = sy_teacherclassBLL.SelectTeacherCourseDis(lbSemester.Text, mg.MgId, "常规");
            if (dsinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>"); return; }
            rblCourse.DataSource = dsinfo.Ds.Tables[0];
            rblCourse.DataTextField = "coursename";
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();
            // Preselecting the first course gives the views a SelectedValue on the first load.
            if (rblCourse.Items.Count > 0)
                rblCourse.Items[0].Selected = true;
        }

        private void ViewJihua()
        {
            // Each view reloads mg from session because on postbacks, such as a course change,
            // Page_Load does not assign it.
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // The type code picks which kind of check records to fetch; the other three views
            // differ only in code and display target.
            dsinfo = sy_teachercheckBLL.SelectCheckList(lbSemester.Text, rblCourse.SelectedValue, mg.MgId, "jxjh");
            dsinfo = DsinfoDengdi(dsinfo);
            if (dsinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>"); return; }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Row 0 holds the first returned record's band rather than the average, which
                // DsinfoDengdi appends as the last row.
                lbJihuaScore.Text = dsinfo.Ds.Tables[0].Rows[0]["dengdi"].ToString();
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["checknote"].ToString()))
                {
                    lbJihuaNote.Text = "备注：" + dsinfo.Ds.Tables[0].Rows[0]["checknote"].ToString();
                }
                else
                {
                    lbJihuaNote.Text = "";
                }
            }
            else
            {
                // When no records exist the label shows a no-grade text and the note label is left
                // as it was.
                lbJihuaScore.Text = "无等第";
            }
        }
        protected GARTATRO.Model.DataSetInfo DsinfoDengdi(GARTATRO.Model.DataSetInfo dsinfo)
        {
            // A failed query is passed through untouched, so callers check StrException once after
            // this call.
            if (dsinfo.StrException != null)
                return dsinfo;
            decimal n;
            decimal nSum = 0;
            // Adds a text column to the caller's table in place; adding it twice would throw, so
            // each result set should pass through here only once.
            dsinfo.Ds.Tables[0].Columns.Add("dengdi");
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                try
                {
                    // Each score is parsed as a decimal with the session user's culture; the first
                    // unreadable score sets an error and returns at once, leaving earlier rows
                    // labelled and no average row.
                    n = Convert.ToDecimal(dsinfo.Ds.Tables[0].Rows[i]["score"].ToString(), mg.Cu());
                    nSum = nSum + n;
                }
                catch
                {
                    dsinfo.StrException = "读取成绩异常。";
                    return dsinfo;
                }
                // Bands are tested from the top down with lower bounds 85, 75 and 60, so 85 is
                // top, 84.99 second, 60 third and 59.99 bottom.
                if (n >= 85)
                    dsinfo.Ds.Tables[0].Rows[i]["dengdi"] = "优秀";
                else if (n >= 75)
                    dsinfo.Ds.Tables[0].Rows[i]["dengdi"] = "良好";
                else if (n >= 60)
                    dsinfo.Ds.Tables[0].Rows[i]["dengdi"] = "及格";
                else
                    dsinfo.Ds.Tables[0].Rows[i]["dengdi"] = "不及格";
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Averages over the record rows before the new row is added, rounded to two
                // places: scores 80, 85 and 86 give 251/3 = 83.67, the second band. The band uses
                // the rounded value, so 84.996 becomes 85.00 and lands in the top band.
                decimal ave = Math.Round(nSum / dsinfo.Ds.Tables[0].Rows.Count, 2);
                DataRow dr1 = dsinfo.Ds.Tables[0].NewRow();
                // The appended row fills only process, score and dengdi; the result table must
                // have process and score columns or these assignments throw.
                dr1["process"] = "平均等第";
                dr1["score"] = ave;
                if (ave >= 85)
                    dr1["dengdi"] = "优秀";
                else if (ave >= 75)
                    dr1["dengdi"] = "良好";
                else if (ave >= 60)
                    dr1["dengdi"] = "及格";
                else
                    dr1["dengdi"] = "不及格";
                dsinfo.Ds.Tables[0].Rows.Add(dr1);
            }
            return dsinfo;
        }
        private void ViewZongjie()
        {
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            dsinfo = sy_teachercheckBLL.SelectCheckList(lbSemester.Text, rblCourse.SelectedValue, mg.MgId, "jxzj");
            dsinfo = DsinfoDengdi(dsinfo);
            if (dsinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>"); return; }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbZongjieScore.Text = dsinfo.Ds.Tables[0].Rows[0]["dengdi"].ToString();
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["checknote"].ToString()))
                {
                    // Same first-row checknote lookup as the plan view, with a different prefix on
                    // the note.
                    lbZongjieNote.Text = "考核备注：" + dsinfo.Ds.Tables[0].Rows[0]["checknote"].ToString();
                }
                else
                {
                    lbZongjieNote.Text = "";
                }
            }
            else
            {
                lbZongjieScore.Text = "无等第";
            }
        }
        private void ViewSuibi()
        {
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            dsinfo = sy_teachercheckBLL.SelectCheckList(lbSemester.Text, rblCourse.SelectedValue, mg.MgId, "jxsb");
            dsinfo = DsinfoDengdi(dsinfo);
            if (dsinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>"); return; }
            // Binds the full table, so the grid shows every record plus the average row at the
            // bottom, each with its dengdi band.
            gvSuibiScore.DataSource = dsinfo.Ds.Tables[0];
            gvSuibiScore.DataBind();
        }
        private void ViewJiaoan()
        {
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            dsinfo = sy_teachercheckBLL.SelectCheckList(lbSemester.Text, rblCourse.SelectedValue, mg.MgId, "jxja");
            dsinfo = DsinfoDengdi(dsinfo);
            if (dsinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>"); return; }
            gvJiaoanview.DataSource = dsinfo.Ds.Tables[0];
            gvJiaoanview.DataBind();
        }
        #endregion

        protected void GvviewRowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the first two columns on every row; the width is still split over all cells,
            // so 5 cells give 20% each.
            e.Row.Cells[0].Visible = false;
            e.Row.Cells[1].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int wide = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
                e.Row.Cells[i].Attributes.Add("style", "width:" + wide.ToString(mg.Cu()) + "%");
        }

        protected void RblCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            // Reruns all four views so every section reflects the newly selected course;
            // lbSemester keeps the semester found on the first load.
            ViewJiaoan();
            ViewSuibi();
            ViewJihua();
            ViewZongjie();
        }
    }
}
