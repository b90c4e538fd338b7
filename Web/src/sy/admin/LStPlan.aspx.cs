/*
 * Lists, deletes and exports the plans of kind "社团" for a chosen semester, subject and group, and
 * links each row to a detail page. The dropdowns form a cascade. ShowSemester fills the semesters
 * and preselects the one whose state is "是". ShowCourse fills the subjects for that semester and
 * calls ShowGrade. ShowGrade fills the groups plus a trailing "所有" and calls ShowPlan. A subject
 * change restarts from ShowGrade, and a group change or search reruns only ShowPlan. The export
 * and print handlers reuse the same three selections and the same "0" argument as ShowPlan.
 */
using System;
using GARTATRO.BLL;
using GARTATRO.Model;
using SY.BLL;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI;

namespace Web.sy.admin
{
    public partial class LStPlan : Page
    {
        private readonly SY.BLL.SYTeacherClass sy_teacherclassBLL = new SY.BLL.SYTeacherClass();
        private readonly LsClass LsC = new LsClass();
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Shared by every query, including the per-row query in GridView1RowDataBound. That query
        /// overwrites the grid's result while binding, after the DataSource has already been set.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        private readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        private readonly SY.BLL.SYPlan sy_planBLL = new SY.BLL.SYPlan();

        protected void Page_Load(object sender, EventArgs e)
        {   //权限验证
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            else
            {
                mg = (Mg)Session["mg"];
                LsC.PermissionsAdmin(Page, "教务", mg.MgLogin, mg.MgRank);
                if (!Page.IsPostBack)
                {
                    ShowSemester();
                    ShowCourse();
                    ShowPlan();

                }
            }
        }

