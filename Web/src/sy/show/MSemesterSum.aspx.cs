/*
 * Shows summary plans for the current semester. The page reads the active semester name, lists the
 * signed-in user's "常规" courses, splits the chosen course's grade string into grade options, and
 * binds the matching plans (type code "jxzj") into GridView1. The steps form a chain:
 * ShowSemester, then ShowCourse, ShowGrade and ShowPlan, because each query uses the label text or
 * list selection set by the step before. Changing either list posts back and reruns only the tail
 * of that chain. Selecting a grid row or pressing the plan button moves to another page through
 * Server.Transfer.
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
    public class MSemesterSum : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected Label lbSemester;
        protected Button bt_plan;
        protected RadioButtonList rblCourse;
        protected RadioButtonList rblGrade;
        protected GridView GridView1;

        /// <summary>
        /// Holds the result of whichever query ran last; every Show method overwrites it, so a
        /// value read from it is valid only until the next call.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Replaced by the session object on the first load and in ShowCourse; on a postback that
        /// skips both, it stays the new instance created here.
        /// </summary>
        Mg mg = new Mg();
        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        private readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        private readonly SY.BLL.SYSemesterPlan sy_semester_planBLL = new SY.BLL.SYSemesterPlan();




        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Only the first request builds the lists; postbacks rely on view state and the change
            // handlers.
            if (!Page.IsPostBack)
            {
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
            // With no rows the label keeps its markup text, and that text is what the later
            // queries receive.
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

            this.dsinfo = sy_coursegradeBLL.SelecStaffId(lbSemester.Text, mg.MgId, "常规");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            rblCourse.DataSource = dsinfo.Ds;
            rblCourse.DataTextField = "coursename";
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();
            // Selecting the first course makes SelectedValue non-empty before ShowGrade queries
            // with it.
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }

            ShowGrade();

        }

        void ShowGrade()
        {
            rblGrade.Items.Clear();
            if (rblCourse.Items.Count > 0)
            {
                dsinfo = sy_coursegradeBLL.SelectCourseGrade(lbSemester.Text, rblCourse.SelectedValue);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                // The grade column holds one string with several grades joined by the ideographic
                // comma, so "A、B、C" becomes three radio items with A preselected; only the first
                // returned row is used.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    string grade = dsinfo.Ds.Tables[0].Rows[0]["grade"].ToString();
                    string[] parts = grade.Split('、');  // 中文顿号分割
                    rblGrade.DataSource = parts;
                    rblGrade.DataBind();

                    if (rblGrade.Items.Count > 0)
                    {
                        rblGrade.Items[0].Selected = true;
                    }
                }
            }
            // Clearing the grid first means that if ShowPlan stops on an error, no rows from the
            // previous course remain on screen.
            GridView1.DataSource = null;
            GridView1.DataBind();
            ShowPlan();
        }


        void ShowPlan()
        {
            // rblGrade.Text returns the selected item's value, which equals the grade text for
            // items bound from a string array; with no grades it is empty.
            dsinfo = sy_semester_planBLL.Select(lbSemester.Text, rblCourse.SelectedValue, rblGrade.Text, "jxzj");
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
            // Column 0 is hidden but kept, since GridView1SelectedIndexChanging reads its text as
            // the plan id.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Every cell gets an equal share of the width by integer division: 5 cells give 20%
            // each, while 3 cells give 33% each for 99% in total; the count includes the hidden
            // cell.
            int a = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + a.ToString(mg.Cu()) + "%");
            }

        }

        protected void RblCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowGrade();
        }

        protected void RblGradeSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowPlan();
        }

        protected void BtCheckClick(object sender, EventArgs e)
        {
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {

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
            // Passes the hidden id and type=m in the query string of the transferred request.
            Server.Transfer("SemesterPlanV.aspx?id=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text + "&type=m");
        }



        protected void BtPlanClick(object sender, EventArgs e)
        {
            Server.Transfer("MSemesterPlan.aspx");
        }
    }
}
