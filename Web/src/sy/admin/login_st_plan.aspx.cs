/*
 * Lists club (社团) plans under three cascading filters: semester, then course, then the club names
 * taught in that course plus an "所有" entry. Each list is loaded from the selection in the list
 * above it. On first load showsemester and showCourse run in order, and showCourse calls
 * showGrade, which calls showplan, so any change higher up reloads everything below it. The grid's
 * hidden first column carries the plan id, which is read when a row is deleted and when each row's
 * detail link is built. All dataset queries share the dsinfo field. After a grid bind it holds the
 * last per-row lookup, not the plan list.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace Web.sy.admin
{
    public partial class login_st_plan : System.Web.UI.Page
    {
        /// <summary>
        /// Used only by showGrade to load the club names for the selected course.
        /// </summary>
        SY.BLL.SY_Teacherclass sy_teacherclassBLL = new SY.BLL.SY_Teacherclass();
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        lspublic lspub = new lspublic();
        /// <summary>
        /// Holds the result of the delete call, kept apart from the dataset results in dsinfo.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        SY.BLL.SY_Coursegrade sy_coursegradeBLL = new SY.BLL.SY_Coursegrade();
        SY.BLL.SY_Plan sy_planBLL = new SY.BLL.SY_Plan();
		
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect ends the response, so a request without a session entry stops
            // here.
            if (Session["mg"] == null)
                Response.Redirect("/admin/default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Only the two admin rank strings pass. Other users get an alert and are sent to the
            // admin main page; on a postback the response is ended before any handler runs.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("教务管理员"))
            {
                if (Page.IsPostBack)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    Response.End();
                }
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            if (!Page.IsPostBack)
            {
                showsemester();
                showCourse();
                showplan();
            }
        }
        private void showsemester()
        {
            // All semesters are listed. No DataValueField is set, so each item's value equals its
            // semestername text.
            dsinfo = sy_semesterBLL.selectsemester();
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlSemester.DataSource = dsinfo.ds.Tables[0];
            ddlSemester.DataTextField = "semestername";
            ddlSemester.DataBind();
            // The first row whose state is "是" becomes the selection. Setting Text picks the item
            // whose value matches, which works because value and name are the same. With no such
            // row the first bound item stays selected.
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                if (dsinfo.ds.Tables[0].Rows[i]["state"].ToString()=="是")
                {
                    ddlSemester.Text = dsinfo.ds.Tables[0].Rows[i]["semestername"].ToString();
                    break;
                }
            }
        }

        private void showCourse()
        {
            // Courses for the selected semester and type "社团". The code becomes each item's value
            // and the name its text.
            dsinfo = sy_coursegradeBLL.selectCourse(ddlSemester.Text,"社团");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlcourse.DataSource = dsinfo.ds;
            ddlcourse.DataTextField = "coursename";
            ddlcourse.DataValueField = "coursecode";
            ddlcourse.DataBind();
            // The club list depends on the course just bound, so it is reloaded here before the
            // plans are.
            showGrade();
        }
        private void showGrade()
        {
            // Clearing first means the "所有" entry added below never piles up over repeated calls.
            ddlGrade.Items.Clear();
            if (ddlcourse.Items.Count > 0)
            {
                // The empty third argument and "社团" are passed as they stand. The names come back
                // in the grade column.
                dsinfo = sy_teacherclassBLL.selectTeacher_Course_dis(ddlSemester.Text,ddlcourse.SelectedValue, "","社团");
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    // On error the list stays empty without the "所有" entry, and showplan is not
                    // reached from here.
                    return;
                }
                ddlGrade.DataSource = dsinfo.ds;
                ddlGrade.DataTextField = "grade";
                ddlGrade.DataBind();
            }
            // "所有" is always added last. After a fresh bind the selection is therefore the first
            // real club when one exists, and "所有" only when the course has none or no course
            // exists.
            ddlGrade.Items.Add("所有");
            showplan();
        }
        private void showplan()
        {
            // ddlGrade.Text is the selected value, which equals its text because the list has no
            // value field. "0" is passed as it stands.
            dsinfo = sy_planBLL.selectPlan(ddlSemester.Text,ddlcourse.SelectedValue,ddlGrade.Text,"0");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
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
                // With no rows both buttons are hidden and lb_m explains why. The grid is still
                // bound below so it empties.
                lb_m.Text = "没有查到数据。";
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
        }

        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The plan id is read from the first cell, the column that GridView1_RowCreated hides.
            string planid = GridView1.Rows[e.RowIndex].Cells[0].Text;
            trinfo = sy_planBLL.delPlan(planid);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // Rebinding drops the deleted row and resets the buttons and message for the new row
            // count.
            showplan();
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

                // Every data row runs the same query, because its arguments are the page filters
                // rather than row values. It also overwrites dsinfo while the grid is binding.
                dsinfo = sy_coursegradeBLL.selectCoursegrade(ddlSemester.Text, ddlcourse.SelectedValue);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // With no course-grade row the link keeps whatever NavigateUrl the markup gave it.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    HyperLink h1 = (HyperLink)e.Row.FindControl("HyperLink_select");
                    // Only the first row's categories value picks the page: "实验" gives the sy1
                    // page, "专业" the zy1 page, and anything else, empty included, the pt1 page.
                    // Each link carries the row's id from cell 0.
                    switch (dsinfo.ds.Tables[0].Rows[0]["categories"].ToString())
                    {
                        case "实验":
                            h1.NavigateUrl = "/sy/show/plandetailsview_sy1.aspx?id=" + e.Row.Cells[0].Text;
                            break;
                        case "专业":
                            h1.NavigateUrl = "/sy/show/plandetailsview_zy1.aspx?id=" + e.Row.Cells[0].Text;
                            break;
                        default:
                            h1.NavigateUrl = "/sy/show/plandetailsview_pt1.aspx?id=" + e.Row.Cells[0].Text;
                            break;
                    }
                }
            }
        }
     
        //课题类别
        protected void ddlcourse_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A course change reloads the club list, and that reload rebinds the grid.
            showGrade();
        }
        //班级
        protected void ddlGrade_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A club change only re-queries the plans and keeps the course.
            showplan();
        }
        //查询
        protected void btCha_Click(object sender, EventArgs e)
        {
            // Re-runs the query with the current three selections.
            showplan();
        }
        protected void btExcel_Click(object sender, EventArgs e)
        {
            // Same arguments as showplan, so the file matches the filters on screen.
            dsinfo = sy_planBLL.selectPlan(ddlSemester.Text, ddlcourse.SelectedValue, ddlGrade.Text, "0");
            if (dsinfo.strException == null)
            {
                // The columns are renamed in place to give Chinese headers. Each named column must
                // be in the result, because the indexer returns null for a missing name.
                dsinfo.ds.Tables[0].Columns["semestername"].ColumnName = "学期";
                dsinfo.ds.Tables[0].Columns["coursecode"].ColumnName = "学科类别";
                dsinfo.ds.Tables[0].Columns["grade"].ColumnName = "社团";
                dsinfo.ds.Tables[0].Columns["paixu"].ColumnName = "序号";
                dsinfo.ds.Tables[0].Columns["planname"].ColumnName = "课题";
                dsinfo.ds.Tables[0].Columns["teachername"].ColumnName = "指导教师";
                dsinfo.ds.Tables[0].Columns["state"].ColumnName = "状态";
                // id and classname are dropped so they are not written to the file.
                dsinfo.ds.Tables[0].Columns.Remove("id");
                dsinfo.ds.Tables[0].Columns.Remove("classname");
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }
        }
        //打印预览
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            // pro joins the club, "0" and the course text with commas. For club "所有" and course
            // text X it is "所有,0,X".
            string parm = ddlGrade.Text + ",0," + ddlcourse.SelectedItem.Text;
            // Server.Transfer runs the print page inside this request. The values are URL-encoded
            // since they can hold non-ASCII text and commas.
            Server.Transfer("/sy/show/planprint.aspx?type=plan_st&pro=" + Server.UrlEncode(parm)
                       + "&sem=" + Server.UrlEncode(ddlSemester.Text));
        }

    }
}
