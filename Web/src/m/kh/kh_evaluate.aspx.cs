/*
 * Lets a signed-in evaluator score the staff of a department for an open appraisal date and submit
 * one result for several people at once. On first load a fixed chain fills the controls, and each
 * step reads what the previous one bound: first the open dates, then the departments allowed by
 * that date's scope, then this user's existing evaluations, then the staff not yet evaluated, then
 * the scoring items. btCount turns the radio choices into a weighted score and a grade name, then
 * locks the grid. btTiaojiao refuses to submit until that grade exists, sends one record per
 * ticked person, then rebuilds the lists, which clears the score again.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.m.kh
{
    public partial class kh_evaluate : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        /// <summary>
        /// dsinfo and trinfo hold the result of the latest BLL call. Every query overwrites them,
        /// so each method reads them only right after its own call and checks strException before
        /// touching ds.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.BLL.LS_Departmentandpost departmentandpostBLL = new GARTATRO.BLL.LS_Departmentandpost();

        KH.BLL.KH_Evaluation evaluationBLL = new KH.BLL.KH_Evaluation();
        KH.BLL.KH_ProjectB projectB_Bll = new KH.BLL.KH_ProjectB();
        KH.BLL.KH_Level levelBLL = new KH.BLL.KH_Level();

        /// <summary>
        /// A new page object is built for every request, so mg holds the session user only after a
        /// method reloads it from Session. Postback handlers that need mg.mgid reload it
        /// themselves.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Controls keep their items in view state across postbacks, so the full chain runs
            // only on the first request. Event handlers rerun just the parts that depend on what
            // changed.
            if (!Page.IsPostBack)
            {
                // Response.Redirect ends the request here, so the cast below never runs without a
                // user in the session.
                if (Session["mg"] == null) { Response.Redirect("/m/default.aspx"); }
                mg = (GARTATRO.Model.mg)Session["mg"];
                lbbiaoti.Text = Session["company"].ToString() + "考核管理系统";
                // Order matters: each call reads the selection the previous one bound, and
                // viewStaff also reads the GridView1 rows that viewList binds.
                viewddlDate();
                viewDepartment();
                viewList();
                viewStaff();
                viewlevel();
            }
        }
        /// <summary>
        /// Fills ddlDate with the dates returned for lock status 未锁. It keeps only dates whose
        /// scope is 所有 or 所属机构, the two scopes viewDepartment handles.
        /// </summary>
        private void viewddlDate()
        {
            dsinfo = evaluationBLL.selectevaluationdate_lock("未锁");
            if (dsinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>"); return; };

            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                ddlDate.Items.Clear();
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    if (dsinfo.ds.Tables[0].Rows[i]["scope"].ToString() == "所有" || dsinfo.ds.Tables[0].Rows[i]["scope"].ToString() == "所属机构")
                    {
                        ddlDate.Items.Add(dsinfo.ds.Tables[0].Rows[i]["evaluationdate"].ToString());
                    }
                }
            }
            else
            {
                // With no open dates the page alerts, sends the browser back to kh.aspx and hides
                // the staff area. The server-side chain in Page_Load still runs, with an empty
                // date list.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有开放考核评价。');window.location.href='kh.aspx'</script>");
                divStaff.Visible = false;
            }
        }
        /// <summary>
        /// Picks the department list from the scope of the selected date. 所有 binds every
        /// department, 所属机构 offers only the user's own mgdep, and any other scope leaves the list
        /// as it was. With no date, nothing changes.
        /// </summary>
        private void viewDepartment()
        {
            if (Session["mg"] == null) { Response.Redirect("/m/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (ddlDate.Items.Count > 0)
            {
                dsinfo = evaluationBLL.selectevaluationdate(ddlDate.Text.Trim());
                if (dsinfo.strException != null)
                { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>"); return; };
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    switch (dsinfo.ds.Tables[0].Rows[0]["scope"].ToString().Trim())
                    {
                        case "所有":
                            dsinfo = departmentandpostBLL.selectdepartment();
                            if (dsinfo.strException != null)
                            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>"); return; };
                            ddlDepartment.Items.Clear();
                            ddlDepartment.DataSource = dsinfo.ds;
                            ddlDepartment.DataTextField = "department";
                            ddlDepartment.DataBind();
                            break;
                        case "所属机构":
                            ddlDepartment.Items.Clear();
                            ddlDepartment.Items.Add(mg.mgdep);
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Binds GridView1 with the evaluations this user already made for the selected date and
        /// department. viewStaff later reads column 2 of these rows as staff numbers.
        /// </summary>
        private void viewList()
        {
            if (Session["mg"] == null) { Response.Redirect("/m/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = evaluationBLL.selectEvaluation(ddlDate.Text.Trim(), ddlDepartment.Text.Trim(), mg.mgid);
            if (dsinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>"); return; };
            if (dsinfo.ds.Tables[0].Rows.Count > 0 && dsinfo.ds.Tables[0].Columns.Count > 6)
            {
                // The index is never advanced: each pass removes column 6 and the condition
                // rereads Columns.Count. A table with 9 columns therefore loses columns 6, 7 and 8
                // in three passes and ends with six. Trimming happens only when there are rows.
                for (int i = 6; i < dsinfo.ds.Tables[0].Columns.Count; )
                {
                    dsinfo.ds.Tables[0].Columns.RemoveAt(6);
                }
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }
        /// <summary>
        /// Rebuilds the checkbox list of people in the selected department. Anyone whose 人员编号
        /// already appears in GridView1 column 2 is left out, so people this user has evaluated are
        /// not offered again. This depends on viewList having bound GridView1 earlier in the same
        /// request.
        /// </summary>
        private void viewStaff()
        {
            if (ddlDepartment.Items.Count > 0)
            {
                cblField.Items.Clear();
                dsinfo = staffBLL.selectstaff_Department("", ddlDepartment.Text.Trim(), "");
                if (GridView1.Rows.Count > 0)
                {
                    string[] staffid = new string[GridView1.Rows.Count];
                    for (int ii = 0; ii < GridView1.Rows.Count; ii++)
                    {
                        staffid[ii] = GridView1.Rows[ii].Cells[2].Text;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                        {
                            if (!staffid.Contains(dsinfo.ds.Tables[0].Rows[i]["人员编号"].ToString()))
                            {
                                ListItem lt = new ListItem();
                                lt.Text = dsinfo.ds.Tables[0].Rows[i]["姓名"].ToString();
                                lt.Value = dsinfo.ds.Tables[0].Rows[i]["人员编号"].ToString();
                                cblField.Items.Add(lt);
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        ListItem lt = new ListItem();
                        lt.Text = dsinfo.ds.Tables[0].Rows[i]["姓名"].ToString();
                        lt.Value = dsinfo.ds.Tables[0].Rows[i]["人员编号"].ToString();
                        cblField.Items.Add(lt);
                    }
                }
                // The list was just rebuilt with nothing ticked, so the select-all box is reset to
                // match it.
                cbChoose.Checked = false;
            }
            else { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有评价对象。')</script>"); }
        }
        /// <summary>
        /// Rebinds the department's scoring items into GridView2 and empties the score and grade
        /// labels. As a result, any change of date or department, or a finished submission, forces
        /// btCount to run again before btTiaojiao accepts a submit.
        /// </summary>
        private void viewlevel()
        {
            dsinfo = projectB_Bll.selectFieldAndDepartment(ddlDepartment.Text.Trim());
            if (dsinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>"); return; };
            // btCount disables the grid after scoring; rebinding re-enables it so the answers can
            // be changed.
            GridView2.Enabled = true;
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
            lbCount.Text = "";
            lbLevel.Text = "";
        }
        /// <summary>
        /// Ticks every listed person when checked, and clears all ticks when unchecked.
        /// </summary>
        protected void cbChoose_CheckedChanged(object sender, EventArgs e)
        {
            if (cbChoose.Checked) { for (int i = 0; i < cblField.Items.Count; i++) { cblField.Items[i].Selected = true; } }
            else { cblField.ClearSelection(); }
        }
        /// <summary>
        /// A new department keeps the same date, so only the evaluation list, staff list and
        /// scoring items are rebuilt, in the order viewStaff needs.
        /// </summary>
        protected void ddlDepartment_SelectedIndexChanged(object sender, EventArgs e)
        {
            viewList();
            viewStaff();
            viewlevel();
        }
        protected void btTiaojiao_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/m/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // lbLevel is filled only by btCount and emptied by viewlevel, so a grade must have
            // been calculated since the last rebind.
            if (lbLevel.Text == "") { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先计算得分和等第。')</script>"); return; };
            // projectbid and point are parallel arrays indexed by GridView2 row: the item id from
            // hidden cell 1, and the value chosen in that row's RadioButtonList.
            string[] projectbid = new string[GridView2.Rows.Count];
            double[] point = new double[GridView2.Rows.Count];
            for (int i = 0; i < GridView2.Rows.Count; i++)
            {
                projectbid[i] = GridView2.Rows[i].Cells[1].Text.Trim();
                RadioButtonList rbl1 = (RadioButtonList)GridView2.Rows[i].Cells[2].FindControl("RadioButtonList1");
                point[i] = Convert.ToDouble(rbl1.Text.Trim());
            }
            bool bchoose = false;
            for (int i = 0; i < cblField.Items.Count; i++)
            {
                if (cblField.Items[i].Selected)
                {
                    // Makes one Addlevaluation call per ticked person, all with the same arrays,
                    // score and grade. The loop stops at the first failed or zero-row result, and
                    // people submitted before that stay submitted.
                    trinfo = evaluationBLL.Addlevaluation(projectbid, point, cblField.Items[i].Value, ddlDate.Text.Trim(), mg.mgid, lbCount.Text, lbLevel.Text);
                    if (trinfo.strException != null || trinfo.rowsnum < 1)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + (trinfo.strException ?? "提交考核结果异常。") + "')</script>");
                        return;
                    }
                    bchoose = true;
                }
            }
            // If no one was ticked, nothing was sent and the user is asked to choose staff first.
            if (!bchoose)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择被评价员工后提交。')</script>"); return; }
            // Rebuilding removes the newly evaluated people from the checkbox list and clears the
            // score, ready for the next group.
            viewList();
            viewStaff();
            viewlevel();
            cbChoose.Checked = false;
            cblField.ClearSelection();
        }
        protected void btCount_Click(object sender, EventArgs e)
        {
            if (ddlDepartment.Items.Count > 0)
            {
                dsinfo = projectB_Bll.selectFieldAndDepartment(ddlDepartment.Text.Trim());
                // Scoring goes ahead only when the fresh item query has as many rows as the grid
                // shows; otherwise nothing is calculated and no message appears. Rows are paired
                // by position, and a row whose 列名 differs from the hidden cell is left out of both
                // sums.
                if (dsinfo.ds.Tables[0].Rows.Count == GridView2.Rows.Count)
                {
                    int fz = 0; int fm = 0; double level;
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        if (dsinfo.ds.Tables[0].Rows[i]["列名"].ToString().Trim() == GridView2.Rows[i].Cells[1].Text.Trim())
                        {
                            // Each item's weight is read from the column named after the selected
                            // department. fm sums the weights and fz sums chosen value times
                            // weight. Example: weights 3 and 2 with choices 5 and 4 give fz = 15 +
                            // 8 = 23 and fm = 5.
                            fm += Convert.ToInt32(dsinfo.ds.Tables[0].Rows[i][ddlDepartment.Text.Trim()].ToString().Trim(), mg.cu());
                            RadioButtonList rbl1 = (RadioButtonList)GridView2.Rows[i].Cells[2].FindControl("RadioButtonList1");
                            // An unanswered row stops the calculation with an alert before any
                            // label changes.
                            if (rbl1.SelectedIndex >= 0)
                            { fz += Convert.ToInt32(rbl1.Text.Trim(), mg.cu()) * Convert.ToInt32(dsinfo.ds.Tables[0].Rows[i][ddlDepartment.Text.Trim()].ToString().Trim(), mg.cu()); }
                            else { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请给所有项目打分。')</script>"); return; };
                        }
                    }
                    // The weighted mean is scaled by 20: the example above gives 20 × 23 / 5 = 92,
                    // and a choice of 5 on every item gives 100. If all weights are zero the
                    // result is NaN, so no grade threshold matches and lbLevel stays empty.
                    level = 20.00 * fz / fm;
                    // Only the displayed value is rounded to two places. This label text is what
                    // btTiaojiao submits as the score.
                    lbCount.Text = Math.Round(level, 2).ToString();
                    dsinfo = levelBLL.selectlevel();
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        // Takes the first grade row whose levelnum the score reaches, so the
                        // result depends on the row order selectlevel returns. With thresholds
                        // listed highest first, a score of 92 gets the highest grade at or below
                        // 92.
                        for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                        {
                            if (level >= Convert.ToInt32(dsinfo.ds.Tables[0].Rows[i]["levelnum"].ToString().Trim(), mg.cu()))
                            {
                                lbLevel.Text = dsinfo.ds.Tables[0].Rows[i]["levelname"].ToString().Trim();
                                break;
                            }
                        }
                    }
                    // Locks the answers so the shown grade matches what btTiaojiao will submit;
                    // viewlevel unlocks them.
                    GridView2.Enabled = false;
                }
            }
            else
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有评价对象。')</script>"); return; };
        }
        /// <summary>
        /// A new date can change the scope and so the department list, so the whole chain after
        /// ddlDate is rebuilt.
        /// </summary>
        protected void ddlDate_SelectedIndexChanged(object sender, EventArgs e)
        {
            viewDepartment();
            viewList();
            viewStaff();
            viewlevel();
        }
        protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the item id column from the rendered page for every row, header included;
            // btCount and btTiaojiao still read it through Cells[1].
            e.Row.Cells[1].Visible = false;
        }
        protected void imgBHome_Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/main.aspx");
        }
        protected void imgBExit_Click(object sender, ImageClickEventArgs e)
        {
            // Clearing the session logs the user out; this page's handlers send anyone without
            // Session["mg"] back to the login page.
            Session.RemoveAll();
            Response.Redirect("/m/default.aspx");
        }
    }
}