        //显示下拉
        private void ShowSemester()
        {
            // Loads every semester, with no state filter, so the list also holds non-current ones.
            dsinfo = sy_semesterBLL.Select();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
            }
            else
            {
                // Only the text field is set, so each item's value equals its name. That is what
                // lets the ddlSemester.Text assignment below select an item by name.
                ddlSemester.DataSource = dsinfo.Ds.Tables[0];
                ddlSemester.DataTextField = "semestername";
                ddlSemester.DataBind();
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    // The first row with state "是" becomes the selection. If none matches, the
                    // dropdown keeps its default first item.
                    if (dsinfo.Ds.Tables[0].Rows[i]["state"].ToString() == "是")
                    {
                        ddlSemester.Text = dsinfo.Ds.Tables[0].Rows[i]["semestername"].ToString();
                        break;
                    }
                }
            }
        }

        //显示学科
        private void ShowCourse()
        {
            // Reads the semester just chosen by ShowSemester, so ShowCourse must run after it.
            dsinfo = sy_coursegradeBLL.SelectCourse(ddlSemester.Text, "社团");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
            }
            else
            {
                ddlcourse.DataSource = dsinfo.Ds;
                ddlcourse.DataTextField = "coursename";
                ddlcourse.DataValueField = "coursecode";
                ddlcourse.DataBind();
                ShowGrade();
            }
        }

        //显示社团
        private void ShowGrade()
        {
            // Clearing first matters when the subject list is empty and the bind is skipped.
            // Without it, the old groups and another "所有" would stay in the list.
            ddlGrade.Items.Clear();
            if (ddlcourse.Items.Count > 0)
            {

                dsinfo = sy_teacherclassBLL.SelectTeacherCourseDis(ddlSemester.Text, ddlcourse.SelectedValue, "", "社团");
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    // Returning here skips adding "所有" and skips ShowPlan, so the grid keeps its
                    // previous rows.
                    return;
                }
                else
                {
                    ddlGrade.DataSource = dsinfo.Ds;
                    ddlGrade.DataTextField = "grade";
                    ddlGrade.DataBind();
                }
            }
            // "所有" is appended after the bound groups. For example, groups A and B give A, B, 所有,
            // with A still selected by default. With no subjects, "所有" is the only entry.
            ddlGrade.Items.Add("所有");
            ShowPlan();
        }

        //绑定课题
        private void ShowPlan()
        {
            // Uses the current text of all three dropdowns. An empty subject list passes an empty
            // SelectedValue.
            dsinfo = sy_planBLL.SelectPlan(ddlSemester.Text, ddlcourse.SelectedValue, ddlGrade.Text, "0");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
            }
            else
            {
                // With rows, the buttons are shown and the message is cleared. With none, the
                // buttons are hidden and a "no data" message is shown.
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
        }

        //绑定时加宽度
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int xd = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + xd.ToString(mg.Cu()) + "%");
            }
        }

        //删除课题
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The plan id comes from the hidden first column, which the RowCreated handler hides
            // but still renders into the row.
            string id = GridView1.Rows[e.RowIndex].Cells[0].Text;
            trinfo = sy_planBLL.DelPlan(id);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            // Rebinds with the unchanged dropdown selections, so the deleted plan disappears from
            // the current view.
            ShowPlan();

        }

        //绑定时修改连接地址
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // Runs once per data row, but the arguments come from the dropdowns, not the row.
                // Every row therefore gets the same detail page type.
                dsinfo = sy_coursegradeBLL.SelectCourseGrade(ddlSemester.Text, ddlcourse.SelectedValue);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    // On a query error the link keeps the NavigateUrl from the markup, and the
                    // hover attributes are already set.
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    HyperLink sel = (HyperLink)e.Row.FindControl("HyperLink_select");
                    // The categories value of the first returned row picks the page. Any value
                    // other than the two named cases goes to the Pt1 page, and the row id from
                    // Cells[0] is appended to the query string.
                    switch (dsinfo.Ds.Tables[0].Rows[0]["categories"].ToString())
                    {
                        case "实验":
                            sel.NavigateUrl = "/sy/show/PlanDetailsViewSy1.aspx?id=" + e.Row.Cells[0].Text;
                            break;
                        case "专业":
                            sel.NavigateUrl = "/sy/show/PlanDetailsViewZy1.aspx?id=" + e.Row.Cells[0].Text;
                            break;
                        default:
                            sel.NavigateUrl = "/sy/show/PlanDetailsViewPt1.aspx?id=" + e.Row.Cells[0].Text;
                            break;
                    }
                }
            }
        }

        //选择学科时
        protected void DdlCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            // A subject change rebuilds the group list, which in turn rebinds the plan grid.
            ShowGrade();
        }

        //选择社团时改变
        protected void DdlGradeSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowPlan();
        }

        //点搜索按钮
        protected void BtChaClick(object sender, EventArgs e)
        {
            ShowPlan();
        }

        //点导出到excel按钮
        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Re-queries with the same arguments as ShowPlan. Columns are renamed in place to
            // their display headings, and id and classname are removed before the table goes to
            // DtToExcel. Any other columns keep their original names.
            dsinfo = sy_planBLL.SelectPlan(ddlSemester.Text, ddlcourse.SelectedValue, ddlGrade.Text, "0");

            if (dsinfo.StrException == null)
            {
                dsinfo.Ds.Tables[0].Columns["semestername"].ColumnName = "学期";
                dsinfo.Ds.Tables[0].Columns["coursecode"].ColumnName = "学科类别";
                dsinfo.Ds.Tables[0].Columns["grade"].ColumnName = "社团";
                dsinfo.Ds.Tables[0].Columns["paixu"].ColumnName = "序号";
                dsinfo.Ds.Tables[0].Columns["planname"].ColumnName = "课题";
                dsinfo.Ds.Tables[0].Columns["teachername"].ColumnName = "指导教师";
                dsinfo.Ds.Tables[0].Columns["state"].ColumnName = "状态";
                dsinfo.Ds.Tables[0].Columns.Remove("id");
                dsinfo.Ds.Tables[0].Columns.Remove("classname");
                LsC.DtToExcel(dsinfo.Ds.Tables[0], Page);
            }
        }

        //点预览打印按钮
        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            // Builds pro as group, "0", subject code; for example, group 所有 and code A01 give
            // "所有,0,A01". The semester is passed separately, and both values are URL-encoded.
            string ss = ddlGrade.Text + ",0," + ddlcourse.SelectedValue;
            Server.Transfer("/sy/show/PlanPrint.aspx?type=plan_st&pro=" + Server.UrlEncode(ss) + "&sem=" + Server.UrlEncode(ddlSemester.Text));
        }
    }
}
