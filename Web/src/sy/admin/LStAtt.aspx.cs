/*
 * Lists records of club ("社团") courses for administrators, for a chosen semester, course and
 * grade, with Excel export and a print view. Data flows from the semester list to the course list
 * to the grade list and then to the grid. Unlike the plan pages, grades come as one row each from
 * a teacher-class query, and picking a grade reloads the grid at once. All queries write to the
 * shared dsinfo field and are read immediately. Page_Load calls ShowPlan directly as well, so the
 * grid is queried even when an earlier step stopped on an error.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SY.BLL;

namespace Web.sy.admin
{
    public class LStAtt : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected DropDownList ddlSemester;
        protected DropDownList ddlcourse;
        protected DropDownList ddlGrade;
        protected Button btCha;
        protected Label lb_m;
        protected Button btPrintView;
        protected Button btExcel;
        protected GridView GridView1;

        private readonly LsClass LsC = new LsClass();

        /// <summary>
        /// The result of the latest BLL call; each method uses it right after its own call, before
        /// anything else replaces it.
        /// </summary>
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();

        private readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();

        private readonly SY.BLL.SYPlan sy_planBLL = new SY.BLL.SYPlan();
        private readonly SY.BLL.SYTeacherClass sy_teacherclassBLL = new SY.BLL.SYTeacherClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Redirect with one argument ends the response, so the cast below never sees a missing
            // entry.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Called on every request, so it runs before any list or button handler.
            LsC.PermissionsAdmin(Page, "教务", mg.MgLogin, mg.MgRank);

            if (!Page.IsPostBack)
            {
                ShowSemester();
                ShowCourse();
                // When the chain above completed, ShowGrade has already called ShowPlan, so the
                // plan query runs twice on first load. If ShowCourse or ShowGrade returned on an
                // error, this call still binds the grid, with empty course or grade text.
                ShowPlan();
            }
        }

        /// <summary>
        /// Binds names as text and value and selects the first row whose state is "是"; if none
        /// matches, the first item stays selected.
        /// </summary>
        private void ShowSemester()
        {
            dsinfo = sy_semesterBLL.Select();
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            ddlSemester.DataSource = dsinfo.Ds.Tables[0];
            ddlSemester.DataTextField = "semestername";
            ddlSemester.DataBind();
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                if (dsinfo.Ds.Tables[0].Rows[i]["state"].ToString() == "是")
                {
                    ddlSemester.Text = dsinfo.Ds.Tables[0].Rows[i]["semestername"].ToString();
                    break;
                }

            }
        }

        private void ShowCourse()
        {
            // Only courses of type "社团" are listed; their codes become the item values used by
            // later queries.
            dsinfo = sy_coursegradeBLL.SelectCourse(ddlSemester.Text,"社团");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            ddlcourse.DataSource = dsinfo.Ds;
            ddlcourse.DataTextField = "coursename";
            ddlcourse.DataValueField = "coursecode";
            ddlcourse.DataBind();
            ShowGrade();
        }

        private void ShowGrade()
        {
            // Cleared so that rebinding on a course change does not add a second "所有".
            ddlGrade.Items.Clear();
            if (ddlcourse.Items.Count > 0)
            {
                // Each returned row becomes one grade item from its grade column, unlike the plan
                // pages, which split a single row's text.
                dsinfo = sy_teacherclassBLL.SelectTeacherCourseDis(ddlSemester.Text, ddlcourse.SelectedValue, "","社团");
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }                           
                    ddlGrade.DataSource = dsinfo.Ds;
                    ddlGrade.DataTextField = "grade";
                    ddlGrade.DataBind();               
            }
            // Always the last item. It is selected by default only when no grades were bound, for
            // example when there are no courses.
            ddlGrade.Items.Add("所有");
            ShowPlan();
        }

        private void ShowPlan()
        {
            // The last argument is fixed at "所有"; the print view passes the same literal in its
            // parameter string.
            dsinfo = sy_planBLL.SelectPlanAtt(ddlSemester.Text,ddlcourse.SelectedValue,ddlGrade.Text, "所有");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Print and export appear only when rows exist; otherwise the label shows a no-data
            // message.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                btPrintView.Visible = true;
                btExcel.Visible = true;
                lb_m.Text = "";
            }
            else
            {
                btPrintView.Visible = false;
                btExcel.Visible = false;
                lb_m.Text = "没有查到数据。";
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }

        protected void DdlCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowGrade();
        }

        /// <summary>
        /// Grade changes reload the grid directly, without waiting for the query button.
        /// </summary>
        protected void DdlGradeSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowPlan();
        }

        protected void BtChaClick(object sender, EventArgs e)
        {
            ShowPlan();
        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Same query as ShowPlan, repeated so the export matches the current selections.
            dsinfo = sy_planBLL.SelectPlanAtt(ddlSemester.Text, ddlcourse.SelectedValue, ddlGrade.Text,"所有");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Renames columns to the sheet's headers and removes id and classname. The grade
            // column takes the header "社团" here. Each named column must be present in the result.
            dsinfo.Ds.Tables[0].Columns["semestername"].ColumnName = "学期";
            dsinfo.Ds.Tables[0].Columns["coursecode"].ColumnName = "学科类别";
            dsinfo.Ds.Tables[0].Columns["grade"].ColumnName = "社团";
            dsinfo.Ds.Tables[0].Columns["planname"].ColumnName = "课题";
            dsinfo.Ds.Tables[0].Columns["teachername"].ColumnName = "任课教师";
            dsinfo.Ds.Tables[0].Columns["classdate1"].ColumnName = "授课日期";
            dsinfo.Ds.Tables[0].Columns["classid"].ColumnName = "节次";
            dsinfo.Ds.Tables[0].Columns["att"].ColumnName = "缺勤学生";
            dsinfo.Ds.Tables[0].Columns.Remove("id");
            dsinfo.Ds.Tables[0].Columns.Remove("classname");
            if (dsinfo.StrException == null)
            {
                LsC.DtToExcel(dsinfo.Ds.Tables[0], Page);
            }
        }

        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            // The order here is grade, "所有", course code, unlike the plan pages; e.g. grade G1 and
            // course C1 give "G1,所有,C1".
            string strPro = ddlGrade.Text + "," + "所有" + "," + ddlcourse.SelectedValue;
            Server.Transfer("/sy/show/PlanPrint.aspx?type=att_st&pro=" + Server.UrlEncode(strPro) + "&sem=" + Server.UrlEncode(ddlSemester.Text));
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Only data rows react; script variable c holds the old background for mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // No column is hidden on this page, so every cell counts toward the width split.
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division: 8 cells get 12% each, leaving 4% unassigned.
            int cellWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellWidth.ToString(mg.Cu()) + "%");
            }
        }
    }
}
