/*
 * Shows the teaching plans for the current semester, filtered by course, grade and class, and lets
 * the signed-in user approve or reject them and delete pending ones. On the first request the page
 * reads the user from Session["mg"] and fills the semester label. It then runs the chain
 * showCourse → showGrade → showClass → showplan, where each step binds one radio list from the
 * choice above it and calls the next. The selection-change handlers re-enter that chain at their
 * own level. Every step shares the dsinfo field, which each query overwrites, and any failure
 * reported through strException is shown as a browser alert and stops the chain.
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
    public partial class m_plan : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the result of update, insert and delete calls; each call replaces it and the
        /// caller checks its strException before going on.
        /// </summary>
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Signed-in user, reloaded from Session["mg"] in each method that needs it because page
        /// fields are created anew on every request.
        /// </summary>
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        private SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        private SY.BLL.SY_Coursegrade sy_coursegradeBLL = new SY.BLL.SY_Coursegrade();
        private SY.BLL.SY_Class sy_classBLL = new SY.BLL.SY_Class();
        private SY.BLL.SY_Plan sy_planBLL = new SY.BLL.SY_Plan();
        private SY.BLL.SY_Check sy_checkBLL = new SY.BLL.SY_Check();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Lists are filled only on the first request; on postbacks they keep their items and
            // selections through view state, and the change handlers refresh the lower levels.
            if (!this.Page.IsPostBack)
            {
                // Response.Redirect ends the response here, so the cast below only runs when a
                // user is in session.
                if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
                mg = (GARTATRO.Model.mg)Session["mg"];
                showsemester();
                showCourse();
            }
        }
        //学期
        private void showsemester()
        {
            // The first returned row's semestername becomes the current semester; if no row comes
            // back, the label keeps whatever text it had, and later queries filter on that.
            dsinfo = sy_semesterBLL.selectsemester("是");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }
        //--
        //查询学科
        private void showCourse()
        {
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Courses are limited to those linked to this user's mgid in the current semester, so
            // showsemester must have set the label first.
            dsinfo = sy_coursegradeBLL.select_staffid(lbSemester.Text, mg.mgid, "常规");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            rblCourse.DataSource = dsinfo.ds;
            rblCourse.DataTextField = "coursename";
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();
            // Selecting the first course gives showGrade a SelectedValue to use; with no courses
            // the lower lists stay empty and showplan still runs with empty filters.
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }
            showGrade();
        }
        //--
        //查询年级
        private void showGrade()
        {
            // Both lower lists are cleared first so that a failed or empty lookup leaves no
            // options from the previous course.
            rblGrade.Items.Clear();
            rblClass.Items.Clear();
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
                    // Grades are stored as one delimited string in the first row and split on '、';
                    // for example "A、B" gives two items, each with the same text and value.
                    rblGrade.DataSource = dsinfo.ds.Tables[0].Rows[0]["grade"].ToString().Split('、');
                    rblGrade.DataBind();
                    if (rblGrade.Items.Count > 0)
                    {
                        rblGrade.Items[0].Selected = true;
                    }
                }
            }
            // The grid is emptied before showClass rebinds it; an error return above skips this,
            // so the old rows stay.
            GridView1.DataSource = null;
            GridView1.DataBind();
            showClass();
        }
        //查询班级
        private void showClass()
        {
            rblClass.Items.Clear();
            if (rblGrade.Items.Count > 0)
            {
                // Using the item text is equivalent to the value here, because grade items are
                // bound from a plain string array.
                dsinfo = sy_classBLL.selectClass(lbSemester.Text, rblGrade.SelectedItem.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Class names follow the same rule as grades: one '、'-delimited string in the
                    // first row becomes one item per piece.
                    rblClass.DataSource = dsinfo.ds.Tables[0].Rows[0]["classname"].ToString().Split('、');
                    rblClass.DataBind();
                    if (rblClass.Items.Count > 0)
                    {
                        rblClass.Items[0].Selected = true;
                    }
                }
            }
            // Runs even when no grade or class was found, so the grid shows whatever selectPlan
            // returns for the empty filters.
            showplan();
        }
        //-查询教学计划清单
        private void showplan()
        {
            // rblGrade.Text and rblClass.Text return the selected values of those lists, or empty
            // strings when nothing is selected.
            dsinfo = sy_planBLL.selectPlan(lbSemester.Text, rblCourse.SelectedValue, rblGrade.Text, rblClass.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            // The review panel is hidden by default and shown only if at least one row's status
            // cell (column 4) holds "待审核"; the loop stops at the first match.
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
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Column 0 carries the plan id; it is hidden per row rather than removed, so handlers
            // can still read the id from Cells[0].
            e.Row.Cells[0].Visible = false;
        }

        protected void rblCourse_SelectedIndexChanged(object sender, EventArgs e)
        {
            showGrade();
        }

        protected void rblGrade_SelectedIndexChanged(object sender, EventArgs e)
        {
            showClass();
        }

        protected void rblClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            showplan();
        }

        /// <summary>
        /// Sets every listed plan to the chosen review value, then writes one review entry for the
        /// whole course, grade and class selection, and refreshes the grid, which hides the panel
        /// once no row is pending.
        /// </summary>
        protected void btCheck_Click(object sender, EventArgs e)
        {
            // When the session is gone, this handler sends the user to /admin/default.aspx, not
            // /default.aspx.
            if (Session["mg"] == null) { Response.Redirect("/admin/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            //更新记录
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                // Rows are updated one at a time; on the first failure the method returns, so
                // earlier rows keep the new state and no review entry is written.
                trinfo = sy_planBLL.updatestate(GridView1.Rows[i].Cells[0].Text, rblCheck.SelectedValue, "");
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                    return;
                }
            }
            //--
            //写入审核记录
            string state = "审核通过";
            // The recorded result is "审核未通过" only when the chosen value is "编辑"; any other choice
            // records "审核通过".
            if (rblCheck.SelectedValue == "编辑")
            {
                state = "审核未通过";
            }
            // The review entry stores the trimmed note together with the current user's id and
            // name.
            trinfo = sy_checkBLL.insPlancheck("计划审核", lbSemester.Text.Trim(), rblCourse.SelectedValue, rblGrade.SelectedValue, rblClass.SelectedValue, state, tbChecknote.Text.Trim(), mg.mgid, mg.mgname);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            //--
            showplan();
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // This query runs for every row that is bound, header and footer included; the
            // categories value of its first row picks how the row's controls are set, and any
            // value other than the two cases leaves the row as rendered.
            dsinfo = sy_coursegradeBLL.selectCoursegrade(lbSemester.Text, rblCourse.SelectedValue);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                string categories = dsinfo.ds.Tables[0].Rows[0]["categories"].ToString();
                switch (categories)
                {
                    #region 实验
                    //实验
                    case "实验":
                        #region 实验计划清单样式 列隐藏
                        // For plans of the "实验" category, the delete button shows only while the
                        // status is "待审核", and the details link replaces the label only once the
                        // status is "完成".
                        if (e.Row.RowType == DataControlRowType.DataRow)
                        {
                            LinkButton gvlbdel = (LinkButton)e.Row.FindControl("gvlbdel");//删除按钮
                            if (gvlbdel != null && e.Row.Cells[4].Text.Trim() == "待审核")
                            {
                                gvlbdel.Visible = true;
                            }
                            else
                            {
                                gvlbdel.Visible = false;
                            }
                            Label Label_select = (Label)e.Row.FindControl("Label_select");
                            HyperLink HyperLink_select = (HyperLink)e.Row.FindControl("HyperLink_select");
                            if (e.Row.Cells[4].Text.Trim() == "完成")
                            {
                                Label_select.Visible = false;
                                HyperLink_select.Visible = true;
                                // The details page receives the id read from hidden column 0.
                                HyperLink_select.NavigateUrl = "plandetailsview_sy1.aspx?id=" + e.Row.Cells[0].Text;
                            }
                            else
                            {
                                Label_select.Visible = true;
                                HyperLink_select.Visible = false;
                            }
                        }
                        //实验计划清单样式-隐藏列
                        #endregion
                        break;
                    //--
                    #endregion
                    #region 专业
                    //专业
                    case "专业":
                        #region 专业计划清单样式 列隐藏
                        // For plans of the "专业" category, the details link is always shown instead
                        // of the label and adds type=m to the query string, while the delete
                        // button follows the same pending rule.
                        if (e.Row.RowType == DataControlRowType.DataRow)
                        {
                            LinkButton gvlbdel = (LinkButton)e.Row.FindControl("gvlbdel");//删除按钮
                            if (gvlbdel != null && e.Row.Cells[4].Text.Trim() == "待审核")
                            {
                                gvlbdel.Visible = true;
                            }
                            else
                            {
                                gvlbdel.Visible = false;
                            }
                            Label Label_select = (Label)e.Row.FindControl("Label_select");
                            HyperLink HyperLink_select = (HyperLink)e.Row.FindControl("HyperLink_select");
                            Label_select.Visible = false;
                            HyperLink_select.Visible = true;
                            HyperLink_select.NavigateUrl = "plandetailsview_zy1.aspx?id=" + e.Row.Cells[0].Text + "&type=m";
                        }
                        //专业计划清单样式-隐藏列
                        #endregion
                        break;
                    //--
                    #endregion
                }
            }
        }
        //删除
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The id comes from the hidden first cell of the row being deleted; after a successful
            // delete the grid is rebound so its row indexes match the data again.
            string id = GridView1.Rows[e.RowIndex].Cells[0].Text;
            trinfo = sy_planBLL.delPlan(id);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            showplan();
        }
        //--

        //鼠标经过行 颜色变化
        protected void gv_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Saves the row's current background in the page-wide script variable c, so
                // onmouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        //--
    }
}
