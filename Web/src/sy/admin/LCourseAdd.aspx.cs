/*
 * Lists the regular ("常规") courses in GridView2 and lets a logged-in academic admin add, rename
 * and delete them. Each handler changes data through SYCourse and then calls ShowCourse, which
 * reloads the grid from the database so it shows the stored rows. Page_Load sends a visitor with
 * no "mg" session away and checks rights on every request, but binds the grid only on the first
 * load. A delete is refused when SYPlan has plan data for the course code. Any StrException
 * returned by the business layer is shown in a browser alert and ends the handler.
 */
using GARTATRO.Model;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.sy.admin
{
    public partial class LCourseAdd : Page
    {
        /// <summary>
        /// Used here only for the rights check in Page_Load.
        /// </summary>
        private readonly LsClass LsC = new LsClass();
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Replaced by the session object in Page_Load; its Cu() supplies the format used for the
        /// column widths.
        /// </summary>
        private Mg mg = new Mg();

        private readonly SY.BLL.SYCourse sy_courseBLL = new SY.BLL.SYCourse();
        private readonly SY.BLL.SYPlan sy_planBLL = new SY.BLL.SYPlan();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                // The redirect ends the response, so the cast below never runs without a session.
                Response.Redirect("/admin/Default.aspx");
            }

            mg = (Mg)Session["mg"];
            // Runs on postbacks as well, so every handler is covered by the check.
            LsC.PermissionsAdmin(Page, "教务", mg.MgLogin, mg.MgRank);
            // After the first load the grid keeps its rows in view state until a handler rebinds
            // it.
            if (!Page.IsPostBack)
            {
                ShowCourse();
            }
        }

        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Column 0 is the hidden course id; delete and update read it from Cells[0].Text.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer percent per column, e.g. 3 columns give 33% each.
            int wid = 100 / e.Row.Cells.Count;
            for (int n = 0; n < e.Row.Cells.Count; n++)
            {
                e.Row.Cells[n].Attributes.Add("style", "width:" + wid.ToString(mg.Cu()) + "%");
            }
        }

        //显示删除提示
        protected void GridView2RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Cells[1] is taken as the course code; any plan data for it blocks the delete.
            dsinfo = sy_planBLL.SelectCourse(GridView2.Rows[e.RowIndex].Cells[1].Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // A single plan row is enough to refuse the delete.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('此学科存在实验数据，不能删除。')</script>");
                return;
            }

            string strId = GridView2.Rows[e.RowIndex].Cells[0].Text;
            // The delete uses the id from the hidden first column, not the code.
            trinfo = sy_courseBLL.DelCourse(strId);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ShowCourse();
        }

        protected void BtCourseGradeClick(object sender, EventArgs e)
        {
            // Both the name and the code are required, and both are trimmed before the insert.
            if (string.IsNullOrWhiteSpace(tbCourse.Text) || string.IsNullOrWhiteSpace(tbCode.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写学科名称。')</script>");
                return;
            }
            //添加
            trinfo = sy_courseBLL.InsCourse(tbCourse.Text.Trim(), tbCode.Text.Trim(), rblAddCategories.SelectedValue, "常规");
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ShowCourse();
        }

        //生成学科表单
        private void ShowCourse()
        {
            dsinfo = sy_courseBLL.SelectCourse("常规");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // A DataSet bound with no DataMember shows its first table.
            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();
        }

        protected void GridView2_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Setting EditIndex before rebinding makes that row render its edit template, which
            // holds TextBox1.
            GridView2.EditIndex = e.NewEditIndex;
            ShowCourse();
        }

        protected void GridView2_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            // An EditIndex of -1 puts every row back in display mode.
            GridView2.EditIndex = -1;
            ShowCourse();
        }

        protected void GridView2_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // TextBox1 exists only while the row is in edit mode, which RowEditing has set up.
            string strText = ((System.Web.UI.WebControls.TextBox)(GridView2.Rows[e.RowIndex].FindControl("TextBox1"))).Text.Trim();

            // The new name is checked against the other courses first, excluding this row's id; a
            // clash comes back as StrException and stops the rename.
            trinfo = sy_courseBLL.SelectConnCourse(strText, GridView2.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            //修改
            trinfo = sy_courseBLL.UpdateCourse(GridView2.Rows[e.RowIndex].Cells[0].Text, strText);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Leaving edit mode before rebinding shows the saved name in display mode.
            GridView2.EditIndex = -1;
            ShowCourse();
        }

        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Header and footer rows get no hover effect. The row's colour is kept in the
            // page-global variable c and restored when the pointer leaves.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
    }
}
