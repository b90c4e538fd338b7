/*
 * Shows the current semester, the regular courses of the signed-in user, the grades of the chosen
 * course and the matching semester plans in a grid. The work runs as a cascade: showsemester fills
 * lbSemester, showCourse uses that text to bind rblCourse, showGrade binds rblGrade from the
 * chosen course, and showplan fills the grid from all three. Each step reads the controls the step
 * before it set, so the order matters. Changing a selection re-enters the cascade at that level.
 * The dsinfo field is shared and overwritten by every query.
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
    public partial class m_semester_sum : System.Web.UI.Page
    {
        /// <summary>
        /// Reused by every query method; each call replaces it, so it holds only the latest
        /// lookup's result or exception.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        SY.BLL.SY_Coursegrade sy_coursegradeBLL = new SY.BLL.SY_Coursegrade();
        SY.BLL.SY_Semester_plan sy_semester_planBLL = new SY.BLL.SY_Semester_plan();
        protected void Page_Load(object sender, EventArgs e)
        {

            // The cascade is built only on the first request; on postbacks the selection handlers
            // refresh the dependent lists and grid.
            if (!this.Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                showsemester();
                showCourse();
            }
        }
        private void showsemester()
        {
            // The first row returned for this flag is taken as the current semester; with no rows
            // the label keeps its markup text, and later queries use that text.
            dsinfo = sy_semesterBLL.selectsemester("是");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                this.lbSemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }
        private void showCourse()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Depends on lbSemester.Text, so showsemester must run first; the fixed category
            // argument limits the list to regular courses (the club page passes a different one).
            dsinfo = sy_coursegradeBLL.select_staffid(lbSemester.Text, mg.mgid, "常规");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            this.rblCourse.DataSource = dsinfo.ds;
            rblCourse.DataTextField = "coursename";
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();
            // Preselecting the first course gives showGrade a non-empty SelectedValue; with no
            // courses nothing is selected and showGrade binds no grades.
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }
            showGrade();
        }

        private void showGrade()
        {
            // Cleared first so the grades of the previously chosen course never linger, even when
            // the new course has no grade row.
            rblGrade.Items.Clear();
            if (rblCourse.Items.Count > 0)
            {
                dsinfo = sy_coursegradeBLL.selectCoursegrade(lbSemester.Text, rblCourse.SelectedValue);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first row's grade column is used, split on '、' into one radio item
                    // per part; for example "1、2、3" gives three items "1", "2" and "3".
                    rblGrade.DataSource = dsinfo.ds.Tables[0].Rows[0]["grade"].ToString().Split('、');
                    rblGrade.DataBind();
                    if (rblGrade.Items.Count > 0)
                    {
                        rblGrade.Items[0].Selected = true;
                    }
                }
            }
            // The grid is emptied before showplan, so if showplan's query fails and returns early,
            // no stale plans stay on screen.
            GridView1.DataSource = null;
            GridView1.DataBind();
            showplan();
        }
        private void showplan()
        {
            // rblGrade.Text is the selected grade's value, or empty when no grade is selected.
            dsinfo = sy_semester_planBLL.select_Semester_Plan(lbSemester.Text, rblCourse.SelectedValue,rblGrade.Text,"jxzj");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the first column in every row, header included; its text still reaches the
            // server, and GridView1_SelectedIndexChanging reads it as the plan id.
            e.Row.Cells[0].Visible = false;
        }
        protected void rblCourse_SelectedIndexChanged(object sender, EventArgs e)
        {
            showGrade();

        }
        protected void rblGrade_SelectedIndexChanged(object sender, EventArgs e)
        {
            showplan();
        }
        protected void btCheck_Click(object sender, EventArgs e)
        {

        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
        }
        protected void gv_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The previous background colour is kept in the page-level script variable c, so
                // onmouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Passes the hidden first cell of the chosen row as id, along with type=m, to the plan
            // view page.
            Server.Transfer("semester_plan_v.aspx?id=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text + "&type=m");
        }

        protected void bt_plan_Click(object sender, EventArgs e)
        {
            Server.Transfer("m_semester_plan.aspx");
        }
    }
}
