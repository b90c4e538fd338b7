/*
 * Serves a survey page for anonymous respondents. On the first request it collects the
 * questionnaires that are open right now: either the one named by the query-string id, or every
 * open public one. It fills ddlProject with them and binds the selected questionnaire's questions
 * into DataList1, whose item handler builds an input control for each question type. On submit it
 * rechecks dates and time slots and assigns an unused guest identifier. It validates required and
 * no-repeat questions, then deletes and reinserts this respondent's answers, and binds DataList2
 * to show what was stored. The fields trinfo and dsinfo are shared results that almost every data
 * call overwrites, so each result must be read before the next call.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.m.dcopen
{
    public partial class Default : System.Web.UI.Page
    {
        readonly Mg mg = new Mg();
        readonly DC.BLL.DCItems dcItemsBLL = new DC.BLL.DCItems();
        /// <summary>
        /// Shared status object: TitleTimeOut writes its verdict into this same instance and
        /// returns it, and the submit and listing paths read StrFail ("0" open, "1" closed) and
        /// StrException from it.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Shared query result reused by every lookup in the class; any method that queries
        /// replaces it, so callers keep a local reference to a table they are still iterating.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        readonly DC.BLL.DCProject projectBLL = new DC.BLL.DCProject();
        readonly DC.BLL.DCList listBLL = new DC.BLL.DCList();
        readonly DC.BLL.DCTitle titleBLL = new DC.BLL.DCTitle();
        readonly DC.BLL.DCRunTime runtimeBLL = new DC.BLL.DCRunTime();
        /// <summary>
        /// Supplies candidate guest identifiers when a submission arrives without one in lbStaffid.
        /// </summary>
        readonly LsClass LsC = new LsClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            // The dropdown and question list are built only on the initial request; on postbacks
            // the controls come back from view state and the button or selection handlers run
            // instead.
            if (!Page.IsPostBack)
            {
                ddlProject.Items.Clear();
                // With an id in the query string only that questionnaire can be offered, and only
                // if TitleTimeOut reports it open; a blank title falls back to a default inside
                // ViewTitleId.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["id"])) ViewTitleId(Request.QueryString["id"], Server.UrlDecode(Request.QueryString["title"]));//问卷列表
                else ViewTitle();//问卷列表

                // No items means nothing passed the open-time checks, so the page shows an alert
                // and hides the whole zong container instead of rendering questions.
                if (ddlProject.Items.Count > 0)
                {
                    // A single questionnaire needs no selector, so the dropdown and its caption
                    // are hidden and the questions show directly.
                    if (ddlProject.Items.Count == 1)
                    {
                        Label12.Text = "";
                        ddlProject.Visible = false;
                    }
                    else
                    {
                        Label12.Text = "选择问卷：";
                        ddlProject.Visible = true;
                    }
                    // ViewList reads ddlProject.SelectedItem, which is null on an empty list, so
                    // it is called only inside this non-empty branch.
                    ViewList();
                }
                else
                {
                    // Every alert in this class registers under the same type and empty key, and
                    // ClientScriptManager ignores a second script registered under a type and key
                    // already used, so only the first alert in a request reaches the browser.
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有调查问卷')</script>");
                    zong.Visible = false;
                }
            }
        }
        #region 读取问卷列表
        #region 当前问卷是否到截止期
        /// <summary>
        /// 当前问卷是否到截止期
        /// </summary>
        /// <param name="id">问卷id</param>
        /// <param name="title">问卷标题</param>
        private void ViewTitleId(string id, string title)
        {
            // The result of TitleTimeOut is the shared trinfo object, so its StrFail and
            // StrException describe this id only until the next check runs.
            trinfo = TitleTimeOut(id);//获取问卷是否截止
            // On a lookup error the questionnaire is not added; in the ViewTitle loop the
            // remaining ids are still checked.
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Only "0" (open at this moment) adds the item, so closed or not-yet-started
            // questionnaires simply do not appear in the dropdown.
            if (trinfo.StrFail == "0")
            {
                if (string.IsNullOrWhiteSpace(title)) title = "默认标题";
                var list = new System.Web.UI.WebControls.ListItem
                {
                    Text = title,
                    Value = id
                };
                ddlProject.Items.Add(list);
                // Hiding here is provisional: Page_Load sets the dropdown visible again when more
                // than one questionnaire ends up in the list.
                ddlProject.Visible = false;
            }
        }
        #endregion
        #region 获取问卷是否超出开启时间
        /// <summary>
        /// 获取问卷是否超出开启时间
        /// </summary>
        /// <param name="id">问卷id</param>
        /// <returns>0表示正在开启，1表示已截止</returns>
        private TransitInfo TitleTimeOut(string id)
        {
            // Defaults to closed, so every exit below that does not set "0" reports the
            // questionnaire as closed; this covers a missing row, a not-yet-started date, a
            // non-open state and a time outside every slot.
            trinfo.StrFail = "1";
            // trinfo is a field that may still hold an error from an earlier call on this page, so
            // the error is cleared before checking.
            trinfo.StrException = null;
            dsinfo = titleBLL.SelectTitleId(id);//读取问卷数据
            if (dsinfo.StrException != null)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }
            // Exactly one matching row is required; zero or several rows fall through to the final
            // return and report closed.
            if (dsinfo.Ds.Tables[0].Rows.Count == 1)
            {
                DateTime dateStar, dateEnd;
                try
                {
                    // Any date that Convert.ToDateTime cannot parse lands in the catch and comes
                    // back as an error message rather than a verdict.
                    dateStar = Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["datestart"].ToString(), mg.Cu());
                    dateEnd = Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["dateend"].ToString(), mg.Cu());
                }
                catch
                {
                    trinfo.StrException = "'查询数据有误";
                    return trinfo;
                }
                // Once the end date has passed, the questionnaire's state is set to closed in
                // storage, and trinfo becomes EditTitle's own result, so StrFail and StrException
                // here come from that call rather than the defaults set above.
                if (DateTime.Now >= dateEnd)
                {
                    trinfo = titleBLL.EditTitle("关闭", id);//超时关闭问卷
                    return trinfo;
                }
                // Before the start date the default "1" is returned without touching storage.
                if (DateTime.Now < dateStar) return trinfo;
                // Only the state value "开启" (open) can lead to "0"; a questionnaire within its
                // dates but in any other state stays closed.
                if (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString() == "开启")
                {
                    // Per-questionnaire time slots further restrict when answers are accepted
                    // inside the overall date range.
                    dsinfo = runtimeBLL.SelectDcId(id);//读取问卷时间段数据
                    if (dsinfo.StrException != null)
                    {
                        trinfo.StrException = dsinfo.StrException;
                        return trinfo;
                    }
                    // With slots defined, the questionnaire is open only while now is inside one
                    // slot, start inclusive and end exclusive; for slots 09:00–12:00 and
                    // 14:00–18:00, 13:00 matches neither and the method returns "1".
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        var dt = dsinfo.Ds.Tables[0];
                        for (var i = 0; i < dt.Rows.Count; i++)
                        {
                            dateStar = Convert.ToDateTime(dt.Rows[i]["datestar"].ToString(), mg.Cu());
                            dateEnd = Convert.ToDateTime(dt.Rows[i]["dateend"].ToString(), mg.Cu());
                            if (DateTime.Now >= dateStar && DateTime.Now < dateEnd)
                            {
                                trinfo.StrFail = "0";
                                return trinfo;
                            }
                        }
                    }
                    else
                    {
                        // No slot rows means no daily restriction, so being inside the overall
                        // date range is enough to be open.
                        trinfo.StrFail = "0";
                        return trinfo;
                    }
                }
            }
            return trinfo;
        }
        #endregion
        #region 读取全部开启的问卷
        /// <summary>
        /// 读取问卷
        /// </summary>
        private void ViewTitle()
        {
            // Only questionnaires both in the open state and marked public are candidates; each
            // one is then filtered by ViewTitleId's time checks.
            dsinfo = titleBLL.SelectTitle("开启", "公开");//读取开启的公开问卷
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // The table is held in a local because ViewTitleId calls TitleTimeOut, which
                // replaces dsinfo on every iteration.
                var dt = dsinfo.Ds.Tables[0];
                for (var i = 0; i < dt.Rows.Count; i++)
                {
                    ViewTitleId(dt.Rows[i]["id"].ToString(), dt.Rows[i]["title"].ToString());
                }
            }
        }
        #endregion
        #endregion
        #region 读取问卷
        /// <summary>
        /// 获取问卷里的问题
        /// </summary>
        private void ViewList()
        {
            // The title is HTML-encoded before display, unlike the remarks below, which are
            // decoded and rendered as markup.
            lbTitle.Text = Server.HtmlEncode(ddlProject.SelectedItem.Text);//标题
            dsinfo = titleBLL.SelectTitleId(ddlProject.SelectedValue);//读取问卷数据
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Remarks are stored HTML-encoded; decoding them into InnerHtml makes them render as
            // formatted HTML. Row 0 of the title query is read directly.
            divRemarks.InnerHtml = Server.HtmlDecode(dsinfo.Ds.Tables[0].Rows[0]["remarks"].ToString());//备忘录
            // The question rows for the selected questionnaire become DataList1's items; binding
            // them fires DataList1ItemDataBound once per question.
            dsinfo = projectBLL.Select(ddlProject.SelectedValue);//读取问卷数据
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // The data source holds its own reference to this DataSet, so the item handler
            // overwriting dsinfo during DataBind does not disturb the binding.
            DataList1.DataSource = dsinfo.Ds;
            DataList1.DataBind();
            // A questionnaire with no questions gets no save button.
            if (DataList1.Items.Count == 0)
            {
                btSave.Visible = false;
                return;
            }
            btSave.Visible = true;
        }
        /// <summary>
        /// 提交数据
        /// </summary>
        protected void BtSaveClick(object sender, EventArgs e)
        {
            // Rechecked at submit time because the page may have stayed open past the end date or
            // outside the current time slot since it was loaded.
            trinfo = TitleTimeOut(ddlProject.SelectedValue);//判断问卷是否截止
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // A closed questionnaire hides the whole form so nothing more can be entered.
            if (trinfo.StrFail == "1")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('问卷已截止')</script>");
                zong.Visible = false;
                return;
            }
            // A blank identifier means a new respondent. After BtEditClick the identifier is kept,
            // so a resubmission replaces that respondent's earlier answers instead of creating a
            // new respondent.
            if (string.IsNullOrWhiteSpace(lbStaffid.Text))
            {
                // Draws guest identifiers until one has no stored answers for this questionnaire;
                // a query error aborts the submit without assigning an identifier.
                while (true)
                {
                    var code = LsC.GetGuestId();
                    dsinfo = listBLL.SelectListStaff(ddlProject.SelectedValue, code);
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        continue;
                    }
                    lbStaffid.Text = code;
                    break;
                }
            }
            //检查是否需填项目是否填写
            for (var i = 0; i < DataList1.Items.Count; i++)
            {
                // Label5's text names the question in alert messages. The required flag is the
                // visibility of the lbNecessary control, which DataList1ItemDataBound turns on
                // when lbNecessary1 says "是".
                var lbNecessary = (Label)DataList1.Items[i].FindControl("Label5");
                var lbid = (Label)DataList1.Items[i].FindControl("lbProjectId");
                // Items without a lbProjectId label are skipped here and in the write loop.
                if (lbid != null)
                {
                    if (((Label)DataList1.Items[i].FindControl("lbNecessary")).Visible)
                    {
                        var columnType = ((Label)DataList1.Items[i].FindControl("Lablecolumntype")).Text;
                        switch (columnType)
                        {
                            case "文本":
                                {
                                    if (string.IsNullOrWhiteSpace(((TextBox)DataList1.Items[i].FindControl("tbItem")).Text))
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbNecessary.Text + "为必须完成项。')</script>");
                                        return;
                                    }
                                    break;
                                }
                            case "单选":
                                {
                                    // SelectedItem is null only when no option is chosen.
                                    if (((RadioButtonList)DataList1.Items[i].FindControl("rbItem")).SelectedItem == null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbNecessary.Text + "为必须完成项。')</script>");
                                        return;
                                    }
                                    break;
                                }
                            case "复选":
                                {
                                    // CheckBoxList.SelectedItem returns the first checked option,
                                    // so null means nothing is checked at all.
                                    if (((CheckBoxList)DataList1.Items[i].FindControl("cbItem")).SelectedItem == null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbNecessary.Text + "为必须完成项。')</script>");
                                        return;
                                    }
                                    break;
                                }
                            case "矩阵单选":
                                {
                                    var gvMatrix = (GridView)DataList1.Items[i].FindControl("gvMatrix");
                                    // Every matrix row must be answered; one unanswered row fails
                                    // the whole question. Rows whose template has no radio list
                                    // are ignored.
                                    for (var j = 0; j < gvMatrix.Rows.Count; j++)
                                    {
                                        var rbMatrix = (RadioButtonList)gvMatrix.Rows[j].Cells[1].FindControl("RadioButtonList1");
                                        if (rbMatrix != null && rbMatrix.SelectedItem == null)
                                        {
                                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbNecessary.Text + "为必须完成项。')</script>");
                                            return;
                                        }
                                    }
                                    break;
                                }
                            case "矩阵复选":
                                {
                                    var gvMatrix = (GridView)DataList1.Items[i].FindControl("gvMatrix");
                                    for (var j = 0; j < gvMatrix.Rows.Count; j++)
                                    {
                                        var cbMatrix = (CheckBoxList)gvMatrix.Rows[j].Cells[1].FindControl("CheckBoxList1");
                                        if (cbMatrix != null && cbMatrix.SelectedItem == null)
                                        {
                                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbNecessary.Text + "为必须完成项。')</script>");
                                            return;
                                        }
                                    }
                                    break;
                                }
                            case "日期":
                                {
                                    _ = ((Calendar)DataList1.Items[i].FindControl("cldItem")).SelectedDate;
                                    break;
                                }

                        }
                    }
                    //检查记录更新
                    if (((Label)DataList1.Items[i].FindControl("lbRepeat")).Text == "否")
                    {
                        var columnType = ((Label)DataList1.Items[i].FindControl("Lablecolumntype")).Text;
                        switch (columnType)
                        {
                            case "文本":
                                {
                                    var tbItem = (TextBox)DataList1.Items[i].FindControl("tbItem");
                                    // A blank text answer has nothing to compare. continue jumps
                                    // to the next DataList item, not just out of the switch.
                                    if (string.IsNullOrWhiteSpace(tbItem.Text)) continue;
                                    // Text is compared after trimming, the same form that the
                                    // write loop stores.
                                    dsinfo = listBLL.SelectListSameItemsContent(lbid.Text, tbItem.Text.Trim(), lbStaffid.Text);
                                    if (dsinfo.StrException != null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                        return;
                                    }
                                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbNecessary.Text + "内容重复。')</script>");
                                        return;
                                    }
                                    break;
                                }
                            case "单选":
                                {
                                    var rbItem = (RadioButtonList)DataList1.Items[i].FindControl("rbItem");
                                    // Choice questions are compared by option id (SelectedValue),
                                    // not by the displayed text.
                                    dsinfo = listBLL.SelectListSameItemsId(lbid.Text, rbItem.SelectedValue, lbStaffid.Text);
                                    if (dsinfo.StrException != null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                        return;
                                    }
                                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbNecessary.Text + "内容重复。')</script>");
                                        return;
                                    }
                                    break;
                                }
                            case "下拉菜单":
                                {
                                    var ddlItem = (DropDownList)DataList1.Items[i].FindControl("ddlItem");
                                    dsinfo = listBLL.SelectListSameItemsId(lbid.Text, ddlItem.SelectedValue, lbStaffid.Text);
                                    if (dsinfo.StrException != null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                        return;
                                    }
                                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbNecessary.Text + "内容重复。')</script>");
                                        return;
                                    }
                                    break;
                                }
                            case "日期":
                                {
                                    var cldItem = (Calendar)DataList1.Items[i].FindControl("cldItem");
                                    if (string.IsNullOrWhiteSpace(cldItem.SelectedDate.ToString("yyyy-MM-dd", mg.Cu()))) continue;
                                    // Dates are compared in the yyyy-MM-dd text form that the
                                    // write loop stores.
                                    dsinfo = listBLL.SelectListSameItemsContent(lbid.Text, cldItem.SelectedDate.ToString("yyyy-MM-dd"), lbStaffid.Text);
                                    if (dsinfo.StrException != null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                        return;
                                    }
                                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbNecessary.Text + "内容重复。')</script>");
                                        return;
                                    }
                                    break;
                                }
                        }
                    }
                }
            }
            //写入数据
            for (var i = 0; i < DataList1.Items.Count; i++)
            {
                var lbId = (Label)DataList1.Items[i].FindControl("lbProjectId");
                if (lbId == null) continue;
                // Deleting first makes a resubmission after BtEditClick replace the answers for
                // this identifier rather than add to them.
                trinfo = listBLL.DelProject(lbId.Text, lbStaffid.Text);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                var columnType = ((Label)DataList1.Items[i].FindControl("Lablecolumntype")).Text;
                switch (columnType)
                {
                    case "文本":
                        {
                            var tbItem = (TextBox)DataList1.Items[i].FindControl("tbItem");
                            // Ins arguments, as used throughout: questionnaire id, question id,
                            // matrix row id ("" outside matrices), respondent id, chosen option
                            // id, free content. Text answers fill only the content slot.
                            trinfo = listBLL.Ins(ddlProject.SelectedValue, lbId.Text, "", lbStaffid.Text, "", tbItem.Text.Trim());
                            if (trinfo.StrException != null)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            }
                            break;
                        }
                    case "单选":
                        {
                            var rbItem = (RadioButtonList)DataList1.Items[i].FindControl("rbItem");
                            // An unanswered single-choice question stores nothing, but its old
                            // answers were already deleted above.
                            if (rbItem.SelectedItem == null) break;
                            trinfo = listBLL.Ins(ddlProject.SelectedValue, lbId.Text, "", lbStaffid.Text, rbItem.SelectedItem.Value, "");
                            if (trinfo.StrException != null)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            }
                            break;
                        }
                    case "复选":
                        {
                            var cbItem = (CheckBoxList)DataList1.Items[i].FindControl("cbItem");
                            // A multi-choice answer is stored as one record per checked option;
                            // checking options A and C produces two Ins calls.
                            for (var j = 0; j < cbItem.Items.Count; j++)
                            {
                                if (!cbItem.Items[j].Selected) continue;
                                trinfo = listBLL.Ins(ddlProject.SelectedValue, lbId.Text, "", lbStaffid.Text, cbItem.Items[j].Value, "");
                                if (trinfo.StrException != null)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                }
                            }
                            break;
                        }
                    case "下拉菜单":
                        {
                            var ddlItem = (DropDownList)DataList1.Items[i].FindControl("ddlItem");
                            trinfo = listBLL.Ins(ddlProject.SelectedValue, lbId.Text, "", lbStaffid.Text, ddlItem.SelectedItem.Value, "");
                            if (trinfo.StrException != null)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            }
                            break;
                        }
                    case "矩阵单选":
                        {
                            var gvMatrix = (GridView)DataList1.Items[i].FindControl("gvMatrix");
                            for (var j = 0; j < gvMatrix.Rows.Count; j++)
                            {
                                var rbMatrix = (RadioButtonList)gvMatrix.Rows[j].Cells[1].FindControl("RadioButtonList1");
                                // The matrix row id is read from the lbProjectValue label in the
                                // first cell and stored with each answer, so answers can be
                                // grouped by row later.
                                var label = (Label)gvMatrix.Rows[j].Cells[0].FindControl("lbProjectValue");
                                if (label != null && rbMatrix != null && rbMatrix.SelectedItem != null)
                                {
                                    trinfo = listBLL.Ins(ddlProject.SelectedValue, lbId.Text, label.Text, lbStaffid.Text, rbMatrix.SelectedItem.Value, "");
                                    if (trinfo.StrException != null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                    }

                                }
                            }
                            break;
                        }
                    case "矩阵复选":
                        {
                            var gvMatrix = (GridView)DataList1.Items[i].FindControl("gvMatrix");
                            for (var j = 0; j < gvMatrix.Rows.Count; j++)
                            {
                                var cbMatrix = (CheckBoxList)gvMatrix.Rows[j].Cells[1].FindControl("CheckBoxList1");
                                var label = (Label)gvMatrix.Rows[j].Cells[0].FindControl("lbProjectValue");
                                if (label != null && cbMatrix != null)
                                {
                                    // One record per checked cell; two matrix rows with two checks
                                    // each produce four records.
                                    for (var k = 0; k < cbMatrix.Items.Count; k++)
                                    {
                                        if (!cbMatrix.Items[k].Selected) continue;
                                        trinfo = listBLL.Ins(ddlProject.SelectedValue, lbId.Text, label.Text, lbStaffid.Text, cbMatrix.Items[k].Value, "");
                                        if (trinfo.StrException != null)
                                        {
                                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                        }
                                    }
                                }
                            }

                            break;
                        }
                    case "日期":
                        {
                            var cldItem = (Calendar)DataList1.Items[i].FindControl("cldItem");
                            // The calendar always has a date, since binding defaults it to today,
                            // so a date question always stores a yyyy-MM-dd value.
                            trinfo = listBLL.Ins(ddlProject.SelectedValue, lbId.Text, "", lbStaffid.Text, "", cldItem.SelectedDate.ToString("yyyy-MM-dd"));
                            if (trinfo.StrException != null)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            }
                            break;
                        }
                }
            }
            // Shows the stored answers read back for this identifier, then swaps the form panel
            // for the result panel.
            GvList();
            Panel1.Visible = false;
            Panel2.Visible = true;
        }
        #endregion
        /// <summary>
        /// 问卷发生改变
        /// </summary>
        protected void DdlProjectSelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebinding rebuilds every question control for the newly selected questionnaire;
            // lbStaffid is left as it is.
            ViewList();
        }
        #region 问卷问题点击显示
        /// <summary>
        /// 问卷事件
        /// </summary>
        protected void DataList1ItemDataBound(object sender, DataListItemEventArgs e)
        {
            var lbOrder = (Label)e.Item.FindControl("lbOrder");
            var lbId = (Label)e.Item.FindControl("lbProjectId");
            #region 排序显示
            try
            {
                // Only numbers from 1 to 999 are shown, with ". " appended; "7" becomes "7. ",
                // while "0", "1000" or non-numeric text become blank through the else or the
                // catch.
                if (Convert.ToInt32(lbOrder.Text, mg.Cu()) > 0 && Convert.ToInt32(lbOrder.Text, mg.Cu()) < 1000)
                {
                    lbOrder.Text += ". ";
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
            #endregion

            #region 设置必填
            var lbNecessary1 = (Label)e.Item.FindControl("lbNecessary1");
            var lbNecessary = (Label)e.Item.FindControl("lbNecessary");
            // Any value other than "是" leaves the required marker hidden. BtSaveClick later reads
            // this visibility to decide which questions are required.
            if (lbNecessary1.Text == "是") lbNecessary.Visible = true;
            #endregion
            #region 将问卷的类型添加到可编辑控件
            var columnType = ((Label)e.Item.FindControl("Lablecolumntype")).Text;
            // Exactly one input control is made visible per recognised type; the template's other
            // controls stay hidden, and BtSaveClick finds the answer in the control matching the
            // same type.
            switch (columnType)
            {
                case "文本":
                    {
                        ((TextBox)e.Item.FindControl("tbItem")).Visible = true;//文本
                        break;
                    }
                case "单选":
                    {
                        var rb = (RadioButtonList)e.Item.FindControl("rbItem");
                        rb.Visible = true;//单选
                        // Options come from the question's item rows: itemid becomes the option
                        // value that is stored, and itemcontent becomes the visible text.
                        dsinfo = dcItemsBLL.SelectProjectItems(lbId.Text);
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            var value = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemid")).ToArray();
                            var content = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemcontent")).ToArray();
                            // The id and text arrays come from the same table in the same order,
                            // so index i pairs each option's id with its text.
                            for (var i = 0; i < value.Length; i++)
                            {
                                var list = new System.Web.UI.WebControls.ListItem
                                {
                                    Value = value[i],
                                    Text = content[i]
                                };
                                rb.Items.Add(list);
                            }
                        }
                        break;
                    }
                case "复选":
                    {
                        var cb = (CheckBoxList)e.Item.FindControl("cbItem");
                        cb.Visible = true;//复选
                        dsinfo = dcItemsBLL.SelectProjectItems(lbId.Text);
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            var value = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemid")).ToArray();
                            var content = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemcontent")).ToArray();
                            for (var i = 0; i < value.Length; i++)
                            {
                                var list = new System.Web.UI.WebControls.ListItem
                                {
                                    Value = value[i],
                                    Text = content[i]
                                };
                                cb.Items.Add(list);
                            }
                        }
                        break;
                    }
                case "下拉菜单":
                    {
                        var ddl = (DropDownList)e.Item.FindControl("ddlItem");
                        ddl.Visible = true;//下拉菜单
                        dsinfo = dcItemsBLL.SelectProjectItems(lbId.Text);
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            var value = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemid")).ToArray();
                            var content = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemcontent")).ToArray();
                            for (var i = 0; i < value.Length; i++)
                            {
                                var list = new System.Web.UI.WebControls.ListItem
                                {
                                    Value = value[i],
                                    Text = content[i]
                                };
                                ddl.Items.Add(list);
                            }
                        }
                        break;
                    }
                case "矩阵单选":
                    {
                        var gvMatrix = (GridView)e.Item.FindControl("gvMatrix");//矩阵单选
                        gvMatrix.Visible = true;
                        // Matrix questions build their grid rows and per-cell choices in
                        // ViewMatrix; the last argument chooses radio or check lists.
                        ViewMatrix(gvMatrix, lbId.Text, "Radio");
                        break;
                    }
                case "矩阵复选":
                    {
                        var gvMatrix = (GridView)e.Item.FindControl("gvMatrix");//矩阵复选
                        gvMatrix.Visible = true;
                        ViewMatrix(gvMatrix, lbId.Text, "Check");
                        break;
                    }
                case "日期":
                    {
                        var cldItem = (Calendar)e.Item.FindControl("cldItem");//日期
                        cldItem.Visible = true;
                        // Defaulting to today means a date question always has a selected value.
                        cldItem.SelectedDate = DateTime.Now.Date;
                        break;
                    }
            }
            #endregion
        }
        #endregion
        #region 加载创建完成的GRID
        /// <summary>
        /// 从数据库中读取数据
        /// </summary>
        private void GvList()
        {
            // The answer view is bound per question of the selected questionnaire; DataList2's
            // item handler then loads this respondent's answers for each question.
            dsinfo = listBLL.SelectProject(ddlProject.SelectedValue);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            DataList2.DataSource = dsinfo.Ds.Tables[0];
            DataList2.DataBind();
        }
        #endregion
        #region 返回按钮
        protected void BtBackClick(object sender, EventArgs e)
        {
            // Rebinding resets every input to blank, and clearing lbStaffid makes the next
            // submission draw a new guest identifier.
            ViewList();//重置数据
            Panel1.Visible = true;
            Panel2.Visible = false;
            lbStaffid.Text = "";
        }
        #endregion

        /// <summary>
        /// Unlike the back button, this keeps the filled controls and lbStaffid, so submitting
        /// again overwrites the same respondent's answers.
        /// </summary>
        protected void BtEditClick(object sender, EventArgs e)
        {
            Panel1.Visible = true;
            Panel2.Visible = false;
        }

        /// <summary>
        /// Applies the same 1–999 numbering rule as the other item handlers, without a format
        /// provider, and loads no answers.
        /// </summary>
        protected void DataList2_ItemDataBound1(object sender, DataListItemEventArgs e)
        {
            var lbOrder = (Label)e.Item.FindControl("lbOrder");
            try
            {
                if (Convert.ToInt32(lbOrder.Text) > 0 && Convert.ToInt32(lbOrder.Text) < 1000)
                {
                    lbOrder.Text += ". ";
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

        }
        /// <summary>
        /// 创建矩阵问卷
        /// </summary>
        private void ViewMatrix(GridView gv, string ProjectId, string ProType)
        {
            // Matrix rows are loaded first; if that query fails or returns no rows the grid is
            // left unbound and no alert is shown.
            dsinfo = dcItemsBLL.SelectProjectItems(ProjectId, "Row");
            if (dsinfo.StrException == null)
            {
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    //创建行标题
                    var arrTitle = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemcontent")).ToArray();
                    var arrRowValue = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemid")).ToArray();
                    // Column items supply both the header captions and the option values that
                    // every row's list repeats.
                    dsinfo = dcItemsBLL.SelectProjectItems(ProjectId, "Column");//列标题
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        var arrColumn = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemcontent")).ToArray();
                        var arrColumnValue = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemid")).ToArray();
                        // One grid row per matrix row, carrying its caption and row id for the
                        // template to show.
                        var dt = new DataTable();
                        dt.Columns.Add("项目");
                        dt.Columns.Add("id");
                        //添加GvMatrix数据
                        for (var i = 0; i < arrTitle.Length; i++)
                        {
                            var dr = dt.NewRow();
                            dr[0] = arrTitle[i];
                            dr[1] = arrRowValue[i];
                            dt.Rows.Add(dr);
                        }
                        gv.DataSource = dt;
                        gv.DataBind();
                        // ProType is compared ordinally, so only the exact strings "Radio" and
                        // "Check" fill any lists.
                        if (string.Equals(ProType, "Radio", StringComparison.Ordinal))
                        {
                            for (var i = 0; i < gv.Rows.Count; i++)
                            {
                                var rb = (RadioButtonList)gv.Rows[i].FindControl("RadioButtonList1");
                                if (rb != null)
                                {
                                    rb.Items.Clear();
                                    // Each row gets one option per column, with empty text and the
                                    // column item id as value, so captions appear only in the
                                    // header built below.
                                    for (var j = 0; j < arrColumnValue.Length; j++)
                                    {
                                        var list = new System.Web.UI.WebControls.ListItem
                                        {
                                            Text = "",
                                            Value = arrColumnValue[j],
                                        };
                                        rb.Items.Add(list);
                                    }
                                }
                                rb.Visible = true;//单选
                            }
                        }
                        else if (string.Equals(ProType, "Check", StringComparison.Ordinal))
                        {
                            for (var i = 0; i < gv.Rows.Count; i++)
                            {
                                var cb = (CheckBoxList)gv.Rows[i].FindControl("CheckBoxList1");
                                if (cb != null)
                                {
                                    cb.Items.Clear();
                                    for (var j = 0; j < arrColumnValue.Length; j++)
                                    {
                                        var list = new System.Web.UI.WebControls.ListItem
                                        {
                                            Text = "",
                                            Value = arrColumnValue[j],
                                        };
                                        cb.Items.Add(list);
                                    }
                                }
                            }
                        }
                        // The header cells are replaced with raw HTML after binding; HeaderRow
                        // exists only because the grid was just bound with at least one row.
                        gv.HeaderRow.Cells[0].Text = "<table style='width:100%'><tr><td style='text-align :center;'>项目</td></tr></table>";
                        // Splits the header evenly among columns, rounded to two decimals: 3
                        // columns give 33.33% each and a 99.99% table, while 7 give 14.29% each
                        // and 100.03%.
                        var width = Math.Round((100 / (double)arrColumn.Length), 2);
                        var sbTemp = new StringBuilder();
                        sbTemp.Append("<table style='width:" + (width * arrColumn.Length) + "%'><tr>");
                        for (var i = 0; i < arrColumn.Length; i++)
                        {
                            // Column captions are written into the header HTML as they are stored,
                            // without encoding.
                            sbTemp.Append("<td style='width:" + width + "%;'>" + arrColumn[i] + "</td>");
                        }
                        sbTemp.Append("</tr></table>");
                        gv.HeaderRow.Cells[1].Text = sbTemp.ToString();
                    }
                }
            }
        }
        /// <summary>
        /// Renumbers like DataList1ItemDataBound, then fills lbContent with the stored answers for
        /// this question and the current lbStaffid.
        /// </summary>
        protected void DataList2_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            //添加阿拉伯数字
            var lbOrder = (Label)e.Item.FindControl("lbOrder");
            try
            {
                if (Convert.ToInt32(lbOrder.Text, mg.Cu()) > 0 && Convert.ToInt32(lbOrder.Text, mg.Cu()) < 1000)
                {
                    lbOrder.Text += ". ";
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
            //添加问卷显示数据
            var lbid = (Label)e.Item.FindControl("lbId");
            dsinfo = listBLL.SelectListStaffId(lbid.Text, lbStaffid.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            var lbcolumntype = (Label)e.Item.FindControl("lbColumnType");
            var lb = (Label)e.Item.FindControl("lbContent");
            // The answer type is read from lbColumnType, a different label id from the
            // Lablecolumntype used in DataList1.
            switch (lbcolumntype.Text)
            {
                case "文本":
                    {
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                            lb.Text = Server.HtmlEncode(dsinfo.Ds.Tables[0].Rows[0]["itemcontent"].ToString());
                        break;
                    }
                case "单选":
                    {
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                            lb.Text = dsinfo.Ds.Tables[0].Rows[0]["iditemcontent"].ToString();
                        break;
                    }
                case "复选":
                    {
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            var sb = new StringBuilder();
                            for (var i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                            {
                                // Checked options are joined with "、", and the trailing separator
                                // is trimmed: options A and B give "A、B".
                                sb.Append(dsinfo.Ds.Tables[0].Rows[i]["iditemcontent"] + "、");
                            }
                            lb.Text = sb.ToString().TrimEnd('、');
                        }
                        break;
                    }
                case "下拉菜单":
                    {
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                            lb.Text = dsinfo.Ds.Tables[0].Rows[0]["iditemcontent"].ToString();
                        break;
                    }
                case "矩阵单选":
                    {
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            var sb = new StringBuilder();
                            for (var i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                            {
                                // Matrix single answers print as "row：choice" pairs joined by "，";
                                // rows r1→A and r2→B give "r1：A，r2：B".
                                sb.Append(dsinfo.Ds.Tables[0].Rows[i]["rowid"] + "：" + dsinfo.Ds.Tables[0].Rows[i]["iditemcontent"] + "，");
                            }
                            lb.Text = sb.ToString().TrimEnd('，');
                        }
                        break;
                    }
                case "矩阵复选":
                    {
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            var sb = new StringBuilder();
                            var dt = dsinfo.Ds.Tables[0];
                            var filter = "";
                            // Groups matrix multi answers by distinct rowid; rows (r1,A), (r1,B),
                            // (r2,C) produce "r1：A、B；r2：C". Blank row ids are skipped.
                            var distinctView = dt.DefaultView.ToTable("Dist", true, "rowid");
                            for (var i = 0; i < distinctView.Rows.Count; i++)
                            {
                                if (!string.IsNullOrWhiteSpace(distinctView.Rows[i]["rowid"].ToString()))
                                {
                                    // filter is always empty, so filter2 is just the row id;
                                    // single quotes are doubled below so the value fits
                                    // DataTable.Select's quoted-literal syntax.
                                    var filter2 = filter + distinctView.Rows[i]["rowid"];
                                    sb.Append(filter2 + "：");
                                    // Clone copies only the schema, giving an empty table to
                                    // collect this row id's answers.
                                    var tt2 = dt.Clone();
                                    foreach (var dr in dt.Select("rowid ='" + filter2.Replace("'", "''") + "'"))
                                    {
                                        tt2.Rows.Add(dr.ItemArray);
                                    }
                                    // Every answer but the last is followed by "、"; the last gets
                                    // "；" so the final trim removes only the group separator.
                                    for (var j = 0; j < tt2.Rows.Count - 1; j++)
                                    {
                                        sb.Append(tt2.Rows[j]["iditemcontent"] + "、");
                                    }
                                    sb.Append(tt2.Rows[tt2.Rows.Count - 1]["iditemcontent"] + "；");
                                }
                            }
                            lb.Text = sb.ToString().TrimEnd('；');
                        }
                        break;
                    }
                case "日期":
                    {
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                            lb.Text = Server.HtmlEncode(dsinfo.Ds.Tables[0].Rows[0]["itemcontent"].ToString());
                        break;
                    }
            }
        }
    }
}
