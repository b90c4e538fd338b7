/*
 * Lets a logged-in user score staff. It lists the open evaluation dates, the departments in scope,
 * the staff this user has not yet scored, the selected person's summary with attachments, and a
 * grid of scoring items. The view methods run in a fixed order because each one reads controls
 * filled by the one before: the date drives the department, the department drives the finished
 * list and the staff list, and the finished grid filters the staff. btCount_Click writes a
 * weighted score and a level into labels, and btTiaojiao_Click requires that level before saving
 * one record per checked person.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.kh.show
{
    /// <summary>
    /// 审计监督-考核评价-展示-填写评价
    /// </summary>
    public partial class kh_evaluate : System.Web.UI.Page
    {
        LS_Staff staffBLL = new LS_Staff();
        /// <summary>
        /// A shared scratch result that every method overwrites, so its contents are only
        /// meaningful right after the call that filled it.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        LS_Departmentandpost departmentandpostBLL = new LS_Departmentandpost();
        KH.BLL.KH_Evaluation evaluationBLL = new KH.BLL.KH_Evaluation();
        KH.BLL.KH_ProjectB projectB_Bll = new KH.BLL.KH_ProjectB();
        KH.BLL.KH_Level levelBLL = new KH.BLL.KH_Level();
        KH.BLL.KH_Summary summaryBLL = new KH.BLL.KH_Summary();
        /// <summary>
        /// Rebuilt from the session's Mg object by several methods before use. btCount_Click uses
        /// it without rebuilding it.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        LsClass lspub = new LsClass();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first request. Postbacks rely on view state and the event handlers
            // below.
            if (!Page.IsPostBack)
            {
                viewddlDate();
                viewDepartment();
                viewList();
                viewStaff();
                viewContent();
                viewlevel();
            }
        }

        /// <summary>
        /// 显示评价时间
        /// </summary>
        void viewddlDate()
        {
            dsinfo = evaluationBLL.selectevaluationdate_lock("未锁");
            // Every service call reports failure through strException, and a non-null value shows
            // an alert and stops this method.
            if (dsinfo.strException != null)
            {
                //弹出错误信息
                Page.ClientScript.RegisterStartupScript(this.GetType(),
                                        "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                //显示评价时间
                ddlDate.Items.Clear();
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    // Only dates whose scope is 所有 or 所属机构 are listed. If every row has another
                    // scope, ddlDate stays empty and the later view methods skip their
                    // date-dependent work.
                    if (dsinfo.ds.Tables[0].Rows[i]["scope"].ToString() == "所有" 
                        || dsinfo.ds.Tables[0].Rows[i]["scope"].ToString() == "所属机构")
                    {
                        ddlDate.Items.Add(dsinfo.ds.Tables[0].Rows[i]["evaluationdate"].ToString());
                    }
                }
            }
            else
            {
                //没有考核评价展示
                Page.ClientScript.RegisterStartupScript(this.GetType(),
                                        "", "<script>alert('没有开放考核评价。');window.location.href='kh.aspx'</script>");
                // With no open date, the alert sends the browser to kh.aspx and the staff block is
                // hidden.
                divStaff.Visible = false;
            }
        }
        /// <summary>
        /// 显示评价部门
        /// </summary>
        void viewDepartment()
        {
            //判断session
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = new GARTATRO.Model.mg { mgid = ((Mg)Session["mg"]).MgId, mgname = ((Mg)Session["mg"]).MgName, mgdep = ((Mg)Session["mg"]).MgdDep, mgrank = ((Mg)Session["mg"]).MgRank };

            if (ddlDate.Items.Count > 0)
            {
                //得到评价的范围 所有/所属机构
                dsinfo = evaluationBLL.selectevaluationdate(ddlDate.Text.Trim());
                if (dsinfo.strException != null)
                {
                    //弹出错误信息
                    Page.ClientScript.RegisterStartupScript(this.GetType(),
                                            "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    //评价范围
                    string scope = dsinfo.ds.Tables[0].Rows[0]["scope"].ToString().Trim();
                    switch (scope)
                    {
                        // All departments are bound, using the "department" column as the item
                        // text.
                        case "所有":
                            //显示所有部门
                            dsinfo = departmentandpostBLL.selectdepartment();
                            if (dsinfo.strException != null)
                            {
                                //弹出错误信息
                                Page.ClientScript.RegisterStartupScript(this.GetType(),
                                                        "", "<script>alert('" + dsinfo.strException + "')</script>");
                                return;
                            }
                            ddlDepartment.Items.Clear();
                            ddlDepartment.DataSource = dsinfo.ds;
                            ddlDepartment.DataTextField = "department";
                            ddlDepartment.DataBind();
                            break;
                        // The user is limited to their own department, taken from the session.
                        case "所属机构":
                            //显示用户所属单位
                            ddlDepartment.Items.Clear();
                            ddlDepartment.Items.Add(mg.mgdep);
                            break;
                        // Any other scope leaves ddlDepartment as it was.
                        default:
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// 绑定已完成评价列表
        /// </summary>
        void viewList()
        {
            //判断session
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = new GARTATRO.Model.mg { mgid = ((Mg)Session["mg"]).MgId, mgname = ((Mg)Session["mg"]).MgName, mgdep = ((Mg)Session["mg"]).MgdDep, mgrank = ((Mg)Session["mg"]).MgRank };

            // Loads the evaluations this user has already finished for the chosen date and
            // department. viewStaff filters on this grid, so this must be bound first.
            dsinfo = evaluationBLL.selectEvaluation(ddlDate.Text.Trim(), ddlDepartment.Text.Trim(), mg.mgid);
            if (dsinfo.strException != null)
            {
                //弹出错误信息
                Page.ClientScript.RegisterStartupScript(this.GetType(),
                                        "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }
        /// <summary>
        /// 绑定被评价人员名单和姓名
        /// </summary>
        void viewStaff()
        {
            // Without a department there is no one to evaluate, so only an alert is shown.
            if (ddlDepartment.Items.Count > 0)
            {
                cblField.Items.Clear();
                ddlStaff.Items.Clear();
                // Fetches the department's staff, with an empty second filter argument.
                dsinfo = new datasetinfo { ds = staffBLL.GetStaff(ddlDepartment.Text.Trim(), "").Ds };
                //循环过滤已完成评价的人员名单和姓名
                if (GridView1.Rows.Count > 0)
                {
                    string[] mylist = new string[GridView1.Rows.Count];
                    for (int i = 0; i < GridView1.Rows.Count; i++)
                    {
                        // Column index 2 of GridView1 is treated as the staff number. It must hold
                        // the same value as the 人员编号 column, or finished people are not filtered
                        // out.
                        mylist[i] = GridView1.Rows[i].Cells[2].Text;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        for (int j = 0; j < dsinfo.ds.Tables[0].Rows.Count; j++)
                        {
                            // Keeps only staff whose number is not in the finished list. For
                            // example, if staff 001 and 002 exist and 001 appears in GridView1,
                            // only 002 is offered.
                            if (!mylist.Contains(dsinfo.ds.Tables[0].Rows[j]["人员编号"].ToString()))
                            {
                                ListItem li = new ListItem();
                                li.Text = dsinfo.ds.Tables[0].Rows[j]["姓名"].ToString();
                                li.Value = dsinfo.ds.Tables[0].Rows[j]["人员编号"].ToString();
                                cblField.Items.Add(li);
                                ddlStaff.Items.Add(li);
                            }
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < dsinfo.ds.Tables[0].Rows.Count; j++)
                    {
                        ListItem li = new ListItem();
                        li.Text = dsinfo.ds.Tables[0].Rows[j]["姓名"].ToString();
                        li.Value = dsinfo.ds.Tables[0].Rows[j]["人员编号"].ToString();
                        cblField.Items.Add(li);
                        ddlStaff.Items.Add(li);
                    }
                }
                // The lists were rebuilt, so the select-all box is reset to match.
                cbChoose.Checked = false;
            }
            else
            {
                //弹出消息框
                Page.ClientScript.RegisterStartupScript(this.GetType(),
                                        "", "<script>alert('没有评价对象。')</script>");
            }
        }
        /// <summary>
        /// 得到下拉框选择的被评价人员的考核总结明细
        /// </summary>
        void viewContent()
        {
            //判断session
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = new GARTATRO.Model.mg { mgid = ((Mg)Session["mg"]).MgId, mgname = ((Mg)Session["mg"]).MgName, mgdep = ((Mg)Session["mg"]).MgdDep, mgrank = ((Mg)Session["mg"]).MgRank };
            // Needs both a date and a staff entry. Otherwise the summary labels keep whatever they
            // showed before.
            if (ddlDate.Items.Count > 0 && ddlStaff.Items.Count > 0)
            {
                // Uses the selected staff number, which on first load is the first person in
                // ddlStaff.
                dsinfo = summaryBLL.selectEvaluation(ddlStaff.SelectedValue, ddlDate.Text);
                if (dsinfo.strException != null)
                {
                    //弹出消息框
                    Page.ClientScript.RegisterStartupScript(this.GetType(),
                                        "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // Attachments are cleared before the row check, so a person without a summary
                // shows none.
                BulletedList1.Items.Clear();//清空附件名称
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lbEvaluationdate.Text = dsinfo.ds.Tables[0].Rows[0]["evaluationdate"].ToString();
                    lbSummarydate.Text = dsinfo.ds.Tables[0].Rows[0]["summarydatime"].ToString();
                    lbContent.Text = dsinfo.ds.Tables[0].Rows[0]["summarycontent"].ToString();
                    //显示附件名称
                    if (dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim() != "")
                    {
                        // The attachment column holds names separated by '|'. For example,
                        // "a.doc|b.pdf" yields two entries, and their text later becomes the file
                        // name in BulletedList1_Click.
                        string[] arrayA = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                        for (int i = 0; i < arrayA.Length; i++)
                        {
                            BulletedList1.Items.Add(arrayA[i]);
                        }
                    }
                }
                else
                {
                    lbEvaluationdate.Text = "";
                    lbSummarydate.Text = "";
                    lbContent.Text = "";
                }
            }
        }

        /// <summary>
        /// 显示评分表
        /// </summary>
        void viewlevel()
        {
            // The scoring items depend on the department. Rebinding re-enables the grid and clears
            // the score and level, so an earlier calculation cannot be submitted against a new
            // item set.
            dsinfo = projectB_Bll.selectFieldAndDepartment(ddlDepartment.Text.Trim());
            if (dsinfo.strException != null)
            {
                //弹出消息框
                Page.ClientScript.RegisterStartupScript(this.GetType(),
                                        "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView2.Enabled = true;
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
            lbCount.Text = "";
            lbLevel.Text = "";
        }
        /// <summary>
        /// 选择被评价人员
        /// </summary>
        protected void cbChoose_CheckedChanged(object sender, EventArgs e)
        {
            if (cbChoose.Checked)
            {
                //全选
                for (int i = 0; i < cblField.Items.Count; i++)
                {
                    cblField.Items[i].Selected = true;
                }
            }
            else
            {
                //全不选
                cblField.ClearSelection();
            }
        }

        /// <summary>
        /// 改变部门
        /// </summary>
        protected void ddlDepartment_SelectedIndexChanged(object sender, EventArgs e)
        {
            // viewList runs before viewStaff because viewStaff filters on GridView1.
            viewList();
            viewStaff();
            viewlevel();
        }

        /// <summary>
        /// 提交评价
        /// </summary>
        protected void btTiaojiao_Click(object sender, EventArgs e)
        {
            //判断session
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = new GARTATRO.Model.mg { mgid = ((Mg)Session["mg"]).MgId, mgname = ((Mg)Session["mg"]).MgName, mgdep = ((Mg)Session["mg"]).MgdDep, mgrank = ((Mg)Session["mg"]).MgRank };
            // An empty level means btCount_Click has not run since the last viewlevel, or no level
            // threshold matched.
            if (lbLevel.Text == "")
            {
                //弹出消息框
                Page.ClientScript.RegisterStartupScript(this.GetType(),
                                        "", "<script>alert('请先计算得分和等第。')</script>");
                return;
            }
            // arrayA gets the item codes from the hidden cell 1 and arrayB the chosen scores from
            // the radio list in cell 2. The same index pairs an item with its score.
            string[] arrayA = new string[GridView2.Rows.Count];
            double[] arrayB = new double[GridView2.Rows.Count];
            for (int i = 0; i < GridView2.Rows.Count; i++)
            {
                arrayA[i] = GridView2.Rows[i].Cells[1].Text.Trim();

                RadioButtonList rbl = (RadioButtonList)GridView2.Rows[i].Cells[2].FindControl("RadioButtonList1");

                arrayB[i] = Convert.ToDouble(rbl.Text.Trim());
            }
            
            // Records whether at least one person was submitted.
            bool pd=false;
            //提交打分
            for (int i = 0; i < cblField.Items.Count; i++)
            {
                if (cblField.Items[i].Selected == true)
                {
                    // One save per checked person. The scores are converted to decimal, and the
                    // score and level label texts are passed as displayed.
                    TransitInfo tr = new KH.BLL.KHEvaluation().Addlevaluation(arrayA, Array.ConvertAll(arrayB, d => (decimal)d), cblField.Items[i].Value, ddlDate.Text.Trim(), mg.mgid, lbCount.Text, lbLevel.Text);
                    // A failure or zero affected rows alerts and stops. People already saved
                    // earlier in this loop stay saved.
                    if (tr.StrException != null || tr.SuccessRows < 1)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + (tr.StrException ?? "提交考核结果异常。") + "')</script>");
                        return;
                    }
                    pd = true;
                }
            }
            // No person was checked, so nothing was saved.
            if (pd == false )
            {

                //弹出消息框
                Page.ClientScript.RegisterStartupScript(this.GetType(),
                                        "", "<script>alert('请选择被评价员工后提交。')</script>");
                 return;
            }
                //重新显示
                viewList();
            viewStaff();
            viewlevel();
            cbChoose.Checked = false;
            cblField.ClearSelection();
        }
        /// <summary>
        /// 计算得分总得分，得到等第
        /// </summary>
        protected void btCount_Click(object sender, EventArgs e)
        {
            if (ddlDepartment.Items.Count > 0)
            {
                dsinfo = projectB_Bll.selectFieldAndDepartment(ddlDepartment.Text.Trim());
                // The score is computed only when the fresh item query and the grid have the same
                // row count. Otherwise nothing happens and no message is shown.
                if (dsinfo.ds.Tables[0].Rows.Count == GridView2.Rows.Count)
                {
                    double d = 0;//职位权重总和
                    double r = 0;//总得分
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        // Rows are matched by position, comparing the 列名 column with the hidden
                        // code cell. A mismatched row adds neither weight nor score and is not
                        // checked for a selection.
                        if (dsinfo.ds.Tables[0].Rows[i]["列名"].ToString().Trim() == GridView2.Rows[i].Cells[1].Text.Trim())
                        {
                            // The weight is read from the column named after the selected
                            // department and parsed as an integer.
                            d = d + Convert.ToInt32(dsinfo.ds.Tables[0].Rows[i][ddlDepartment.Text.Trim()].ToString().Trim(), mg.cu());
                            RadioButtonList rbl = (RadioButtonList)GridView2.Rows[i].Cells[2].FindControl("RadioButtonList1");
                            if (rbl.SelectedIndex >= 0)
                            {
                                r = r + Convert.ToInt32(rbl.Text.Trim(), mg.cu()) * Convert.ToInt32(dsinfo.ds.Tables[0].Rows[i][ddlDepartment.Text.Trim()].ToString().Trim(), mg.cu());
                            }
                            else
                            {
                                //弹出消息框
                                Page.ClientScript.RegisterStartupScript(this.GetType(),
                                                        "", "<script>alert('请给所有项目打分。')</script>");
                                return;
                            }
                        }
                    }
                    // The score is 20 times the weighted mean of the scores. For example, weights
                    // 3 and 2 with scores 4 and 5 give r = 12 + 10 = 22 and d = 5, so count = 20 ×
                    // 22 / 5 = 88.
                    double count = (20 * r / d);
                    // The label shows the value rounded to two places, but the level comparison
                    // below uses the unrounded value.
                    lbCount.Text = Math.Round(count, 2).ToString(); //得分加权平均
                    //得到等第
                    dsinfo = levelBLL.selectlevel();
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                        {
                            // The first level row whose levelnum is not above count wins, so the
                            // result depends on the order selectlevel returns. With thresholds
                            // returned as 90, 80, 60 and a count of 88, the 80 level is chosen. If
                            // none matches, lbLevel stays empty.
                            if (count >= Convert.ToInt32(dsinfo.ds.Tables[0].Rows[i]["levelnum"].ToString().Trim(), mg.cu()))
                            {
                                lbLevel.Text = dsinfo.ds.Tables[0].Rows[i]["levelname"].ToString().Trim();
                                break;
                            }
                        }
                    }
                    // Locks the grid so the scores cannot change between calculating and
                    // submitting.
                    GridView2.Enabled = false;
                }
            }
            else
            {
                //弹出消息框
                Page.ClientScript.RegisterStartupScript(this.GetType(),
                                        "", "<script>alert('没有评价对象。')</script>");
                return;
            }
        }
        /// <summary>
        /// 改变评价时间
        /// </summary>
        protected void ddlDate_SelectedIndexChanged(object sender, EventArgs e)
        {
            viewDepartment();
            viewList();
            viewStaff();
            viewlevel();
        }

        /// <summary>
        /// 隐藏评价项目编号
        /// </summary>
        protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the item-code column in every row, including the header. The code still reads
            // Cells[1].Text on the server when scoring and submitting.
            e.Row.Cells[1].Visible = false;
        }

        /// <summary>
        /// 改变被评价人员
        /// </summary>
        protected void ddlStaff_SelectedIndexChanged(object sender, EventArgs e)
        {
            viewContent();
        }

        /// <summary>
        /// 添加被评价人员
        /// </summary>
        protected void btAdd_Click(object sender, EventArgs e)
        {
            // Ticks the checkbox whose value matches the dropdown selection, and does nothing when
            // there is no such item.
            ListItem item = cblField.Items.FindByValue(ddlStaff.SelectedValue);
            if (item != null)
            {
                item.Selected = true;
            }
        }
        /// <summary>
        /// 下载附件
        /// </summary>  
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            if (e.Index < 0 || e.Index >= BulletedList1.Items.Count)
            {
                return;
            }
            string fileName = BulletedList1.Items[e.Index].Text;
            // Both the date folder and the file name must be single path segments before a path is
            // built from them.
            if (!IsSinglePathSegment(ddlDate.Text) || !IsSinglePathSegment(fileName))
            {
                return;
            }
            // Builds the relative folder kh\zongjie\<date text>\. The file name is passed
            // separately to LsClass.DownFile.
            string strPath = "kh\\zongjie\\"+ddlDate.Text+"\\";
            lspub.DownFile(strPath, fileName, this.Page);
        }

        /// <summary>
        /// 判断名称是否为单级文件或文件夹名
        /// </summary>
        private static bool IsSinglePathSegment(string name)
        {
            // Rejects null or empty names, names made only of dots and spaces such as "." or "..",
            // and any name containing \, / or :. So "a.doc" passes and "..\a.doc" fails.
            return !string.IsNullOrEmpty(name)
                && name.Trim('.', ' ').Length > 0
                && name.IndexOfAny(new[] { '\\', '/', ':' }) < 0;
        }
    }
}
