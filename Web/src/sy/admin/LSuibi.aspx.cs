/*
 * Lists records from the suibi BLL for a chosen semester, course, grade and teacher, and lets an
 * admin delete one, export the rows to Excel or open a print view. The filter lists cascade:
 * ShowSemester, then ShowCourse, ShowGrade, ViewTeacher, and finally ShowPlan, which binds
 * DataList1. Each step reads the selection made by the step before it, so a change at one level
 * rebuilds every level below. The dsinfo field is shared: each query overwrites it, and it is read
 * straight after its own call.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using LS;
using GARTATRO.Model;
using SY.BLL;
using System.Web.UI.WebControls;

namespace Web.sy.admin
{
    public partial class LSuibi : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Holds the result of the latest BLL query; its Ds and StrException are read right after
        /// each call.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        readonly SYSemester sy_semesterBLL = new SYSemester();
        readonly SYCoursegrade sy_coursegradeBLL = new SYCoursegrade();
        readonly SYSuibi sy_suibiBLL = new SYSuibi();
        readonly SYTeacherClass sy_teacherclassBLL = new SYTeacherClass();
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing "mg" session entry means no admin login, so the user is sent to the admin
            // start page.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // Checks the logged-in admin's login and rank against this permission area.
            LsC.PermissionsAdmin(Page, "教务", mg.MgLogin, mg.MgRank);
            // Only the first load builds the cascade; on postbacks the lists keep their view
            // state, and the handlers rebuild from the changed level down.
            if (!Page.IsPostBack)
            {
                ShowSemester();
                ShowCourse();
                // ShowCourse has already run with an empty semester here, so this alert is the
                // only outcome the user sees.
                if (ddlSemester.Items.Count == 0)
                {
                    ClientScript.RegisterStartupScript(GetType(), "",
                        "<script language=javascript>alert('请先设置学期。');window.location.href='LSemester.aspx'</script>");
                    return;
                }
            }
        }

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
            // Selects the first semester whose state is "是". If none matches, the list keeps its
            // default first item.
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
            // Loads the courses of the selected semester for the "常规" category, using coursecode
            // as each item's value.
            dsinfo = sy_coursegradeBLL.SelectCourse(ddlSemester.Text, "常规");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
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
            // Cleared first so that switching courses never leaves grades from the previous
            // course.
            ddlGrade.Items.Clear();
            if (ddlcourse.Items.Count > 0)
            {
                dsinfo = sy_coursegradeBLL.SelectCourseGrade(ddlSemester.Text, ddlcourse.SelectedValue);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first row's grade text is used; it is split on '、', so "A、B" gives
                    // two list items.
                    var grade = dsinfo.Ds.Tables[0].Rows[0]["grade"].ToString();

                    var arrGrade = grade.Split('、');
                    ddlGrade.DataSource = arrGrade;
                    ddlGrade.DataBind();
                }
            }
            // The 所有 entry is appended last. When there are no courses or no grade rows, it is the
            // only item.
            ddlGrade.Items.Add("所有");
            ViewTeacher();
        }
        private void ViewTeacher()
        {
            ddlTeacher.Items.Clear();
            // A grade list rebuilt by DataBind selects its first item, so teachers are loaded
            // whenever a real grade exists.
            if (ddlGrade.Text != "所有")
            {
                dsinfo = sy_teacherclassBLL.SelectTeacher(ddlSemester.Text, ddlcourse.SelectedValue, ddlGrade.Text, "");
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                ddlTeacher.DataSource = dsinfo.Ds.Tables[0];
                ddlTeacher.DataTextField = "teachername";
                ddlTeacher.DataValueField = "teacherid";
                ddlTeacher.DataBind();

            }
            // An item added from a string has value equal to its text, so choosing it passes 所有 as
            // the teacher value to ShowPlan.
            ddlTeacher.Items.Add("所有");
            ShowPlan();
        }
        protected void DdlCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowGrade();
        }

        private void ShowPlan()
        {
            // Uses the same query and "jxsb" key as the Excel export, so the list and the file
            // show the same rows.
            dsinfo = sy_suibiBLL.SelectSemesterPlanTeacher(ddlSemester.Text, ddlcourse.SelectedValue, ddlTeacher.SelectedValue, "jxsb");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // The print and export buttons appear only when there are rows to show.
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
            DataList1.DataSource = dsinfo.Ds.Tables[0];
            DataList1.DataBind();
        }

        protected void BtChaClick(object sender, EventArgs e)
        {
            ShowPlan();
        }

        protected void BtExcelClick(object sender, EventArgs e)
        { 
            // Queries again because the page's fields are created anew on each request and keep no
            // earlier result.
            dsinfo = sy_suibiBLL.SelectSemesterPlanTeacher(ddlSemester.Text, ddlcourse.SelectedValue, ddlTeacher.SelectedValue,"jxsb");
            if (dsinfo.StrException == null)
            {
                // Each renamed and removed column must exist in the result; a missing name throws
                // instead of being skipped.
                dsinfo.Ds.Tables[0].Columns["semestername"].ColumnName = "学期";
                dsinfo.Ds.Tables[0].Columns["coursecode"].ColumnName = "学科";
                dsinfo.Ds.Tables[0].Columns["grade"].ColumnName = "年级";
                dsinfo.Ds.Tables[0].Columns["sytitle"].ColumnName = "课题";
                dsinfo.Ds.Tables[0].Columns["teachername"].ColumnName = "教师";
                dsinfo.Ds.Tables[0].Columns["plandate"].ColumnName = "提交时间";
                dsinfo.Ds.Tables[0].Columns["sycontents"].ColumnName = "内容";
                dsinfo.Ds.Tables[0].Columns.Remove("id");
                dsinfo.Ds.Tables[0].Columns.Remove("classname");
                dsinfo.Ds.Tables[0].Columns.Remove("sourceid");
                dsinfo.Ds.Tables[0].Columns.Remove("state");

                LsC.DtToExcel(dsinfo.Ds.Tables[0], Page);
            } 
        }

        protected void BtPrintViewClick(object sender, EventArgs e)
        {

            // Packs the course code and teacher value into one comma-separated parameter for the
            // print page.
            var pro = ddlcourse.SelectedValue + "," + ddlTeacher.SelectedValue;
            Server.Transfer("/sy/show/SuibiPrint.aspx?type=suibi" + "&pro=" + Server.UrlEncode(pro) + "&sem=" + Server.UrlEncode(ddlSemester.Text));
        }

        protected void DdlGradeSelectedIndexChanged(object sender, EventArgs e)
        {
            ViewTeacher();
        }

        protected void DataList1ItemCommand(object source, DataListCommandEventArgs e)
        {
            if (e.CommandName == "dldel")
            {
                // The record id is read from the Label3 control in the item's template.
                var lbid = (Label)e.Item.FindControl("Label3");
                var id = lbid.Text;
                trinfo = sy_suibiBLL.Del(id);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }

            }
            // Every item command, delete or not, reloads the list with the current filters.
            ShowPlan();
        }
    }
}
