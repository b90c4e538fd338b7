/*
 * Lets the signed-in user pick one of their grade/class/course assignments for the current
 * semester and manage that course's plans in GridView2. The first load requires the "mg" session
 * entry, fills lbSemester, builds rblCourse and calls ShowPlan. Postback handlers for selection,
 * add, edit, delete and submit write through the BLL objects and then call ShowPlan again to
 * rebind. Every handler splits the radio value "grade,class,coursecode", and cell 3 of GridView2
 * holds the plan state that gates deleting, editing, submitting and navigation. Only courses whose
 * category is "实验" get the submit button and the review records from ShowCheck.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.sy.show
{
    public partial class Plan : Page
    {
        /// <summary>
        /// Result of the latest write call; a non-null StrException means it failed and the handler
        /// alerts and stops.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Shared by every query and overwritten each time. In ShowPlan's "实验" branch, dsinfo still
        /// holds the plan list after DataBind only because GridView2RowDataBound replaces it just
        /// for non-"实验" categories.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Loaded from Session["mg"] only on first load and in BtAddPlanClick; on other postbacks
        /// it stays a freshly constructed instance.
        /// </summary>
        private Mg mg = new Mg();
        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        private readonly SY.BLL.SYTeacherClass sy_teacherclassBLL = new SY.BLL.SYTeacherClass();
        private readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        private readonly SY.BLL.SYPlan sy_planBLL = new SY.BLL.SYPlan();
        private readonly SY.BLL.SYCheck sy_checkBLL = new SY.BLL.SYCheck();
        private readonly SY.BLL.SYLabPlan sylabplanBLL = new SY.BLL.SYLabPlan();

        #region 页面载入
        /// <summary>
        /// The order matters: ShowSemester sets lbSemester.Text, which both later calls pass to
        /// their queries, and ShowTeacherClass preselects the radio item that ShowPlan reads.
        /// Postbacks reload nothing here and rely on view state.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // The one-argument Response.Redirect ends the response, so the cast below runs
                    // only when a session value exists.
                    Response.Redirect("/Default.aspx");
                }

                mg = (Mg)Session["mg"];
                ShowSemester();
                ShowTeacherClass();
                ShowPlan();

            }
        }
        #endregion

        #region 获得教师课程和班级
        /// <summary>
        /// Adds one radio item per assignment row. For grade 3, class 2 and course code C1, the
        /// value is "3,2,C1", which the other handlers split expecting exactly three parts.
        /// </summary>
        private void ShowTeacherClass()
        {
            dsinfo = sy_teacherclassBLL.SelectTeacherClass(lbSemester.Text, "", mg.MgId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                ListItem li = new ListItem
                {
                    Text = dsinfo.Ds.Tables[0].Rows[i]["grade"] + "年级" + dsinfo.Ds.Tables[0].Rows[i]["class"] + "班" + dsinfo.Ds.Tables[0].Rows[i]["coursename"],
                    Value = dsinfo.Ds.Tables[0].Rows[i]["grade"] + "," + dsinfo.Ds.Tables[0].Rows[i]["class"] + "," + dsinfo.Ds.Tables[0].Rows[i]["coursecode"]
                };


                rblCourse.Items.Add(li);
            }

            // Preselecting the first item gives ShowPlan a SelectedValue. With no items,
            // SelectedValue is "", which splits into one element, so ShowPlan binds nothing.
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }
        }
        #endregion

        #region 显示学年
        private void ShowSemester()
        {

            // Takes the semestername of the first row returned for "是"; with no rows, lbSemester
            // keeps its markup text.
            dsinfo = sy_semesterBLL.Select("是");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
            }

        }
        #endregion

        #region 显示计划
        /// <summary>
        /// 显示计划
        /// </summary>
        private void ShowPlan()
        {
            // Resets the review area on every rebind; ShowCheck may reveal lbcChecked again for
            // "实验" courses.
            lbcChecked.Visible = false;
            GridView1.Visible = false;

            var arr = rblCourse.SelectedValue.Split(',');

            if (arr.Length == 3)
            {
                // The category is stored in lbCatrgories so that row binding and later postbacks
                // can read it without querying again.
                dsinfo = sy_coursegradeBLL.SelectCourseGrade(lbSemester.Text, arr[2]);

                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    lbCatrgories.Text = dsinfo.Ds.Tables[0].Rows[0]["categories"].ToString();

                    // Non-"实验" courses have no submit step: btCheck stays hidden and the add panel
                    // is always shown.
                    if (lbCatrgories.Text != "实验")
                    {
                        btCheck.Visible = false;
                        divadd.Visible = true;
                        dsinfo = sy_planBLL.SelectPlanList(lbSemester.Text, arr[2], arr[0], arr[1]);


                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }

                        GridView2.DataSource = dsinfo.Ds;
                        GridView2.DataBind();
                    }
                    else
                    {

                        dsinfo = sy_planBLL.SelectPlanList(lbSemester.Text, arr[2], arr[0], arr[1]);


                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }

                        GridView2.DataSource = dsinfo.Ds;
                        GridView2.DataBind();



                        // For "实验", the submit button and the add panel show only while some row
                        // is still "编辑". With no plans, the add panel shows so the first plan can
                        // be created. Rows "编辑","待审核" show both; rows all "待审核" hide both.
                        btCheck.Visible = false;
                        divadd.Visible = false;
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < GridView2.Rows.Count; i++)
                            {
                                if (GridView2.Rows[i].Cells[3].Text == "编辑")
                                {
                                    btCheck.Visible = true;
                                    break;
                                }
                            }
                            if (btCheck.Visible)
                            {
                                divadd.Visible = true;
                            }
                            else
                            {
                                divadd.Visible = false;
                            }
                        }
                        else
                        {
                            divadd.Visible = true;
                        }
                        // Review records are looked up only for "实验" courses.
                        ShowCheck();
                    }
                }
            }
        }
        #endregion

        #region 科目班级改变
        protected void RblCourseSelectedIndexChanged(object sender, EventArgs e)
        {

            ShowPlan();
        }
        #endregion

        #region 新增计划
        protected void BtAddPlanClick(object sender, EventArgs e)
        {

            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (Mg)Session["mg"];

            // The new plan's order number follows the rows currently shown: with 4 rows it gets 5.
            int xuhao = GridView2.Rows.Count + 1;

            var arr = rblCourse.SelectedValue.Split(',');

            if (arr.Length == 3)
            {
                // New plans start in state "编辑", so they can still be edited, deleted and
                // submitted.
                trinfo = sy_planBLL.Ins(xuhao, lbSemester.Text, arr[2], arr[0], arr[1], mg.MgId, mg.MgName, tbPlanname.Text.Trim(), "编辑");

                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }

                // Rebinding shows the new row and, for "实验", recomputes the submit button's
                // visibility.
                ShowPlan();

            }
        }
        #endregion

        #region 提交审核
        protected void BtCheckClick(object sender, EventArgs e)
        {
            // Only rows still in "编辑" are submitted. The loop stops at the first failure, so
            // earlier rows stay submitted while later ones do not.
            for (int i = 0; i < GridView2.Rows.Count; i++)
            {
                if (GridView2.Rows[i].Cells[3].Text.Trim() != "编辑") continue;

                // Cell 0 holds the plan id. This overload moves the plan to "待审核" with an empty
                // third argument.
                trinfo = sy_planBLL.UpdateState(GridView2.Rows[i].Cells[0].Text, "待审核", "");


                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }

            // Submitted rows are no longer "编辑", so this rebind hides btCheck unless new plans are
            // added.
            ShowPlan();
        }
        #endregion

        #region 计划明细
        /// <summary>
        /// Runs for header, data and footer rows alike. It hides cell 0, the plan id that other
        /// handlers read.
        /// </summary>
        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {

            e.Row.Cells[0].Visible = false;

            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division over all cells, hidden ones included: 5 cells give 20% each, and 3
            // cells give 33% each, leaving 1% unassigned.
            int width = 100 / e.Row.Cells.Count;

            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }


        protected void GridView2RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Only plans still in "编辑" are deleted; any other state gets an alert and no rebind.
            if (GridView2.Rows[e.RowIndex].Cells[3].Text.Trim() == "编辑")
            {
                trinfo = sy_planBLL.DelPlan(GridView2.Rows[e.RowIndex].Cells[0].Text.Trim());
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('计划提交审核后不能删除。')</script>");
                return;
            }

            ShowPlan();
        }

        protected void GridView2_RowEditing(object sender, GridViewEditEventArgs e)
        {
            if (GridView2.Rows[e.NewEditIndex].Cells[3].Text.Trim() == "编辑")
            {
                // EditIndex must be set before ShowPlan, so the rebind renders this row in its
                // edit template.
                GridView2.EditIndex = e.NewEditIndex;
                ShowPlan();
            }
            else
            {
                GridView2.EditIndex = -1;
                ShowPlan();
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('计划提交审核后不能修改。')</script>");
            }
        }
        protected void GridView2_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // Both values come from the edit template's text boxes in the row being updated.
            string strPlanname = ((TextBox)GridView2.Rows[e.RowIndex].FindControl("tbeditplanname")).Text.Trim();
            // The order box must hold an integer in Int16 range (−32768 to 32767). Empty or
            // non-numeric text is refused before any update is made.
            int intPaixu;
            try
            {
                intPaixu = Convert.ToInt16(((TextBox)GridView2.Rows[e.RowIndex].FindControl("tbeditpaixu")).Text.Trim(), mg.Cu());
            }
            catch (FormatException)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('序号必须为数字。')</script>");
                return;
            }
            // This overload stores the order number and the name, unlike the state change in
            // BtCheckClick.
            trinfo = sy_planBLL.UpdateState(GridView2.Rows[e.RowIndex].Cells[0].Text, intPaixu, strPlanname);

            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Edit mode is left only after a successful update; on failure the row stays in edit
            // mode with the typed values.
            GridView2.EditIndex = -1;
            ShowPlan();
        }

        protected void GridView2_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView2.EditIndex = -1;
            ShowPlan();
        }


        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {

                // This handler only ever makes these buttons visible and never hides them.
                LinkButton lbDel = (LinkButton)e.Row.FindControl("LinkButton3");
                LinkButton lbAccessory = (LinkButton)e.Row.FindControl("LinkButton4");
                LinkButton lbLinkButton5 = (LinkButton)e.Row.FindControl("LinkButton5");
                if (lbDel != null && lbAccessory != null)
                {

                    // Delete and LinkButton4 show for "编辑" plans, and for approved ("审核通过")
                    // non-"实验" plans when the lookup by plan id returns no rows.
                    if (e.Row.Cells[3].Text.Trim() == "编辑")
                    {
                        lbDel.Visible = true;
                        lbAccessory.Visible = true;
                    }
                    else if (lbCatrgories.Text != "实验" && e.Row.Cells[3].Text.Trim() == "审核通过")
                    {
                        // Issues one query per qualifying row during binding and overwrites the
                        // shared dsinfo.
                        dsinfo = sylabplanBLL.Select(e.Row.Cells[0].Text);
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            // Returning here also skips the LinkButton5 check below for this row.
                            return;
                        }
                        if (dsinfo.Ds.Tables[0].Rows.Count == 0)
                        {
                            lbDel.Visible = true;
                            lbAccessory.Visible = true;
                        }
                    }
                }
                if (lbLinkButton5 != null)
                {
                    // && binds tighter than ||, so LinkButton5 shows for every non-"实验" row, but
                    // for "实验" rows only when the state is neither "编辑" nor "待审核". A "实验" row in
                    // "审核通过" shows it; one in "待审核" does not.
                    if (e.Row.Cells[3].Text.Trim() != "编辑" && e.Row.Cells[3].Text.Trim() != "待审核" || lbCatrgories.Text != "实验")
                    {
                        lbLinkButton5.Visible = true;
                    }
                }
            }
        }
        #endregion

        #region 显示审批
        /// <summary>
        /// 审核
        /// </summary>
        private void ShowCheck()
        {
            // Review records of type "计划审核" for the selected semester, course, grade and class.
            var arr = rblCourse.SelectedValue.Split(',');

            if (arr.Length == 3)
            {
                dsinfo = sy_checkBLL.SelectCheck1(lbSemester.Text, arr[2], arr[0], arr[1], "计划审核");
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }


                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // Works as a two-step toggle. ShowPlan has just hidden lbcChecked, so that
                    // call only reveals the link. Clicking the link calls again with the link
                    // visible from view state, which binds GridView1. Each ShowPlan resets this.
                    // With no records, the link stays hidden.
                    if (lbcChecked.Visible == false)
                    {
                        lbcChecked.Visible = true;
                        GridView1.Visible = false;
                    }
                    else
                    {
                        GridView1.Visible = true;
                        GridView1.DataSource = dsinfo.Ds;
                        GridView1.DataBind();
                    }




                }
            }




        }

        protected void LbcCheckedClick(object sender, EventArgs e)
        {
            ShowCheck();
        }
        #endregion

        #region 选择计划明细
        protected void GridView2SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // "实验" plans can be opened only after review; "编辑" and "待审核" rows are refused.
            if (lbCatrgories.Text == "实验")
            {
                if (GridView2.Rows[e.NewSelectedIndex].Cells[3].Text == "编辑" || GridView2.Rows[e.NewSelectedIndex].Cells[3].Text == "待审核")
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('待计划审核通过后才能进行下一步操作。')</script>");
                    return;
                }
            }


            var arr = rblCourse.SelectedValue.Split(',');

            if (arr.Length == 3)
            {
                // The category is queried again here rather than read from lbCatrgories.
                dsinfo = sy_coursegradeBLL.SelectCourseGrade(lbSemester.Text, arr[2]);

                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    string categories = dsinfo.Ds.Tables[0].Rows[0]["categories"].ToString();
                    // Each category transfers to its own page with the plan id from cell 0: "完成"
                    // plans open the matching View*1 page and other states open the details page.
                    // Categories other than these three do nothing.
                    switch (categories)
                    {
                        case "实验":
                            if (GridView2.Rows[e.NewSelectedIndex].Cells[3].Text == "完成")
                            {
                                Server.Transfer("PlanDetailsViewSy1.aspx?id=" + GridView2.Rows[e.NewSelectedIndex].Cells[0].Text);
                            }
                            else
                            {
                                Server.Transfer("PlanDetails.aspx?id=" + GridView2.Rows[e.NewSelectedIndex].Cells[0].Text);
                            }
                            break;
                        case "专业":
                            if (GridView2.Rows[e.NewSelectedIndex].Cells[3].Text == "完成")
                            {
                                Server.Transfer("PlanDetailsViewZy1.aspx?id=" + GridView2.Rows[e.NewSelectedIndex].Cells[0].Text);
                            }
                            else
                            {
                                Server.Transfer("PlanDetailsZy.aspx?id=" + GridView2.Rows[e.NewSelectedIndex].Cells[0].Text);
                            }
                            break;
                        case "普通":
                            if (GridView2.Rows[e.NewSelectedIndex].Cells[3].Text == "完成")
                            {
                                Server.Transfer("PlanDetailsViewPt1.aspx?id=" + GridView2.Rows[e.NewSelectedIndex].Cells[0].Text);
                            }
                            else
                            {
                                Server.Transfer("PlanDetailsPt.aspx?id=" + GridView2.Rows[e.NewSelectedIndex].Cells[0].Text);
                            }
                            break;
                    }
                }
            }
        }
        #endregion

        #region 审核记录
        /// <summary>
        /// Same equal-width layout as GridView2RowCreated, but no column is hidden.
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {

            e.Row.Style.Add("word-break", "overflow-wrap");
            int width = 100 / e.Row.Cells.Count;

            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
        #endregion
    }
}
