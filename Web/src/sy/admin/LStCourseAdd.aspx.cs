/*
 * Lets a user who passes the session and permission checks list, add, rename and delete subject
 * entries of the fixed kind "社团" shown in GridView2. Page_Load binds the grid only on the first
 * request. After that, each grid or button handler calls one SY.BLL method and checks its
 * StrException. On an error it shows a browser alert and stops, and on success it rebinds through
 * ShowCourse. The first grid column carries the row id; it is hidden on screen but still read by
 * the delete and update handlers.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.sy.admin
{
    public partial class LStCourseAdd : Page
    {
        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Holds the result of the last insert, delete or update call; each handler overwrites it
        /// before reading StrException.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Holds the result of the last query; ShowCourse and the delete check both overwrite it.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private readonly SY.BLL.SYCourse sy_courseBLL = new SY.BLL.SYCourse();
        private readonly SY.BLL.SYPlan sy_planBLL = new SY.BLL.SYPlan();

        protected void Page_Load(object sender, EventArgs e)
        {   //权限验证
            // With no "mg" session entry the user is sent to the admin default page. Otherwise the
            // stored object supplies the login and rank for the permission call.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            else
            {
                mg = (Mg)Session["mg"];
                LsC.PermissionsAdmin(Page, "教务", mg.MgLogin, mg.MgRank);
                // Binding only on the first request keeps the rows restored from view state in
                // place, so the delete and update handlers can read their cells.
                if (!Page.IsPostBack)
                {
                    ShowCourse();
                }
            }
        }

        //绑定时加宽度
        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides column 0 in every row, header included. The cell keeps its text, which is why
            // the handlers can still read the id from Cells[0].
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer share of 100 per cell, counting the hidden one. For example, 5 cells give 20
            // each, and 3 cells give 33 each (99 in total).
            int xd = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + xd.ToString(mg.Cu()) + "%");
            }
        }

        //删除学科
        protected void GridView2RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Looks up plans linked to the value in Cells[1] before any delete, so a subject still
            // in use is kept.
            dsinfo = sy_planBLL.SelectCourse(GridView2.Rows[e.RowIndex].Cells[1].Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            // Any returned row blocks the delete with an alert, and the grid is left as it was.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('此学科存在实验数据，不能删除。')</script>");
                return;
            }
            string id = (GridView2.Rows[e.RowIndex].Cells[0]).Text;
            trinfo = sy_courseBLL.DelCourse(id);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            ShowCourse();
        }

        //添加学科
        protected void BtCourseGradeClick(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tbCourse.Text) || string.IsNullOrWhiteSpace(tbCode.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写学科名称。')</script>");
                return;
            }
            // Passes the trimmed name and code, the chosen category and the fixed value "社团". That
            // is the same value ShowCourse filters on, so the new entry appears after the rebind.
            trinfo = sy_courseBLL.InsCourse(tbCourse.Text.Trim(), tbCode.Text.Trim(), rblAddCategories.SelectedValue, "社团");
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
            }
            else
            {
                ShowCourse();
            }
        }

        //绑定学科
        private void ShowCourse()
        {
            // Lists the subjects stored with the fixed value "社团", the same value InsCourse
            // receives.
            dsinfo = sy_courseBLL.SelectCourse("社团");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
            }
            else
            {
                GridView2.DataSource = dsinfo.Ds;
                GridView2.DataBind();
            }
        }

        protected void GridView2_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Putting the row in edit mode needs the rebind that follows, or the edit template is
            // not rendered.
            this.GridView2.EditIndex = e.NewEditIndex;
            ShowCourse();
        }

        protected void GridView2_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            // An edit index of -1 returns every row to read-only display.
            this.GridView2.EditIndex = -1;
            ShowCourse();
        }

        protected void GridView2_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // Reads the new name from the edit template's TextBox1 and trims it before both calls.
            string name = ((TextBox)this.GridView2.Rows[e.RowIndex].FindControl("TextBox1")).Text.Trim();
            // Checks the new name against the row id first. A returned message stops here, before
            // UpdateCourse, and leaves the row in edit mode.
            trinfo = sy_courseBLL.SelectConnCourse(name, GridView2.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            trinfo = sy_courseBLL.UpdateCourse(GridView2.Rows[e.RowIndex].Cells[0].Text, name);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            // Leaves edit mode only after both calls succeed.
            GridView2.EditIndex = -1;
            ShowCourse();
        }

        //调用移上表格变颜色的js
        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows get the hover effect. The script saves the current background in a
            // page-level variable c and restores it on mouseout.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
    }
}
