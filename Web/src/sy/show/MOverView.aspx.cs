/*
 * Shows, for the staff member in session, how far each class has got with one course and grade in
 * the current semester. The first load checks the staff record, then runs ShowSemester,
 * ShowCourse, ShowGrade and ShowPlan in that order, because each one reads the control the
 * previous one filled. Changing the course reruns grades and plans, and changing the grade reruns
 * only the plans. Excel export ignores the grade selection and builds its own table with renamed
 * columns.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.sy.show
{
    public partial class MOverView : Page
    {
        readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Overwritten by each query in turn; read it only right after its own call.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();

        readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        readonly SY.BLL.SYPlan sy_planBLL = new SY.BLL.SYPlan();
        readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];

                // Looks up the staff record by MgId; on error, loading stops with a fixed alert.
                DataSetInfo userData = staffBLL.GetStaffStaffId(mg.MgId);
                if (userData.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('系统出现异常2，请联系管理员处理。')</script>");
                    return;
                }
                // On a mismatch the session is cleared and a script sends the parent window to the
                // quit page once this response reaches the browser.
                if (userData.StrStaffNum != "<STAFF_NUM_PLACEHOLDER>")
                {
                    Session.RemoveAll();
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.parent.location.href='/share/quit.htm'</script>");
                }

                ShowSemester();

                ShowCourse();

                ShowGrade();

                ShowPlan();
            }
        }

        private void ShowSemester()
        {
            dsinfo = sy_semesterBLL.Select("是");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first semester row is used; with no rows, lbSemester keeps its
                    // previous text for the queries that follow.
                    lbSemester.Text= dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
                }
            }
        }

        private void ShowCourse()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // Courses for this semester and staff id with type 常规; items show coursename and carry
            // coursecode as their value, which later queries read through SelectedValue.
            dsinfo = sy_coursegradeBLL.SelecStaffId(lbSemester.Text,mg.MgId, "常规");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                rblCourse.DataSource = dsinfo.Ds;
                rblCourse.DataTextField = "coursename";
                rblCourse.DataValueField = "coursecode";
                rblCourse.DataBind();
                // Preselecting the first course gives ShowGrade a SelectedValue to query with.
                if (rblCourse.Items.Count>0) { rblCourse.Items[0].Selected = true; }
            }
        }

        protected void RblCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowGrade();
            ShowPlan();
        }

        private void ShowGrade()
        {
            rblGrade.Items.Clear();
            // With no courses the grade list stays empty, and ShowPlan then takes its empty
            // branch.
            if (rblCourse.Items.Count > 0)
            {
                dsinfo = sy_coursegradeBLL.SelectCourseGrade(lbSemester.Text, rblCourse.SelectedValue);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                else
                {
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        // The first row's grade field is split on '、', so a value A、B becomes two
                        // grade items.
                        rblGrade.DataSource = dsinfo.Ds.Tables[0].Rows[0]["grade"].ToString().Split('、');
                        rblGrade.DataBind();
                    }
                }
                // The first grade is selected whenever grades exist, which ShowPlan relies on for
                // SelectedItem.
                if (rblGrade.Items.Count > 0) { rblGrade.Items[0].Selected = true; }
            }
        }

        protected void RblGradeSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowPlan();
        }
        private void ShowPlan()
        {
            // A non-empty grade list means ShowGrade has selected an item, so SelectedItem is set
            // here.
            if (rblGrade.Items.Count > 0)
            {
                dsinfo = sy_planBLL.SelectOverView(lbSemester.Text, rblCourse.SelectedValue, rblGrade.SelectedItem.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                }
                else
                {
                    // Export and print buttons appear only when the overview has rows.
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        btExcel.Visible = true;
                        btPrintView.Visible = true;
                    }
                    else
                    {
                        btExcel.Visible = false;
                        btPrintView.Visible = false;
                    }
                    GridView1.DataSource = dsinfo.Ds;
                    GridView1.DataBind();
                }
            }
            else
            {
                // Binding null clears earlier results when there are no grades.
                GridView1.DataSource = null;
                GridView1.DataBind();

                btExcel.Visible = false;
                btPrintView.Visible = false;
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");

            // Integer division that also counts the hidden first cell: 6 cells give 16% each.
            int intCount = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + intCount.ToString(mg.Cu()) + "%");
            }
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Hovering saves the old background in the page-level script variable c, and
                // onmouseout restores it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");//鼠标移动颜色
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Passes 所有 instead of the selected grade, so the export covers every grade of the
            // selected course.
            dsinfo = sy_planBLL.SelectOverView(lbSemester.Text, rblCourse.SelectedValue, "所有");
            if (dsinfo.StrException == null)
            {
                // A new table with six Chinese headers is filled from the named source columns; a
                // source column missing from the result makes the row indexer throw.
                DataTable dt = new DataTable();
                dt.Columns.Add("学期");
                dt.Columns.Add("学科");
                dt.Columns.Add("年级");
                dt.Columns.Add("班级");
                dt.Columns.Add("任课教师");
                dt.Columns.Add("完成进度");

                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    DataRow dr = dt.NewRow();
                    dr["学期"] = dsinfo.Ds.Tables[0].Rows[i]["semestername"].ToString();
                    dr["学科"] = dsinfo.Ds.Tables[0].Rows[i]["coursename"].ToString();
                    dr["年级"] = dsinfo.Ds.Tables[0].Rows[i]["grade"].ToString();
                    dr["班级"] = dsinfo.Ds.Tables[0].Rows[i]["class"].ToString();
                    dr["任课教师"] = dsinfo.Ds.Tables[0].Rows[i]["teachername"].ToString();
                    dr["完成进度"] = dsinfo.Ds.Tables[0].Rows[i]["process"].ToString();
                    dt.Rows.Add(dr);
                }

                LsC.DtToExcel(dt, Page);
            }
        }

        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            // Grade, then coursecode, joined by a comma; type overview picks this case in
            // PlanPrint.aspx.
            string strpro = rblGrade.SelectedItem.Text +","+ rblCourse.SelectedValue;
            Server.Transfer("PlanPrint.aspx?type=overview&pro=" + Server.UrlEncode(strpro) + "&sem=" + Server.UrlEncode(lbSemester.Text));
        }

        protected void LbPlanClick(object sender, EventArgs e)
        {
            Server.Transfer("MTeacherSet.aspx");
        }
    }
}
