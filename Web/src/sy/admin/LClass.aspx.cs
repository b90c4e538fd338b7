/*
 * Manages the classes of the current semester from an admin page. It looks up the flagged semester
 * name into lbSemester, then lists, adds, edits and deletes classes through SY.BLL.SYClass, all
 * filtered by that label's text. Each request first requires a Mg object in session and passes its
 * login and rank to a permission check for the given section. Every data call returns an object
 * whose StrException, when set, is shown as a browser alert and ends the handler before the grid
 * is refreshed. After any change, ShowClass rebinds GridView1 so the grid mirrors the stored rows.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
namespace Web.sy.admin
{
    public partial class LClass : System.Web.UI.Page
    {
        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Shared result holders: each handler overwrites trinfo or dsinfo with its latest call,
        /// and mg is replaced from session on every load.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        private readonly SY.BLL.SYClass sy_classBLL = new SY.BLL.SYClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session user the request is redirected away; Response.Redirect with one
            // argument ends the response, so the cast below runs only when a user is present.
            if (Session["mg"] == null)
                Response.Redirect("/admin/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // The permission check runs on every request, postbacks included, before any event
            // handler acts.
            LsC.PermissionsAdmin(this.Page, "教务", mg.MgLogin, mg.MgRank);
            if (!this.Page.IsPostBack)
            {
                // ShowSemester must run before ShowClass, since ShowClass filters by the semester
                // name written into lbSemester; later postbacks rely on the label keeping that
                // text.
                ShowSemester();
                ShowClass();
            }
        }

        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
            // Before deleting, looks up course-grade records for this semester and the row's third
            // cell; any match means the grade is still referenced, and the delete is refused with
            // an alert.
            dsinfo = sy_coursegradeBLL.SelectGrade(lbSemester.Text, GridView1.Rows[e.RowIndex].Cells[2].Text);
            if (dsinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>"); return; }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('此年级已经被相关学科引用，不能删除。')</script>");
                return;
            }

            // The class id is read from cell 0, the column hidden in RowCreated.
            string idtemp = GridView1.Rows[e.RowIndex].Cells[0].Text;
            trinfo = sy_classBLL.DelClass(idtemp);
            if (trinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>"); return; }
            ShowClass();
        }

        private void ShowClass()
        {
            dsinfo = sy_classBLL.SelectClassSemester(lbSemester.Text);
            if (dsinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>"); return; }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }
        private void ShowSemester()
        {
            // Only the first returned semester row is used; with no rows lbSemester keeps its
            // previous text and later queries filter by that.
            dsinfo = sy_semesterBLL.Select("是");
            if (dsinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>"); return; }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }
        protected void GvRowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Saves the row's current background in a page-global script variable c so
                // mouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the id column on every row, header included.
            e.Row.Cells[0].Visible = false;
        }

        protected void BtAddclassClick(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(tbGrade.Text) && !string.IsNullOrWhiteSpace(tbClass.Text))
            {
                StringBuilder sb = new StringBuilder();
                // The entered class count N becomes the list "1、2、…、N", for example 3 gives
                // "1、2、3" once the trailing separator is trimmed. Convert.ToInt16 throws on text
                // that is not a whole number in Int16 range, and a count of zero or less leaves
                // the list empty.
                int jj = Convert.ToInt16(tbClass.Text.Trim(), mg.Cu());
                for (int i = 1; i <= jj; i++)
                {
                    sb.Append(i.ToString() + "、");
                }
                trinfo = sy_classBLL.InsClass(tbGrade.Text.Trim(), sb.ToString().TrimEnd('、'), lbSemester.Text);
                if (trinfo.StrException != null)
                { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>"); return; }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填入年级名称和班级个数。')</script>");
                return;
            }
            ShowClass();
        }

        protected void GridView1RowCreated1(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Splits the width evenly by integer division over all cells, hidden ones included: 6
            // cells give 16% each, leaving 4% unassigned.
            int wide = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
                e.Row.Cells[i].Attributes.Add("style", "width:" + wide.ToString(mg.Cu()) + "%");
        }

        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Entering edit mode needs a rebind so the chosen row renders with its edit template.
            GridView1.EditIndex = e.NewEditIndex;
            ShowClass();
        }

        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // Reads the edited class list and sort number from template text boxes, dropping any
            // trailing separator left by the user.
            string gridbianhaotemp = ((TextBox)GridView1.Rows[e.RowIndex].FindControl("gv_tbEditclass")).Text.TrimEnd('、');
            int gridpaixutemp;
            try
            {
                // Only FormatException is caught here; a number outside Int16 range raises
                // OverflowException instead.
                gridpaixutemp = Convert.ToInt16(((TextBox)GridView1.Rows[e.RowIndex].FindControl("gv_tbEditpaixu")).Text.TrimEnd('、'), mg.Cu());
            }
            catch (FormatException)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('序号必须为数字。')</script>"); return; }
            trinfo = sy_classBLL.UpdateClass(GridView1.Rows[e.RowIndex].Cells[0].Text, gridbianhaotemp, gridpaixutemp);
            if (trinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>"); return; }
            // Edit mode is left only after a successful update, so a failed save keeps the row
            // editable.
            GridView1.EditIndex = -1;
            ShowClass();
        }

        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            // Cancelling discards the text box values by leaving edit mode and rebinding.
            GridView1.EditIndex = -1;
            ShowClass();
        }
    }
}
