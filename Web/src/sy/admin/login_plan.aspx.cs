/*
 * Lists teaching plans for administrators, filtered by semester, course, grade and class, and lets
 * them delete a plan, open its detail page, export the list to Excel or hand it to a print page.
 * On first load the filters fill in a cascade: showsemester, then showCourse, which calls
 * showGrade, which calls showClass, which calls showplan to bind the grid. Changing the course or
 * grade reruns the cascade from that point. Every query writes into the shared dsinfo field, so
 * each method reads its result before calling the next step. A failed query shows its message in a
 * browser alert and stops the cascade at that step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;
namespace Web.sy.admin
{
    public partial class login_plan : System.Web.UI.Page
    {
        LS_xls xlsBLL = new LS_xls();
        lspublic lspub = new lspublic();
        GARTATRO.Model.transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Holds the latest query result; the load methods and handlers all overwrite it, so it is
        /// valid only until the next query call.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new datasetinfo();
        GARTATRO.Model.mg mg = new mg();
        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        SY.BLL.SY_Coursegrade sy_coursegradeBLL = new SY.BLL.SY_Coursegrade();
        SY.BLL.SY_Class sy_classBLL = new SY.BLL.SY_Class();
        SY.BLL.SY_Plan sy_planBLL = new SY.BLL.SY_Plan();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session user the request goes to the admin login page; Response.Redirect
            // ends the response here, so the cast below runs only when a user is present.
            if (Session["mg"] == null) { Response.Redirect("/admin/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Access needs a rank string containing either the super administrator or the academic
            // affairs administrator role name; Contains is a substring test, so a rank listing
            // several roles passes if either one appears.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("教务管理员"))
            {
                // Refused users get an alert and the parent frame is sent to the admin main page;
                // Response.End stops the page before any data is loaded.
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
                return;
            }
            // Lists are built only on the first request; on postbacks the dropdowns and grid keep
            // their state and the event handlers refresh what changed.
            if (!this.IsPostBack)
            {
                showsemester();
                showCourse();
                showplan();
            }
        }

        /// <summary>
        /// Fills the semester list from all semester rows and preselects the first row whose state
        /// is 是 (yes). No DataValueField is set, so each item's value equals its name and setting
        /// Text selects by name; if no row is marked, the first item stays selected.
        /// </summary>
        private void showsemester()
        {
            dsinfo = sy_semesterBLL.selectsemester();
            // The return leaves only this method, so Page_Load still calls showCourse with an
            // empty semester list.
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            ddlSemester.DataSource = dsinfo.ds.Tables[0];
            ddlSemester.DataTextField = "semestername";
            ddlSemester.DataBind();
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                if (dsinfo.ds.Tables[0].Rows[i]["state"].ToString() == "是") { ddlSemester.Text = dsinfo.ds.Tables[0].Rows[i]["semestername"].ToString(); break; }
            }
        }
        /// <summary>
        /// Loads the 常规 courses of the selected semester, showing course names with course codes as
        /// values, then rebuilds the grades for the selected course.
        /// </summary>
        private void showCourse()
        {
            dsinfo = sy_coursegradeBLL.selectCourse(ddlSemester.Text, "常规");
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            ddlcourse.DataSource = dsinfo.ds;
            ddlcourse.DataTextField = "coursename";
            ddlcourse.DataValueField = "coursecode";
            ddlcourse.DataBind();
            showGrade();
        }
        /// <summary>
        /// Builds the grade list from the first row's grade field, split on the Chinese enumeration
        /// comma: 'A、B' gives items A and B, then 所有 (all) is appended last. The first real grade
        /// is therefore selected by default, and 所有 is selected only when no grades exist.
        /// </summary>
        private void showGrade()
        {
            // Cleared first because the list is rebuilt on every course change and would otherwise
            // accumulate items.
            ddlGrade.Items.Clear();
            if (ddlcourse.Items.Count > 0)
            {
                dsinfo = sy_coursegradeBLL.selectCoursegrade(ddlSemester.Text, ddlcourse.SelectedValue);
                // Returning here leaves the grade list empty and skips the 所有 item and the class
                // and grid refresh.
                if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    string[] grade = dsinfo.ds.Tables[0].Rows[0]["grade"].ToString().Split('、');
                    ddlGrade.DataSource = grade;
                    ddlGrade.DataBind();
                }
            }
            ddlGrade.Items.Add("所有");
            showClass();
        }
        /// <summary>
        /// Rebuilds the class list for the selected grade, then reloads the grid. When the grade is
        /// 所有, no lookup runs and 所有 is the only class, so the plan query gets 所有 for both grade
        /// and class.
        /// </summary>
        void showClass()
        {
            ddlClass.Items.Clear();
            if (ddlGrade.Text != "所有")
            {
                // SelectedValue of the semester list equals its text, because the semester items
                // carry no separate value.
                dsinfo = sy_classBLL.selectClass(ddlSemester.SelectedValue, ddlGrade.Text);
                if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first returned row is read; its classname field is split like the
                    // grade field, so 'X、Y' gives X, Y, then 所有.
                    string[] classname = dsinfo.ds.Tables[0].Rows[0]["classname"].ToString().Split('、');
                    ddlClass.DataSource = classname;
                    ddlClass.DataBind();
                }
            }
            ddlClass.Items.Add("所有");
            showplan();
        }

        /// <summary>
        /// Queries plans for the current semester, course code, grade and class, and binds them to
        /// the grid. The print and Excel buttons appear only when at least one row is found; with
        /// none, the label shows 没有查到数据。 (no data found), and the empty result is still bound.
        /// </summary>
        private void showplan()
        {
            dsinfo = sy_planBLL.selectPlan(ddlSemester.Text, ddlcourse.SelectedValue, ddlGrade.Text, ddlClass.Text);
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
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
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }
        /// <summary>
        /// Hides the first cell of every row, header included; that cell carries the plan id read
        /// by the delete handler and the detail links.
        /// </summary>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
        }

        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The id comes from the hidden first cell of the row being deleted; after a successful
            // delete the grid is reloaded with the current filters.
            string id = GridView1.Rows[e.RowIndex].Cells[0].Text;
            trinfo = sy_planBLL.delPlan(id);
            if (trinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
            showplan();
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Saves the row's colour in a page-level script variable c on hover and restores
                // it on mouse-out.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // The category lookup uses the dropdown filters, not the row, so it repeats for
                // each data row and gives every row the same target page.
                dsinfo = sy_coursegradeBLL.selectCoursegrade(ddlSemester.Text, ddlcourse.SelectedValue);
                if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Each data row must contain a HyperLink with this ID; the assignments below
                    // depend on it.
                    HyperLink HyperLink_select = (HyperLink)e.Row.FindControl("HyperLink_select");
                    // Picks the detail page by the first row's categories value: 实验 (experiment)
                    // goes to the sy1 view, 专业 (specialty) to the zy1 view, and anything else to
                    // the pt1 view, each given the row's hidden id.
                    switch (dsinfo.ds.Tables[0].Rows[0]["categories"].ToString())
                    {
                        case "实验":
                            HyperLink_select.NavigateUrl = "/sy/show/plandetailsview_sy1.aspx?id=" + e.Row.Cells[0].Text + "";
                            break;
                        case "专业":
                            HyperLink_select.NavigateUrl = "/sy/show/plandetailsview_zy1.aspx?id=" + e.Row.Cells[0].Text + "";
                            break;
                        default:
                            HyperLink_select.NavigateUrl = "/sy/show/plandetailsview_pt1.aspx?id=" + e.Row.Cells[0].Text + "";
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// A course change rebuilds the grades, then the classes, then the grid.
        /// </summary>
        protected void ddlcourse_SelectedIndexChanged(object sender, EventArgs e)
        {
            showGrade();
        }
        /// <summary>
        /// A grade change rebuilds only the classes and the grid; the semester and course stay as
        /// they are.
        /// </summary>
        protected void ddlGrade_SelectedIndexChanged(object sender, EventArgs e)
        {
            showClass();
        }

        protected void btCha_Click(object sender, EventArgs e)
        {
            showplan();
        }

        protected void btExcel_Click(object sender, EventArgs e)
        {
            // Re-runs the query instead of reading the grid, so the export follows the current
            // filters even if the grid was not refreshed after the last filter change.
            dsinfo = sy_planBLL.selectPlan(ddlSemester.Text, ddlcourse.SelectedValue, ddlGrade.Text, ddlClass.Text);
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            // Each renamed column must exist in the result; the new names become the spreadsheet
            // headers (semester, course, grade, class, number, topic, teacher, state).
            dsinfo.ds.Tables[0].Columns["semestername"].ColumnName = "学期";
            dsinfo.ds.Tables[0].Columns["coursename"].ColumnName = "学科";
            dsinfo.ds.Tables[0].Columns["grade"].ColumnName = "年级";
            dsinfo.ds.Tables[0].Columns["classname"].ColumnName = "班级";
            dsinfo.ds.Tables[0].Columns["paixu"].ColumnName = "序号";
            dsinfo.ds.Tables[0].Columns["planname"].ColumnName = "课题";
            dsinfo.ds.Tables[0].Columns["teachername"].ColumnName = "任课教师";
            dsinfo.ds.Tables[0].Columns["state"].ColumnName = "状态";
            // The id column is dropped so that only the displayed fields reach the spreadsheet.
            dsinfo.ds.Tables[0].Columns.Remove("id");
            if (dsinfo.strException == null)
            {
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }
        }

        protected void btPrintView_Click(object sender, EventArgs e)
        {
            // Packs grade, class and course code into one comma-joined value, so grade A, class 所有
            // and course C01 give 'A,所有,C01'. This value and the semester are URL-encoded so the
            // Chinese text and commas survive the query string.
            String pro = ddlGrade.Text + "," + ddlClass.Text + "," + ddlcourse.SelectedValue;
            // Server.Transfer runs the print page within this request, so the browser's address
            // does not change.
            Server.Transfer("/sy/show/planprint.aspx?type=plan&pro=" + Server.UrlEncode(pro) + "&sem=" + Server.UrlEncode(ddlSemester.Text));
        }
    }
}
