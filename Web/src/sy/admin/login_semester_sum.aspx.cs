/*
 * Lists semester plan records for admins whose mgrank contains "超级管理员" or "教务管理员", filtered by
 * semester, course and grade, and offers an Excel export and a print view built from the same
 * query. On first load the lists fill in a cascade: semesters with the active one preselected,
 * then that semester's courses, then the chosen course's grades, and finally the plan grid. Each
 * step reads the selection that the step before it left in its drop-down. Every query writes the
 * shared dsinfo field, so each method checks strException before it touches ds. A grid row opens a
 * detail page through the id kept in the row's hidden first cell.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;
using GARTATRO.BLL;
using SY.BLL;

namespace Web.sy.admin
{
    public partial class login_semester_sum : System.Web.UI.Page
    {
        SY_Semester_plan sy_semester_planBLL = new SY_Semester_plan();
        LS_xls xlsBLL = new LS_xls();
        lspublic lspub = new lspublic();
        transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Every query below overwrites this field, so a method that calls another query method and
        /// then reads dsinfo sees that method's result, not its own.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SY_Semester sy_semesterBLL = new SY_Semester();
        SY_Coursegrade sy_coursegradeBLL = new SY_Coursegrade();
        SY_Teacherclass sy_teacherclassBLL = new SY_Teacherclass();
        protected void Page_Load(object sender, EventArgs e)
        {
            // With no login in the session the user goes to the admin login page;
            // Response.Redirect ends the response, so the cast below is not reached.
            if (Session["mg"] == null)//验证用户是否登陆
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Contains is a substring test, so a rank string that lists several roles passes as
            // long as either role name appears in it.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("教务管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                // Ending the response here stops the page before any list or grid is bound; the
                // script sends the parent frame back to the admin main page.
                Response.End();
                return;
            }
            // The lists are filled only on the first request; postbacks rely on view state to keep
            // the selections that the event handlers read.
            if (!Page.IsPostBack)
            {
                showsemester();
                // showCourse reads ddlSemester.Text, so it must run after showsemester has bound
                // and preselected the semester list.
                showCourse();
                // This check runs after showCourse, so the course query has already run with an
                // empty semester; the script then alerts and sends the browser to the semester
                // setup page.
                if (ddlSemester.Items.Count == 0)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('请先设置学期。');window.location.href='login_semester.aspx'</script>");
                    return;
                }

            }
        }
        /// <summary>
        /// Binds all semesters and selects the first row whose state is "是". If no row matches, the
        /// list keeps its default first item. A query error leaves the list unbound and shows the
        /// message in an alert.
        /// </summary>
        void showsemester()
        {
            dsinfo = sy_semesterBLL.selectsemester();
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlSemester.DataSource = dsinfo.ds.Tables[0];
            ddlSemester.DataTextField = "semestername";
            ddlSemester.DataBind();
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                if (dsinfo.ds.Tables[0].Rows[i]["state"].ToString() == "是")
                {
                    // Only DataTextField is set, so each item's value equals its text, and setting
                    // Text selects the item with this name. The return makes the first matching
                    // row win.
                    ddlSemester.Text = dsinfo.ds.Tables[0].Rows[i]["semestername"].ToString();
                    return;

                }

            }

        }
        //显示所有课程
        void showCourse()
        {
            // Courses are limited to the selected semester and the category "常规". The method ends
            // by calling showGrade, so the grade list and the grid follow the new course list.
            dsinfo = sy_coursegradeBLL.selectCourse(ddlSemester.Text, "常规");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Binding a DataSet with no DataMember uses its first table.
            ddlcourse.DataSource = dsinfo.ds;
            ddlcourse.DataTextField = "coursename";
            ddlcourse.DataValueField = "coursecode";
            ddlcourse.DataBind();
            showGrade();
        }
        //显示所有年级
        void showGrade()
        {
            // The list is cleared first so that repeated calls after a course change do not append
            // to the old grades.
            ddlGrade.Items.Clear();
            if (ddlcourse.Items.Count > 0)
            {
                dsinfo = sy_coursegradeBLL.selectCoursegrade(ddlSemester.Text, ddlcourse.SelectedValue);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first coursegrade row is used; its grade field holds several grades
                    // joined by "、", so a value "A、B" binds two items, "A" and "B".
                    string[] gl = dsinfo.ds.Tables[0].Rows[0]["grade"].ToString().Split(new char[] { '、' });
                    ddlGrade.DataSource = gl;
                    ddlGrade.DataBind();
                }
            }
            // "所有" is appended after any grades. With no course or no coursegrade row it is the
            // only item and so the selected one, and its text goes to the plan query unchanged.
            ddlGrade.Items.Add("所有");

            // Chaining to showplan keeps the grid in step with the current filters whenever the
            // course or the grade list changes.
            showplan();
        }

        protected void ddlcourse_SelectedIndexChanged(object sender, EventArgs e)
        {
            showGrade();
        }
        void showplan()
        {
            // The literal "jxzj" is also used by the export and the print view, so all three show
            // the same set of records.
            dsinfo = sy_semester_planBLL.select_Semester_Plan(ddlSemester.Text, ddlcourse.SelectedValue, ddlGrade.Text,"jxzj");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // The print and export buttons are shown only when the query returns rows; otherwise
            // the label reports that nothing was found.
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
            // The grid is bound even when the result is empty, so rows from an earlier filter are
            // cleared.
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }

        protected void btCha_Click(object sender, EventArgs e)
        {
            showplan();
        }

        protected void btExcel_Click(object sender, EventArgs e)
        {
            // The export runs the query again with the current filters instead of reading the
            // grid, so it also includes the id column, which is removed below.
            dsinfo = sy_semester_planBLL.select_Semester_Plan(ddlSemester.Text, ddlcourse.SelectedValue, ddlGrade.Text, "jxzj");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // The result columns are renamed to the spreadsheet headings. Each named column must
            // exist in the result: the name indexer returns null for a missing column, and setting
            // ColumnName on it then throws.
            dsinfo.ds.Tables[0].Columns["semestername"].ColumnName = "学期";
            dsinfo.ds.Tables[0].Columns["coursename"].ColumnName = "学科";
            dsinfo.ds.Tables[0].Columns["grade"].ColumnName = "年级";
            dsinfo.ds.Tables[0].Columns["classname"].ColumnName = "班级";
            dsinfo.ds.Tables[0].Columns["teachername"].ColumnName = "任课教师";
            dsinfo.ds.Tables[0].Columns["state"].ColumnName = "状态";
            dsinfo.ds.Tables[0].Columns.Remove("id");
            if (dsinfo.strException == null)
            {
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }
        }
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            // The print parameters are grade, course code and "jxzj" joined by commas, for example
            // "所有,C1,jxzj". UrlEncode carries the commas and the non-ASCII text through the query
            // string.
            string pro = ddlGrade.Text + "," + ddlcourse.SelectedValue+",jxzj";
            // Server.Transfer runs the print page on the server, so the browser keeps this page's
            // URL.
            Server.Transfer("/sy/show/planprint.aspx?type=semesterplan&pro=" +Server.UrlEncode(pro)+ "&sem=" + Server.UrlEncode(ddlSemester.Text));
        }
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // The record id is read from the hidden first cell of the selected row.
            Server.Transfer("/sy/show/semester_plan_v.aspx?id=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text + "&type=admin");
        }

        protected void bt_sum_Click(object sender, EventArgs e)
        {
            Server.Transfer("login_semester_plan.aspx");
        }
        /// <summary>
        /// On hover a row turns light blue; its previous colour is kept in the page-global script
        /// variable c and restored on mouse-out.
        /// </summary>
        protected void gv_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //鼠标经过时，行背景色变
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");

                //鼠标移出时，行背景色变
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // The first column, which holds the id, is hidden in the header and in every row,
            // while the server-side handlers still read its Text.
            e.Row.Cells[0].Visible = false;
        }
    }
}
