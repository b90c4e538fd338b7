/*
 * Lists the semester plans for the current semester by course and grade, and opens a chosen plan
 * or a summary page. On the first request the page fills the semester, then runs the chain
 * showCourse → showGrade → showplan. The course and grade change handlers re-enter that chain at
 * their level. Every query shares the dsinfo field and reports failure through strException as an
 * alert, which stops the chain.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.sy.show
{
    public partial class m_semester_plan : System.Web.UI.Page
    {
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        private SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        private SY.BLL.SY_Coursegrade sy_coursegradeBLL = new SY.BLL.SY_Coursegrade();
        private SY.BLL.SY_Semester_plan sy_semester_planBLL = new SY.BLL.SY_Semester_plan();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Lists are filled only on the first request; on postbacks they keep their items and
            // selections through view state.
            if (!this.Page.IsPostBack)
            {
                // Response.Redirect ends the response, so the cast below only runs with a user in
                // session.
                if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
                mg = (GARTATRO.Model.mg)Session["mg"];
                showsemester();
                showCourse();
            }
        }
        //学期
        private void showsemester()
        {
            dsinfo = sy_semesterBLL.selectsemester("是");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }
        //--
        //查询学科
        private void showCourse()
        {
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Courses are those linked to this user's mgid in the current semester, with the same
            // "常规" argument as the course lists on the other plan pages.
            dsinfo = sy_coursegradeBLL.select_staffid(lbSemester.Text, mg.mgid, "常规");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            rblCourse.DataSource = dsinfo.ds;
            rblCourse.DataTextField = "coursename";
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }
            showGrade();
        }
        //--
        //查询年级
        private void showGrade()
        {
            // The grade list is cleared before the lookup so that a failed or empty result leaves
            // no grades from the previous course.
            rblGrade.Items.Clear();
            if (rblCourse.Items.Count > 0)
            {
                dsinfo = sy_coursegradeBLL.selectCoursegrade(lbSemester.Text, rblCourse.SelectedValue);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Grades come from one '、'-delimited string in the first row; "A、B" gives two
                    // items, each with the same text and value.
                    rblGrade.DataSource = dsinfo.ds.Tables[0].Rows[0]["grade"].ToString().Split('、');
                    rblGrade.DataBind();
                    if (rblGrade.Items.Count > 0)
                    {
                        rblGrade.Items[0].Selected = true;
                    }
                }
            }
            // The grid is cleared before showplan rebinds it; an error return above skips both.
            GridView1.DataSource = null;
            GridView1.DataBind();
            showplan();
        }
        //-查询教学计划清单
        private void showplan()
        {
            // The fourth argument is a fixed code passed to select_Semester_Plan; rblGrade.Text
            // yields the selected grade value, or an empty string when no grade exists.
            dsinfo = sy_semester_planBLL.select_Semester_Plan(lbSemester.Text, rblCourse.SelectedValue, rblGrade.Text, "jxjh");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();

        }
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Column 0 carries the plan id; it is hidden per row so that Cells[0] can still be
            // read when a row is selected.
            e.Row.Cells[0].Visible = false;
        }

        protected void rblCourse_SelectedIndexChanged(object sender, EventArgs e)
        {
            showGrade();
        }

        protected void rblGrade_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new grade only reloads the list; the course list stays as it is.
            showplan();
        }

        protected void btCheck_Click(object sender, EventArgs e)
        {
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
        }


        //鼠标经过行 颜色变化
        protected void gv_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Saves the row's current background in the page-wide script variable c, so
                // onmouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        //--

        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Opens the detail page for the selected row's id from hidden column 0, adding type=m;
            // Server.Transfer keeps the browser's address on this page.
            Server.Transfer("semester_plan_v.aspx?id=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text + "&type=m");
        }
        protected void bt_sum_Click(object sender, EventArgs e)
        {
            // Transfers to the summary page without a query string.
            Server.Transfer("m_semester_sum.aspx");
        }
}
}
