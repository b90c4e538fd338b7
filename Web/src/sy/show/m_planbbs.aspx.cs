/*
 * Manages the collective lesson-preparation list for the current semester, filtered by course and
 * grade. Users add topics with a main teacher, edit or delete entries that are still in the "编辑"
 * state, export the list to Excel or open a print view. On the first request the page fills the
 * semester, then runs the chain showCourse → showGrade → showTeacher → showplan, and the course
 * and grade change handlers re-enter that chain at their level. The teacher list only supplies the
 * main teacher for new entries and does not filter the grid. Every query shares the dsinfo field
 * and reports failure through strException as an alert.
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
    public partial class m_planbbs : System.Web.UI.Page
    {
        /// <summary>
        /// Supplies DtToExcel, which the export button uses to send the table to the browser.
        /// </summary>
        lspublic lspub = new lspublic();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        private GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        private SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        private SY.BLL.SY_Teacherclass sy_teacherclassBLL = new SY.BLL.SY_Teacherclass();
        private SY.BLL.SY_Coursegrade sy_coursegradeBLL = new SY.BLL.SY_Coursegrade();
        private SY.BLL.SY_Planbbs sy_planbbsBLL = new SY.BLL.SY_Planbbs();
        
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // Response.Redirect ends the response, so the cast below only runs with a user in
                // session.
                if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
                mg = (GARTATRO.Model.mg)Session["mg"];
                showsemester();
                showCourse();
            }
        }
        //学期
        private void showsemester()
        {
            dsinfo = sy_semesterBLL.selectsemester("是");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // The first returned row's semestername becomes the semester that filters every
                // later query on this page.
                lbSemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }
        //--
        //查询学科
        private void showCourse()
        {
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The course list comes from select_noshiyan_staffid, for this user's mgid in the
            // current semester.
            dsinfo = sy_coursegradeBLL.select_noshiyan_staffid(lbSemester.Text, mg.mgid, "常规");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            rblCourse.DataSource = dsinfo.ds;
            rblCourse.DataTextField = "coursename";
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }//否则提示无集体备课学科
             else
            {
                // With no courses, the user is alerted and sent to m_overview.aspx, and the chain
                // stops here, so the grade list, teacher list and grid stay unfilled.
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('暂无集体备课学科。');window.location.href='m_overview.aspx'</script>");
                return;
            }
            showGrade();
        }
        //查询年级
        private void showGrade()
        {
            // The grade list is cleared before the lookup so that a failed or empty result leaves
            // no grades from the previous course.
            rblGrade.Items.Clear();
            if (rblCourse.Items.Count > 0)
            {
                dsinfo = sy_coursegradeBLL.selectCoursegrade(lbSemester.Text, rblCourse.SelectedValue);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Grades come from one '、'-delimited string in the first row; "A、B" becomes
                    // two items, each with the same text and value.
                    rblGrade.DataSource = dsinfo.ds.Tables[0].Rows[0]["grade"].ToString().Split('、');
                    rblGrade.DataBind();
                    if (rblGrade.Items.Count > 0)
                    {
                        rblGrade.Items[0].Selected = true;
                    }
                }
            }
            showTeacher();//查询任课教师
        }
        //查询任课教师
        private void showTeacher()
        {
            // The grid and teacher list are emptied first; an error return below leaves them empty
            // and skips showplan.
            GridView2.DataSource = null;
            GridView2.DataBind();
            rblTeacher.Items.Clear();
            if (rblGrade.Items.Count > 0)
            {
                // Teachers are looked up for the chosen course and grade, with an empty string as
                // the last filter.
                dsinfo = sy_teacherclassBLL.selectTeacher(lbSemester.Text, rblCourse.SelectedValue, rblGrade.SelectedValue, "");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        // Items are built by hand so that the text is teachername and the value is
                        // teacherid; btAddPlan reads both.
                        ListItem li = new ListItem();
                        li.Text = dsinfo.ds.Tables[0].Rows[i]["teachername"].ToString();
                        li.Value = dsinfo.ds.Tables[0].Rows[i]["teacherid"].ToString();
                        rblTeacher.Items.Add(li);
                    }
                    if (rblTeacher.Items.Count > 0)
                    {
                        rblTeacher.Items[0].Selected = true;
                    }
                }
            }
            showplan();//集体备课
        }
        //-集体备课清单
        private void showplan()
        {
            // rblGrade.Text returns the selected grade value, or an empty string when there is
            // none.
            dsinfo = sy_planbbsBLL.selectPlanbbs(lbSemester.Text, rblCourse.SelectedValue, rblGrade.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            // The print and Excel buttons appear only when the list has at least one row.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                btPrintView.Visible = true;
                btExcel.Visible = true;
            }
            else
            {
                btPrintView.Visible = false;
                btExcel.Visible = false;
            }
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
        }

        protected void rblCourse_SelectedIndexChanged(object sender, EventArgs e)
        {
            showGrade();
        }
        //添加集体备课计划内容
        protected void btAddPlan_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // A teacher is required because the new entry stores the selected teacher's id and
            // name.
            if (rblTeacher.Items.Count == 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先安排任课教师。')</script>");
                return;
            }
            // The new entry's order number is one past the number of rows the grid currently
            // holds; with 3 rows it gets 4.
            int paixu = GridView2.Rows.Count + 1;
            trinfo = sy_planbbsBLL.insPlanbbs(paixu, lbSemester.Text, rblCourse.SelectedValue, rblGrade.SelectedValue, rblTeacher.SelectedItem.Value, rblTeacher.SelectedItem.Text, tbPlanname.Text.Trim());
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            showplan();
        }
        protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Column 0 carries the entry id; it is hidden per row rather than removed, so handlers
            // can still read it from Cells[0].
            e.Row.Cells[0].Visible = false;
        }

        protected void GridView2_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Only entries whose status cell (column 4) reads "编辑" can be deleted; any other
            // status gets an alert, and the grid is not rebound.
            if (GridView2.Rows[e.RowIndex].Cells[4].Text.Trim() == "编辑")
            {
                trinfo = sy_planbbsBLL.delPlan(GridView2.Rows[e.RowIndex].Cells[0].Text.Trim());
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                    return;
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('只有编辑状态才能删除。')</script>");
                return;
            }
            showplan();
        }

        protected void GridView2_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Edit mode opens only for rows in the "编辑" state; for other rows the edit index is
            // reset to -1 and the grid is rebound before the alert.
            if (GridView2.Rows[e.NewEditIndex].Cells[4].Text.Trim() == "编辑")
            {
                GridView2.EditIndex = e.NewEditIndex;
                showplan();
            }
            else
            {
                GridView2.EditIndex = -1;
                showplan();
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('只有编辑状态才能修改。')</script>");
            }
        }

        protected void GridView2_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // The values come from the edit template's text boxes in the row being updated, and
            // the id comes from hidden column 0.
            string planname = ((TextBox)GridView2.Rows[e.RowIndex].FindControl("tbeditplanname")).Text.Trim();
            // The order text must parse as a 16-bit integer; blank or non-numeric text is refused.
            int paixu;
            try
            {
                paixu = Convert.ToInt16(((TextBox)GridView2.Rows[e.RowIndex].FindControl("tbeditpaixu")).Text.Trim(), mg.cu());
            }
            catch (FormatException)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('序号必须为数字。')</script>");
                return;
            }
            // Saves the new order number and topic; on success the grid leaves edit mode and is
            // rebound with the stored values.
            trinfo = sy_planbbsBLL.updatestate(GridView2.Rows[e.RowIndex].Cells[0].Text, paixu, planname);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            GridView2.EditIndex = -1;
            showplan();
        }

        protected void GridView2_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            // Cancelling needs both the reset index and a rebind, or the row stays in its edit
            // template.
            GridView2.EditIndex = -1;
            showplan();
        }
        //集体备课计划内容 gridview 样式
        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                LinkButton lbedit = (LinkButton)e.Row.FindControl("LinkButton3");//编辑按钮
                LinkButton lbupdate = (LinkButton)e.Row.FindControl("LinkButton4");//更新按钮
                HyperLink HyperLink1 = (HyperLink)e.Row.FindControl("HyperLink1");
                // The details link always gets the row id, but whether it shows depends on the
                // status check below.
                HyperLink1.NavigateUrl = "planbbsdetailsview.aspx?id=" + e.Row.Cells[0].Text;

                // Visibility is switched only when both buttons exist in the row's current
                // template; if either is missing, the link keeps the visibility set in markup.
                if (lbedit != null && lbupdate != null)
                {
                    // Rows in the "编辑" state show the edit and update buttons and hide the details
                    // link; every other status shows only the link.
                    if (e.Row.Cells[4].Text.Trim() == "编辑")
                    {
                        lbedit.Visible = true;
                        lbupdate.Visible = true;
                        HyperLink1.Visible = false;
                    }
                    else
                    {
                        lbedit.Visible = false;
                        lbupdate.Visible = false;
                        HyperLink1.Visible = true;
                    }
                }
            }
        }
        protected void btExcel_Click(object sender, EventArgs e)
        {
            // Reruns the grid's query instead of reading the grid; if the query fails, the click
            // does nothing and shows no alert.
            dsinfo = sy_planbbsBLL.selectPlanbbs(lbSemester.Text, rblCourse.SelectedValue, rblGrade.Text);
            if (dsinfo.strException == null)
            {
                // Columns are renamed to the headers the spreadsheet shows, and id is removed so
                // it is not exported.
                dsinfo.ds.Tables[0].Columns["semestername"].ColumnName = "学期";
                dsinfo.ds.Tables[0].Columns["coursename"].ColumnName = "学科"; ;
                dsinfo.ds.Tables[0].Columns["grade"].ColumnName = "年级";
                dsinfo.ds.Tables[0].Columns["paixu"].ColumnName = "序号";
                dsinfo.ds.Tables[0].Columns["planname"].ColumnName = "课题";
                dsinfo.ds.Tables[0].Columns["mainteachername"].ColumnName = "主备教师";
                dsinfo.ds.Tables[0].Columns["state"].ColumnName = "状态";
                dsinfo.ds.Tables[0].Columns["planend"].ColumnName = "完成时间";
                dsinfo.ds.Tables[0].Columns.Remove("id");
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }
        }
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            // pro joins grade and course code with a comma; grade "G1" and course "C01" give
            // "G1,C01", which is URL-encoded before the transfer.
            string pro = rblGrade.Text + "," + rblCourse.SelectedValue;
            // Server.Transfer runs planprint.aspx within the same request, so the browser's
            // address does not change.
            Server.Transfer("planprint.aspx?type=planbbs&pro=" + Server.UrlEncode(pro) + "&sem=" + Server.UrlEncode(lbSemester.Text));
        }
        protected void rblGrade_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new grade refreshes only the teachers and the list; the course list is left as it
            // is.
            showTeacher();
        }
}
}
