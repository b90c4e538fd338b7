/*
 * Shows attendance records for courses of category "社团", filtered by semester, course and group,
 * with an Excel export and a print view that reuse the same filters. The lists fill in a cascade:
 * semesters with the active one preselected, then that semester's "社团" courses, then the groups
 * found in the teacher-class data for the chosen course, and finally the attendance grid. On first
 * load showplan runs once through showGrade and once more from Page_Load, so the grid is bound
 * twice. The shared dsinfo field holds the result of whichever query ran last.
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
    public partial class login_st_att : System.Web.UI.Page
    {
        LS_xls xlsBLL = new LS_xls();
        lspublic lspub = new lspublic();
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SY_Semester sy_semesterBLL = new SY_Semester();
        SY_Coursegrade sy_coursegradeBLL = new SY_Coursegrade();
        SY_Plan sy_planBLL = new SY_Plan();
        SY_Teacherclass sy_teacherclassBLL = new SY_Teacherclass();
        protected void Page_Load(object sender, EventArgs e)
        {
            // With no login in the session the user goes to the admin login page;
            // Response.Redirect ends the response before the cast below.
            if (Session["mg"] == null)//验证用户是否登陆
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Either role name anywhere in mgrank grants access, because Contains matches
            // substrings.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("教务管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                // Ending the response here keeps an unauthorised user from triggering any query.
                Response.End();
                return;
            }
            // The cascade runs only on the first request; on postbacks the handlers below read the
            // selections that view state restored.
            if (!Page.IsPostBack)
            {
                showsemester();
                showCourse();
                // showCourse has already reached showplan through showGrade, so this call binds
                // the same grid a second time.
                showplan();
            }

        }
        /// <summary>
        /// Binds every semester and preselects the first row whose state is "是"; when none matches,
        /// the first item stays selected.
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
                    // Value and text are the same because only DataTextField is set, so assigning
                    // Text selects this semester.
                    ddlSemester.Text = dsinfo.ds.Tables[0].Rows[i]["semestername"].ToString();
                    return;

                }

            }

        }
        //显示所有课程
        void showCourse()
        {
            // This is the same lookup as the plan summary page but with the category "社团", so only
            // club-type courses for the semester appear.
            dsinfo = sy_coursegradeBLL.selectCourse(ddlSemester.Text, "社团");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlcourse.DataSource = dsinfo.ds;
            ddlcourse.DataTextField = "coursename";
            ddlcourse.DataValueField = "coursecode";
            ddlcourse.DataBind();
            showGrade();
        }
        //显示所有年级
        void showGrade()
        {
            // Clearing first keeps the groups of a previously selected course from piling up.
            ddlGrade.Items.Clear();
            if (ddlcourse.Items.Count > 0)
            {
                // The group list comes from the teacher-class data for this semester and course,
                // with an empty third argument and the category "社团". Each returned row's grade
                // becomes one item.
                dsinfo = sy_teacherclassBLL.selectTeacher_Course_dis(ddlSemester.Text, ddlcourse.SelectedValue, "", "社团");
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                ddlGrade.DataSource = dsinfo.ds;
                ddlGrade.DataTextField = "grade";
                ddlGrade.DataBind();
            }

            // "所有" is always the last item, so it is the selection whenever no group rows come
            // back.
            ddlGrade.Items.Add("所有");
            showplan();
        }
        //显示所有课题
        void showplan()
        {
            // The fourth argument "所有" is fixed here and in the export.
            dsinfo = sy_planBLL.selectPlan_att(ddlSemester.Text, ddlcourse.SelectedValue, ddlGrade.Text, "所有");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // The print and export buttons appear only when the query returns rows; otherwise the
            // label reports that nothing was found.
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
            // The grid is bound even when empty, so the rows of the previous filter disappear.
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();

        }

        protected void ddlcourse_SelectedIndexChanged(object sender, EventArgs e)
        {
            showGrade();
        }

        /// <summary>
        /// Unlike the course change, a group change re-queries only the grid, because the lists
        /// above it stay the same.
        /// </summary>
        protected void ddlGrade_SelectedIndexChanged(object sender, EventArgs e)
        {
            showplan();
        }
        protected void btCha_Click(object sender, EventArgs e)
        {
            showplan();
        }
        protected void btExcel_Click(object sender, EventArgs e)
        {
            // The export queries again with the current filters rather than reading the grid.
            dsinfo = sy_planBLL.selectPlan_att(ddlSemester.Text, ddlcourse.SelectedValue, ddlGrade.Text, "所有");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Columns are renamed to spreadsheet headings; grade is exported under the heading
            // "社团". A missing column name makes the indexer return null, and the rename then
            // throws.
            dsinfo.ds.Tables[0].Columns["semestername"].ColumnName = "学期";
            dsinfo.ds.Tables[0].Columns["coursename"].ColumnName = "学科类别";
            dsinfo.ds.Tables[0].Columns["grade"].ColumnName = "社团";
            dsinfo.ds.Tables[0].Columns["planname"].ColumnName = "课题";
            dsinfo.ds.Tables[0].Columns["teachername"].ColumnName = "任课教师";
            dsinfo.ds.Tables[0].Columns["classdate1"].ColumnName = "授课日期";
            dsinfo.ds.Tables[0].Columns["classid"].ColumnName = "节次";
            dsinfo.ds.Tables[0].Columns["att"].ColumnName = "缺勤学生";
            // id and classname are dropped so that they do not appear in the spreadsheet.
            dsinfo.ds.Tables[0].Columns.Remove("id");
            dsinfo.ds.Tables[0].Columns.Remove("classname");
            if (dsinfo.strException == null)
            {
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }

        }

        protected void btPrintView_Click(object sender, EventArgs e)
        {
            // The print parameters are ordered grade, "所有", course code, for example "G1,所有,C1",
            // which differs from the order the plan summary page uses for the same print page.
            string pro = ddlGrade.Text + ",所有," + ddlcourse.SelectedValue;
            // Server.Transfer runs the print page on the server, so the browser URL stays on this
            // page.
            Server.Transfer("/sy/show/planprint.aspx?type=att_st&pro=" + Server.UrlEncode(pro) + "&sem=" + Server.UrlEncode(ddlSemester.Text));
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows get the hover script; it keeps the old colour in the page-global
            // script variable c and restores it on mouse-out.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //鼠标经过时，行背景色变
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");

                //鼠标移出时，行背景色变
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
    }
}
