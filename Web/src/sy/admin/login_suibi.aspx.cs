/*
 * Lists, exports and deletes teaching-essay entries with item code jxsb for courses of category
 * 常规, filtered by semester, course, grade and teacher. Page_Load checks the session user and role.
 * On first load it fills semesters and then runs a chain: showCourse fills courses, showGrade
 * fills grades, viewteacher fills teachers, and showplan binds DataList1. Each step depends on the
 * selection made by the step before. Course and grade changes restart the chain from that level,
 * and the query button reruns only showplan. Every step overwrites the shared dsinfo field and
 * reads it straight away.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LS;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.sy.admin
{
    public partial class login_suibi : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        lspublic lspub = new lspublic();
        GARTATRO.Model.transitinfo trinfo = new transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new datasetinfo();
        GARTATRO.Model.mg mg = new mg();
        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        SY.BLL.SY_Class sy_classBLL = new SY.BLL.SY_Class();
        SY.BLL.SY_Coursegrade sy_coursegradeBLL = new SY.BLL.SY_Coursegrade();
        SY.BLL.SY_Suibi sy_suibiBLL = new SY.BLL.SY_Suibi();
        SY.BLL.SY_Teacherclass sy_teacherclassBLL = new SY.BLL.SY_Teacherclass();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session user the request is redirected to the login page. The one-argument
            // Response.Redirect ends the response, so the cast below never sees null.
            if (Session["mg"] == null) { Response.Redirect("/admin/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];


            // Allows only role text containing one of the two administrator role names, matched as
            // substrings.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("教务管理员"))
            {
                string script = "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>";
                // During a postback, Response.End halts the request so no event handler runs. On
                // first load, the return skips binding the filters.
                if (Page.IsPostBack)
                {
                    Response.Write(script);
                    Response.End();
                }
                ClientScript.RegisterStartupScript(GetType(), "", script);
                return;
            }
            // Binding happens only on the first request, and view state carries the lists on later
            // postbacks.
            if (!Page.IsPostBack)
            {
                showsemester();
                showCourse();
                // Checked after the course chain has run. An empty semester list leads to an alert
                // and a redirect to the semester setup page.
                if (ddlSemester.Items.Count == 0)
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('请先设置学期。');window.location.href='login_semester.aspx'</script>");
                    return;
                }

            }
        }
        //显示学期
        private void showsemester()
        {
            // Binds all semesters. The return inside the loop stops at the first row whose state
            // equals 是, making it the selected semester.
            dsinfo = sy_semesterBLL.selectsemester();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlSemester.DataSource = dsinfo.ds.Tables[0];
            ddlSemester.DataTextField = "semestername";
            ddlSemester.DataBind();
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                if (dsinfo.ds.Tables[0].Rows[i]["state"].ToString() == "是")
                {
                    ddlSemester.Text = dsinfo.ds.Tables[0].Rows[i]["semestername"].ToString();
                    return;
                }
            }
        }
        //显示课程
        private void showCourse()
        {
            // Only courses of category 常规 are listed. The course code is the item value used by
            // every later query.
            dsinfo = sy_coursegradeBLL.selectCourse(ddlSemester.Text, "常规");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlcourse.DataSource = dsinfo.ds;
            ddlcourse.DataTextField = "coursename";
            ddlcourse.DataValueField = "coursecode";
            ddlcourse.DataBind();
            showGrade();
        }
        //显示年级
        private void showGrade()
        {
            // Cleared because showGrade runs on every course change.
            ddlGrade.Items.Clear();
            if (ddlcourse.Items.Count > 0)
            {
                // Grades here come from the course record for this semester and course, not from
                // teacher assignments.
                dsinfo = sy_coursegradeBLL.selectCoursegrade(ddlSemester.Text, ddlcourse.SelectedValue);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first row is used, and its grade field is split on 、. For example,
                    // a value A、B gives the items A and B.
                    string[] strgrade = dsinfo.ds.Tables[0].Rows[0]["grade"].ToString().Split('、');
                    ddlGrade.DataSource = strgrade;
                    ddlGrade.DataBind();
                }
            }
            // 所有 goes last, so a real grade is preselected whenever one exists.
            ddlGrade.Items.Add("所有");
            viewteacher();
        }
        //显示教师
        private void viewteacher()
        {
            ddlTeacher.Items.Clear();
            // A teacher lookup happens only for a concrete grade. When 所有 is selected, the teacher
            // list holds only 所有.
            if (ddlGrade.Text != "所有")//班级可用
            {
                dsinfo = sy_teacherclassBLL.selectTeacher(ddlSemester.Text, ddlcourse.SelectedValue, ddlGrade.Text, "");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                ddlTeacher.DataSource = dsinfo.ds.Tables[0];
                ddlTeacher.DataTextField = "teachername";
                ddlTeacher.DataValueField = "teacherid";
                ddlTeacher.DataBind();
            }
            // The first teacher is the default when any exist. Otherwise 所有 is sent to showplan as
            // the teacher value.
            ddlTeacher.Items.Add("所有");
            showplan();
        }
        //显示学科
        protected void ddlcourse_SelectedIndexChanged(object sender, EventArgs e)
        {
            showGrade();
        }
        //状态
        private void showplan()
        {
            // Same query as the club page, but with item code jxsb.
            dsinfo = sy_suibiBLL.select_Semester_Plan_teacher(ddlSemester.Text, ddlcourse.SelectedValue, ddlTeacher.SelectedValue, "jxsb");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Print and export are offered only when rows exist. Otherwise the label explains that
            // nothing was found.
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
            DataList1.DataSource = dsinfo.ds.Tables[0];
            DataList1.DataBind();
        }
        protected void btCha_Click(object sender, EventArgs e)
        {
            showplan();
        }
        protected void btExcel_Click(object sender, EventArgs e)
        {
            // Queried again because DataList1 keeps no data source between postbacks. On a query
            // error nothing is exported.
            dsinfo = sy_suibiBLL.select_Semester_Plan_teacher(ddlSemester.Text, ddlcourse.SelectedValue, ddlTeacher.SelectedValue, "jxsb");
            if (dsinfo.strException == null)
            {
                // Renames columns to spreadsheet headers and removes internal ones. Each column
                // must be present in the result.
                dsinfo.ds.Tables[0].Columns["semestername"].ColumnName = "学期";
                dsinfo.ds.Tables[0].Columns["coursename"].ColumnName = "学科";
                dsinfo.ds.Tables[0].Columns["grade"].ColumnName = "年级";
                dsinfo.ds.Tables[0].Columns["sytitle"].ColumnName = "课题";
                dsinfo.ds.Tables[0].Columns["teachername"].ColumnName = "教师";
                dsinfo.ds.Tables[0].Columns["plandate"].ColumnName = "提交时间";
                dsinfo.ds.Tables[0].Columns["sycontents"].ColumnName = "内容";
                dsinfo.ds.Tables[0].Columns.Remove("id");
                dsinfo.ds.Tables[0].Columns.Remove("classname");
                dsinfo.ds.Tables[0].Columns.Remove("sourceid");
                dsinfo.ds.Tables[0].Columns.Remove("state");
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }
        }
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            // For example, course C01 and teacher T05 give pro C01,T05, encoded as C01%2cT05. The
            // print page receives type suibi and runs in this request via Server.Transfer.
            string pro = ddlcourse.SelectedValue + "," + ddlTeacher.SelectedValue;
            Server.Transfer("/sy/show/suibiprint.aspx?type=suibi&pro=" + Server.UrlEncode(pro) + "&sem=" + Server.UrlEncode(ddlSemester.Text));
        }
        protected void ddlGrade_SelectedIndexChanged(object sender, EventArgs e)
        {
            viewteacher();
        }
        protected void DataList1_ItemCommand(object source, DataListCommandEventArgs e)
        {
            // The delete command carries no argument, so the record id comes from the item's
            // Label3.
            if (e.CommandName == "dldel")
            {
                Label lbDelid = (Label)e.Item.FindControl("Label3");
                trinfo = sy_suibiBLL.delsuibi(lbDelid.Text);
                // A failed delete shows the error and skips the refresh.
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
            // After a delete, or any other command, the list is rebound with the current filters.
            showplan();
        }
    }
}
