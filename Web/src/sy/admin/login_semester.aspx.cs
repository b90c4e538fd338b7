/*
 * Manages the semester list: it shows every semester in a grid, adds new ones with a class count
 * and an optional current flag, passes a selected row to updatestate, and deletes rows that pass
 * two checks. Each change is followed by showsemester, which re-reads all semesters and rebinds
 * the grid, so the handlers always read cells from freshly bound rows.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.sy.admin
{
    public partial class login_semester : System.Web.UI.Page
    {
        LS_Staff staffBLL = new LS_Staff();
        GARTATRO.Model.transitinfo trinfo = new transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new datasetinfo();
        GARTATRO.Model.mg mg = new mg();
        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        SY.BLL.SY_Class sy_classBLL = new SY.BLL.SY_Class();
        /// <summary>
        /// Same session and role check as the plan pages; the grid is bound only on the first
        /// request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/admin/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("教务管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
                return;
            }
            if (!this.IsPostBack)
            {
                showsemester();
            }
        }

        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Refuses to delete a row whose fourth cell is 是 (the current semester) unless it is
            // the grid's only row, so the last remaining semester can be deleted even when it is
            // current.
            if (GridView1.Rows.Count > 1 && GridView1.Rows[e.RowIndex].Cells[3].Text == "是") { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('选中学期是当前学期，不能删除。')</script>"); return; }

            // The second cell's text goes to selectClass_semester; any returned row means grades
            // and classes are already set for that semester, and deletion is refused.
            dsinfo = sy_classBLL.selectClass_semester(GridView1.Rows[e.RowIndex].Cells[1].Text);
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            if (dsinfo.ds.Tables[0].Rows.Count > 0) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('选中学期已经设置好年级班级，不能删除。')</script>"); return; }

            // Only after both checks pass is the hidden id in the first cell sent to delsemester.
            string id = GridView1.Rows[e.RowIndex].Cells[0].Text;
            trinfo = sy_semesterBLL.delsemester(id);
            if (trinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
            showsemester();
        }
        /// <summary>
        /// The column order matters: the handlers read the id from cell 0, the class-check value
        /// from cell 1 and the state from cell 3.
        /// </summary>
        private void showsemester()
        {
            dsinfo = sy_semesterBLL.selectsemester();
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }
        protected void gv_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        /// <summary>
        /// Adds a semester only when the name box has non-whitespace text; the state is 是 when the
        /// checkbox is ticked and empty otherwise.
        /// </summary>
        protected void btAddsemester_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(tbsemester.Text))
            {
                string state = "";
                if (CheckBox1.Checked) { state = "是"; }
                int classnum = 0;
                // A class count that is not a number, or is outside the Int16 range such as
                // '40000', throws inside Convert and leaves classnum at 0, so the insert still
                // goes ahead with zero.
                try
                {
                    classnum = Convert.ToInt16(tbClassnum.Text.Trim(), mg.cu());
                }
                catch { }
                trinfo = sy_semesterBLL.insSemester(tbsemester.Text.Trim(), classnum, state);
                if (trinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
                // After a successful insert, focus returns to the name box for the next entry.
                if (trinfo.rowsnum > 0) { showsemester(); this.Page.SetFocus(tbsemester); }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填入学期名称。')</script>"); return;
            }
            showsemester();
        }
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
        }
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Selecting a row passes its trimmed id to updatestate and rebinds, so the state
            // column shows the outcome.
            string id = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text.Trim();
            trinfo = sy_semesterBLL.updatestate(id);
            if (trinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
            showsemester();
        }
    }
}
