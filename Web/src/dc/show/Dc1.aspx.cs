/*
 * Shows a questionnaire to the signed-in user and saves that user's answers. On the first request,
 * ViewTitle fills ddlProject with the open titles this user may answer, using TitleTimeOut to keep
 * only those whose date window is current. ViewList then binds the selected title's questions to
 * DataList1. DataList1ItemDataBound builds each question's input control from its column type,
 * with ViewMatrix building the grid for matrix questions, and preselects the user's earlier
 * answers. BtSaveClick checks the deadline again and validates every question before any write; it
 * then deletes and re-inserts each question's answers and rebinds. dsinfo, trinfo and mg are
 * shared scratch fields that many calls overwrite, so a caller must finish reading dsinfo before
 * it calls anything that reassigns it.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Web.dc.show
{
    /// <summary>
    /// Code-behind for the questionnaire page; the protected control fields below are the controls
    /// this code reads and fills.
    /// </summary>
    public class Dc : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        /// <summary>
        /// Container around the whole questionnaire; it is hidden when there is nothing to answer
        /// or the deadline has passed.
        /// </summary>
        protected HtmlGenericControl zong;
        protected Label Label12;
        protected DropDownList ddlProject;
        protected Label lbTitle;
        /// <summary>
        /// Holds the selected title's remarks, written as raw markup by ViewList.
        /// </summary>
        protected HtmlGenericControl divRemarks;
        /// <summary>
        /// One item per question; each item template carries the hidden labels (question id, column
        /// type, required and repeat flags) that the save and bind code look up with FindControl.
        /// </summary>
        protected DataList DataList1;
        protected Button btSave;

        #region 声明
        readonly DC.BLL.DCRange rangeBLL = new DC.BLL.DCRange();
        readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Result of the last write call; a non-null StrException is the failure signal checked
        /// after every write.
        /// </summary>
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Result of the last query; it is reassigned by nearly every method, including
        /// TitleTimeOut and ViewMatrix, which are called from inside loops that also use it.
        /// </summary>
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Current user taken from Session["mg"]; MgId keys stored answers, MgdDep is matched
        /// against title ranges, and Cu() supplies the culture for every date and number parse or
        /// format.
        /// </summary>
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly DC.BLL.DCRunTime runtimeBLL = new DC.BLL.DCRunTime();
        readonly DC.BLL.DCProject projectBLL = new DC.BLL.DCProject();
        readonly DC.BLL.DCList listBLL = new DC.BLL.DCList();
        readonly DC.BLL.DCTitle titleBLL = new DC.BLL.DCTitle();
        /// <summary>
        /// Source of a question's options: plain options, or "Row" and "Column" items for matrix
        /// questions.
        /// </summary>
        readonly DC.BLL.DCItems dcItemsBLL = new DC.BLL.DCItems();
        #endregion

        /// <summary>
        /// 页面加载
        /// </summary>
        protected void Page_Load(Object sender, EventArgs e)
        {
            // Only the first request builds the title list and binds questions; on postbacks the
            // dropdown items and the DataList1 items come back from view state, so BtSaveClick can
            // read them.
            if (this.Page.IsPostBack == false)
            {
                // With no user in the session, Response.Redirect(url) ends the response, so the
                // cast below runs only with a user present.
                if (Session["mg"] == null)
                    Response.Redirect("/Default.aspx");
                mg = (GARTATRO.Model.Mg)Session["mg"];

                // Must run before the count test below, because ViewTitle is what fills
                // ddlProject.
                ViewTitle();

                if (this.ddlProject.Items.Count > 0)
                {//判断标题是否大于0个
                    // With a single eligible title there is nothing to choose, so the prompt and
                    // the selector are hidden; ViewTitle's own hiding is overridden here by the
                    // count.
                    if (this.ddlProject.Items.Count == 1)
                    {
                        this.Label12.Text = "";
                        this.ddlProject.Visible = false;
                    }
                    else
                    {
                        this.Label12.Text = "选择问卷：";
                        this.ddlProject.Visible = true;
                    }
                    // Binds the questions of the currently selected title; with no explicit
                    // choice, the dropdown's first item is the selected one.
                    ViewList();
                }
                else
                {
                    // No eligible title: the alert is shown and the whole questionnaire container
                    // is hidden.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有调查问卷')</script>");
                    this.zong.Visible = false;
                }
            }
        }

       
        /// <summary>
        /// 判断问题时间是否超时 0 未超时 1超时
        /// </summary>
        /// <param name="id"></param> 
        /// <returns></returns>
        private int TitleTimeOut(string id)
        {
            // Starts as timed out, so every failed lookup, missing row or unparsable date returns
            // 1, and only the explicit success paths return 0.
            int timeout = 1;//1超时
            dsinfo = titleBLL.SelectTitleId(id);//据开始日期及结束日期判断
            // A query error counts as timed out rather than open.
            if (dsinfo.StrException != null) return timeout;
            // Exactly one title row is required; zero rows or several rows both fall through to
            // the timed-out result.
            if (dsinfo.Ds.Tables[0].Rows.Count == 1)
            {
                DateTime datestart;
                DateTime dateend;
                try
                {
                    // Parsed with the user's culture; any parse failure makes the title count as
                    // timed out.
                    datestart = Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["datestart"].ToString(), mg.Cu());
                    dateend = Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["dateend"].ToString(), mg.Cu());
                }
                catch { return timeout; }

                // The window is half-open, [datestart, dateend): with an end of 10 Jan 00:00, a
                // check at exactly that instant is timed out, while a check at the start instant
                // is open.
                if (DateTime.Now >= dateend) return timeout;
                if (DateTime.Now < datestart) return timeout;

                // Only the state "开启" can be open; any other state value returns timed out even
                // inside the date window.
                if (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString() == "开启")
                {
                    // A second, finer check runs against the title's run-time periods; note that
                    // this overwrites the shared dsinfo.
                    dsinfo = runtimeBLL.SelectDcId(id);//据运行时间判断
                    if (dsinfo.StrException != null) return timeout;
                    // With no run-time rows, the date window alone decides and the title is open;
                    // with rows, "now" must fall inside at least one [datestar, dateend) period.
                    // For example, with periods 9:00–12:00 and 14:00–17:00, a check at 13:00 falls
                    // in neither and returns 1.
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                        {
                            datestart = Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[i]["datestar"].ToString(), mg.Cu());
                            dateend = Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[i]["dateend"].ToString(), mg.Cu());
                            if (DateTime.Now >= datestart && DateTime.Now < dateend)
                            {
                                // The first matching period is enough; the remaining periods are
                                // not examined.
                                return 0;
                            }
                        }
                    }
                    else return 0;
                }
            }
            return timeout;
        }

        /// <summary>
        /// 查询标题
        /// </summary>
        private void ViewTitle()
        {
            // ViewTitle is also guarded on its own, because it reads mg.MgdDep and TitleTimeOut
            // uses mg.Cu().
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];

            // Only titles whose state is "开启" are candidates; the time and range checks below
            // narrow them further.
            dsinfo = titleBLL.SelectTitle("开启");
            if (dsinfo.StrException != null)
            {
                // On a query error, an alert is shown and the dropdown stays empty, so Page_Load
                // then reports that there are no questionnaires.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // The titles table is kept in its own variable because SelectRange and
                // TitleTimeOut overwrite dsinfo on every pass through the loop.
                DataTable dtin = dsinfo.Ds.Tables[0];
                for (int i = 0; i < dtin.Rows.Count; i++)
                {
                    // Range rows decide who may see this title; a title with no range rows is
                    // never listed.
                    dsinfo = rangeBLL.SelectRange(dtin.Rows[i]["id"].ToString());
                    if (dsinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        // A range error stops the scan, so titles after the failing one are not
                        // added either.
                        return;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        // Only the first range row is compared: "所有机构" opens the title to every
                        // user, as long as it is inside its time window.
                        if (string.Equals(dsinfo.Ds.Tables[0].Rows[0]["range"].ToString(), "所有机构", StringComparison.Ordinal))
                        {
                            if (TitleTimeOut(dtin.Rows[i]["id"].ToString()) == 0)//未超时
                            {
                                var dd = new ListItem
                                {
                                    Text = dtin.Rows[i]["title"].ToString(),
                                    Value = dtin.Rows[i]["id"].ToString()
                                };
                                this.ddlProject.Items.Add(dd);
                                // This hiding is provisional; Page_Load sets the final visibility
                                // from the item count.
                                this.ddlProject.Visible = false;
                            }
                            // A title open to all users is never also tested against the
                            // department list.
                            continue;
                        }
                        // A first range row of "公开调查" excludes the title from this page entirely.
                        if (string.Equals(dsinfo.Ds.Tables[0].Rows[0]["range"].ToString(), "公开调查", StringComparison.Ordinal)) continue;

                        // Otherwise every range row is a department value, and the title is listed
                        // when the user's MgdDep equals one of them; for example, ranges {"A","B"}
                        // with MgdDep "B" are listed. The time check runs only after the
                        // department matches.
                        string[] dap = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("range")).ToArray();
                        if (dap.Contains(mg.MgdDep) && TitleTimeOut(dtin.Rows[i]["id"].ToString()) == 0)
                        {
                            var dd = new ListItem
                            {
                                Text = dtin.Rows[i]["title"].ToString(),
                                Value = dtin.Rows[i]["id"].ToString()
                            };
                            this.ddlProject.Items.Add(dd);
                            this.ddlProject.Visible = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 查询问题列表
        /// </summary>
        private void ViewList()
        {
            // Nothing is bound when no titles were listed, which leaves DataList1 and btSave as
            // they were.
            if (this.ddlProject.Items.Count > 0)
            {
                this.lbTitle.Text = this.ddlProject.SelectedItem.Text;//显示标题
                // The stored remarks are HTML-decoded and written as InnerHtml, so they render as
                // markup rather than as text.
                this.divRemarks.InnerHtml = Server.HtmlDecode(titleBLL.GetRemarks(this.ddlProject.SelectedValue));

                // The query result is bound directly; DataBind raises DataList1ItemDataBound once
                // per question, and each call overwrites dsinfo again.
                dsinfo = projectBLL.Select(this.ddlProject.SelectedValue);
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                this.DataList1.DataSource = dsinfo.Ds;
                this.DataList1.DataBind();
                // The save button appears only when the selected title has at least one question.
                if (this.DataList1.Items.Count == 0)
                {
                    this.btSave.Visible = false;
                }
                else
                {
                    this.btSave.Visible = true;
                }
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        protected void BtSaveClick(object sender, EventArgs e)
        {
            // The time window is checked again at submit, since the page can stay open past the
            // deadline; an expired title hides the form and nothing is validated or written.
            if (TitleTimeOut(ddlProject.SelectedValue) == 1)//判断是否超时
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('问卷已截止')</script>");
                this.zong.Visible = false;
                return;
            }
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];

            #region 判断必填项，重复项
            // First pass: validation only. Every required and repeat check runs before any write,
            // so the first failure returns with the stored answers untouched.
            for (int i = 0; i < this.DataList1.Items.Count; i++)
            {
                // The question text, used to name the question in the alerts.
                Label dan = (Label)this.DataList1.Items[i].FindControl("Label5");
                // Items without a question-id label are skipped in both passes.
                Label htc = (Label)this.DataList1.Items[i].FindControl("lbProjectId");
                if (htc != null)
                {
                    #region 是否必填项
                    Label lbNecessary = (Label)this.DataList1.Items[i].FindControl("lbNecessary");
                    // lbNecessary is made visible during data binding only for questions flagged
                    // "是", and here that visibility is what marks a question as required.
                    if (lbNecessary.Visible)
                    {
                        string lablecolumntype = ((Label)this.DataList1.Items[i].FindControl("Lablecolumntype")).Text;
                        // The check depends on the column type: text must contain non-whitespace,
                        // single and multiple choice need at least one selection, and a matrix
                        // needs a selection in every row.
                        switch (lablecolumntype)
                        {
                            case "文本":
                                TextBox tbItem = (TextBox)this.DataList1.Items[i].FindControl("tbItem");
                                if (string.IsNullOrWhiteSpace(tbItem.Text))
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dan.Text + "为必须完成项。')</script>");
                                    return;
                                }
                                break;
                            case "单选":
                                RadioButtonList rbdan1 = (RadioButtonList)this.DataList1.Items[i].FindControl("rbItem");
                                if (rbdan1.SelectedItem == null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dan.Text + "为必须完成项。')</script>");
                                    return;
                                }
                                break;
                            case "图片单选":
                                RadioButtonList rbdan2 = (RadioButtonList)this.DataList1.Items[i].FindControl("rbItem");
                                if (rbdan2.SelectedItem == null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dan.Text + "为必须完成项。')</script>");
                                    return;
                                }
                                break;
                            case "复选":
                                CheckBoxList cbItem = (CheckBoxList)this.DataList1.Items[i].FindControl("cbItem");
                                // For a CheckBoxList, SelectedItem is the first checked box, so
                                // one tick is enough to pass.
                                if (cbItem.SelectedItem == null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dan.Text + "为必须完成项。')</script>");
                                    return;
                                }
                                break;
                            case "图片复选":
                                CheckBoxList cbItem1 = (CheckBoxList)this.DataList1.Items[i].FindControl("cbItem");
                                if (cbItem1.SelectedItem == null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dan.Text + "为必须完成项。')</script>");
                                    return;
                                }
                                break;
                            case "矩阵单选":
                                GridView gridView1 = (GridView)this.DataList1.Items[i].FindControl("gvMatrix");
                                // Each matrix row must be answered on its own; rows whose cell has
                                // no list control are skipped, and the first unanswered row fails
                                // the whole question.
                                for (int j = 0; j < gridView1.Rows.Count; j++)
                                {
                                    RadioButtonList gvItem = (RadioButtonList)gridView1.Rows[j].Cells[1].FindControl("RadioButtonList1");

                                    if (gvItem != null && gvItem.SelectedItem == null)
                                    {
                                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dan.Text + "为必须完成项。')</script>");
                                        return;
                                    }
                                }
                                break;
                            case "矩阵复选":
                                GridView gridView2 = (GridView)this.DataList1.Items[i].FindControl("gvMatrix");
                                for (int j = 0; j < gridView2.Rows.Count; j++)
                                {
                                    CheckBoxList gvItem = (CheckBoxList)gridView2.Rows[j].Cells[1].FindControl("CheckBoxList1");
                                    if (gvItem != null && gvItem.SelectedItem == null)
                                    {
                                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dan.Text + "为必须完成项。')</script>");
                                        return;
                                    }
                                }
                                break;
                            case "日期":
                                Calendar rqxuan = (Calendar)this.DataList1.Items[i].FindControl("cldItem");
                                DateTime date = rqxuan.SelectedDate;
                                break;
                        }
                    }
                    #endregion
                    //判断重复
                    if (((Label)this.DataList1.Items[i].FindControl("lbRepeat")).Text == "否")
                    {
                        string lablecolumntype = ((Label)this.DataList1.Items[i].FindControl("Lablecolumntype")).Text;
                        switch (lablecolumntype)
                        {
                            case "文本":
                                TextBox tbItem = (TextBox)this.DataList1.Items[i].FindControl("tbItem");
                                // An empty text answer skips the repeat test: `continue` moves on
                                // to the next question, because the switch sits inside the for
                                // loop.
                                if (string.IsNullOrWhiteSpace(tbItem.Text)) continue;
                                if (listBLL.Rows(htc.Text, tbItem.Text.Trim(), mg.MgId) > 0)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dan.Text + "内容重复。')</script>");
                                    return;
                                }
                                break;
                            case "单选":
                                RadioButtonList rbItem = (RadioButtonList)this.DataList1.Items[i].FindControl("rbItem");
                                // Radio and dropdown answers are compared by the selected item id,
                                // not by the option text.
                                if (listBLL.GetRowsItems(htc.Text, rbItem.SelectedValue, mg.MgId) > 0)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dan.Text + "内容重复。')</script>");
                                    return;
                                }                        
                                break;
                            case "图片单选":
                                RadioButtonList rbItem1 = (RadioButtonList)this.DataList1.Items[i].FindControl("rbItem");
                                if (listBLL.GetRowsItems(htc.Text, rbItem1.SelectedValue, mg.MgId) > 0)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dan.Text + "内容重复。')</script>");
                                    return;
                                }                       
                                break;
                            // The dropdown type has a repeat check but no required check, and
                            // checkbox types have only a required check.
                            case "下拉菜单":
                                DropDownList ddlItem = (DropDownList)this.DataList1.Items[i].FindControl("ddlItem");
                                if (listBLL.GetRowsItems(htc.Text, ddlItem.SelectedValue, mg.MgId) > 0)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dan.Text + "内容重复。')</script>");
                                    return;
                                }
                                break;
                            case "日期":
                                Calendar rqx = (Calendar)this.DataList1.Items[i].FindControl("cldItem");
                                if (string.IsNullOrWhiteSpace(rqx.SelectedDate.ToString("yyyy-MM-dd", mg.Cu()))) continue;
                                // The date is formatted as yyyy-MM-dd, the same format the write
                                // pass stores, so the lookup compares like with like.
                                dsinfo = listBLL.SelectListSameItemsContent(htc.Text, rqx.SelectedDate.ToString("yyyy-MM-dd", mg.Cu()), mg.MgId);
                                if (dsinfo.StrException != null)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                    return;
                                }
                                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dan.Text + "内容重复。')</script>");
                                    return;
                                }
                                break;
                        }
                    }
                }
            }
            #endregion

            #region 写入数据
            // Second pass: for each question, delete the user's stored answers, then insert the
            // current ones, so a resubmission replaces answers instead of adding to them.
            for (int i = 0; i < this.DataList1.Items.Count; i++)
            {
                Label htc = (Label)this.DataList1.Items[i].FindControl("lbProjectId");
                if (htc != null)
                {
                    // If a delete fails, the method returns at once; questions earlier in the loop
                    // have already been rewritten and later ones keep their old answers.
                    trinfo = listBLL.DelProject(htc.Text, mg.MgId);//删除重复
                    if (trinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    string lablecolumntype = ((Label)this.DataList1.Items[i].FindControl("Lablecolumntype")).Text;
                    switch (lablecolumntype)
                    {
                        case "文本":
                            TextBox tbItem = (TextBox)this.DataList1.Items[i].FindControl("tbItem");
                            // Ins takes title id, question id, matrix row id, user id, item id and
                            // content, in that order; text answers fill only content, while choice
                            // answers fill only the item id. An insert error raises an alert but
                            // the loop keeps going.
                            trinfo = listBLL.Ins(this.ddlProject.SelectedValue, htc.Text, "", mg.MgId, "", tbItem.Text.Trim());//插入
                            if (trinfo.StrException != null)
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            }
                            break;
                        case "单选":
                            RadioButtonList rbItem = (RadioButtonList)this.DataList1.Items[i].FindControl("rbItem");
                            // With no selection, the insert is skipped, so after the delete above
                            // the question is left with no stored answer.
                            if (rbItem == null || rbItem.SelectedIndex < 0) continue;
                            trinfo = listBLL.Ins(this.ddlProject.SelectedValue, htc.Text, "", mg.MgId, rbItem.SelectedItem.Value, "");//写入数据
                            if (trinfo.StrException != null)
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            }
                            break;
                        case "图片单选":
                            RadioButtonList rb2Item = ((RadioButtonList)this.DataList1.Items[i].FindControl("rbItem"));
                            if (rb2Item == null || rb2Item.SelectedIndex < 0) continue;
                            trinfo = listBLL.Ins(this.ddlProject.SelectedValue, htc.Text, "", mg.MgId, rb2Item.SelectedItem.Value, "");//写入数据
                            if (trinfo.StrException != null)
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            }
                            break;
                        case "复选":
                            CheckBoxList cbItem = (CheckBoxList)this.DataList1.Items[i].FindControl("cbItem");
                            // One row is inserted per checked box; for example, ticking options 2
                            // and 5 inserts two rows with those item ids.
                            for (int j = 0; j < cbItem.Items.Count; j++)
                            {
                                if (cbItem.Items[j].Selected)
                                {
                                    trinfo = listBLL.Ins(this.ddlProject.SelectedValue, htc.Text, "", mg.MgId, cbItem.Items[j].Value, "");//写入数据
                                    if (trinfo.StrException != null)
                                    {
                                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                    }
                                }
                            }
                            break;
                        case "图片复选":
                            CheckBoxList cbItem2 = (CheckBoxList)this.DataList1.Items[i].FindControl("cbItem");
                            for (int j = 0; j < cbItem2.Items.Count; j++)
                            {
                                if (cbItem2.Items[j].Selected)
                                {
                                    trinfo = listBLL.Ins(this.ddlProject.SelectedValue, htc.Text, "", mg.MgId, cbItem2.Items[j].Value, "");//写入数据
                                    if (trinfo.StrException != null)
                                    {
                                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                    }
                                }
                            }
                            break;
                        case "下拉菜单":
                            DropDownList ddlItem = (DropDownList)this.DataList1.Items[i].FindControl("ddlItem");
                            // The dropdown's selected item is stored without a null check; a
                            // dropdown with items always has one selected.
                            trinfo = listBLL.Ins(this.ddlProject.SelectedValue, htc.Text, "", mg.MgId, ddlItem.SelectedItem.Value, "");//写入数据
                            if (trinfo.StrException != null)
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            }
                            break;
                        case "矩阵单选":
                            GridView gridView1 = (GridView)this.DataList1.Items[i].FindControl("gvMatrix");
                            // One row per answered matrix row, keyed by the row id from the first
                            // cell's lbProjectValue; matrix rows without a selection store
                            // nothing.
                            for (int j = 0; j < gridView1.Rows.Count; j++)
                            {
                                RadioButtonList gvItem = (RadioButtonList)gridView1.Rows[j].Cells[1].FindControl("RadioButtonList1");
                                Label lbRowId = ((Label)gridView1.Rows[j].Cells[0].FindControl("lbProjectValue"));
                                if (lbRowId != null && gvItem != null && gvItem.SelectedItem != null)
                                {
                                    trinfo = listBLL.Ins(this.ddlProject.SelectedValue, htc.Text, lbRowId.Text, mg.MgId, gvItem.SelectedItem.Value, "");//写入数据
                                    if (trinfo.StrException != null)
                                    {
                                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                                            "<script>alert('" + trinfo.StrException + "')</script>");
                                    }
                                }
                            }
                            break;
                        case "矩阵复选":
                            GridView gridView2 = (GridView)this.DataList1.Items[i].FindControl("gvMatrix");
                            // The checkbox matrix inserts one row per checked box in each matrix
                            // row, each tagged with that row's id.
                            for (int j = 0; j < gridView2.Rows.Count; j++)
                            {
                                CheckBoxList gvItem = (CheckBoxList)gridView2.Rows[j].Cells[1].FindControl("CheckBoxList1");
                                Label lbRowId = ((Label)gridView2.Rows[j].Cells[0].FindControl("lbProjectValue"));
                                Label lb = ((Label)gridView2.Rows[j].Cells[0].FindControl("lb1"));
                                if (lbRowId != null && gvItem != null)
                                {
                                    for (int s = 0; s < gvItem.Items.Count; s++)
                                    {
                                        if (gvItem.Items[s].Selected)
                                        {
                                            trinfo = listBLL.Ins(this.ddlProject.SelectedValue, htc.Text, lbRowId.Text, mg.MgId, gvItem.Items[s].Value, "");//写入数据
                                            if (trinfo.StrException != null)
                                            {
                                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                            }
                                        }
                                    }
                                }
                            } break;
                        case "日期":
                            Calendar rqxuan = (Calendar)this.DataList1.Items[i].FindControl("cldItem");
                            // The date is stored as content in yyyy-MM-dd with the user's culture,
                            // and DataList1ItemDataBound parses it back when it restores the
                            // default.
                            trinfo = listBLL.Ins(this.ddlProject.SelectedValue, htc.Text, "", mg.MgId, "", rqxuan.SelectedDate.ToString("yyyy-MM-dd", mg.Cu()));//写入数据
                            if (trinfo.StrException != null)
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            }
                            break;
                    }
                }
            }
            #endregion
            // The rebind makes DataList1ItemDataBound reload the controls from the answers just
            // saved.
            ViewList();
            // Every alert on this page is registered with the same type and an empty key, and only
            // the first registration in a request is emitted, so an insert-error alert from above
            // takes precedence over this success message.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('提交成功！')</script>");
        }

        //选择其它问卷
        protected void DdlProjectSelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebinds the questions for the newly selected title; the title list itself is not
            // rebuilt.
            ViewList();
        }

        /// <summary>
        /// Runs once per question during DataBind: it formats the number, marks required questions,
        /// shows the one control that fits the column type, fills its options and preselects the
        /// user's stored answers.
        /// </summary>
        protected void DataList1ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            Label lbOrder = (Label)e.Item.FindControl("lbOrder");
            Label lbProjectId = (Label)e.Item.FindControl("lbProjectId");
            //序号
            try
            {
                // Only orders from 1 to 999 are shown, with a trailing ". "; for example, "12"
                // becomes "12. ", while "0", "1000" or non-numeric text become blank.
                if (Convert.ToInt32(lbOrder.Text, mg.Cu()) > 0 && Convert.ToInt32(lbOrder.Text, mg.Cu()) < 1000)
                {
                    lbOrder.Text = lbOrder.Text + ". ";
                }
                else
                {
                    lbOrder.Text = "";
                }
            }
            catch
            {
                lbOrder.Text = "";
            }
            //必填项
            Label lbNecessary1 = (Label)e.Item.FindControl("lbNecessary1");
            Label lbNecessary = (Label)e.Item.FindControl("lbNecessary");
            // The bound flag "是" makes the required marker visible, and BtSaveClick later reads
            // that visibility to enforce the answer.
            if (lbNecessary1.Text == "是")
            {
                lbNecessary.Visible = true;
            }

            var lablecolumntype = ((Label)e.Item.FindControl("Lablecolumntype"));
            // Same control as lbProjectId; the two variables are used interchangeably below.
            var proj = ((Label)e.Item.FindControl("lbProjectId"));

            #region 写入默认选择数据
            // The user's stored answers for this question; a query error leaves every input
            // control hidden for this item.
            dsinfo = listBLL.SelectListStaffidDefault(proj.Text, mg.MgId);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            DataTable dtx = dsinfo.Ds.Tables[0];
            switch (lablecolumntype.Text)
            {
                case "文本":
                    TextBox tbItem = (TextBox)e.Item.FindControl("tbItem");
                    tbItem.Visible = true;

                    // For text, only the first stored row's content is restored.
                    if (dtx.Rows.Count <= 0) break;
                    tbItem.Text = dtx.Rows[0]["itemcontent"].ToString();
                    break;
                case "单选":
                    RadioButtonList rbItem = (RadioButtonList)e.Item.FindControl("rbItem");
                    rbItem.Visible = true;
                    // Options are loaded per question; a load error returns before anything is
                    // preselected.
                    dsinfo = dcItemsBLL.SelectProjectItems(lbProjectId.Text);
                    if (dsinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        // Ids and contents come from the same rows in the same order, so index i
                        // pairs each option's id with its text.
                        string[] ItemId = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemid")).ToArray();
                        string[] Itemcontent = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemcontent")).ToArray();

                        for (int i = 0; i < ItemId.Length; i++)
                        {
                            var dd = new ListItem
                            {
                                Value = ItemId[i],
                                Text = Server.HtmlEncode(Itemcontent[i])
                            };
                            rbItem.Items.Add(dd);
                        }
                    }
                    if (dtx.Rows.Count <= 0) break;
                    for (int i = 0; i < rbItem.Items.Count; i++)
                    {
                        // Only the first stored row is used, matched on the item id, and at most
                        // one option is selected.
                        if (string.Equals(rbItem.Items[i].Value, dtx.Rows[0]["itemid"].ToString(), StringComparison.Ordinal))
                        {
                            rbItem.Items[i].Selected = true;
                            break;
                        }
                    }
                    break;
                case "图片单选":
                    RadioButtonList rb2Item = (RadioButtonList)e.Item.FindControl("rbItem");
                    rb2Item.Visible = true;
                    dsinfo = dcItemsBLL.SelectProjectItems(lbProjectId.Text);
                    if (dsinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        string[] ItemId = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemid")).ToArray();
                        string[] Itemcontent = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemcontent")).ToArray();
                        for (int i = 0; i < ItemId.Length; i++)
                        {
                            // For picture options, itemcontent is a file name; the text becomes an
                            // img tag served by the image page from FileMappath() + "dc/items/" +
                            // title id + "/" + name, URL-encoded. For example, title 7 with
                            // "a.png" yields FileMappath() + "dc/items/7/a.png".
                            var dd = new ListItem
                            {
                                Value = ItemId[i],
                                Text = "<img  src ='/share/createimg/Default.aspx?imgurl=" +
                                        Server.UrlEncode(LsC.FileMappath() + "dc/items/" + this.ddlProject.SelectedValue + "/" + Itemcontent[i]) + "' style='vertical-align:middle;padding :14px;'/>"
                            };
                            rb2Item.Items.Add(dd);
                        }
                    }

                    if (dtx.Rows.Count <= 0) break;
                    for (int i = 0; i < rb2Item.Items.Count; i++)
                    {
                        if (string.Equals(rb2Item.Items[i].Value, dtx.Rows[0]["itemid"].ToString(), StringComparison.Ordinal))
                        {
                            rb2Item.Items[i].Selected = true;

                            break;
                        }
                    }
                    break;
                case "复选":
                    CheckBoxList cbItem = (CheckBoxList)e.Item.FindControl("cbItem");
                    cbItem.Visible = true;
                    dsinfo = dcItemsBLL.SelectProjectItems(lbProjectId.Text);
                    if (dsinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        string[] ItemId = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemid")).ToArray();
                        string[] Itemcontent = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemcontent")).ToArray();

                        for (int i = 0; i < ItemId.Length; i++)
                        {
                            var dd = new ListItem
                            {
                                Value = ItemId[i],
                                Text = Server.HtmlEncode(Itemcontent[i])
                            };
                            cbItem.Items.Add(dd);
                        }
                    }

                    if (dtx.Rows.Count <= 0) break;
                    // For multiple choice, every stored row's item id is preselected, not only the
                    // first.
                    string[] SelectedIds = dtx.AsEnumerable().Select(d => d.Field<string>("itemid")).ToArray();

                    for (int i = 0; i < cbItem.Items.Count; i++)
                    {
                        if (SelectedIds.Contains(cbItem.Items[i].Value)) cbItem.Items[i].Selected = true;
                    }
                    break;
                case "图片复选":
                    CheckBoxList cbItem2 = (CheckBoxList)e.Item.FindControl("cbItem");
                    cbItem2.Visible = true;
                    dsinfo = dcItemsBLL.SelectProjectItems(lbProjectId.Text);
                    if (dsinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        string[] ItemId = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemid")).ToArray();
                        string[] Itemcontent = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemcontent")).ToArray();
                        for (int i = 0; i < ItemId.Length; i++)
                        {
                            var dd = new ListItem
                            {
                                Value = ItemId[i],
                                Text = "<img  src ='/share/createimg/Default.aspx?imgurl=" +
                                       Server.UrlEncode(LsC.FileMappath() + "dc/items/" + this.ddlProject.SelectedValue + "/" + Itemcontent[i]) + "' style='vertical-align:middle; padding :14px'/>"
                            };
                            cbItem2.Items.Add(dd);
                        }
                    }
                    if (dtx.Rows.Count <= 0) break;
                    string[] SelectedImgIds = dtx.AsEnumerable().Select(d => d.Field<string>("itemid")).ToArray();

                    for (int i = 0; i < cbItem2.Items.Count; i++)
                    {
                        if (SelectedImgIds.Contains(cbItem2.Items[i].Value)) cbItem2.Items[i].Selected = true;
                    }
                    break;
                case "下拉菜单":
                    DropDownList ddlItem = (DropDownList)e.Item.FindControl("ddlItem");
                    ddlItem.Visible = true;
                    dsinfo = dcItemsBLL.SelectProjectItems(lbProjectId.Text);
                    if (dsinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        string[] ItemId = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemid")).ToArray();
                        string[] Itemcontent = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemcontent")).ToArray();
                        for (int i = 0; i < ItemId.Length; i++)
                        {
                            // Dropdown option text is set as it stands, without the HTML-encoding
                            // used for the radio and checkbox lists.
                            var dd = new ListItem();
                            dd.Value = ItemId[i];
                            dd.Text = Itemcontent[i];
                            ddlItem.Items.Add(dd);
                        }
                    }

                    if (dtx.Rows.Count <= 0) break;
                    for (int i = 0; i < ddlItem.Items.Count; i++)
                    {
                        // The first stored row's item id chooses the selected option.
                        if (string.Equals(ddlItem.Items[i].Value, dtx.Rows[0]["itemid"].ToString(), StringComparison.Ordinal))
                        {
                            ddlItem.Items[i].Selected = true;

                            break;
                        }
                    }
                    break;
                case "矩阵单选":
                    GridView gvMatrix = (GridView)e.Item.FindControl("gvMatrix");
                    gvMatrix.Visible = true;
                    // The matrix rows and options must exist before any answer can be preselected,
                    // so ViewMatrix runs first.
                    this.ViewMatrix(gvMatrix, lbProjectId.Text, "Radio");
                    if (dtx.Rows.Count <= 0) break;
                    for (int i = 0; i < gvMatrix.Rows.Count; i++)
                    {
                        RadioButtonList gvItem = (RadioButtonList)gvMatrix.Rows[i].FindControl("RadioButtonList1");
                        Label lbRowId = ((Label)gvMatrix.Rows[i].Cells[0].FindControl("lbProjectValue"));

                        // Clone copies only the schema; the loop fills it with the stored answers
                        // whose rowid equals this grid row's id, and the first one picks the radio
                        // option.
                        DataTable dtx1 = dtx.Clone();
                        foreach (DataRow dd in dtx.Select("rowid ='" + lbRowId.Text + "'"))
                        {
                            dtx1.Rows.Add(dd.ItemArray);
                        }
                        // A grid row with no stored answer keeps no selection.
                        if (dtx1.Rows.Count <= 0) continue;
                        for (int j = 0; j < gvItem.Items.Count; j++)
                        {
                            if (string.Equals(gvItem.Items[j].Value, dtx1.Rows[0]["itemid"].ToString(), StringComparison.Ordinal))
                            {
                                gvItem.Items[j].Selected = true;
                                break;
                            }
                        }
                    }
                    break;
                case "矩阵复选":
                    GridView gvMatrix1 = (GridView)e.Item.FindControl("gvMatrix");
                    gvMatrix1.Visible = true;
                    this.ViewMatrix(gvMatrix1, lbProjectId.Text, "Check");
                    if (dtx.Rows.Count <= 0) break;
                    for (int i = 0; i < gvMatrix1.Rows.Count; i++)
                    {
                        CheckBoxList gvItem = (CheckBoxList)gvMatrix1.Rows[i].Cells[1].FindControl("CheckBoxList1");
                        Label lbRowId = ((Label)gvMatrix1.Rows[i].Cells[0].FindControl("lbProjectValue"));

                        DataTable dtx1 = dtx.Clone();
                        foreach (DataRow dd in dtx.Select("rowid ='" + lbRowId.Text + "'"))
                        {
                            dtx1.Rows.Add(dd.ItemArray);
                        }
                        if (dtx1.Rows.Count <= 0) continue;
                        // For the checkbox matrix, every stored item id for this grid row is
                        // preselected.
                        string[] SelectedRowIds = dtx1.AsEnumerable().Select(d => d.Field<string>("itemid")).ToArray();
                        for (int j = 0; j < gvItem.Items.Count; j++)
                        {
                            if (SelectedRowIds.Contains(gvItem.Items[j].Value)) gvItem.Items[j].Selected = true;
                        }
                    }
                    break;
                case "日期":
                    Calendar rqx = (Calendar)e.Item.FindControl("cldItem");
                    rqx.Visible = true;
                    // The calendar defaults to today; a stored date replaces it, and an unparsable
                    // stored value falls back to today.
                    DateTime time = DateTime.Now.Date;
                    if (dtx.Rows.Count > 0)
                    {
                        string strDate = dtx.Rows[0]["itemcontent"].ToString();
                        if (!string.IsNullOrWhiteSpace(strDate))
                        {
                            try
                            {
                                time = Convert.ToDateTime(strDate, mg.Cu()).Date;
                            }
                            catch
                            {
                                time = DateTime.Now.Date;
                            }
                        }
                    }

                    rqx.SelectedDate = time;
                    break;
            }
            #endregion
        }

        /// <summary>
        /// 显示矩阵列表
        /// </summary>
        /// <param name="gv">控件</param>
        /// <param name="ProjectId">列表ID</param>
        /// <param name="ProType">矩阵类型</param>
        private void ViewMatrix(GridView gv, string ProjectId, string ProType)
        {
            // "Row" items become the grid rows and "Column" items become the options in each row;
            // if the row query fails or returns nothing, the grid is left unbound with no alert.
            dsinfo = dcItemsBLL.SelectProjectItems(ProjectId, "Row");
            if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                string[] Rowcontent = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemcontent")).ToArray();
                string[] RowId = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemid")).ToArray();

                dsinfo = dcItemsBLL.SelectProjectItems(ProjectId, "Column");
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    string[] Rowcontent1 = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemcontent")).ToArray();
                    string[] RowId1 = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemid")).ToArray();

                    // Data source for the grid: each row holds a row item's text and its id.
                    DataTable dtx = new DataTable();
                    dtx.Columns.Add("项目");
                    dtx.Columns.Add("id");
                    for (int i = 0; i < Rowcontent.Length; i++)
                    {
                        DataRow dl = dtx.NewRow();
                        dl[0] = Rowcontent[i];
                        dl[1] = RowId[i];
                        dtx.Rows.Add(dl);
                    }
                    gv.DataSource = dtx;
                    // Binding creates the per-row templates, so the option lists can only be
                    // filled after this call.
                    gv.DataBind();

                    if (string.Equals(ProType, "Radio", StringComparison.Ordinal))
                    {
                        for (int i = 0; i < gv.Rows.Count; i++)
                        {
                            RadioButtonList gvItem = (RadioButtonList)gv.Rows[i].FindControl("RadioButtonList1");
                            if (gvItem != null)
                            {
                                // Items are cleared first so each row holds exactly one option per
                                // column item, whatever the template already contained.
                                gvItem.Items.Clear();
                                for (int j = 0; j < RowId1.Length; j++)
                                {
                                    var dd = new ListItem
                                    {
                                        Text = "",
                                        Value = RowId1[j]
                                    };
                                    gvItem.Items.Add(dd);
                                }
                            }
                            gvItem.Visible = true;
                        }
                    }
                    else if (string.Equals(ProType, "Check", StringComparison.Ordinal))
                    {
                        for (int i = 0; i < gv.Rows.Count; i++)
                        {
                            CheckBoxList gvItem = (CheckBoxList)gv.Rows[i].FindControl("CheckBoxList1");
                            if (gvItem != null)
                            {
                                gvItem.Items.Clear();
                                for (int j = 0; j < RowId1.Length; j++)
                                {
                                    var dd = new ListItem
                                    {
                                        Text = "",
                                        Value = RowId1[j]
                                    };
                                    gvItem.Items.Add(dd);
                                }
                            }
                        }
                    }
                    gv.HeaderRow.Cells[0].Text = "<table style='width:100%'><tr><td style='text-align :center;'>项目</td></tr></table>";
                    // The header splits the width evenly across the columns, rounded to two
                    // decimals: 3 columns give 33.33% each, with a table width of 99.99; 7 columns
                    // give 14.29% each, totalling 100.03. The Rows.Count guard above keeps the
                    // divisor non-zero.
                    double hao = Math.Round(100.0 / Rowcontent1.Length, 2);
                    StringBuilder sbhao = new StringBuilder();
                    sbhao.Append("<table style='width:" + (hao * Rowcontent1.Length) + "%'><tr>");
                    for (int i = 0; i < Rowcontent1.Length; i++)
                    {
                        // Column labels are HTML-encoded because the header cell's Text is
                        // rendered as markup.
                        sbhao.Append("<td style='width:" + hao.ToString(mg.Cu()) + "%;'>" + Server.HtmlEncode(Rowcontent1[i]) + "</td>");
                    }
                    sbhao.Append("</tr></table>");
                    gv.HeaderRow.Cells[1].Text = sbhao.ToString();
                }
            }
        }
    }
}
