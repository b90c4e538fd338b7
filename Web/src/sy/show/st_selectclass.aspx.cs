/*
 * Lets the signed-in user add named groups under a course of the 社团 category for the current
 * semester, list their own groups, and delete those not yet approved. Page_Load calls showsemester
 * first because lbSemester is the key showCourse and showteacherclass query by. Adding and
 * deleting read the session again, write through the teacher class BLL, then rebind the grid. A
 * deletion is refused if the row is approved, or if any activity plan, summary, lesson plan or
 * note exists for that semester, course and name.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
namespace Web.sy.show
{
    public partial class st_selectclass : System.Web.UI.Page
    {
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();

        SY.BLL.SY_Teacherclass sy_teacherclassBLL = new SY.BLL.SY_Teacherclass();
        SY.BLL.SY_Coursegrade sy_coursegradeBLL = new SY.BLL.SY_Coursegrade();

        SY.BLL.SY_Semester_plan sy_Semester_planBLL = new SY.BLL.SY_Semester_plan();
        SY.BLL.SY_Plan sy_planBLL = new SY.BLL.SY_Plan();
        SY.BLL.SY_Suibi sy_suibiBLL = new SY.BLL.SY_Suibi();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                //验证mg是否过期
                if (Session["mg"] == null)
                { Response.Redirect("/default.aspx"); }
                // The mg field is a new instance on each request, so the postback handlers that
                // need mgid read the session again.
                mg = (GARTATRO.Model.mg)Session["mg"];

                showsemester();
                showCourse();
                showteacherclass();
            }
        }
        private void showteacherclass()
        {
            // Lists this semester's groups for the current user; other handlers read the grid
            // cells by position: 0 is the record id, 1 and 2 the lookup keys, 3 the status.
            dsinfo = sy_teacherclassBLL.select_st(lbSemester.Text, mg.mgid);
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
        }
        private void showCourse()
        {
            // The add panel shows only when the semester has at least one course of this category.
            dsinfo = sy_coursegradeBLL.selectCourse(lbSemester.Text, "社团");
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            rblCourse.DataSource = dsinfo.ds;
            rblCourse.DataTextField = "coursename";
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();
            if (rblCourse.Items.Count > 0)
            { add.Visible = true; }
            else
            { add.Visible = false; }
        }
        private void showsemester()
        {
            // The first matching semester gives the name every other query on this page uses.
            dsinfo = sy_semesterBLL.selectsemester("是");
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }
        protected void btSelectclass_Click(object sender, EventArgs e)
        {
            //验证mg是否过期
            if (Session["mg"] == null)
            { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // With no courses listed, the click does nothing.
            if (rblCourse.Items.Count > 0)
            {
                if (tbName.Text.Trim() == "" || rblCourse.SelectedValue == "")
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择学科类别，填写名称。')</script>"); return;
                }
                trinfo = sy_teacherclassBLL.insteacher(lbSemester.Text, rblCourse.SelectedValue, tbName.Text.Trim(), "0", mg.mgid, mg.mgname);
                if (trinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
                showteacherclass();
            }
        }
        /// <summary>
        /// Hides the first column on every row type, header included; RowDeleting still reads that
        /// cell's text as the record id.
        /// </summary>
        protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
        }
        /// <summary>
        /// Checks run in order: approved status, then activity plan, activity summary, lesson plan
        /// and note lookups, each keyed by semester and cells 1 and 2. The first hit alerts and
        /// stops, so the record is deleted by the id in cell 0 only when every check finds nothing.
        /// </summary>
        protected void GridView2_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            //验证mg是否过期
            if (Session["mg"] == null)
            { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Status is read from the cell text, the same value RowDataBound uses to hide the
            // delete link.
            if (GridView2.Rows[e.RowIndex].Cells[3].Text.Trim() == "已审核")
            { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('已经审核通过，不能删除。')</script>"); return; }
            dsinfo = sy_Semester_planBLL.select_Semester_Plan(lbSemester.Text, GridView2.Rows[e.RowIndex].Cells[1].Text.Trim(), GridView2.Rows[e.RowIndex].Cells[2].Text.Trim(), "stjh");
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('已经存在社团活动计划，不能删除。')</script>"); return; }

            dsinfo = sy_Semester_planBLL.select_Semester_Plan(lbSemester.Text, GridView2.Rows[e.RowIndex].Cells[1].Text.Trim(), GridView2.Rows[e.RowIndex].Cells[2].Text.Trim(), "stzj");
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('已经存在社团活动总结，不能删除。')</script>"); return; }

            dsinfo = sy_planBLL.selectPlan_list(lbSemester.Text, GridView2.Rows[e.RowIndex].Cells[1].Text.Trim(), GridView2.Rows[e.RowIndex].Cells[2].Text.Trim(), "0");
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('已经存在社团教案，不能删除。')</script>"); return; }

            dsinfo = sy_suibiBLL.selectPlan_list(lbSemester.Text, GridView2.Rows[e.RowIndex].Cells[1].Text.Trim(), GridView2.Rows[e.RowIndex].Cells[2].Text.Trim(), "0");
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('已经存在社团随笔，不能删除。')</script>"); return; }

            trinfo = sy_teacherclassBLL.delClass(GridView2.Rows[e.RowIndex].Cells[0].Text.Trim());
            if (trinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
            showteacherclass();
        }
        /// <summary>
        /// Only data rows are handled; approved rows lose their delete link, and all other rows
        /// keep it.
        /// </summary>
        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                LinkButton lbDel = (LinkButton)e.Row.FindControl("gvlbdel");
                if (lbDel != null && e.Row.Cells[3].Text.Trim() == "已审核")
                { lbDel.Visible = false; }
                else { lbDel.Visible = true; }
            }
        }
    }
}
