/*
 * Lists plans for the signed-in user's "社团" courses. After the semester label is set, the course
 * list is bound, the chosen course's classes from sy_teacherclassBLL become the grade options, and
 * SelectPlan fills GridView1 for that semester, course and grade. Each data row's view link
 * depends on the course's category from sy_coursegradeBLL: for "实验" only rows whose fifth cell
 * reads "完成" get a link, and for "专业" every row does. Deleting a row removes the plan by the id in
 * the hidden first cell and reloads the grid. Changing the course rebuilds the grades and the plan
 * list; changing the grade reloads only the plans.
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
    public class MStPlan : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected Label lbSemester;
        protected RadioButtonList rblCourse;
        protected RadioButtonList rblGrade;
        protected GridView GridView1;

        /// <summary>
        /// Receives the outcome of DelPlan, kept apart from dsinfo, which the query methods share.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();
        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        private readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        private readonly SY.BLL.SYPlan sy_planBLL = new SY.BLL.SYPlan();
        private readonly SY.BLL.SYTeacherClass sy_teacherclassBLL = new SY.BLL.SYTeacherClass();




        protected void Page_Load(object sender, System.EventArgs e)
        {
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
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }

            ShowGrade();




        }

        void ShowGrade()
        {
            // Cleared before the query so that a course with no classes, or an error, leaves no
            // stale grades.
            rblGrade.Items.Clear();
            if (rblCourse.Items.Count > 0)
            {
                dsinfo = sy_teacherclassBLL.SelectSemester(lbSemester.Text, rblCourse.SelectedValue);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                // Without a DataValueField each item's value equals its grade text, which ShowPlan
                // reads through rblGrade.Text.
                rblGrade.DataSource = dsinfo.Ds;
                rblGrade.DataTextField = "grade";
                rblGrade.DataBind();


                if (rblGrade.Items.Count > 0)
                {
                    rblGrade.Items[0].Selected = true;
                }
            }

            // Also reached when the course list is empty, so SelectPlan then receives an empty
            // course code and grade.
            ShowPlan();
        }


        void ShowPlan()
        {
            // The last argument "0" is passed to SelectPlan as given.
            dsinfo = sy_planBLL.SelectPlan(lbSemester.Text, rblCourse.SelectedValue, rblGrade.Text, "0");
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
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Equal integer widths, so 6 cells give 16% each for 96% in total.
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

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Runs for every row the grid binds, header and footer included, repeating the same
            // category query each time; only the first returned row's categories value is read.
            dsinfo = sy_coursegradeBLL.SelectCourseGrade(lbSemester.Text, rblCourse.SelectedValue);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Any category other than "实验" and "专业" leaves Label_select and HyperLink_select
                // as the markup declares them.
                if (dsinfo.Ds.Tables[0].Rows[0]["categories"].ToString() == "实验")
                {
                    if (e.Row.RowType == DataControlRowType.DataRow)
                    {
                        Label label = (Label)e.Row.FindControl("Label_select");
                        HyperLink hyperlink = (HyperLink)e.Row.FindControl("HyperLink_select");
                        // Cell 4 holds the completion text; only an exact "完成" after trimming
                        // shows the link, and anything else shows the label instead.
                        if (e.Row.Cells[4].Text.Trim() == "完成")
                        {
                            label.Visible = false;
                            hyperlink.Visible = true;
                            // Cell 0 holds the plan id, hidden by GridView1RowCreated but still
                            // read here.
                            hyperlink.NavigateUrl = "PlanDetailsViewSy1.aspx?id=" + e.Row.Cells[0].Text;
                        }
                        else
                        {
                            label.Visible = true;
                            hyperlink.Visible = false;
                        }
                    }

                }
                else if (dsinfo.Ds.Tables[0].Rows[0]["categories"].ToString() == "专业")
                {
                    if (e.Row.RowType == DataControlRowType.DataRow)
                    {
                        Label label = (Label)e.Row.FindControl("Label_select");
                        HyperLink hyperlink = (HyperLink)e.Row.FindControl("HyperLink_select");
                        label.Visible = false;
                        hyperlink.Visible = true;
                        // For this category every data row gets the link, which also carries
                        // type=m.
                        hyperlink.NavigateUrl = "PlanDetailsViewZy1.aspx?id=" + e.Row.Cells[0].Text+"&type=m";
                    }
                }

            }
        }



        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Reads the id from the hidden first cell of the row being deleted.
            string id = this.GridView1.Rows[e.RowIndex].Cells[0].Text;

            trinfo = sy_planBLL.DelPlan(id);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                // On failure the grid is not reloaded, so the row stays visible.
                return;
            }

            // Rebinds with the current course and grade so the deleted plan disappears.
            ShowPlan();
        }

        protected void GvRowDataBound(object sender, GridViewRowEventArgs e)
        {
            if ((e.Row.RowType == DataControlRowType.DataRow))
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
    }
}
