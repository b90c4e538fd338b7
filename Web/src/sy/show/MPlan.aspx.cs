/*
 * Shows the current semester's plans, filtered by course, grade and class, and lets the user
 * review rows still marked "待审核" or delete them. On first load Page_Load fills the semester label
 * and starts a cascade: ShowCourse calls ShowGrade, ShowGrade calls ShowClass and ShowClass calls
 * ShowPplan. Each step selects its first item so that the next query has a value. The radio-list
 * change handlers re-enter the cascade at their own level, and GridView1's row events shape each
 * bound row. The fields dsinfo and trinfo are overwritten by every BLL call, so each method reads
 * them only right after its own call.
 */
using System;
using System.Linq;
using System.Data;

namespace Web.sy.show
{
    public partial class MPlan : System.Web.UI.Page
    {
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// The field initializer re-creates this object on every request. Only Page_Load on first
        /// load, ShowCourse and BtCheckClick replace it with the Session["mg"] object, so on other
        /// postbacks GridView1RowCreated calls Cu() on this new instance.
        /// </summary>
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        private readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        private readonly SY.BLL.SYClass sy_classBLL = new SY.BLL.SYClass();
        private readonly SY.BLL.SYPlan sy_planBLL = new SY.BLL.SYPlan();
        private readonly SY.BLL.SYCheck sy_checkBLL = new SY.BLL.SYCheck();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first request builds the lists. On postbacks the change handlers below
            // refresh whatever depends on the changed control.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect with one argument ends the response, so the cast below is
                    // not reached when the session is empty.
                    Response.Redirect("/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                // Order matters: ShowCourse and every query after it pass lbSemester.Text, so the
                // label must be filled first.
                ShowSemester();
                ShowCourse();
            }
        }
        private void ShowSemester()
        {
            // Uses only the first returned row's semestername. With no rows, the label keeps its
            // markup text.
            dsinfo = sy_semesterBLL.Select("是");
            if (dsinfo.StrException != null)
            {
                // The error is shown in a browser alert and this method stops, but Page_Load still
                // goes on to ShowCourse with whatever the label holds.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }
        private void ShowCourse()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Courses are looked up by the semester label, the session's MgId and the fixed "常规"
            // argument. rblCourse shows coursename and posts back coursecode.
            dsinfo = sy_coursegradeBLL.SelecStaffId(lbSemester.Text, mg.MgId,"常规");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                // Returning here skips ShowGrade, so the grade and class lists and the grid keep
                // their previous contents.
                return;
            }
            rblCourse.DataSource = dsinfo.Ds;
            rblCourse.DataTextField = "coursename";
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();
            if (rblCourse.Items.Count > 0)
            {
                // Selecting the first course gives SelectCourseGrade a real course code. Without a
                // selection, SelectedValue would be "".
                rblCourse.Items[0].Selected = true;
            }
            // Runs even when no course was found, which clears the grade and class lists and the
            // grid.
            ShowGrade();
        }
        private void ShowGrade()
        {
            // Both lists are cleared before the query, so a course with no grade row leaves them
            // empty instead of showing the previous course's entries.
            rblGrade.Items.Clear();
            rblClass.Items.Clear();
            if (rblCourse.Items.Count > 0)
            {
                dsinfo = sy_coursegradeBLL.SelectCourseGrade(lbSemester.Text, rblCourse.SelectedValue);
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // The grade column stores several grades in one string separated by "、". For
                    // example "A、B" becomes two items, "A" and "B", each with the same text and
                    // value. An empty string still yields one blank item.
                    rblGrade.DataSource = dsinfo.Ds.Tables[0].Rows[0]["grade"].ToString().Split(Convert.ToChar("、"));
                    rblGrade.DataBind();
                    if (rblGrade.Items.Count > 0)
                    {
                        rblGrade.Items[0].Selected = true;
                    }
                }
            }
            // The grid is emptied before ShowClass, so if a later query fails and returns early,
            // no plans from the earlier course stay on screen.
            GridView1.DataSource = null;
            GridView1.DataBind();
            ShowClass();
        }
        private void ShowClass()
        {
            rblClass.Items.Clear();
            if (rblGrade.Items.Count > 0)
            {
                // SelectedItem is not null here, because ShowGrade selects the first grade
                // whenever the list has items.
                dsinfo = sy_classBLL.SelectClass(lbSemester.Text, rblGrade.SelectedItem.Text);
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // Class names are split on "、" the same way as grades, and only the first
                    // returned row is used.
                    rblClass.DataSource = dsinfo.Ds.Tables[0].Rows[0]["classname"].ToString().Split(Convert.ToChar("、"));
                    rblClass.DataBind();
                    if (rblClass.Items.Count > 0)
                    {
                        rblClass.Items[0].Selected = true;
                    }
                }
            }
            // Called even when no grade or class exists, so the plan query then receives empty
            // grade and class values.
            ShowPplan();
        }
        private void ShowPplan()
        {
            // For these lists, rblGrade.Text and rblClass.Text return the selected values, which
            // equal the shown text because the lists are bound to strings. An empty list passes
            // "".
            dsinfo = sy_planBLL.SelectPlan(lbSemester.Text, rblCourse.SelectedValue, rblGrade.Text, rblClass.Text);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // divCheck starts hidden and is shown as soon as one row's fifth cell reads exactly
            // "待审核" (this comparison does not trim). The loop stops at the first match.
            divCheck.Visible = false;
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (GridView1.Rows[i].Cells[4].Text == "待审核")
                {
                    divCheck.Visible = true;
                    break;
                }
            }
        }
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Column 0 carries the record id. It is hidden in every row type, but the delete,
            // review and link code still read its Text.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division, and the hidden cell is counted: with 6 cells each gets 16%, so the
            // widths add up to 96%.
            int h = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + h.ToString(mg.Cu()) + "%");
            }
        }
     
        /// <summary>
        /// A course change reruns the whole cascade below the course. A grade change starts at
        /// ShowClass, and a class change only reloads the plans.
        /// </summary>
        protected void RblCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowGrade();
        }

        protected void RblGradeSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowClass();
        }

        protected void RblClassSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowPplan();
        }

        protected void BtCheckClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                // Unlike the other session checks on this page, this one sends the user to
                // /admin/Default.aspx.
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                // Only rows whose trimmed status is "待审核" are updated. The id comes from the
                // hidden first cell, and the value chosen in rblCheck is passed as the new state.
                if (GridView1.Rows[i].Cells[4].Text.Trim() != "待审核") continue;
                // Rows waiting for review are updated one at a time. If one update fails, the loop
                // stops, and rows before it keep their new state while no audit record is written.
                trinfo = sy_planBLL.UpdateState(GridView1.Rows[i].Cells[0].Text, rblCheck.SelectedValue,"");
                if (trinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            // The audit record is written even when no row was pending. Choosing "编辑" records
            // "审核未通过"; any other choice records "审核通过".
            string state = "审核通过";
            if (rblCheck.SelectedValue == "编辑")
            {
                state = "审核未通过";
            }
            trinfo = sy_checkBLL.InsPlanCheck("计划审核", lbSemester.Text.Trim(), rblCourse.SelectedValue, rblGrade.SelectedValue, rblClass.SelectedValue, state, tbChecknote.Text.Trim(), mg.MgId, mg.MgName);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Rebinding also hides divCheck again once no row is pending.
            ShowPplan();
        }

        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Runs for every row, header included, and repeats the course-grade query each time.
            // The first returned row's categories value decides which rules apply; any value other
            // than the two cases leaves the row's controls as the template sets them.
            dsinfo = sy_coursegradeBLL.SelectCourseGrade(lbSemester.Text, rblCourse.SelectedValue);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                string categories = dsinfo.Ds.Tables[0].Rows[0]["categories"].ToString();
                switch (categories)
                {
                    // For "实验", the delete button shows only on pending rows. The detail link to
                    // PlanDetailsViewSy1.aspx appears only once the status is "完成"; otherwise a
                    // label is shown in its place.
                    case "实验":
                        if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
                        {
                            System.Web.UI.WebControls.LinkButton gvlbdel = (System.Web.UI.WebControls.LinkButton)e.Row.FindControl("gvlbdel");
                            if (gvlbdel != null && e.Row.Cells[4].Text.Trim() == "待审核")
                            {
                                gvlbdel.Visible = true;
                            }
                            else
                            {
                                gvlbdel.Visible = false;
                            }
                            System.Web.UI.WebControls.Label Label_select = (System.Web.UI.WebControls.Label)e.Row.FindControl("Label_select");
                            System.Web.UI.WebControls.HyperLink HyperLink_select = (System.Web.UI.WebControls.HyperLink)e.Row.FindControl("HyperLink_select");
                            if (e.Row.Cells[4].Text.Trim() == "完成")
                            {
                                Label_select.Visible = false;
                                HyperLink_select.Visible = true;
                                HyperLink_select.NavigateUrl = "PlanDetailsViewSy1.aspx?id=" + e.Row.Cells[0].Text;
                            }
                            else
                            {
                                Label_select.Visible = true;
                                HyperLink_select.Visible = false;
                            }
                        }
                        break;
                    // For "专业", the detail link to PlanDetailsViewZy1.aspx is always shown, with
                    // type=m added to the query string.
                    case "专业":
                        if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
                        {
                            System.Web.UI.WebControls.LinkButton gvlbdel = (System.Web.UI.WebControls.LinkButton)e.Row.FindControl("gvlbdel");
                            if (gvlbdel != null && e.Row.Cells[4].Text.Trim() == "待审核")
                            {
                                gvlbdel.Visible = true;
                            }
                            else
                            {
                                gvlbdel.Visible = false;
                            }
                            System.Web.UI.WebControls.Label Label_select = (System.Web.UI.WebControls.Label)e.Row.FindControl("Label_select");
                            System.Web.UI.WebControls.HyperLink HyperLink_select = (System.Web.UI.WebControls.HyperLink)e.Row.FindControl("HyperLink_select");
                            Label_select.Visible = false;
                            HyperLink_select.Visible = true;
                            HyperLink_select.NavigateUrl = "PlanDetailsViewZy1.aspx?id=" + e.Row.Cells[0].Text+"&type=m";
                        }
                        break;
                }
            }
        }
        protected void GridView1RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // This handler does not check the status itself. GridView1RowDataBound is what limits
            // the delete button to pending rows.
            String id = GridView1.Rows[e.RowIndex].Cells[0].Text;
            trinfo = sy_planBLL.DelPlan(id);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // The grid is bound in code, so it must be rebound here or the deleted row would stay
            // visible.
            ShowPplan();
        }
        protected void GvRowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                // On mouse-over the original background is saved in the page-wide JavaScript
                // variable c, and on mouse-out it is restored from c.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
    }
}
