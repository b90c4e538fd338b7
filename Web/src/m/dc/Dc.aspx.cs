/*
 * Runs a survey-answering page for the user held in Session. On the first request it lists the
 * open questionnaires this user may answer, then shows the chosen one's questions in DataList1,
 * each filled with any answer the user saved before. ViewTitle fills ddlProject with help from
 * TitletImeout and the range rows. ViewList binds DataList1, whose ItemDataBound handler reveals
 * one input per question type and calls ViewMatrix for grid questions. BtSaveClick checks the time
 * window again, validates required and no-repeat questions, then deletes and reinserts each
 * question's answers and rebinds. Every BLL read overwrites the shared dsinfo field, and mg is
 * reloaded from Session at each entry point.
 */
using System;
using System.Data;
using System.Linq;
using GARTATRO.Model;
using System.Web.UI.WebControls;

namespace Web.m.dc
{
    public partial class Dc : System.Web.UI.Page
    {
        /// <summary>
        /// Reads the audience range rows of a questionnaire. ViewTitle compares the range column of
        /// these rows with fixed literals and with mg.MgdDep.
        /// </summary>
        private readonly DC.BLL.DCRange rangeBLL = new DC.BLL.DCRange();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks return here at once, so the dropdown is built only on the first request
            // and later requests rely on the event handlers.
            if (Page.IsPostBack) return;
            // Both keys are needed: mg for the answer queries and company for the heading.
            // Response.Redirect with one argument ends the response, so the cast below runs only
            // when mg is present.
            if (Session["mg"] == null || Session["company"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            // The field is set here because ViewTitle and TitletImeout read it further down this
            // first request.
            mg = (Mg)Session["mg"];
            // The heading is the company value from Session followed by a fixed suffix.
            lbbiaoti.Text = Session["company"] + "问卷调查系统";


            // ViewTitle must run before the count check, since it is the only code that adds items
            // to ddlProject.
            ViewTitle();
            if (ddlProject.Items.Count > 0)
            {
                // With exactly one questionnaire the picker and its label are hidden and that item
                // is shown directly. With two or more the label text is set and the picker is
                // shown. This overrides the Visible = false that ViewTitle sets on every add.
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
                // A fresh dropdown has its first item selected, so ViewList shows the first
                // questionnaire that ViewTitle added.
                ViewList();
            }
            else
            {
                // No questionnaire passed the state, range and time checks. An alert is shown and
                // the whole answer block zong is hidden.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有调查问卷')</script>");
                zong.Visible = false;
            }
        }
        //判断时间
        private int TitletImeout(string id)
        {
            // Returns 0 only when the questionnaire with this id is open right now, and 1 in every
            // other case: a query error, a title row count other than one, unparsable dates, now
            // outside the title window, a state other than "开启", or a runtime query error. If the
            // title is open and no runtime rows exist, it counts as open. If runtime rows exist,
            // now must also fall inside at least one of their windows.
            int i = 1;
            // This overwrites the shared dsinfo, so any caller that is still walking a table from
            // dsinfo must hold it in a local first, as ViewTitle does with dt.
            dsinfo = titleBLL.SelectTitleId(id);
            if (dsinfo.StrException != null)
            {
                return i;
            }
            // Zero or several matching title rows skip all checks and reach the final return of 1.
            if (dsinfo.Ds.Tables[0].Rows.Count == 1)
            {
                DateTime dstart;
                DateTime dend;
                try
                {
                    // Both dates are parsed with mg.Cu(). A parse failure is caught and reported
                    // as closed.
                    dstart = Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["datestart"].ToString(), mg.Cu());
                    dend = Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["dateend"].ToString(), mg.Cu());
                }
                catch
                {

                    return i;
                }
                // The end is exclusive and the start inclusive. With a start of 09:00 and an end
                // of 17:00, a request at exactly 17:00 is closed and one at exactly 09:00 passes
                // on.
                if (DateTime.Now >= dend)
                {
                    return i;
                }
                if (DateTime.Now < dstart)
                {
                    return i;
                }
                // Even inside its dates, a title whose state is not exactly "开启" is treated as
                // closed.
                if (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString() != "开启") return i;
                // A second query fetches extra time windows for the same id. These can narrow the
                // title window but never widen it, since the title checks above have already
                // passed.
                dsinfo = runtimeBLL.SelectDcId(id);
                if (dsinfo.StrException != null)
                {
                    return i;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    for (int n = 0; n < dsinfo.Ds.Tables[0].Rows.Count; n++)
                    {
                        // Unlike the title dates, these parses have no try block, so an unparsable
                        // datestar or dateend value raises an exception to the caller instead of
                        // returning 1.
                        dstart = Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[n]["datestar"].ToString(), mg.Cu());
                        dend = Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[n]["dateend"].ToString(), mg.Cu());
                        // One matching window is enough. With windows 08:00–10:00 and 14:00–16:00,
                        // a request at 15:00 returns 0 on the second row. A request at 12:00 fails
                        // both rows and falls through to the final return of 1.
                        if (DateTime.Now >= dstart && DateTime.Now < dend)
                        {
                            return 0;
                        }
                    }
                }
                else
                {
                    // No runtime rows means no extra windows apply, so the title checks alone
                    // decide.
                    return 0;
                }
            }
            return i;
        }

        //窗体加载
        private void ViewTitle()
        {
            // Adds to ddlProject each questionnaire whose state is "开启", whose range admits this
            // user, and which TitletImeout reports as open now. Item text is the title and the
            // value is the id. A query error alerts and stops the scan, keeping the items added so
            // far.
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Only titles with state "开启" are fetched. TitletImeout checks the state again per id
            // together with the dates.
            dsinfo = titleBLL.SelectTitle("开启");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // With no open titles the dropdown stays empty, and Page_Load then shows the
            // no-questionnaire alert.
            if (dsinfo.Ds.Tables[0].Rows.Count <= 0) return;
            // dt keeps the title table because dsinfo is replaced by the range query and by
            // TitletImeout on each pass of the loop.
            var dt = dsinfo.Ds.Tables[0];
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                //判断时间
                dsinfo = rangeBLL.SelectRange(dt.Rows[i]["id"].ToString());
                // A range query error stops the whole scan, so titles after this one are not
                // offered.
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                // Only the first range row decides the branch. A first row of "所有机构" admits every
                // user, subject only to the time check.
                if (string.Equals(dsinfo.Ds.Tables[0].Rows[0]["range"].ToString(), "所有机构", StringComparison.Ordinal))
                {
                    if (TitletImeout(dt.Rows[i]["id"].ToString()) != 0) continue;
                    ListItem lis = new ListItem
                    {
                        Text = dt.Rows[i]["title"].ToString(),
                        Value = dt.Rows[i]["id"].ToString()
                    };
                    ddlProject.Items.Add(lis);
                    // Visibility set here is provisional; Page_Load sets the final state from the
                    // item count once the scan ends.
                    ddlProject.Visible = false;
                }
                else if (!string.Equals(dsinfo.Ds.Tables[0].Rows[0]["range"].ToString(), "公开调查", StringComparison.Ordinal))
                {
                    // Any first row other than "公开调查" makes every range row a department value,
                    // and the title is offered only if one of them equals mg.MgdDep by ordinal
                    // match. When the first row is "公开调查", neither branch runs and this method
                    // does not add the title.
                    var myArray = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("range")).ToArray();
                    // The department test comes first and short-circuits, so TitletImeout runs
                    // only for titles this user's department can see. Without this order, the time
                    // query would run once for every title.
                    if (!myArray.Contains(mg.MgdDep) || TitletImeout(dt.Rows[i]["id"].ToString()) != 0) continue;
                    ListItem lis = new ListItem
                    {
                        Text = dt.Rows[i]["title"].ToString(),
                        Value = dt.Rows[i]["id"].ToString()
                    };
                    ddlProject.Items.Add(lis);
                    ddlProject.Visible = false;
                }
            }
        }

        /// <summary>
        /// Shows the selected questionnaire: its title, the remarks from its title row, and its
        /// questions bound to DataList1. DataBind raises DataList1ItemDataBound once per question,
        /// and that handler builds each input. Page_Load, the dropdown change handler and the end
        /// of a save all call this method.
        /// </summary>
        private void ViewList()
        {
            // An empty dropdown leaves the list as it is, because SelectedItem below would be
            // null.
            if (ddlProject.Items.Count <= 0) return;
            lbTitle.Text = ddlProject.SelectedItem.Text;

            // The title row is fetched again by id to read its remarks. Rows[0] assumes the id
            // still has a row.
            dsinfo = titleBLL.SelectTitleId(ddlProject.SelectedValue);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // Stored remarks are HTML-decoded and set as inner HTML, so markup saved with the
            // remarks renders as markup.
            divRemarks.InnerHtml = Server.HtmlDecode(dsinfo.Ds.Tables[0].Rows[0]["remarks"].ToString());
            // The question rows for the selected questionnaire become the data source of
            // DataList1.
            dsinfo = projectBLL.Select(ddlProject.SelectedValue);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // A DataSet bound without a DataMember binds its first table, so each question row
            // becomes one DataList item.
            DataList1.DataSource = dsinfo.Ds;
            DataList1.DataBind();
            // The save button appears only when at least one question was bound, so an empty
            // questionnaire cannot be submitted.
            if (DataList1.Items.Count == 0)
            {
                btSave.Visible = false;
            }
            else
            {
                btSave.Visible = true;
            }
        }

        /// <summary>
        /// Saves the current answers in two passes. The validation pass walks every question and
        /// stops at the first failure with an alert. The write pass then replaces each question's
        /// stored answers for this user. Nothing is written unless every question passes
        /// validation, but a failure during the write pass can leave some questions rewritten and
        /// others not.
        /// </summary>
        protected void BtSaveClick(object sender, EventArgs e)
        {

            //判断时间
            if (TitletImeout(ddlProject.SelectedValue) == 1)
            {
                // The window is checked again at submit time because it may have closed after the
                // page was shown. A closed result hides the answer block, and nothing is validated
                // or written.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('问卷已截止')</script>");
                zong.Visible = false;
                return;
            }
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Validation pass. For each question it checks the required rule and then the
            // no-repeat rule, both read from labels that were bound in DataList1ItemDataBound.
            for (var i = 0; i < DataList1.Items.Count; i++)
            {
                //验证必填题目
                var lbTitle = (Label)DataList1.Items[i].FindControl("Label5");
                // Items without an lbProjectId label are skipped in both passes.
                var lbProject = (Label)DataList1.Items[i].FindControl("lbProjectId");
                if (lbProject != null)
                {
                    // lbNecessary is made visible during binding only when lbNecessary1 reads "是",
                    // so its visibility marks a required question. Types with no case below, such
                    // as "下拉菜单", always pass this check.
                    if (((Label)DataList1.Items[i].FindControl("lbNecessary")).Visible)
                    {
                        // The type text bound into Lablecolumntype picks which control holds the
                        // answer, matching the control that DataList1ItemDataBound revealed.
                        var strPtype = ((Label)DataList1.Items[i].FindControl("Lablecolumntype")).Text;
                        switch (strPtype)
                        {
                            case "文本":
                                {
                                    var tb = (TextBox)DataList1.Items[i].FindControl("tbItem");
                                    // Text made only of whitespace counts as unanswered.
                                    if (string.IsNullOrWhiteSpace(tb.Text))
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbTitle.Text + "为必须完成项。')</script>");
                                        return;
                                    }
                                    break;
                                }
                            case "单选":
                                {
                                    // For a single-choice list, a null SelectedItem means no
                                    // option was picked.
                                    var rb = (RadioButtonList)DataList1.Items[i].FindControl("rbItem");
                                    if (rb.SelectedItem == null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbTitle.Text + "为必须完成项。')</script>");
                                        return;
                                    }
                                    break;
                                }
                            case "图片单选":
                                {
                                    var rb = (RadioButtonList)DataList1.Items[i].FindControl("rbItem");
                                    if (rb.SelectedItem == null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbTitle.Text + "为必须完成项。')</script>");
                                        return;
                                    }
                                    break;
                                }
                            case "复选":
                                {
                                    // CheckBoxList.SelectedItem is the lowest-index ticked item,
                                    // so one ticked box is enough to pass.
                                    var cb = (CheckBoxList)DataList1.Items[i].FindControl("cbItem");
                                    if (cb.SelectedItem == null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbTitle.Text + "为必须完成项。')</script>");
                                        return;
                                    }
                                    break;
                                }
                            case "图片复选":
                                {
                                    var cb = (CheckBoxList)DataList1.Items[i].FindControl("cbItem");
                                    if (cb.SelectedItem == null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbTitle.Text + "为必须完成项。')</script>");
                                        return;
                                    }
                                    break;
                                }
                            case "矩阵单选":
                                {
                                    // Every grid row must have a pick. If any row lacks one, the
                                    // whole question fails with its title in the alert.
                                    var gv = (GridView)DataList1.Items[i].FindControl("gvMatrix");

                                    for (var j = 0; j < gv.Rows.Count; j++)
                                    {
                                        var rb = (RadioButtonList)gv.Rows[j].Cells[1].FindControl("RadioButtonList1");
                                        // A grid row that has no RadioButtonList1 is not checked.
                                        if (rb != null)
                                        {
                                            if (rb.SelectedItem == null)
                                            {
                                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbTitle.Text + "为必须完成项。')</script>");
                                                return;
                                            }
                                        }
                                    }
                                    break;
                                }
                            case "矩阵复选":
                                {
                                    var gv = (GridView)DataList1.Items[i].FindControl("gvMatrix");

                                    for (var j = 0; j < gv.Rows.Count; j++)
                                    {
                                        // Each grid row needs at least one ticked box, using the
                                        // same first-selected test as the plain checkbox case.
                                        var cb = (CheckBoxList)gv.Rows[j].Cells[1].FindControl("CheckBoxList1");
                                        if (cb != null)
                                        {
                                            if (cb.SelectedItem == null)
                                            {
                                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbTitle.Text + "为必须完成项。')</script>");
                                                return;
                                            }
                                        }
                                    }
                                    break;
                                }
                            case "日期":
                                {
                                    var ck = (Calendar)DataList1.Items[i].FindControl("cldItem");
                                    var dt = ck.SelectedDate;
                                    break;
                                }
                        }
                    }
                    // When lbRepeat reads "否", the answer must not match one already stored. The
                    // BLL query gets the question id, the answer and mg.MgId, and any returned row
                    // counts as a repeat. Checkbox and matrix types have no case here, so they are
                    // never checked for repeats.
                    if (((Label)DataList1.Items[i].FindControl("lbRepeat")).Text == "否")
                    {
                        var strPtype = ((Label)DataList1.Items[i].FindControl("Lablecolumntype")).Text;
                        switch (strPtype)
                        {
                            case "文本":
                                {
                                    var tb = (TextBox)DataList1.Items[i].FindControl("tbItem");
                                    // An empty text answer is not compared, so an optional blank
                                    // never counts as a repeat.
                                    if (string.IsNullOrWhiteSpace(tb.Text)) break;
                                    // Text and date answers are compared by content, and choice
                                    // types by item id. This matches the slots the write pass
                                    // fills for each type.
                                    dsinfo = listBLL.SelectListSameItemsContent(lbProject.Text, tb.Text.Trim(), mg.MgId);
                                    if (dsinfo.StrException != null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                        return;
                                    }
                                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbTitle.Text + "内容重复。')</script>");
                                        return;
                                    }
                                    break;
                                }
                            case "单选":
                                {
                                    var rb = (RadioButtonList)DataList1.Items[i].FindControl("rbItem");
                                    // A single choice is compared by its selected value, which is
                                    // the itemid set when the list was filled during binding.
                                    dsinfo = listBLL.SelectListSameItemsId(lbProject.Text, rb.SelectedValue, mg.MgId);
                                    if (dsinfo.StrException != null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                        return;
                                    }
                                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbTitle.Text + "内容重复。')</script>");
                                        return;
                                    }
                                    break;
                                }
                            case "图片单选":
                                {
                                    var rb = (RadioButtonList)DataList1.Items[i].FindControl("rbItem");
                                    dsinfo = listBLL.SelectListSameItemsId(lbProject.Text, rb.SelectedValue, mg.MgId);
                                    if (dsinfo.StrException != null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                        return;
                                    }
                                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbTitle.Text + "内容重复。')</script>");
                                        return;
                                    }
                                    break;
                                }

                            case "下拉菜单":
                                {
                                    var ddl = (DropDownList)DataList1.Items[i].FindControl("ddlItem");
                                    // The dropdown value is the itemid of the chosen option,
                                    // looked up the same way as the radio cases.
                                    dsinfo = listBLL.SelectListSameItemsId(lbProject.Text, ddl.SelectedValue, mg.MgId);
                                    if (dsinfo.StrException != null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                        return;
                                    }
                                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbTitle.Text + "内容重复。')</script>");
                                        return;
                                    }
                                    break;
                                }
                            case "日期":
                                {
                                    var ck = (Calendar)DataList1.Items[i].FindControl("cldItem");
                                    if (string.IsNullOrWhiteSpace(ck.SelectedDate.ToString("yyyy-MM-dd"))) break;
                                    // The date is compared in yyyy-MM-dd form, the same form the
                                    // write pass stores in the content slot.
                                    dsinfo = listBLL.SelectListSameItemsContent(lbProject.Text, ck.SelectedDate.ToString("yyyy-MM-dd"), mg.MgId);
                                    if (dsinfo.StrException != null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                        return;
                                    }
                                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbTitle.Text + "内容重复。')</script>");
                                        return;
                                    }
                                    break;
                                }
                        }
                    }
                }
            }

            //写
            for (int i = 0; i < DataList1.Items.Count; i++)
            {
                // Write pass. It runs only after every question has passed validation.
                Label lbProject = (Label)DataList1.Items[i].FindControl("lbProjectId");
                if (lbProject != null)
                {
                    //删
                    trinfo = listBLL.DelProject(lbProject.Text, mg.MgId);
                    // The user's old answers to this question are deleted before the insert, so
                    // saving again replaces them instead of adding to them. A delete error stops
                    // the loop, leaving earlier questions already rewritten and later ones
                    // untouched.
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    // For each insert, Ins receives the selected questionnaire id, the question
                    // id, the grid row label text for matrix types or an empty string, mg.MgId, a
                    // chosen item value, and free content. Each type fills only the slots it uses.
                    var strPtype = ((Label)DataList1.Items[i].FindControl("Lablecolumntype")).Text;
                    switch (strPtype)
                    {
                        case "文本":
                            {
                                // Text is trimmed and stored in the content slot, and it is stored
                                // even when empty.
                                var tb = (TextBox)DataList1.Items[i].FindControl("tbItem");
                                //插入
                                trinfo = listBLL.Ins(ddlProject.SelectedValue, lbProject.Text, "", mg.MgId, "", tb.Text.Trim());
                                // An insert error only shows an alert, and the loop goes on to the
                                // next question.
                                if (trinfo.StrException != null)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                }
                                break;
                            }
                        case "单选":
                            {
                                var rb = (RadioButtonList)DataList1.Items[i].FindControl("rbItem");
                                // With nothing selected, no row is inserted, so the question ends
                                // up with no stored answer because its old rows were already
                                // deleted.
                                if (rb == null || rb.SelectedIndex < 0) break;
                                //插入
                                trinfo = listBLL.Ins(ddlProject.SelectedValue, lbProject.Text, "", mg.MgId, rb.SelectedItem.Value, "");
                                if (trinfo.StrException != null)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                }
                                break;
                            }
                        case "图片单选":
                            {
                                var rb = (RadioButtonList)DataList1.Items[i].FindControl("rbItem");
                                if (rb == null || rb.SelectedIndex < 0) break;
                                //插入
                                trinfo = listBLL.Ins(ddlProject.SelectedValue, lbProject.Text, "", mg.MgId, rb.SelectedItem.Value, "");
                                if (trinfo.StrException != null)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                }
                                break;
                            }
                        case "复选":
                            {
                                var cb = (CheckBoxList)DataList1.Items[i].FindControl("cbItem");
                                // One row is inserted per ticked box. With boxes A, B and C and
                                // only A and C ticked, two rows are stored with the values of A
                                // and C.
                                for (var j = 0; j < cb.Items.Count; j++)
                                {
                                    if (!cb.Items[j].Selected) continue;
                                    //插入
                                    trinfo = listBLL.Ins(ddlProject.SelectedValue, lbProject.Text, "", mg.MgId, cb.Items[j].Value, "");
                                    if (trinfo.StrException != null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                    }
                                }
                                break;
                            }
                        case "图片复选":
                            {
                                var cb = (CheckBoxList)DataList1.Items[i].FindControl("cbItem");
                                for (var j = 0; j < cb.Items.Count; j++)
                                {
                                    if (!cb.Items[j].Selected) continue;
                                    //插入
                                    trinfo = listBLL.Ins(ddlProject.SelectedValue, lbProject.Text, "", mg.MgId, cb.Items[j].Value, "");
                                    if (trinfo.StrException != null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                    }
                                }
                                break;
                            }
                        case "下拉菜单":
                            {
                                var ddl = (DropDownList)DataList1.Items[i].FindControl("ddlItem");
                                //插入
                                trinfo = listBLL.Ins(ddlProject.SelectedValue, lbProject.Text, "", mg.MgId, ddl.SelectedItem.Value, "");
                                if (trinfo.StrException != null)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                }
                                break;
                            }
                        case "矩阵单选":
                            {
                                var gv = (GridView)DataList1.Items[i].FindControl("gvMatrix");
                                for (var j = 0; j < gv.Rows.Count; j++)
                                {
                                    var rb = (RadioButtonList)gv.Rows[j].Cells[1].FindControl("RadioButtonList1");
                                    // lbProjectValue of the grid row goes into the row slot. On
                                    // reload, DataList1ItemDataBound matches it against the stored
                                    // rowid to restore the pick.
                                    var lb = (Label)gv.Rows[j].Cells[0].FindControl("lbProjectValue");
                                    // Grid rows missing either control, or with nothing picked,
                                    // insert nothing.
                                    if (lb != null && rb != null && rb.SelectedItem != null)
                                    {
                                        //插入
                                        trinfo = listBLL.Ins(ddlProject.SelectedValue, lbProject.Text, lb.Text, mg.MgId, rb.SelectedItem.Value, "");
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
                                var gv = (GridView)DataList1.Items[i].FindControl("gvMatrix");
                                for (var j = 0; j < gv.Rows.Count; j++)
                                {
                                    var cb = (CheckBoxList)gv.Rows[j].Cells[1].FindControl("CheckBoxList1");
                                    var lb = (Label)gv.Rows[j].Cells[0].FindControl("lbProjectValue");
                                    var lb1 = (Label)gv.Rows[j].Cells[0].FindControl("lb1");
                                    if (lb != null && cb != null)
                                    {
                                        // One row is inserted per ticked box per grid row. A grid
                                        // of 3 rows with 2 boxes ticked in each stores 6 rows, and
                                        // each row carries its own lbProjectValue.
                                        for (int f = 0; f < cb.Items.Count; f++)
                                        {
                                            if (!cb.Items[f].Selected) continue;
                                            //插入
                                            trinfo = listBLL.Ins(ddlProject.SelectedValue, lbProject.Text, lb.Text, mg.MgId, cb.Items[f].Value, "");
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
                                var ck = (Calendar)DataList1.Items[i].FindControl("cldItem");
                                //插入
                                trinfo = listBLL.Ins(ddlProject.SelectedValue, lbProject.Text, "", mg.MgId, "", ck.SelectedDate.ToString("yyyy-MM-dd"));
                                if (trinfo.StrException != null)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                }
                                break;
                            }
                    }
                }
            }
            // Rebinding runs DataList1ItemDataBound again, which reloads the stored answers, so
            // the page shows what was just saved.
            ViewList();
            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('提交成功！')</script>");
        }
        protected void DdlProjectSelectedIndexChanged(object sender, EventArgs e)
        {
            // Switching questionnaires rebinds the list, so the new questionnaire's questions and
            // this user's saved answers are loaded.
            ViewList();
        }
        /// <summary>
        /// Runs once per question during DataBind. It formats the order number, shows the required
        /// mark, reveals the one input control named by Lablecolumntype, fills its choices and
        /// preselects the user's stored answers. A single query per question supplies the stored
        /// rows, and every type case reads them from dt.
        /// </summary>
        protected void DataList1ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            var lbOrder = (Label)e.Item.FindControl("lbOrder");
            var lbProject = (Label)e.Item.FindControl("lbProjectId");
            try
            {
                // Order numbers from 1 to 999 get a ". " suffix, so "7" becomes "7. ". Zero,
                // negatives, 1000 and above, and text that does not parse all clear the label.
                if (Convert.ToInt32(lbOrder.Text, mg.Cu()) <= 0 || Convert.ToInt32(lbOrder.Text, mg.Cu()) >= 1000)
                {
                    lbOrder.Text = "";

                }
                else
                {
                    lbOrder.Text += ". ";
                }

            }
            catch
            {
                lbOrder.Text = "";
            }
            var necessary1 = (Label)e.Item.FindControl("lbNecessary1");
            var necessary = (Label)e.Item.FindControl("lbNecessary");
            // Only "是" makes the mark visible, and this method never hides it. BtSaveClick later
            // reads that visibility as the required flag.
            if (necessary1.Text == "是")
            {
                necessary.Visible = true;
            }
            var columntype = (Label)e.Item.FindControl("Lablecolumntype");
            var lbProjectId = (Label)e.Item.FindControl("lbProjectId");

            //验证纪录是否存在
            dsinfo = listBLL.SelectListStaffidDefault(lbProjectId.Text, mg.MgId);
            // A query error skips all type handling, so none of this question's input controls are
            // revealed by this method.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            //查询该项目所有数据，生成ds  其中 datacolumn 1--content;2--itemid;3--rowid
            DataTable dt = dsinfo.Ds.Tables[0];
            // Each case makes one control visible. The others keep whatever visibility the item
            // template gives them.
            switch (columntype.Text)
            {
                case "文本"://文本
                    {
                        var tb = (TextBox)e.Item.FindControl("tbItem");
                        tb.Visible = true;
                        if (dt.Rows.Count <= 0) break;
                        // A text answer restores only the itemcontent of the first stored row.
                        tb.Text = dt.Rows[0]["itemcontent"].ToString();
                        break;
                    }
                case "单选"://单选
                    {
                        var rb = (RadioButtonList)e.Item.FindControl("rbItem");
                        rb.Visible = true;
                        // The options come from the question's items. strval and strname are read
                        // from the same rows in the same order, so index j pairs each itemid value
                        // with its itemcontent text.
                        dsinfo = dcItemsBLL.SelectProjectItems(lbProject.Text);
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        if (dsinfo.Ds.Tables[0].Rows.Count <= 0) break;
                        string[] strval = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemid")).ToArray();
                        string[] strname = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemcontent")).ToArray();
                        for (int j = 0; j < strval.Length; j++)
                        {
                            ListItem lis = new ListItem
                            {
                                Value = strval[j],
                                Text = strname[j]
                            };
                            rb.Items.Add(lis);
                        }
                        // For single choice only the first stored row counts. Its itemid selects
                        // the option whose value matches by ordinal comparison, and the loop stops
                        // there.
                        if (dt.Rows.Count <= 0) break;
                        for (int j = 0; j < rb.Items.Count; j++)
                        {
                            if (string.Equals(rb.Items[j].Value, dt.Rows[0]["itemid"].ToString(), StringComparison.Ordinal))
                            {
                                rb.Items[j].Selected = true;
                                break;
                            }
                        }
                        break;
                    }
                case "图片单选":
                    {
                        var rb = (RadioButtonList)e.Item.FindControl("rbItem");
                        rb.Visible = true;
                        dsinfo = dcItemsBLL.SelectProjectItems(lbProject.Text);
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            string[] strval = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemid")).ToArray();
                            string[] strname = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemcontent")).ToArray();
                            for (int j = 0; j < strval.Length; j++)
                            {
                                // For image types, itemcontent holds a file name. The item text
                                // becomes an img tag whose src passes the URL-encoded path
                                // LsC.FileMappath() + "dc/items/" + the selected questionnaire id
                                // + "/" + the file name to /share/createimg/Default.aspx. This
                                // ties the image folder to the current value of ddlProject.
                                var lis = new ListItem
                                {
                                    Value = strval[j],
                                    Text = "<img  src ='/share/createimg/Default.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "dc/items/" + ddlProject.SelectedValue + "/" + strname[j]) + "' style='vertical-align:middle; padding-bottom :20px'/>"
                                };
                                rb.Items.Add(lis);
                            }
                        }
                        if (dt.Rows.Count <= 0) break;
                        for (int j = 0; j < rb.Items.Count; j++)
                        {
                            if (string.Equals(rb.Items[j].Value, dt.Rows[0]["itemid"].ToString(), StringComparison.Ordinal))
                            {
                                rb.Items[j].Selected = true;
                                break;
                            }
                        }
                        break;
                    }
                case "复选"://复选
                    {
                        var cb = (CheckBoxList)e.Item.FindControl("cbItem");
                        cb.Visible = true;
                        dsinfo = dcItemsBLL.SelectProjectItems(lbProject.Text);
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            string[] strval = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemid")).ToArray();
                            string[] strname = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemcontent")).ToArray();
                            for (int j = 0; j < strval.Length; j++)
                            {
                                ListItem lis = new ListItem
                                {
                                    Value = strval[j],
                                    Text = strname[j]
                                };
                                cb.Items.Add(lis);
                            }
                        }
                        if (dt.Rows.Count <= 0) break;
                        // Every stored row is one ticked box. With stored itemids 3 and 5, the
                        // options whose values are 3 and 5 are checked and all others stay clear.
                        string[] strvalue = dt.AsEnumerable().Select(d => d.Field<string>("itemid")).ToArray();
                        for (int j = 0; j < cb.Items.Count; j++)
                        {
                            if (strvalue.Contains(cb.Items[j].Value))
                            {
                                cb.Items[j].Selected = true;
                            }
                        }
                        break;
                    }
                case "图片复选":
                    {
                        var cb = (CheckBoxList)e.Item.FindControl("cbItem");
                        cb.Visible = true;
                        dsinfo = dcItemsBLL.SelectProjectItems(lbProject.Text);
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            string[] strval = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemid")).ToArray();
                            string[] strname = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemcontent")).ToArray();
                            for (int j = 0; j < strval.Length; j++)
                            {
                                var lis = new ListItem
                                {
                                    Value = strval[j],
                                    Text = "<img  src ='/share/createimg/Default.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "dc/items/" + ddlProject.SelectedValue + "/" + strname[j]) + "' style='vertical-align:middle; padding-bottom :20px'/>"
                                };
                                cb.Items.Add(lis);
                            }
                        }
                        if (dt.Rows.Count <= 0) break;
                        string[] strvalue = dt.AsEnumerable().Select(d => d.Field<string>("itemid")).ToArray();
                        for (int j = 0; j < cb.Items.Count; j++)
                        {
                            if (strvalue.Contains(cb.Items[j].Value))
                            {
                                cb.Items[j].Selected = true;
                            }
                        }
                        break;
                    }
                case "下拉菜单"://下拉菜单
                    {
                        // The dropdown is filled the same way as the radio list, and the first
                        // stored itemid picks its selected option.
                        var ddl = (DropDownList)e.Item.FindControl("ddlItem");
                        ddl.Visible = true;
                        dsinfo = dcItemsBLL.SelectProjectItems(lbProject.Text);
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            string[] strval = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemid")).ToArray();
                            string[] strname = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemcontent")).ToArray();
                            for (int j = 0; j < strval.Length; j++)
                            {
                                ListItem lis = new ListItem
                                {
                                    Value = strval[j],
                                    Text = strname[j]
                                };
                                ddl.Items.Add(lis);
                            }
                        }
                        if (dt.Rows.Count <= 0) break;
                        for (int j = 0; j < ddl.Items.Count; j++)
                        {
                            if (string.Equals(ddl.Items[j].Value, dt.Rows[0]["itemid"].ToString(), StringComparison.Ordinal))
                            {
                                ddl.Items[j].Selected = true;
                                break;
                            }
                        }
                        break;
                    }
                case "矩阵单选"://矩阵单选
                    {
                        var gv = (GridView)e.Item.FindControl("gvMatrix");
                        gv.Visible = true;
                        // ViewMatrix must run first so the grid rows and their lists exist before
                        // the stored picks are applied to them.
                        ViewMatrix(gv, lbProject.Text, "Radio");
                        if (dt.Rows.Count <= 0) break;
                        for (var i = 0; i < gv.Rows.Count; i++)
                        {
                            var rb = (RadioButtonList)gv.Rows[i].FindControl("RadioButtonList1");
                            var lb = (Label)gv.Rows[i].Cells[0].FindControl("lbProjectValue");
                            // Clone copies only the schema of dt, so dt1 collects just the stored
                            // rows whose rowid equals this grid row's lbProjectValue text.
                            var dt1 = dt.Clone();
                            foreach (DataRow dr in dt.Select("rowid ='" + lb.Text + "'"))
                            {
                                dt1.Rows.Add(dr.ItemArray);
                            }
                            // A grid row with no stored answer keeps all its options clear. For
                            // radio rows only the first matching stored row sets the pick.
                            if (dt1.Rows.Count <= 0) continue;
                            for (int j = 0; j < rb.Items.Count; j++)
                            {
                                if (!string.Equals(rb.Items[j].Value, dt1.Rows[0]["itemid"].ToString(), StringComparison.Ordinal)) continue;
                                rb.Items[j].Selected = true;
                                break;
                            }
                        }
                        break;
                    }
                case "矩阵复选"://矩阵复选
                    {
                        var gv = (GridView)e.Item.FindControl("gvMatrix");
                        gv.Visible = true;
                        ViewMatrix(gv, lbProject.Text, "Check");
                        if (dt.Rows.Count <= 0) break;

                        for (var i = 0; i < gv.Rows.Count; i++)
                        {
                            var cb = (CheckBoxList)gv.Rows[i].Cells[1].FindControl("CheckBoxList1");
                            var lb = (Label)gv.Rows[i].Cells[0].FindControl("lbProjectValue");
                            var dt1 = dt.Clone();
                            foreach (DataRow dr in dt.Select("rowid ='" + lb.Text + "'"))
                            {
                                dt1.Rows.Add(dr.ItemArray);
                            }
                            if (dt1.Rows.Count <= 0) continue;
                            // In a checkbox grid row every matching stored row ticks its box, so
                            // two stored rows for one rowid restore two ticks.
                            var strvalue = dt1.AsEnumerable().Select(d => d.Field<string>("itemid")).ToArray();
                            for (int j = 0; j < cb.Items.Count; j++)
                            {
                                if (strvalue.Contains(cb.Items[j].Value))
                                {
                                    cb.Items[j].Selected = true;
                                }
                            }
                        }
                        break;
                    }
                case "日期"://日期
                    {
                        var ck = (Calendar)e.Item.FindControl("cldItem");
                        ck.Visible = true;
                        // The calendar defaults to today. A stored itemcontent date replaces that
                        // default when it parses with mg.Cu(), and a parse failure falls back to
                        // today.
                        var time = DateTime.Now.Date;
                        if (dt.Rows.Count > 0)
                        {
                            string date = dt.Rows[0]["itemcontent"].ToString();
                            if (!string.IsNullOrWhiteSpace(date))
                            {
                                try
                                {
                                    time = Convert.ToDateTime(date, mg.Cu()).Date;
                                }
                                catch
                                {
                                    time = DateTime.Now.Date;
                                }
                            }
                        }
                        // Setting SelectedDate on every bind means the calendar always has a date
                        // when the form is submitted.
                        ck.SelectedDate = time;
                        break;
                    }
            }
        }

        //矩阵
        private void ViewMatrix(GridView gv, string ProjectId, string ProType)
        {
            // Builds the grid of a matrix question. Items of kind "Row" become grid rows with the
            // columns 项目 for the text and id for the itemid. Items of kind "Column" become the
            // options in each row's list, with empty text and the column itemid as value. A Row
            // query error or an empty Row set leaves the grid unbound without an alert, while a
            // Column query error alerts.
            dsinfo = dcItemsBLL.SelectProjectItems(ProjectId, "Row");
            //Row
            if (dsinfo.StrException == null)
            {
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    string[] strname = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemcontent")).ToArray();
                    string[] strval = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemid")).ToArray();
                    //Column
                    dsinfo = dcItemsBLL.SelectProjectItems(ProjectId, "Column");
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        string[] colname = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemcontent")).ToArray();
                        string[] colval = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemid")).ToArray();
                        var dt = new DataTable();
                        dt.Columns.Add("项目");
                        dt.Columns.Add("id");
                        for (var i = 0; i < strname.Length; i++)
                        {
                            DataRow dr = dt.NewRow();
                            dr[0] = strname[i];
                            dr[1] = strval[i];
                            dt.Rows.Add(dr);
                        }
                        // Binding creates one grid row per Row item, and this must happen before
                        // the lists inside those rows can be filled.
                        gv.DataSource = dt;
                        gv.DataBind();
                        if (string.Equals(ProType, "Radio", StringComparison.Ordinal))
                        {
                            for (var i = 0; i < gv.Rows.Count; i++)
                            {
                                var rb = (RadioButtonList)gv.Rows[i].FindControl("RadioButtonList1");
                                if (rb != null)
                                {
                                    // Each list is cleared before its options are added, so
                                    // binding again does not duplicate them.
                                    rb.Items.Clear();
                                    // Every grid row gets the same Column options in the same
                                    // order, which lets the shared header line up over them.
                                    for (var j = 0; j < colname.Length; j++)
                                    {
                                        var lis = new ListItem
                                        {
                                            Text = "",
                                            Value = colval[j]
                                        };
                                        rb.Items.Add(lis);
                                    }
                                }
                                rb.Visible = true;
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
                                    for (var j = 0; j < colname.Length; j++)
                                    {
                                        var lis = new ListItem
                                        {
                                            Text = "",
                                            Value = colval[j]
                                        };
                                        cb.Items.Add(lis);
                                    }
                                }
                            }
                        }
                        // Header cell 0 is replaced with a one-cell table that centres the row
                        // caption.
                        gv.HeaderRow.Cells[0].Text = "<table style='width:100%'><tr><td style='text-align :center;'>项目</td></tr></table>";
                        // Each column gets an equal share of the width, rounded to two decimals.
                        // Three columns give 33.33% each and an outer width of 99.99%; seven give
                        // 14.29% each and 100.03%.
                        var wid = Math.Round(100d / colname.Length, 2);
                        var strHtml = new System.Text.StringBuilder();
                        strHtml.Append("<table style='width:" + (wid * colname.Length) + "%'><tr>");
                        for (var i = 0; i < colname.Length; i++)
                        {
                            // Each Column item text is written unencoded into its own header cell,
                            // using the same width that was computed for every column.
                            strHtml.Append("<td style='width:" + wid.ToString(mg.Cu()) + "%;'>" + colname[i] + "</td>");
                        }
                        strHtml.Append("</tr></table>");
                        gv.HeaderRow.Cells[1].Text = strHtml.ToString();
                    }
                }
            }
        }

        protected void ImgBHomeClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Leaves the survey for the main page. Answers that were not saved are not kept.
            Response.Redirect("/m/Main.aspx");
        }

        protected void ImgBExitClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Clears the whole session before returning to the start page, so every handler that
            // checks Session["mg"] afterwards redirects.
            Session.RemoveAll();
            Response.Redirect("/m/Default.aspx");
        }

        /// <summary>
        /// Used only to build the image paths for the image choice types.
        /// </summary>
        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Shared result holder for every read. Each BLL call replaces it, so a table needed across
        /// calls has to be copied to a local first.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Holds the result of the last delete or insert, and its StrException is checked after
        /// each one.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private readonly DC.BLL.DCProject projectBLL = new DC.BLL.DCProject();
        private readonly DC.BLL.DCList listBLL = new DC.BLL.DCList();
        private readonly DC.BLL.DCTitle titleBLL = new DC.BLL.DCTitle();
        /// <summary>
        /// Starts as a new Mg and is replaced from Session in Page_Load, ViewTitle, BtSaveClick and
        /// DataList1ItemDataBound. Its MgId keys every answer read and write, and MgdDep drives the
        /// range check.
        /// </summary>
        private Mg mg = new Mg();
        private readonly DC.BLL.DCRunTime runtimeBLL = new DC.BLL.DCRunTime();
        private readonly DC.BLL.DCItems dcItemsBLL = new DC.BLL.DCItems();
    }
}
