/*
 * Maintains the list of courses of category "社团". Admins add a course with a name, a code and the
 * option picked in rblAddCategories, rename it inline in the grid, and delete it when no plan data
 * refers to it. Every change rebinds the grid from the database through showCourse, and each row's
 * hidden first cell carries the id that delete and update use. Edit mode follows
 * GridView2.EditIndex, which is set before each rebind so the right row renders with its text box.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SY.BLL;
using GARTATRO.Model;

namespace Web.sy.admin
{
    public partial class login_st_course_add : System.Web.UI.Page
    {
        SY_Course sy_courseBLL = new SY_Course();
        SY_Plan sy_planBLL = new SY_Plan();
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // With no login in the session the user goes to the admin login page;
            // Response.Redirect ends the response before the cast.
            if (Session["mg"] == null)//验证用户是否登陆
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Access needs either role name somewhere in mgrank, since Contains matches
            // substrings.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("教务管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                // Ending the response here stops the page before the grid is bound.
                Response.End();
                return;
            }
            // The grid is bound only on the first request; later rebinding happens in the handlers
            // after each change.
            if (!Page.IsPostBack)
            {
                showCourse();

            }
        }
        protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // The id column is hidden in every row and the header; delete and update still read it
            // from cell 0.
            e.Row.Cells[0].Visible = false;
        }

        protected void GridView2_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            //验证此学科是否存在实验课
            dsinfo = sy_planBLL.selectPlan_course(GridView2.Rows[e.RowIndex].Cells[1].Text);
            // A query error stops the delete. Otherwise any row returned for the cell-1 text
            // blocks it, and only an empty result lets it through.
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('此学科存在实验数据，不能删除。')</script>");
                return;
            }
            // The delete uses the id from the hidden cell, not the text that was checked for plan
            // data.
            string id = GridView2.Rows[e.RowIndex].Cells[0].Text;
            trinfo = sy_courseBLL.delCourse(id);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            showCourse();
        }

        protected void btCoursegrade_Click(object sender, EventArgs e)
        {
            // Both the name and the code are required, and whitespace alone counts as empty; the
            // alert names only the course name.
            if (tbCourse.Text.Trim() == "" || tbCode.Text.Trim() == "")
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写学科名称。')</script>");
                return;
            }
            // The trimmed name and code, the selected category option and the fixed kind "社团" are
            // saved; the grid refreshes only when no exception is reported.
            trinfo = sy_courseBLL.inscourse(tbCourse.Text.Trim(), tbCode.Text.Trim(), rblAddCategories.SelectedValue,"社团");
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            showCourse();
        }
        void showCourse()
        {
            dsinfo = sy_courseBLL.selectCourse("社团");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
        }

        protected void GridView2_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // The edit index is set before rebinding so the chosen row renders its edit template.
            GridView2.EditIndex = e.NewEditIndex;
            showCourse();
        }

        protected void GridView2_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            // An index of -1 leaves edit mode on the rebind.
            GridView2.EditIndex = -1;
            showCourse();
        }

        protected void GridView2_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // The new name is read from the edit template's TextBox1 in the row being updated.
            string coursename = ((TextBox)GridView2.Rows[e.RowIndex].FindControl("TextBox1")).Text.Trim();
            // This check gets the new name and the row id; any exception string it returns stops
            // the update and leaves the row in edit mode.
            trinfo = sy_courseBLL.selectconn_course(coursename, GridView2.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            trinfo = sy_courseBLL.updatecourse(GridView2.Rows[e.RowIndex].Cells[0].Text, coursename);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // Edit mode is left and the grid rebound only after the update succeeds.
            GridView2.EditIndex = -1;
            showCourse();
        }
        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Data rows highlight on hover; the old colour is kept in the page-global script
            // variable c and restored on mouse-out.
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
