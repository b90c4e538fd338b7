/*
 * Lets a logged-in manager with the required permission score staff of their own department for an
 * open evaluation period. The first request after the permission check fills the period list, a
 * grid of records already submitted for that period and department, a list of department staff not
 * yet in that grid, the selected person's summary, and a grid of items to score. The user picks a
 * value per item, computes a weighted score and level, ticks staff, then submits the same result
 * for each ticked person. The dsinfo and mg fields are reused by every method, and the loaders
 * depend on each other's controls, so their call order matters.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Web.kh.show
{
    public partial class departmentevaluate : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Permission lsPBLL = new GARTATRO.BLL.LS_Permission();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        /// <summary>
        /// Shared query result holder; each loader and handler overwrites it, so only the most
        /// recent query's data is valid.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        KH.BLL.KH_Evaluation evaluationBLL = new KH.BLL.KH_Evaluation();
        KH.BLL.KH_ProjectB projectB_Bll = new KH.BLL.KH_ProjectB();
        KH.BLL.KH_Level levelBLL = new KH.BLL.KH_Level();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();
        KH.BLL.KH_Summary summaryBLL = new KH.BLL.KH_Summary();
        protected void Page_Load(object sender, EventArgs e)
        {
            #region A user privilege
            // Response.Redirect ends the request by default, so the cast below only runs when a
            // session value exists.
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            //检查该用户是否有该项操作 
            if (string.Equals(lsPBLL.SelectPermissionStaff(mg.mgid, "考核"), "t"))
            {
                // Runs only on the first request; on postbacks the controls keep their state and
                // the event handlers refresh only what they change.
                if (!IsPostBack)
                {
                    // The order is required: ddlDate feeds viewList, viewList binds GridView1,
                    // viewStaff reads GridView1, and viewContent needs the ddlStaff items that
                    // viewStaff creates.
                    viewddlDate(); viewList(); viewStaff(); viewContent(); viewlevel();//考评信息
                }
            }
            else
            { Response.Write("<script>alert('您没有管理权限。')</script>"); Response.End(); }
            #endregion
        }

        #region  显示数据   DataBind()
        private void viewddlDate()
        {
            dsinfo = evaluationBLL.selectevaluationdate_lock("未锁");//得到考核周期
            // Query errors come back as text in strException rather than as exceptions; the text
            // is shown in an alert and loading stops.
            if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            else
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // The list is cleared only when periods exist; with none, the alert sends the
                    // browser to kh.aspx and the old items stay.
                    ddlDate.Items.Clear();
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        // Each item's text and value are both the period string, so ddlDate.Text
                        // is the period passed to every later query.
                        ddlDate.Items.Add(dsinfo.ds.Tables[0].Rows[i]["evaluationdate"].ToString());
                    }
                }
                else { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有开放考核评价。');window.location.href='kh.aspx'</script>"); }
            }
        }
        private void viewList()
        {
            #region 判断是否登录
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            #endregion
            // The "1" argument matches the one Addlevaluation receives on submit, so this grid
            // lists exactly the records this page writes.
            dsinfo = evaluationBLL.selectEvaluation(ddlDate.Text.Trim(), mg.mgdep, "1");//得到人员信息
            if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            else
            {
                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();
            }
        }
        private void viewStaff()
        {
            #region 判断是否登录
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            #endregion
            // Both lists are emptied first so repeated calls after a submit or a period change do
            // not add duplicates.
            cblField.Items.Clear(); ddlStaff.Items.Clear();
            dsinfo = staffBLL.selectstaff_Department("", mg.mgdep, "");//得到人员信息
            if (GridView1.Rows.Count > 0)
            {
                string[] pName = new string[GridView1.Rows.Count];
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    // Cell 2 of GridView1 is compared with the staff number column below, so it
                    // must hold staff numbers of people already evaluated.
                    pName[i] = GridView1.Rows[i].Cells[2].Text;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        // Excludes anyone already evaluated; for example, if the grid shows 001
                        // and the department has 001 and 002, only 002 is listed.
                        if (!pName.Contains(dsinfo.ds.Tables[0].Rows[i]["人员编号"].ToString()))
                        {
                            ListItem staff = new ListItem();
                            staff.Text = dsinfo.ds.Tables[0].Rows[i]["姓名"].ToString();
                            staff.Value = dsinfo.ds.Tables[0].Rows[i]["人员编号"].ToString();
                            cblField.Items.Add(staff);
                            ddlStaff.Items.Add(staff);
                        }
                    }
                }
            }
            else
            {
                // With no evaluated rows, every department member is offered.
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    ListItem staff = new ListItem();
                    staff.Text = dsinfo.ds.Tables[0].Rows[i]["姓名"].ToString();
                    staff.Value = dsinfo.ds.Tables[0].Rows[i]["人员编号"].ToString();
                    cblField.Items.Add(staff);
                    ddlStaff.Items.Add(staff);
                }
            }
            // The select-all box is unchecked because the rebuilt list has nothing selected.
            cbChoose.Checked = false;
        }
        private void viewContent()
        {
            #region 判断是否登录
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            #endregion
            // Without a period or a staff member nothing is queried, and the labels keep whatever
            // they showed before.
            if (ddlDate.Items.Count > 0 && ddlStaff.Items.Count > 0)
            {
                // Only the first returned summary row is displayed.
                dsinfo = summaryBLL.selectEvaluation(ddlStaff.SelectedValue, ddlDate.Text);//得到员工总结
                if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                else
                {
                    BulletedList1.Items.Clear();
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        lbEvaluationdate.Text = dsinfo.ds.Tables[0].Rows[0]["evaluationdate"].ToString();
                        lbSummarydate.Text = dsinfo.ds.Tables[0].Rows[0]["summarydatime"].ToString();
                        lbContent.Text = dsinfo.ds.Tables[0].Rows[0]["summarycontent"].ToString();
                        if (dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim() != "")
                        {
                            // The attachment field holds file names separated by '|';
                            // "a.doc|b.pdf" gives two clickable entries handled by
                            // BulletedList1_Click.
                            string[] fjmc = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                            for (int i = 0; i < fjmc.Length; i++)
                            {
                                BulletedList1.Items.Add(fjmc[i]);
                            }
                        }
                    }
                    else
                    {
                        // The attachment list was already cleared above, so only the labels need
                        // resetting here.
                        lbEvaluationdate.Text = ""; lbSummarydate.Text = ""; lbContent.Text = "";
                    }
                }
            }
        }
        private void viewlevel()
        {
            #region 判断是否登录
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            #endregion
            // Returns the items this department scores; each row's column named after the
            // department holds the item's weight used by btCount_Click.
            dsinfo = projectB_Bll.selectFieldAndDepartment(mg.mgdep);
            if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            else
            {
                // Re-enables the grid that btCount_Click disables, and clearing lbLevel forces a
                // new computation before btTiaojiao_Click will submit.
                GridView2.Enabled = true;
                GridView2.DataSource = dsinfo.ds;
                GridView2.DataBind();
                lbCount.Text = ""; lbLevel.Text = "";
            }
        }
        #endregion

        protected void cbChoose_CheckedChanged(object sender, EventArgs e)
        {
            if (cbChoose.Checked)
            {
                for (int i = 0; i < cblField.Items.Count; i++)
                {
                    cblField.Items[i].Selected = true;
                }
            }
            else { cblField.ClearSelection(); }
        }
        protected void btTiaojiao_Click(object sender, EventArgs e)
        {
            #region 判断是否登陆（是否是管理员登录）
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            #endregion
            // An empty level means no computation since the last reset by viewlevel.
            if (lbLevel.Text == "")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先计算得分和等第。')</script>");
            }
            else
            {
                // Item names and chosen values are gathered into arrays aligned by row index, so
                // finame[i] and k[i] describe the same item.
                string[] finame = new string[GridView2.Rows.Count];
                double[] k = new double[GridView2.Rows.Count];
                bool a = false;
                for (int i = 0; i < GridView2.Rows.Count; i++)
                {
                    // Column 1 is hidden in the page by GridView2_RowCreated but still holds the
                    // item name read here.
                    finame[i] = GridView2.Rows[i].Cells[1].Text.Trim();
                    RadioButtonList rb = (RadioButtonList)GridView2.Rows[i].Cells[2].FindControl("RadioButtonList1");
                    k[i] = Convert.ToDouble(rb.Text.Trim());
                }
                // Every ticked person receives the same item values, score and level; a failure
                // stops the loop, and those already written stay written.
                for (int i = 0; i < cblField.Items.Count; i++)
                {
                    if (cblField.Items[i].Selected)
                    {
                        trinfo = evaluationBLL.Addlevaluation(finame, k, cblField.Items[i].Value, ddlDate.Text.Trim(), "1", lbCount.Text, lbLevel.Text);//受评部门提交考核结果
                        // A call counts as failed when it reports an error or affects no rows; the
                        // generic message covers the case without error text.
                        if (trinfo.strException != null || trinfo.rowsnum < 1)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + (trinfo.strException ?? "提交考核结果异常。") + "')</script>");
                            return;
                        }
                        a = true;
                    }
                }
                // The check comes after the loop, so it fires only when nobody was ticked.
                if (!a)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择被评价员工后提交。')</script>");
                    return;
                }
                // Reloading moves the newly evaluated people into GridView1 and so out of the
                // staff lists, and viewlevel resets scores and the result.
                viewList();
                viewStaff();
                viewlevel();
                cbChoose.Checked = false;
                cblField.ClearSelection();
            }
        }
        protected void btCount_Click(object sender, EventArgs e)
        {
            #region 判断是否登陆（是否是管理员登录）
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            #endregion
            dsinfo = projectB_Bll.selectFieldAndDepartment(mg.mgdep);//查出该部门要考核的项目
            // Computes only when the database item count equals the grid row count; otherwise
            // nothing happens and no message appears.
            if (dsinfo.ds.Tables[0].Rows.Count == GridView2.Rows.Count)
            {
                int n = 0; int k = 0;
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    // Database rows and grid rows are paired by position, and a pair is counted
                    // only when the item names agree.
                    if (dsinfo.ds.Tables[0].Rows[i]["列名"].ToString().Trim() == GridView2.Rows[i].Cells[1].Text.Trim()) //判断是否是所要考核的项目
                    {
                        // n sums the weights of matched items, parsed with the culture from
                        // mg.cu().
                        n += Convert.ToInt32(dsinfo.ds.Tables[0].Rows[i][mg.mgdep].ToString().Trim(), mg.cu());//得到该部门所要考核的总分
                        RadioButtonList rb = (RadioButtonList)GridView2.Rows[i].Cells[2].FindControl("RadioButtonList1");
                        if (rb.SelectedIndex >= 0)
                        {
                            // k sums each chosen value times its weight; an unscored item stops
                            // the computation with an alert before any label changes.
                            k += Convert.ToInt32(rb.Text.Trim(), mg.cu()) * Convert.ToInt32(dsinfo.ds.Tables[0].Rows[i][mg.mgdep].ToString().Trim(), mg.cu());
                        }
                        else { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请给所有项目打分。')</script>"); return; }
                    }
                }
                // Example: weights 3 and 2 with values 5 and 4 give n = 5 and k = 15 + 8 = 23, so
                // m = 20 × 23 / 5 = 92.
                double m = 20.0 * k / n;
                // The displayed score is rounded to two decimals, but the level match below uses
                // the unrounded m.
                lbCount.Text = Math.Round(m, 2).ToString(mg.cu());//计算得分
                dsinfo = levelBLL.selectlevel();//与等第设置中的分数进行匹配
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        // The first row, in returned order, whose threshold m reaches sets the
                        // level; if none matches, lbLevel stays as it was.
                        if (m >= Convert.ToInt32(dsinfo.ds.Tables[0].Rows[i]["levelnum"].ToString().Trim(), mg.cu()))
                        {
                            lbLevel.Text = dsinfo.ds.Tables[0].Rows[i]["levelname"].ToString().Trim();
                            break;
                        }
                    }
                }
                // Locks the scores after computing so the submitted values equal those used for
                // the score; viewlevel unlocks the grid.
                GridView2.Enabled = false;
            }

        }
        /// <summary>
        /// A new period changes which staff are already evaluated, so the grid, the staff lists and
        /// the scoring grid are all reloaded.
        /// </summary>
        protected void ddlDate_SelectedIndexChanged(object sender, EventArgs e)
        {
            viewList();
            viewStaff();
            viewlevel();
        }
        protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides column 1 in every row, header included, while keeping its cell for server-side
            // reads.
            e.Row.Cells[1].Visible = false;
        }
        protected void ddlStaff_SelectedIndexChanged(object sender, EventArgs e)
        {
            viewContent();
        }
        protected void btAdd_Click(object sender, EventArgs e)
        {
            // Ticks the person chosen in the drop-down within the checkbox list; nothing happens
            // if that person is not listed.
            ListItem item = cblField.Items.FindByValue(ddlStaff.SelectedValue);
            if (item != null) { item.Selected = true; }
        }
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            // The folder is built from the selected period, and the clicked entry's text is passed
            // as the file name.
            lspub.DownFile("kh\\zongjie\\" + ddlDate.Text + "\\", BulletedList1.Items[e.Index].Text, Page);
        }
    }
}
