/*
 * Lets a user who passes the "教务" check browse schedules for rooms of the "实验" category, filtered
 * by semester, grade and class, with an Excel export and a print view. The first load binds the
 * room list and then starts a chain: ShowSemester calls ShowGrade, which calls ShowClass, which
 * calls ViewLabPlan. Each list below the one that changed is rebuilt before the grid is queried
 * again. The drop-down change handlers enter that chain at the matching step. The dsinfo field is
 * overwritten by every query, so it only holds the result of the latest call.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;
using GARTATRO.BLL;
using SY.BLL;

namespace Web.sy.admin
{
    public partial class LLabPlanSearch : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Shared result holder, reassigned by every query method and read only right after the
        /// call that filled it.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();
        readonly SYLabPlan sy_labplanBLL = new SYLabPlan();
        readonly SYLab sy_labBLL = new SYLab();
        readonly SYSemester sy_semesterBLL = new SYSemester();
        readonly SYClass sy_classBLL = new SYClass();
        readonly SYTeacherClass sy_teacherclassBLL = new SYTeacherClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect(string) ends the response, so the cast below only runs when a
            // session user is present.
            if (Session["mg"] == null) { Response.Redirect("/admin/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // The role "教务", the user's login and the user's rank are handed to
            // LsC.PermissionsAdmin before any list is bound.
            LsC.PermissionsAdmin(Page, "教务", mg.MgLogin, mg.MgRank);
            // Lists are filled only on the first request. On postbacks their items and selections
            // come back from view state, and the event handlers drive any refresh.
            if (!Page.IsPostBack)
            {
                ViewLab();
                ShowSemester();
            }
        }

        private void ViewLab()
        {
            // Only rooms of the "实验" category are listed. The first one is preselected so that
            // rblLab.SelectedItem is not null in ViewLabPlan, BtExcelClick and BtPrintViewClick.
            dsinfo = sy_labBLL.SelectLab("实验");
            if (dsinfo.StrException == null)
            {
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    rblLab.DataSource = dsinfo.Ds.Tables[0];
                    rblLab.DataTextField = "labname";
                    rblLab.DataBind();
                    if (rblLab.Items.Count > 0)
                    {
                        rblLab.Items[0].Selected = true;
                    }
                }
            }
            // Also reached when the room query failed, because the list then stays empty. The
            // script sends the browser to LLab.aspx.
            if (rblLab.Items.Count == 0)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('请先设置实验室。');window.location.href='LLab.aspx'</script>");
            }
        }

        //显示学期
        private void ShowSemester()
        {
            dsinfo = sy_semesterBLL.Select();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            ddlSemester.DataSource = dsinfo.Ds.Tables[0];
            ddlSemester.DataTextField = "semestername";
            ddlSemester.DataBind();

            // Selects the first semester whose state column is "是". The break ignores any later
            // match.
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                if (dsinfo.Ds.Tables[0].Rows[i]["state"].ToString() == "是")
                {
                    ddlSemester.Text = dsinfo.Ds.Tables[0].Rows[i]["semestername"].ToString();
                    break;
                }
            }
            // Checked after binding. With no semesters the browser is sent to LSemester.aspx, and
            // the grade, class and plan steps are skipped.
            if (ddlSemester.Items.Count == 0)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('请先设置学期。');window.location.href='LSemester.aspx'</script>");
                return;
            }

            ShowGrade();
        }

        //显示年级
        private void ShowGrade()
        {
            // Cleared first so that a semester change does not keep the grades of the previous
            // semester.
            ddlGrade.Items.Clear();
            if (!string.IsNullOrWhiteSpace(ddlSemester.Text))
            {
                // Grades come from two sources: first the class records of the semester, then the
                // teacher-class records appended one item per row.
                dsinfo = sy_classBLL.SelectClassSemester(ddlSemester.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                ddlGrade.DataSource = dsinfo.Ds.Tables[0];
                ddlGrade.DataTextField = "grade";
                ddlGrade.DataBind();

                dsinfo = sy_teacherclassBLL.SelectSt(ddlSemester.Text, "");
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                for (int j = 0; j < dsinfo.Ds.Tables[0].Rows.Count; j++)
                {
                    ddlGrade.Items.Add(dsinfo.Ds.Tables[0].Rows[j]["grade"].ToString());
                }
                // "所有" is placed at index 0, ahead of the grades from both sources.
                ddlGrade.Items.Insert(0, "所有");

                ShowClass();
            }
        }

        //显示班级
        private void ShowClass()
        {
            // Rebuilt every time so that the class list always matches the current grade.
            ddlClass.Items.Clear();

            // With the grade "所有" no class query runs, and the list ends up holding only "所有".
            if (ddlGrade.Text != "所有")
            {
                dsinfo = sy_classBLL.SelectClass(ddlSemester.Text, ddlGrade.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first row's classname field is used, split on '、'. For example,
                    // "1班、2班" binds "1班" and "2班", and "所有" is then inserted ahead of them.
                    string[] classname = dsinfo.Ds.Tables[0].Rows[0]["classname"].ToString().Split('、');

                    ddlClass.DataSource = classname;
                    ddlClass.DataBind();
                }
            }
            ddlClass.Items.Insert(0, "所有");

            ViewLabPlan();
        }

        //实验安排
        private void ViewLabPlan()
        {
            // Guards the rblLab.SelectedItem read below, which would be null with an empty list.
            if (rblLab.Items.Count == 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有可选实验室')</script>");
                return;
            }
            // The filter values are passed as they are, so "所有" in grade or class reaches
            // SelectDetails as text.
            dsinfo = sy_labplanBLL.SelectDetails(rblLab.SelectedItem.Text, ddlSemester.Text, ddlGrade.Text, ddlClass.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // The export and print buttons appear only when rows came back. Otherwise lb_m shows
            // the no-data text.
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

            // Bound even when the result is empty, so earlier results are replaced.
            GridView1.DataSource = dsinfo.Ds.Tables[0];
            GridView1.DataBind();
        }

        protected void BtChaClick(object sender, EventArgs e)
        {
            // Reruns the query with the current selections without rebuilding any list.
            ViewLabPlan();
        }

        //学期改变
        protected void DdlSemesterSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowGrade();
        }

        //年级改变
        protected void DdlGradeSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowClass();
        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Runs the same query as ViewLabPlan instead of reading the grid, so the file matches
            // the current selections. A failed query produces no file and no message.
            dsinfo = sy_labplanBLL.SelectDetails(rblLab.SelectedItem.Text, ddlSemester.Text, ddlGrade.Text, ddlClass.Text);
            if (dsinfo.StrException == null)
            {
                LsC.DtToExcel(dsinfo.Ds.Tables[0],Page);
            }
        }

        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            // Joins grade, class and room with commas, for example "所有,1班,Lab A". The value is
            // sent URL-encoded as pro, with the semester as sem.
            string pro = ddlGrade.Text + "," + ddlClass.Text + "," + rblLab.SelectedItem.Text;
            // Server.Transfer runs the print page within the same request, so the browser address
            // stays on this page.
            Server.Transfer("/sy/show/PlanPrint.aspx?type=labplan&pro=" + Server.UrlEncode(pro) + "&sem=" + Server.UrlEncode(ddlSemester.Text));
        }

        //制定显示格式
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows get the hover effect; header and footer rows are left alone.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's previous background is kept in the page-level script variable c and
                // restored on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        //显示每列的宽度
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division spreads 100% evenly. With 7 cells each gets 14%, and the remainder
            // is not assigned.
            int width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                // The width goes into each cell's style attribute, formatted with mg.Cu().
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
    }
}
