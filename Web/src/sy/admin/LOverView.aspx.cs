/*
 * Shows a per-course, per-grade overview from sy_planBLL for the semester marked "是", with an
 * Excel export and a print view. Page_Load fills semester, course, grade and plan in that order,
 * because each step reads the control filled by the step before it. The semester label feeds the
 * course query, the selected course code feeds the grade query, and the selected grade feeds the
 * overview query. Changing the course rebuilds the grades and then the grid, while changing the
 * grade only re-queries the grid.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using SY.BLL;

namespace Web.sy.admin
{
    public partial class LOverView : System.Web.UI.Page
    {
        DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();
        readonly SYSemester sy_semesterBLL = new SYSemester();
        readonly SYCoursegrade sy_coursegradeBLL = new SYCoursegrade();
        readonly SYPlan sy_planBLL = new SYPlan();
        readonly LsClass LsC = new LsClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Redirect ends the response when there is no session user.
            if (Session["mg"] == null) { Response.Redirect("/admin/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "教务", mg.MgLogin, mg.MgRank);
            // Runs only on the first load; postbacks keep the list contents in view state.
            if (!Page.IsPostBack)
            {
                ShowSemester();
                ShowCourse();
                ShowGrade();
                ShowPlan();
            }
        }

        private void ShowSemester()
        {
            // Asks for semesters with state "是" and shows the first one. If none comes back,
            // lbSemester is left unchanged and the later queries use its text as it stands.
            dsinfo = sy_semesterBLL.Select("是");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }

        private void ShowCourse()
        {
            // Lists courses of type "常规" in the shown semester. The course code becomes each
            // item's value and the name its text.
            dsinfo = sy_coursegradeBLL.SelectCourse(lbSemester.Text, "常规");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Binding a DataSet with no DataMember set uses its first table.
            rblCourse.DataSource = dsinfo.Ds;
            rblCourse.DataTextField = "coursename";
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }
        }

        private void ShowGrade()
        {
            rblGrade.Items.Clear();
            // Without courses no grade query runs and the list stays empty, which ShowPlan treats
            // as nothing to show.
            if (rblCourse.Items.Count > 0)
            {
                dsinfo = sy_coursegradeBLL.SelectCourseGrade(lbSemester.Text, rblCourse.SelectedValue);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // All grades come from the first row's grade field, split on '、'. For example,
                    // "七年级、八年级" gives two options, and the first one is preselected.
                    string[] grade = dsinfo.Ds.Tables[0].Rows[0]["grade"].ToString().Split('、');
                    rblGrade.DataSource = grade;
                    rblGrade.DataBind();
                }
                if (rblGrade.Items.Count > 0)
                {
                    rblGrade.Items[0].Selected = true;
                }
            }

        }

        private void ShowPlan()
        {
            // This check also covers the case with no courses, since ShowGrade leaves the grade
            // list empty then.
            if (rblGrade.Items.Count > 0)
            {
                // The query keys are the semester name, the course code from SelectedValue and the
                // grade text.
                dsinfo = sy_planBLL.SelectOverView(lbSemester.Text, rblCourse.SelectedValue, rblGrade.SelectedItem.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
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
            else
            {
                // Binding null clears any rows left from an earlier course.
                GridView1.DataSource = null;
                GridView1.DataBind();
                btExcel.Visible = false;
                btPrintView.Visible = false;
            }
        }

        //制定显示格式
        protected void GvRowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 0 is hidden but still counted below. With 5 cells each gets 20%, so the four
            // visible cells add up to 80%.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }

        protected void RblCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            // Grades depend on the course, so they are rebuilt before the overview is queried.
            ShowGrade();
            ShowPlan();
        }

        protected void RblGradeSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowPlan();
        }


        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Reruns the query instead of reading the grid. The rows are copied into a table with
            // fixed Chinese headers, so the file carries only these six fields under readable
            // names.
            dsinfo = sy_planBLL.SelectOverView(lbSemester.Text, rblCourse.SelectedValue, rblGrade.SelectedItem.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            DataTable elist = new DataTable();
            elist.Columns.Add("学期");
            elist.Columns.Add("学科");
            elist.Columns.Add("年级");
            elist.Columns.Add("班级");
            elist.Columns.Add("任课教师");
            elist.Columns.Add("完成进度");

            // Each result row is mapped field by field. A source column missing from the result
            // makes the indexer throw.
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                DataRow dr = elist.NewRow();
                dr["学期"] = dsinfo.Ds.Tables[0].Rows[i]["semestername"].ToString();
                dr["学科"] = dsinfo.Ds.Tables[0].Rows[i]["coursename"].ToString();
                dr["年级"] = dsinfo.Ds.Tables[0].Rows[i]["grade"].ToString();
                dr["班级"] = dsinfo.Ds.Tables[0].Rows[i]["class"].ToString();
                dr["任课教师"] = dsinfo.Ds.Tables[0].Rows[i]["teachername"].ToString();
                dr["完成进度"] = dsinfo.Ds.Tables[0].Rows[i]["process"].ToString();
                elist.Rows.Add(dr);
            }
            LsC.DtToExcel(elist,Page);
        }

        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            // pro is "grade,course code", for example "七年级,C01". It is sent URL-encoded with
            // type=overview and the semester as sem.
            string pro = rblGrade.SelectedItem.Text + "," + rblCourse.SelectedValue;
            Server.Transfer("/sy/show/PlanPrint.aspx?type=overview&pro=" + Server.UrlEncode(pro) + "&sem=" + Server.UrlEncode(lbSemester.Text));
        }


    }
}
