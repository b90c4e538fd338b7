/*
 * Lists the current semester's plans for a chosen course and grade, and opens a selected plan or
 * the summary page. First load fills the semester label, then ShowCourse, ShowGrade and ShowPlan
 * run in turn. Each step selects its first item so the next query has a value, and course and
 * grade changes re-enter that chain at their own level. Row events hide the id column, even out
 * the column widths and add hover highlighting.
 */
using System;
using System.Linq;
using System.Data;

namespace Web.sy.show
{
    public partial class MSemesterPlan : System.Web.UI.Page
    {
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Re-created on every request and filled from Session["mg"] only on first load and in
        /// ShowCourse, so GridView1RowCreated calls Cu() on a new instance during postbacks.
        /// </summary>
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        private readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        private readonly SY.BLL.SYSemesterPlan sy_semester_planBLL = new SY.BLL.SYSemesterPlan();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                // ShowSemester must run first, because the course, grade and plan queries all pass
                // lbSemester.Text.
                ShowSemester();
                ShowCourse();
            }
        }
        private void ShowSemester()
        {
            dsinfo = sy_semesterBLL.Select("是");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }
        private void ShowCourse()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Courses are filtered by semester, the session's MgId and the fixed "常规" argument.
            // rblCourse posts back coursecode.
            dsinfo = sy_coursegradeBLL.SelecStaffId(lbSemester.Text, mg.MgId,"常规");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            rblCourse.DataSource = dsinfo.Ds;
            rblCourse.DataTextField = "coursename";
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }
            // Runs even when no course was found, which leaves the grade list empty and queries
            // plans with an empty course code.
            ShowGrade();
        }
        private void ShowGrade()
        {
            rblGrade.Items.Clear();
            if (rblCourse.Items.Count > 0)
            {
                dsinfo = sy_coursegradeBLL.SelectCourseGrade(lbSemester.Text, rblCourse.SelectedValue);
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // The single grade string is split on "、", so "A、B" becomes the two items "A"
                    // and "B". Only the first returned row counts.
                    rblGrade.DataSource = dsinfo.Ds.Tables[0].Rows[0]["grade"].ToString().Split(Convert.ToChar("、"));
                    rblGrade.DataBind();
                    if (rblGrade.Items.Count > 0)
                    {
                        rblGrade.Items[0].Selected = true;
                    }
                }
            }
            // The grid is emptied first, so a failed plan query, which returns before binding,
            // leaves no rows from the earlier course.
            GridView1.DataSource = null;
            GridView1.DataBind();
            ShowPlan();
        }
        private void ShowPlan()
        {
            // Plans are filtered by semester, course code, the selected grade (rblGrade.Text
            // returns the selected value) and the fixed "jxjh" argument.
            dsinfo = sy_semester_planBLL.Select(lbSemester.Text, rblCourse.SelectedValue, rblGrade.Text, "jxjh");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Column 0 holds the id that GridView1SelectedIndexChanging reads. It is hidden in
            // every row type, header included, so the columns stay aligned.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division that counts the hidden cell: with 5 cells, each gets 20%.
            int h = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + h.ToString(mg.Cu()) + "%");
            }
        }

        protected void RblCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowGrade();
        }

        /// <summary>
        /// A grade change only reloads the plans; the course and grade lists stay as they are.
        /// </summary>
        protected void RblGradeSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowPlan();
        }


        protected void BtCheckClick(object sender, EventArgs e)
        {
        }
        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
         
        }
        protected void GvRowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                // On mouse-over the row's background is saved in the page-wide JavaScript variable
                // c, and on mouse-out it is restored from c.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void GridView1SelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {
            // Passes the id from the hidden first cell, plus type=m, to SemesterPlanV.aspx.
            // Server.Transfer keeps the browser's address on this page.
            Server.Transfer("SemesterPlanV.aspx?id=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text+"&type=m");
        }

        protected void BtSumClick(object sender, EventArgs e)
        {
            // Opens MSemesterSum.aspx within this request, with no query string.
            Server.Transfer("MSemesterSum.aspx");
        }
    }
}
