/*
 * Lists semester summary records of regular ("常规") courses for administrators, filtered by
 * semester, course and grade, with Excel export, a print view and a detail view. It has the same
 * load chain as the plan page: ShowSemester, then ShowCourse, then ShowGrade, then ShowPlan, each
 * using the selection bound by the step before it. Only the course change reruns the grade and
 * plan steps. Every query uses "jxzj" where the plan page uses "jxjh", and the sum button
 * transfers back to that plan page. The shared dsinfo field is overwritten by each query and read
 * at once.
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
    public class LSemesterSum : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected DropDownList ddlSemester;
        protected DropDownList ddlcourse;
        protected DropDownList ddlGrade;
        protected Button btCha;
        protected Label lb_m;
        protected Button bt_sum;
        protected Button btPrintView;
        protected Button btExcel;
        protected GridView GridView1;

        private readonly LsClass LsC = new LsClass();

        SY.BLL.SYSemesterPlan sy_semester_planBLL = new SY.BLL.SYSemesterPlan();
        /// <summary>
        /// Overwritten by every BLL call on this page; each method reads it immediately after its
        /// own call.
        /// </summary>
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();

        private readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();

        protected void Page_Load(object sender, EventArgs e)
        {
            // A one-argument Redirect ends the response, so the cast below only runs when the
            // session entry exists.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Runs on postbacks as well, before any event handler on this page.
            LsC.PermissionsAdmin(Page, "教务", mg.MgLogin, mg.MgRank);

            if (!Page.IsPostBack)
            {
                ShowSemester();
                ShowCourse();
                // ShowCourse has already run with whatever semester text was selected. An empty
                // list therefore only triggers the alert and the jump to the semester setup page
                // after those queries.
                if (ddlSemester.Items.Count == 0)
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('请先设置学期。');window.location.href='LSemester.aspx'</script>");
                    return;
                }
            }
        }

        /// <summary>
        /// Binds the names as both text and value and then selects the first row whose state is
        /// "是"; without such a row the default first item stays selected.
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
            dsinfo = sy_coursegradeBLL.SelectCourse(ddlSemester.Text,"常规");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // The displayed text is the course name and the value is the course code, which the
            // grade and plan queries use.
            ddlcourse.DataSource = dsinfo.Ds;
            ddlcourse.DataTextField = "coursename";
            ddlcourse.DataValueField = "coursecode";
            ddlcourse.DataBind();
            // Skipped when the course query failed, so the grade list and grid stay unbound on
            // that request.
            ShowGrade();
        }

        private void ShowGrade()
        {
            // The list is rebuilt from scratch on each call, so "所有" appears once however often
            // the course changes.
            ddlGrade.Items.Clear();
            if (ddlcourse.Items.Count > 0)
            {
                dsinfo = sy_coursegradeBLL.SelectCourseGrade(ddlSemester.Text, ddlcourse.SelectedValue);
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                   
                   // Splits the first row's grade text on '、'; "A、B" yields the items A and B.
                   string[] arrGrade= dsinfo.Ds.Tables[0].Rows[0]["grade"].ToString().Split('、');
                   ddlGrade.DataSource = arrGrade;
                    ddlGrade.DataBind();
                }
            }
          
            // Always added last. It becomes the default selection only when no grade items were
            // bound.
            ddlGrade.Items.Add("所有");
            ShowPlan();
        }

        protected void DdlCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowGrade();
        }

        private void ShowPlan()
        {
            // The literal "jxzj" is what separates this query from the plan page's identical one.
            dsinfo = sy_semester_planBLL.Select(ddlSemester.Text, ddlcourse.SelectedValue, ddlGrade.Text,"jxzj");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Hides print and export and shows a no-data message when the query returns no rows.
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

        protected void BtChaClick(object sender, EventArgs e)
        {
            ShowPlan();
        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Re-runs the query so the export reflects the lists as they are now, not the last
            // bound grid.
            dsinfo = sy_semester_planBLL.Select(ddlSemester.Text, ddlcourse.SelectedValue, ddlGrade.Text, "jxzj");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Header renames for the sheet; the id column is removed just as the grid hides it.
            // Each renamed column must exist in the result.
            dsinfo.Ds.Tables[0].Columns["semestername"].ColumnName = "学期";
            dsinfo.Ds.Tables[0].Columns["coursename"].ColumnName = "学科";
            dsinfo.Ds.Tables[0].Columns["grade"].ColumnName = "年级";
            dsinfo.Ds.Tables[0].Columns["classname"].ColumnName = "班级";
            dsinfo.Ds.Tables[0].Columns["teachername"].ColumnName = "任课教师";
            dsinfo.Ds.Tables[0].Columns["state"].ColumnName = "状态";
            dsinfo.Ds.Tables[0].Columns.Remove("id");
            if (dsinfo.StrException == null)
            {
                LsC.DtToExcel(dsinfo.Ds.Tables[0], Page);
            }
        }

        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            // Joins grade, course code and "jxzj" with commas, for example "所有,C1,jxzj", then
            // URL-encodes it and the semester for the print page.
            string strPro = ddlGrade.Text + "," + ddlcourse.SelectedValue+",jxzj";
            Server.Transfer("/sy/show/PlanPrint.aspx?type=semesterplan&pro=" + Server.UrlEncode(strPro) + "&sem=" + Server.UrlEncode(ddlSemester.Text));
        }

        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // The hidden first cell's text is passed as the record id to the view page.
            Server.Transfer("/sy/show/SemesterPlanV.aspx?id=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text + "&type=admin");
        }

        protected void BtSumClick(object sender, EventArgs e)
        {
            // Returns to the plan page, the counterpart of that page's sum button.
            Server.Transfer("LSemesterPlan.aspx");
        }

        protected void GvRowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Data rows only; script variable c keeps the old background so mouseout can
                // restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Applies to every row type, so the first column is hidden in the header and data rows
            // alike.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // The width share includes the hidden cell; 6 cells give 16% each, or 96% in total.
            int cellWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellWidth.ToString(mg.Cu()) + "%");
            }
        }
    }
}
