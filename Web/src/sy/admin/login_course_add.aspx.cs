/*
 * Lets a signed-in user whose session rank contains either of two administrator rank names list,
 * add, rename and delete course records in GridView2, using the SY.BLL course and plan objects.
 * Page_Load checks the session and sets canManage before any postback event handler runs, and each
 * handler returns early when it is false. Every BLL call returns an object whose strException is
 * checked first; a non-null value is shown in a browser alert and the handler stops. Each
 * successful change rebinds the grid through showCourse, which always queries with the same
 * literal category.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;

namespace Web.sy.admin
{
    public partial class login_course_add : System.Web.UI.Page
    {
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SY.BLL.SY_Course sy_courseBLL = new SY.BLL.SY_Course();
        SY.BLL.SY_Plan sy_planBLL = new SY.BLL.SY_Plan();
        /// <summary>
        /// Recomputed on every request in Page_Load. It stays false when that check fails, so the
        /// event handlers that run afterwards return without doing anything.
        /// </summary>
        private bool canManage;
        protected void Page_Load(object sender, EventArgs e)
        {
            //权限判断
            if (Session["mg"] == null)
            {
                // Redirect with its default end-response behaviour stops the request, so the cast
                // below runs only when a session user exists.
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            canManage = mg.mgrank.Contains("超级管理员") || mg.mgrank.Contains("教务管理员");
            if (!canManage)
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            // On postbacks the grid is rebuilt from view state; only the first load queries the
            // course list.
            if (!this.Page.IsPostBack)
            {
                showCourse();
            }
        }
        protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
        {

            
            // Column 0 carries the course key that the delete and update handlers read from
            // Cells[0]; it is only hidden from view.
            e.Row.Cells[0].Visible = false;
          

        }
        #region GridView2_RowDeleting
        protected void GridView2_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (!canManage)
            {
                return;
            }
            // Column 1's text is looked up in plan data first; any returned row means the course
            // is in use, so deletion is refused before delCourse is reached.
            dsinfo = sy_planBLL.selectPlan_course(GridView2.Rows[e.RowIndex].Cells[1].Text);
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

            // The key comes from the hidden column, not from the text used in the plan lookup
            // above.
            String rg_id = GridView2.Rows[e.RowIndex].Cells[0].Text;

            trinfo = sy_courseBLL.delCourse(rg_id);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            showCourse();
        }
        #endregion
        #region btCoursegrade_Click
        protected void btCoursegrade_Click(object sender, EventArgs e)
        {
            if (!canManage)
            {
                return;
            }
            // Both fields are required after trimming; if either is blank, the insert is skipped.
            if (tbCourse.Text.Trim() == "" || tbCode.Text.Trim() == "") 
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写学科名称。')</script>");
                return;
            }

            // Passes the same literal that showCourse passes to selectCourse, together with the
            // selected radio value.
            trinfo = sy_courseBLL.inscourse(tbCourse.Text.Trim(), tbCode.Text.Trim(), rblAddCategories.SelectedValue, "常规");
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            showCourse();
        }
        #endregion
        private void showCourse()
        {
            dsinfo = sy_courseBLL.selectCourse("常规");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
        }
        #region GridView2_RowEditing
        protected void GridView2_RowEditing(object sender, GridViewEditEventArgs e)
        {
            if (!canManage)
            {
                return;
            }
            // Setting EditIndex alone does not redraw the row; the rebind renders it in edit mode,
            // so TextBox1 exists when RowUpdating runs.
            GridView2.EditIndex = e.NewEditIndex;
            showCourse();
        }
        #endregion
        #region GridView2_RowCancelingEdit
        protected void GridView2_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            if (!canManage)
            {
                return;
            }
            GridView2.EditIndex = -1;
            showCourse();
        }
        #endregion
        #region GridView2_RowUpdating
        protected void GridView2_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            if (!canManage)
            {
                return;
            }

            // TextBox1 is found inside the edited row's template, and its trimmed text is the new
            // value.
            String rg_version = ((TextBox)GridView2.Rows[e.RowIndex].FindControl("TextBox1")).Text.Trim();


            // This call with the new value and the row key runs before the update; an exception
            // from it skips the update and leaves the row in edit mode.
            trinfo = sy_courseBLL.selectconn_course(rg_version, GridView2.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            trinfo = sy_courseBLL.updatecourse(GridView2.Rows[e.RowIndex].Cells[0].Text, rg_version);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            // Edit mode is cleared only after both calls succeed, so on failure the user can
            // correct the value and retry.
            GridView2.EditIndex = -1;
            showCourse();
        }
        #endregion
        #region GridView2_RowDataBound
        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's current colour is saved in the script variable c, which onmouseout
                // restores; header and footer rows get no hover effect.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        #endregion
    }
}
