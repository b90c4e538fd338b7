/*
 * Lists semester plans for the signed-in user's "社团" courses, queried with the type code "stjh".
 * Page_Load runs ShowSemester before ShowCourse because the course query and the plan query both
 * take the semester label's text. ShowCourse selects the first course and ends by calling
 * ShowPlan. Choosing another course reruns only ShowPlan. Selecting a grid row transfers to
 * SemesterPlanV.aspx with that row's hidden id, and bt_sum transfers to MStSemesterSum.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;
using GARTATRO.BLL;


namespace Web.sy.show
{
    public class MStSemesterPlan : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected Label lbSemester;
        protected Button bt_sum;
        protected RadioButtonList rblCourse;
        protected GridView GridView1;

        /// <summary>
        /// Shared by all three Show methods; each call overwrites the previous result.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();
        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        private readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        private readonly SY.BLL.SYSemesterPlan sy_semester_planBLL = new SY.BLL.SYSemesterPlan();




        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Response.Redirect ends the request here, so users without a session entry are
                // sent to the start page before any query runs.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];


                ShowSemester();
                ShowCourse();


            }
        }

        void ShowSemester()
        {
            dsinfo = sy_semesterBLL.Select("是");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Only the first returned row names the semester; with none, the label keeps its
            // markup text.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
            }


        }


        void ShowCourse()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            dsinfo = sy_coursegradeBLL.SelecStaffId(lbSemester.Text, mg.MgId, "社团");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            rblCourse.DataSource = dsinfo.Ds;
            rblCourse.DataTextField = "coursename";
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();
            // Preselecting the first course gives ShowPlan a course code to query with.
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }

            ShowPlan();
        }


        void ShowPlan()
        {
            // With no courses, SelectedValue is empty and that empty code is passed on.
            dsinfo = sy_semester_planBLL.Select(lbSemester.Text, rblCourse.SelectedValue, "stjh");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hiding cell 0 keeps the id out of view while GridView1SelectedIndexChanging still
            // reads it.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // 100 divided by the cell count with integer division, so 3 cells give 33% each.
            int a = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + a.ToString(mg.Cu()) + "%");
            }

        }

        protected void RblCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowPlan();
        }
        protected void GvRowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // The id and type=m travel in the query string of the transferred request.
            Server.Transfer("SemesterPlanV.aspx?id=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text + "&type=m");
        }

        protected void BtSumClick(object sender, EventArgs e)
        {
            Server.Transfer("MStSemesterSum.aspx");
        }
    }
}
