/*
 * Runs a public questionnaire page. On first load it collects the open titles whose
 * DelectRangeTop1 value is "公开调查" and that pass TitleTimeout, either the one named by the "id"
 * query value or all titles from SelectTitle("开启"). It puts them in ddlProject, and ViewList binds
 * the chosen title's questions to DataList1. DataList1ItemDataBound then builds one input control
 * per question from its column type. BtSaveClick checks the time window again, gives the
 * respondent a guest id, validates the required and no-repeat rules, replaces the stored answers
 * and shows them through GvList, DataList2 and Panel2. The dsinfo and trinfo fields are shared
 * results that every data call overwrites, and every alert uses the same script key.
 */
using System;
using System.Text;
using System.Data;
using System.Linq;
using DC.BLL;
using GARTATRO.Model;
using System.Web.UI.WebControls;

namespace Web.dc.open
{
    public partial class Default : System.Web.UI.Page
    {
        /// <summary>
        /// Data-access objects are created once per page instance and held in fields. Every request
        /// builds a new page, so nothing here carries over between postbacks.
        /// </summary>
        private readonly DCRange rangeBLL = new DCRange();
        private readonly Mg mg = new Mg();
        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Holds the result of the most recent write call (DelProject or Ins). Code checks
        /// StrException right after each call, before the next call replaces it.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Shared by every read call in the page, including the ones inside TitleTimeout,
        /// ViewMatrix and the item-bound handlers. Read it right after the call that filled it,
        /// because any nested call reassigns it.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly DCProject projectBLL = new DCProject();
        private readonly DCList listBLL = new DCList();
        private readonly DCTitle titleBLL = new DCTitle();
        private readonly DCRunTime runtimeBLL = new DCRunTime();
        private readonly DCItems dcItemsBLL = new DCItems();

        /// <summary>
        /// The questionnaire list and form are built only on the first GET. Postbacks keep the
        /// bound controls and leave the work to the button and selection handlers.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // The list starts empty, so the Items.Count checks below only count titles added
                // in this request.
                ddlProject.Items.Clear();
                // Takes one of two paths. An explicit "id" query value shows only that title.
                // Without one, every title returned by SelectTitle("开启") is a candidate.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["id"]))
                {
                    string titleid = Request.QueryString["id"];
                    // A linked title is accepted only if its DelectRangeTop1 value is "公开调查" and
                    // GetState returns "开启". If either fails, the list stays empty and the
                    // no-questionnaire alert below is shown.
                    if (rangeBLL.DelectRangeTop1(titleid) == "公开调查" && titleBLL.GetState(titleid) == "开启")
                    {
                        string title = titleBLL.GetTitle(titleid);
                        // TitleTimeout returns 0 only while the title is inside its date window
                        // and any run-time window. A closed title is silently skipped.
                        if (TitleTimeout(titleid) == 0)
                        {
                            ListItem item = new ListItem
                            {
                                Text = title,
                                Value = titleid
                            };
                            ddlProject.Items.Add(item);
                            ddlProject.Visible = false;
                        }
                    }
                }
                else
                {
                    // All titles passed to SelectTitle with "开启" are loaded here and then filtered
                    // one by one by range value and time window.
                    dsinfo = titleBLL.SelectTitle("开启");
                    if (dsinfo.StrException != null)
                    {
                        // Every alert in this page is registered with the same type and an empty
                        // key. Duplicate registrations with the same key and type are ignored, so
                        // only the first alert in a request reaches the browser.
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        // Keeps a reference to this result's table before the loop. TitleTimeout
                        // reassigns dsinfo on each call, so reading dsinfo.Ds inside the loop
                        // would hit a different result.
                        DataTable dt = dsinfo.Ds.Tables[0];
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // Both conditions must hold. For example, a title whose range value is
                            // "公开调查" but whose end date has passed fails TitleTimeout and is not
                            // listed.
                            if (rangeBLL.DelectRangeTop1(dt.Rows[i]["id"].ToString()) == "公开调查" && TitleTimeout(dt.Rows[i]["id"].ToString()) == 0)
                            {
                                ListItem item = new ListItem
                                {
                                    Text = dt.Rows[i]["title"].ToString(),
                                    Value = dt.Rows[i]["id"].ToString()
                                };
                                ddlProject.Items.Add(item);
                                ddlProject.Visible = false;
                            }
                        }
                    }
                }
                // Sets the visibility of the selector from the final count, overriding the Visible
                // = false set while adding items. With one title the selector and its label are
                // hidden; with two or more the prompt is shown.
                if (ddlProject.Items.Count > 0)
                {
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
                    // With items present and nothing chosen yet, ddlProject's SelectedItem is the
                    // first item. That first title is what ViewList renders.
                    ViewList();
                }
                else
                {
                    // An empty list means nothing is open for this request, so the whole container
                    // zong is hidden.
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有调查问卷')</script>");
                    zong.Visible = false;
                }
            }
        }

        /// <summary>
        /// Returns 0 when the title accepts answers now and 1 otherwise. The title row needs
        /// exactly one match, parseable datestart and dateend, now inside [datestart, dateend), and
        /// state "开启". If SelectDcId returns run-time rows, now must also fall inside one of them.
        /// Any failure on the way returns the default 1.
        /// </summary>
        private int TitleTimeout(string id)
        {
            int i = 1;
            // This overwrites the shared dsinfo. Callers iterating an earlier dsinfo result must
            // hold their own reference to it.
            dsinfo = titleBLL.SelectTitleId(id);
            if (dsinfo.StrException != null)
            {
                return i;
            }
            // Zero rows, or more than one row for the same id, is treated as closed.
            if (dsinfo.Ds.Tables[0].Rows.Count == 1)
            {
                DateTime datestart;
                DateTime DateEnd;
                // A title date that cannot be converted is caught and reported as closed instead
                // of raising an error.
                try
                {
                    datestart = Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["datestart"].ToString(), mg.Cu());
                    DateEnd = Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["dateend"].ToString(), mg.Cu());
                }
                catch
                {
                    return i;
                }
                // The end is exclusive and the start below is inclusive. With start 09:00 and end
                // 17:00, 09:00 is open and 17:00 is closed.
                if (DateTime.Now >= DateEnd)
                {
                    return i;
                }
                if (DateTime.Now < datestart)
                {
                    return i;
                }
                // A state other than "开启" falls through to the final return of 1.
                if (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString() == "开启")
                {
                    // Run-time rows narrow the window further. Each row gives a sub-window read
                    // from the "datestar" and "dateend" columns.
                    dsinfo = runtimeBLL.SelectDcId(id);
                    if (dsinfo.StrException != null)
                    {
                        return i;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        for (int j = 0; j < dsinfo.Ds.Tables[0].Rows.Count; j++)
                        {
                            // These conversions sit outside the try block above, so a value here
                            // that cannot be converted throws out of TitleTimeout instead of
                            // returning 1.
                            datestart = Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[j]["datestar"].ToString(), mg.Cu());
                            DateEnd = Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[j]["dateend"].ToString(), mg.Cu());
                            // The first run-time row containing now opens the title. For example,
                            // with rows 08:00–10:00 and 14:00–16:00, a call at 15:00 returns 0 and
                            // a call at 12:00 ends with 1.
                            if (DateTime.Now >= datestart && DateTime.Now < DateEnd)
                            {
                                return 0;
                            }
                        }
                    }
                    else
                    {
                        // A title with no run-time rows is open for its whole datestart–dateend
                        // range.
                        return 0;
                    }
                }
            }
            return i;
        }

        /// <summary>
        /// Renders the questionnaire currently selected in ddlProject, so the list must hold a
        /// selected item first. DataBind on DataList1 raises DataList1ItemDataBound once per
        /// question row, and that handler builds the inputs.
        /// </summary>
        private void ViewList()
        {
            lbTitle.Text = ddlProject.SelectedItem.Text;
            // The stored remarks are HTML-decoded and placed in InnerHtml, so entity-encoded
            // markup in the remarks renders as real HTML.
            divRemarks.InnerHtml = Server.HtmlDecode(titleBLL.GetRemarks(ddlProject.SelectedValue));
            dsinfo = projectBLL.Select(ddlProject.SelectedValue);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.Ds;
            DataList1.DataBind();
            // A questionnaire with no questions hides the submit button, so BtSaveClick cannot run
            // on an empty form.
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
        /// Runs in three phases: a time check, validation of all questions, then writing. Every
        /// validation failure returns before the first DelProject, so a rejected submit leaves the
        /// stored answers unchanged. After the writes, the answers are read back and shown in
        /// Panel2.
        /// </summary>
        protected void BtSaveClick(object sender, EventArgs e)
        {
            //判定问卷是否截止
            if (TitleTimeout(ddlProject.SelectedValue) == 1) 
            {
                // The title can close between page load and submit. In that case the form is
                // hidden and nothing is saved.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('问卷已截止')</script>");
                zong.Visible = false;
                return;
            }

            // A new guest id is created only when lbStaffid is empty. BtEditClick keeps the id, so
            // a resubmit after editing replaces the same respondent's answers, while BtBackClick
            // clears it.
            if (string.IsNullOrWhiteSpace(lbStaffid.Text))
            {
                int WhileStop;
                string GuestId;
                // Draws ids from LsC.GetGuestId until SelectStaff returns zero or less for this
                // title. The loop has no retry limit.
                do
                {
                    GuestId = LsC.GetGuestId();
                    WhileStop = listBLL.SelectStaff(ddlProject.SelectedValue, GuestId);
                } while (WhileStop > 0);
                lbStaffid.Text = GuestId;
            }
            // Validation pass. It walks every DataList1 row and stops at the first failing
            // question with an alert naming that question's Label5 text.
            for (int i = 0; i < DataList1.Items.Count; i++)
            {
                Label lbItems = (Label)DataList1.Items[i].FindControl("Label5");
                Label lbProjectId = (Label)DataList1.Items[i].FindControl("lbProjectId");
                // Rows without an lbProjectId label are skipped, both here and in the write loop.
                if (lbProjectId != null)
                {
                    //必填项判断
                    if (((Label)DataList1.Items[i].FindControl("lbNecessary")).Visible)
                    {
                        // lbNecessary is visible only when DataList1ItemDataBound saw "是" in
                        // lbNecessary1, so the marker's visibility is what makes a question
                        // required here. Text needs a non-whitespace value, the radio and checkbox
                        // types need at least one selected item, and matrix types need a selection
                        // in every row.
                        string ColumnType = ((Label)DataList1.Items[i].FindControl("Lablecolumntype")).Text;
                        switch (ColumnType)
                        {
                            case "文本":
                                if (string.IsNullOrWhiteSpace(((TextBox)DataList1.Items[i].FindControl("tbItem")).Text))
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbItems.Text + "为必须完成项。')</script>");
                                    return;
                                }
                                break;
                            case "单选":
                                if (((RadioButtonList)DataList1.Items[i].FindControl("rbItem")).SelectedItem == null)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbItems.Text + "为必须完成项。')</script>");
                                    return;
                                }
                                break;
                            case "图片单选":
                                if (((RadioButtonList)DataList1.Items[i].FindControl("rbItem")).SelectedItem == null)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbItems.Text + "为必须完成项。')</script>");
                                    return;
                                }
                                break;
                            case "复选":
                                if (((CheckBoxList)DataList1.Items[i].FindControl("cbItem")).SelectedItem == null)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbItems.Text + "为必须完成项。')</script>");
                                    return;
                                }
                                break;
                            case "图片复选":
                                if (((CheckBoxList)DataList1.Items[i].FindControl("cbItem")).SelectedItem == null)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbItems.Text + "为必须完成项。')</script>");
                                    return;
                                }
                                break;
                            // Each grid row's RadioButtonList must have a selection. For a 3-row
                            // matrix with row 2 unanswered, the alert fires at row 2.
                            case "矩阵单选":
                                GridView gv = (GridView)DataList1.Items[i].FindControl("gvMatrix");
                                for (int j = 0; j < gv.Rows.Count; j++)
                                {
                                    RadioButtonList rb = (RadioButtonList)gv.Rows[j].Cells[1].FindControl("RadioButtonList1");
                                    if (rb != null)
                                    {
                                        if (rb.SelectedItem == null)
                                        {
                                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbItems.Text + "为必须完成项。')</script>");
                                            return;
                                        }
                                    }
                                }
                                break;
                            // The same per-row rule as the radio matrix, but one checked box in
                            // each row's CheckBoxList is enough.
                            case "矩阵复选":
                                GridView gv1 = (GridView)DataList1.Items[i].FindControl("gvMatrix");
                                for (int j = 0; j < gv1.Rows.Count; j++)
                                {
                                    CheckBoxList cb = (CheckBoxList)gv1.Rows[j].Cells[1].FindControl("CheckBoxList1");
                                    if (cb != null)
                                    {
                                        if (cb.SelectedItem == null)
                                        {
                                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbItems.Text + "为必须完成项。')</script>");
                                            return;
                                        }
                                    }
                                }
                                break;
                            case "日期":
                                DateTime cl = ((Calendar)DataList1.Items[i].FindControl("cldItem")).SelectedDate;
                                break;
                        }
                    }

                    //不可以重复
                    if (((Label)DataList1.Items[i].FindControl("lbRepeat")).Text == "否")
                    {
                        // When lbRepeat reads "否", the answer must not already exist. The question
                        // id, the answer and the current respondent id are passed in, and any
                        // returned row counts as a duplicate.
                        string ColumnType = ((Label)DataList1.Items[i].FindControl("Lablecolumntype")).Text;
                        switch (ColumnType)
                        {
                            case "文本":
                                TextBox tb = (TextBox)DataList1.Items[i].FindControl("tbItem");
                                // Empty text is not checked for repeats. Non-empty text is trimmed
                                // before comparison, the same way it is trimmed when saved.
                                if (!string.IsNullOrWhiteSpace(tb.Text))
                                {
                                    dsinfo = listBLL.SelectListSameItemsContent(lbProjectId.Text, tb.Text.Trim(), lbStaffid.Text);
                                    if (dsinfo.StrException != null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                        return;
                                    }
                                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbItems.Text + "内容重复。')</script>");
                                        return;
                                    }
                                }
                                break;
                            case "单选":
                                RadioButtonList rb = (RadioButtonList)DataList1.Items[i].FindControl("rbItem");
                                // Single-choice answers are compared by the selected item's value
                                // (its itemid), not by its display text.
                                dsinfo = listBLL.SelectListSameItemsId(lbProjectId.Text, rb.SelectedValue, lbStaffid.Text);
                                if (dsinfo.StrException != null)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                    return;
                                }
                                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbItems.Text + "内容重复。')</script>");
                                    return;
                                }
                                break;
                            case "图片单选":
                                RadioButtonList rb1 = (RadioButtonList)DataList1.Items[i].FindControl("rbItem");
                                dsinfo = listBLL.SelectListSameItemsId(lbProjectId.Text, rb1.SelectedValue, lbStaffid.Text);
                                if (dsinfo.StrException != null)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                    return;
                                }
                                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbItems.Text + "内容重复。')</script>");
                                    return;
                                }
                                break;
                            case "下拉菜单":
                                // Drop-down answers are also compared by item value. The drop-down
                                // has no required check above, but it takes part in the repeat
                                // check.
                                DropDownList dl = (DropDownList)DataList1.Items[i].FindControl("ddlItem");
                                dsinfo = listBLL.SelectListSameItemsId(lbProjectId.Text, dl.SelectedValue, lbStaffid.Text);
                                if (dsinfo.StrException != null)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                    return;
                                }
                                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbItems.Text + "内容重复。')</script>");
                                    return;
                                }
                                break;
                            case "日期":
                                Calendar cl = (Calendar)DataList1.Items[i].FindControl("cldItem");
                                if (!string.IsNullOrWhiteSpace(cl.SelectedDate.ToString("yyyy-MM-dd")))
                                {
                                    // The date is compared as a yyyy-MM-dd string, the same format
                                    // the write loop stores, so equal days match.
                                    dsinfo = listBLL.SelectListSameItemsContent(lbProjectId.Text, cl.SelectedDate.ToString("yyyy-MM-dd", mg.Cu()), lbStaffid.Text);
                                    if (dsinfo.StrException != null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                        return;
                                    }
                                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbItems.Text + "内容重复。')</script>");
                                        return;
                                    }
                                }
                                break;
                        }
                    }
                }
            }
            //问卷结果处理
            for (int i = 0; i < DataList1.Items.Count; i++)
            {
                // Write pass. For each question, DelProject first removes the existing answers for
                // this question and respondent id, then one Ins call stores each chosen value.
                // This replaces a resubmitted form instead of adding to it.
                Label lbProjectId = (Label)DataList1.Items[i].FindControl("lbProjectId");
                if (lbProjectId != null)
                {
                    trinfo = listBLL.DelProject(lbProjectId.Text, lbStaffid.Text);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        // A delete failure stops the loop. Questions earlier in the list have
                        // already been rewritten, and later ones keep their old answers.
                        return;
                    }
                    string ColumnType = ((Label)DataList1.Items[i].FindControl("Lablecolumntype")).Text;
                    switch (ColumnType)
                    {
                        case "文本":
                            TextBox tb = (TextBox)DataList1.Items[i].FindControl("tbItem");
                            if (tb != null)
                            {
                                if (!string.IsNullOrWhiteSpace(tb.Text))
                                {
                                    // Text answers go in the last argument, trimmed, with the
                                    // item-value argument left empty. Blank text stores nothing
                                    // after the delete above.
                                    trinfo = listBLL.Ins(ddlProject.SelectedValue, lbProjectId.Text, "", lbStaffid.Text, "", tb.Text.Trim());
                                    if (trinfo.StrException != null)
                                    {
                                        // Insert failures only register an alert and the loop
                                        // continues. Because of the shared script key, later
                                        // alerts in the same request are dropped.
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                    }
                                }
                            }
                            break;
                        case "单选":
                            RadioButtonList rb = (RadioButtonList)DataList1.Items[i].FindControl("rbItem");
                            if (rb != null)
                            {
                                // Choice answers pass the selected item's Value, the itemid set in
                                // DataList1ItemDataBound, with an empty content argument.
                                if (rb.SelectedIndex >= 0)
                                {
                                    trinfo = listBLL.Ins(ddlProject.SelectedValue, lbProjectId.Text, "", lbStaffid.Text, rb.SelectedItem.Value, "");
                                    if (trinfo.StrException != null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                    }
                                }
                            }
                            break;
                        case "图片单选":
                            RadioButtonList rb1 = (RadioButtonList)DataList1.Items[i].FindControl("rbItem");
                            if (rb1 != null)
                            {
                                if (rb1.SelectedIndex >= 0)
                                {
                                    trinfo = listBLL.Ins(ddlProject.SelectedValue, lbProjectId.Text, "", lbStaffid.Text, rb1.SelectedItem.Value, "");
                                    if (trinfo.StrException != null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                    }
                                }
                            }
                            break;
                        case "复选":
                            CheckBoxList cb = (CheckBoxList)DataList1.Items[i].FindControl("cbItem");
                            // Each checked box becomes its own Ins call. Three checked options
                            // store three rows for the same question.
                            for (int j = 0; j < cb.Items.Count; j++)
                            {
                                if (cb.Items[j].Selected)
                                {
                                    trinfo = listBLL.Ins(ddlProject.SelectedValue, lbProjectId.Text, "", lbStaffid.Text, cb.Items[j].Value, "");
                                    if (trinfo.StrException != null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                    }
                                }
                            }
                            break;
                        case "图片复选":
                            CheckBoxList cb1 = (CheckBoxList)DataList1.Items[i].FindControl("cbItem");
                            for (int j = 0; j < cb1.Items.Count; j++)
                            {
                                if (cb1.Items[j].Selected)
                                {
                                    trinfo = listBLL.Ins(ddlProject.SelectedValue, lbProjectId.Text, "", lbStaffid.Text, cb1.Items[j].Value, "");
                                    if (trinfo.StrException != null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                    }
                                }
                            }
                            break;
                        case "下拉菜单":
                            DropDownList dl = (DropDownList)DataList1.Items[i].FindControl("ddlItem");
                            if (dl != null)
                            {
                                if (dl.SelectedIndex >= 0)
                                {
                                    trinfo = listBLL.Ins(ddlProject.SelectedValue, lbProjectId.Text, "", lbStaffid.Text, dl.SelectedItem.Value, "");
                                    if (trinfo.StrException != null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                    }
                                }
                            }
                            break;
                        // One row is stored per answered matrix line. The third Ins argument is
                        // the text of that grid row's lbProjectValue label, and the fifth is the
                        // chosen column's itemid.
                        case "矩阵单选":
                            GridView gv = (GridView)DataList1.Items[i].FindControl("gvMatrix");
                            if (gv != null)
                            {
                                for (int j = 0; j < gv.Rows.Count; j++)
                                {
                                    RadioButtonList rb2 = (RadioButtonList)gv.Rows[j].Cells[1].FindControl("RadioButtonList1");
                                    if (rb2 != null)
                                    {
                                        if (rb2.SelectedIndex >= 0)
                                        {
                                            // The row label is read from cell 0 and the choice
                                            // list from cell 1. This matches the header layout
                                            // written by ViewMatrix.
                                            Label lbProjectValue = (Label)gv.Rows[j].Cells[0].FindControl("lbProjectValue");
                                            if (lbProjectValue != null)
                                            {
                                                trinfo = listBLL.Ins(ddlProject.SelectedValue, lbProjectId.Text, lbProjectValue.Text, lbStaffid.Text, rb2.SelectedItem.Value, "");
                                                if (trinfo.StrException != null)
                                                {
                                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        // Stores one row per matrix line per checked column. Two lines with two
                        // checks each give four Ins calls, all sharing the question id and
                        // respondent.
                        case "矩阵复选":
                            GridView gv1 = (GridView)DataList1.Items[i].FindControl("gvMatrix");
                            if (gv1 != null)
                            {
                                for (int j = 0; j < gv1.Rows.Count; j++)
                                {
                                    CheckBoxList cb2 = (CheckBoxList)gv1.Rows[j].Cells[1].FindControl("CheckBoxList1");
                                    if (cb2 != null)
                                    {
                                        Label lbProjectValue = (Label)gv1.Rows[j].Cells[0].FindControl("lbProjectValue");
                                        if (lbProjectValue != null)
                                        {
                                            for (int k = 0; k < cb2.Items.Count; k++)
                                            {
                                                if (cb2.Items[k].Selected)
                                                {
                                                    trinfo = listBLL.Ins(ddlProject.SelectedValue, lbProjectId.Text, lbProjectValue.Text, lbStaffid.Text, cb2.Items[k].Value, "");
                                                    if (trinfo.StrException != null)
                                                    {
                                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        case "日期":
                            // A date question is stored whenever its Calendar exists, as a
                            // yyyy-MM-dd string. DataList1ItemDataBound preselects today, so an
                            // untouched calendar stores today's date.
                            Calendar cl = (Calendar)DataList1.Items[i].FindControl("cldItem");
                            if (cl != null)
                            {
                                DateTime x = cl.SelectedDate;
                                trinfo = listBLL.Ins(ddlProject.SelectedValue, lbProjectId.Text, "", lbStaffid.Text, "", cl.SelectedDate.ToString("yyyy-MM-dd", mg.Cu()));
                                if (trinfo.StrException != null)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                }
                            }
                            break;
                    }
                }
            }
            // Reads back what was just saved for this respondent and swaps the form panel for the
            // summary panel.
            GvList();
            Panel1.Visible = false;
            Panel2.Visible = true;
        }

        /// <summary>
        /// Rebinds the form for the newly chosen questionnaire. lbStaffid is not reset here.
        /// </summary>
        protected void DdlProjectSelectedIndexChanged(object sender, EventArgs e)
        {
            ViewList();
        }

        /// <summary>
        /// Runs for every DataList1 row during ViewList's DataBind. It formats the question number,
        /// shows the required marker, and reveals and fills the single input control that matches
        /// the row's column type.
        /// </summary>
        protected void DataList1ItemDataBound(object sender, DataListItemEventArgs e)
        {
            Label lbOrder = (Label)e.Item.FindControl("lbOrder");
            Label lbProjectId = (Label)e.Item.FindControl("lbProjectId");

            // Numbers from 1 to 999 get ". " appended. Zero, negatives, 1000 and above, and text
            // that does not convert show nothing. For example, "3" becomes "3. " and "1000"
            // becomes "".
            try
            {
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
            // Only the exact text "是" shows the marker. Any other value leaves the visibility it
            // already had.
            if (lbNecessary1.Text == "是")
            {
                lbNecessary.Visible = true;
            }

            // The column-type text chooses which control is made visible. The same strings drive
            // the validation and save switches in BtSaveClick, so a new type needs a case in all
            // three places.
            string ColumnType = ((Label)e.Item.FindControl("Lablecolumntype")).Text;
            switch (ColumnType)
            {
                case "文本":
                    {
                        ((TextBox)e.Item.FindControl("tbItem")).Visible = true;
                    }
                    break;
                case "单选":
                    {
                        RadioButtonList rb = (RadioButtonList)e.Item.FindControl("rbItem");
                        rb.Visible = true;

                        // Options are read per question by its id. On a read error the method
                        // returns with the control already visible but empty.
                        dsinfo = dcItemsBLL.SelectProjectItems(lbProjectId.Text);
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            // The values and texts arrays come from the same rows in the same
                            // order, so index i pairs an itemid with its itemcontent.
                            string[] values = dsinfo.Ds.Tables[0].AsEnumerable().Select<DataRow, string>(d => d.Field<string>("itemid")).ToArray();
                            string[] texts = dsinfo.Ds.Tables[0].AsEnumerable().Select<DataRow, string>(d => d.Field<string>("itemcontent")).ToArray();
                            for (int i = 0; i < values.Length; i++)
                            {
                                ListItem litem = new ListItem
                                {
                                    Value = values[i],
                                    Text = texts[i]
                                };
                                rb.Items.Add(litem);
                            }
                        }
                    }
                    break;
                case "复选":
                    {
                        CheckBoxList cb = (CheckBoxList)e.Item.FindControl("cbItem");
                        cb.Visible = true;

                        dsinfo = dcItemsBLL.SelectProjectItems(lbProjectId.Text);
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            string[] values = dsinfo.Ds.Tables[0].AsEnumerable().Select<DataRow, string>(d => d.Field<string>("itemid")).ToArray();
                            string[] texts = dsinfo.Ds.Tables[0].AsEnumerable().Select<DataRow, string>(d => d.Field<string>("itemcontent")).ToArray();
                            for (int i = 0; i < values.Length; i++)
                            {
                                ListItem litem = new ListItem
                                {
                                    Value = values[i],
                                    Text = texts[i]
                                };
                                cb.Items.Add(litem);
                            }
                        }
                    }
                    break;
                case "图片单选":
                    {
                        RadioButtonList rb = (RadioButtonList)e.Item.FindControl("rbItem");
                        rb.Visible = true;

                        dsinfo = dcItemsBLL.SelectProjectItems(lbProjectId.Text);
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            string[] values = dsinfo.Ds.Tables[0].AsEnumerable().Select<DataRow, string>(d => d.Field<string>("itemid")).ToArray();
                            string[] texts = dsinfo.Ds.Tables[0].AsEnumerable().Select<DataRow, string>(d => d.Field<string>("itemcontent")).ToArray();
                            for (int i = 0; i < values.Length; i++)
                            {
                                // For image options, itemcontent is a file name. The display text
                                // is an img tag whose src is /share/createimg/Default.aspx with
                                // imgurl set to the URL-encoded path FileMappath + "dc/items/" +
                                // selected title id + "/" + file name. The value is still the
                                // itemid.
                                ListItem litem = new ListItem
                                {
                                    Value = values[i],
                                    Text = "<img  src ='/share/createimg/Default.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "dc/items/" + ddlProject.SelectedValue + "/" + texts[i]) + "' style='vertical-align:middle; padding:14px'/>"
                                };
                                rb.Items.Add(litem);
                            }
                        }
                    }
                    break;
                case "图片复选":
                    {
                        CheckBoxList cb = (CheckBoxList)e.Item.FindControl("cbItem");
                        cb.Visible = true;

                        dsinfo = dcItemsBLL.SelectProjectItems(lbProjectId.Text);
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            string[] values = dsinfo.Ds.Tables[0].AsEnumerable().Select<DataRow, string>(d => d.Field<string>("itemid")).ToArray();
                            string[] texts = dsinfo.Ds.Tables[0].AsEnumerable().Select<DataRow, string>(d => d.Field<string>("itemcontent")).ToArray();
                            for (int i = 0; i < values.Length; i++)
                            {
                                ListItem litem = new ListItem
                                {
                                    Value = values[i],
                                    Text = "<img  src ='/share/createimg/Default.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "dc/items/" + ddlProject.SelectedValue + "/" + texts[i]) + "' style='vertical-align:middle; padding:14px'/>"
                                };
                                cb.Items.Add(litem);
                            }
                        }
                    }
                    break;
                case "下拉菜单":
                    {
                        DropDownList dl = (DropDownList)e.Item.FindControl("ddlItem");
                        dl.Visible = true;

                        dsinfo = dcItemsBLL.SelectProjectItems(lbProjectId.Text);
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            string[] values = dsinfo.Ds.Tables[0].AsEnumerable().Select<DataRow, string>(d => d.Field<string>("itemid")).ToArray();
                            string[] texts = dsinfo.Ds.Tables[0].AsEnumerable().Select<DataRow, string>(d => d.Field<string>("itemcontent")).ToArray();
                            for (int i = 0; i < values.Length; i++)
                            {
                                ListItem litem = new ListItem
                                {
                                    Value = values[i],
                                    Text = texts[i]
                                };
                                dl.Items.Add(litem);
                            }
                        }
                    }
                    break;
                case "矩阵单选":
                    {
                        GridView gridview = (GridView)e.Item.FindControl("gvMatrix");
                        gridview.Visible = true;

                        // The matrix grid's rows, columns and per-row choice lists are built by
                        // ViewMatrix. The third argument picks a radio list for "Radio" or a
                        // checkbox list for "Check".
                        ViewMatrix(gridview, lbProjectId.Text, "Radio");
                    }
                    break;
                case "矩阵复选":
                    {
                        GridView gridview = (GridView)e.Item.FindControl("gvMatrix");
                        gridview.Visible = true;

                        ViewMatrix(gridview, lbProjectId.Text, "Check");
                    }
                    break;
                case "日期":
                    {
                        Calendar ca = (Calendar)e.Item.FindControl("cldItem");
                        ca.Visible = true;
                        ca.SelectedDate = DateTime.Now.Date; //实例化日期控件，设置为当前日期
                    }
                    break;
            }
        }

        /// <summary>
        /// Loads the question list for the selected title into DataList2. Each bound row then
        /// raises DataList2_ItemDataBound, which fetches and formats this respondent's saved
        /// answers.
        /// </summary>
        private void GvList()
        {
            dsinfo = listBLL.SelectProject(ddlProject.SelectedValue);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Only the first table of the result is bound.
            DataList2.DataSource = dsinfo.Ds.Tables[0];
            DataList2.DataBind();
        }

        /// <summary>
        /// Rebinds a fresh form for the same title, which discards the previous inputs, and shows
        /// Panel1. Clearing lbStaffid makes the next submit create a new guest id, so it is saved
        /// as a new response.
        /// </summary>
        protected void BtBackClick(object sender, EventArgs e)
        {
            ViewList();
            Panel1.Visible = true;
            Panel2.Visible = false;
            lbStaffid.Text = "";
        }

        /// <summary>
        /// Returns to the form without rebinding, so the submitted inputs are still there.
        /// lbStaffid is kept, so the next save deletes and rewrites this respondent's answers.
        /// </summary>
        protected void BtEditClick(object sender, EventArgs e)
        {
            Panel1.Visible = true;
            Panel2.Visible = false;
        }

        /// <summary>
        /// Builds a matrix question's grid. Row items ("Row") become grid rows bound from a
        /// two-column table, and column items ("Column") become list items inside each row plus a
        /// header strip. If the row read fails or returns no rows, the method does nothing and
        /// shows no alert.
        /// </summary>
        private void ViewMatrix(GridView gv, string ProjectId, string ProType)
        {
            //行
            dsinfo = dcItemsBLL.SelectProjectItems(ProjectId, "Row");
            // The row items must be read before the column query, because that query reassigns
            // dsinfo.
            if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                string[] rows = dsinfo.Ds.Tables[0].AsEnumerable().Select<DataRow, string>(d => d.Field<string>("itemcontent")).ToArray();
                string[] rowsid = dsinfo.Ds.Tables[0].AsEnumerable().Select<DataRow, string>(d => d.Field<string>("itemid")).ToArray();

                //列
                dsinfo = dcItemsBLL.SelectProjectItems(ProjectId, "Column");
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    string[] colunm = dsinfo.Ds.Tables[0].AsEnumerable().Select<DataRow, string>(f => f.Field<string>("itemcontent")).ToArray();
                    string[] colunmid = dsinfo.Ds.Tables[0].AsEnumerable().Select<DataRow, string>(f => f.Field<string>("itemid")).ToArray();

                    DataTable dt = new DataTable();
                    dt.Columns.Add("项目");
                    dt.Columns.Add("id");
                    // Row texts and row ids are paired by index and bound as the "项目" and "id"
                    // columns, one grid row per matrix line.
                    for (int i = 0; i < rows.Length; i++)
                    {
                        DataRow dr = dt.NewRow();
                        dr[0] = rows[i];
                        dr[1] = rowsid[i];
                        dt.Rows.Add(dr);
                    }
                    gv.DataSource = dt;
                    gv.DataBind();
                    // Every grid row gets one list item per column, with empty text and the
                    // column's itemid as value. The column names appear only in the header, so the
                    // items line up under it.
                    if (ProType == "Radio")
                    {
                        for (int jk = 0; jk < gv.Rows.Count; jk++)
                        {
                            RadioButtonList rb = (RadioButtonList)gv.Rows[jk].FindControl("RadioButtonList1");
                            if (rb != null)
                            {
                                rb.Items.Clear();
                                for (int i = 0; i < colunmid.Length; i++)
                                {
                                    ListItem litem = new ListItem
                                    {
                                        Text = "",
                                        Value = colunmid[i]
                                    };
                                    rb.Items.Add(litem);
                                }
                            }
                            rb.Visible = true;
                        }
                    }
                    else if (ProType == "Check")
                    {
                        for (int jk = 0; jk < gv.Rows.Count; jk++)
                        {
                            CheckBoxList cbb = (CheckBoxList)gv.Rows[jk].FindControl("CheckBoxList1");
                            if (cbb != null)
                            {
                                cbb.Items.Clear();
                                for (int i = 0; i < colunmid.Length; i++)
                                {
                                    ListItem litem = new ListItem
                                    {
                                        Text = "",
                                        Value = colunmid[i]
                                    };
                                    cbb.Items.Add(litem);
                                }
                            }
                        }
                    }
                    // Header cell 0 labels the row column. Header cell 1 holds a one-row table
                    // with one cell per column name.
                    gv.HeaderRow.Cells[0].Text = "<table style='width:100%'><tr><td style='text-align :center;'>项目</td></tr></table>";
                    // Splits the width evenly to two decimals. For 3 columns, wid is 33.33 and the
                    // header table width is 99.99%.
                    double wid = Math.Round(100.0 / colunm.Length, 2);
                    StringBuilder sb1 = new StringBuilder();
                    sb1.Append("<table style='width:" + (wid * colunm.Length).ToString() + "%'><tr>");
                    for (int jk = 0; jk < colunm.Length; jk++)
                    {
                        sb1.Append("<td style='width:'" + wid.ToString(mg.Cu()) + "%;'>" + colunm[jk] + "</td>");
                    }
                    sb1.Append("</tr></table>");
                    gv.HeaderRow.Cells[1].Text = sb1.ToString();
                }
            }
        }

        /// <summary>
        /// Fills one summary row per question after a save. It numbers the row the same way as
        /// DataList1ItemDataBound, reads this respondent's stored answers for the question id in
        /// lbId, and formats them by column type. A question with no stored rows keeps its empty
        /// content.
        /// </summary>
        protected void DataList2_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            Label lbOrder = (Label)e.Item.FindControl("lbOrder");
            try
            {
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

            Label lbId = (Label)e.Item.FindControl("lbId");
            // lbStaffid must still hold the id used for saving, so GvList has to run before
            // lbStaffid is cleared.
            dsinfo = listBLL.SelectListStaffId(lbId.Text, lbStaffid.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            Label lbItemType = (Label)e.Item.FindControl("lbColumnType");
            Label lbcontent = (Label)e.Item.FindControl("lbContent");
            switch (lbItemType.Text)
            {
                case "文本":
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        // Free text is HTML-encoded before going into the Label, so markup typed
                        // by the respondent is shown as text.
                        lbcontent.Text = Server.HtmlEncode(dsinfo.Ds.Tables[0].Rows[0]["itemcontent"].ToString());
                    }
                    break;
                case "单选":
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        // Single-choice and drop-down answers show the first stored row's
                        // iditemcontent.
                        lbcontent.Text = dsinfo.Ds.Tables[0].Rows[0]["iditemcontent"].ToString();
                    }
                    break;
                case "图片单选":
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        // The image answer's file name is turned into the same createimg URL used
                        // on the form and bound as a one-row "picname" table to the nested
                        // DataList3.
                        DataList dl = (DataList)e.Item.FindControl("DataList3");
                        if (dl != null)
                        {
                            DataTable dtII = new DataTable();
                            dtII.Columns.Add("picname");
                            DataRow drII = dtII.NewRow();
                            drII[0] = "/share/createimg/Default.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "dc/items/" + ddlProject.SelectedValue + "/" + dsinfo.Ds.Tables[0].Rows[0]["iditemcontent"].ToString());
                            dtII.Rows.Add(drII);
                            dl.DataSource = dtII;
                            dl.DataBind();
                        }
                    }
                    break;
                case "复选":
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        // Checkbox answers are joined with "、" and the trailing separator is
                        // trimmed. For example, rows A and B show "A、B".
                        StringBuilder sb = new StringBuilder();
                        for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                        {
                            sb.Append(dsinfo.Ds.Tables[0].Rows[i]["iditemcontent"].ToString() + "、");
                        }
                        lbcontent.Text = sb.ToString().TrimEnd('、');
                    }
                    break;
                case "图片复选":
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        DataList dl = (DataList)e.Item.FindControl("DataList3");
                        if (dl != null)
                        {
                            DataTable dtII = new DataTable();
                            dtII.Columns.Add("picname");
                            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                            {
                                DataRow drII = dtII.NewRow();
                                drII[0] = "/share/createimg/Default.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "dc/items/" + ddlProject.SelectedValue + "/" + dsinfo.Ds.Tables[0].Rows[i]["iditemcontent"].ToString());
                                dtII.Rows.Add(drII);
                            }
                            dl.DataSource = dtII;
                            dl.DataBind();
                        }
                    }
                    break;
                case "下拉菜单":
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        lbcontent.Text = dsinfo.Ds.Tables[0].Rows[0]["iditemcontent"].ToString();
                    }
                    break;
                case "矩阵单选":
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                        {
                            // Each matrix line shows as "rowid：answer", separated by "，". For
                            // example, two lines give "R1：A，R2：B".
                            sb.Append(dsinfo.Ds.Tables[0].Rows[i]["rowid"].ToString() + "：" + dsinfo.Ds.Tables[0].Rows[i]["iditemcontent"].ToString() + "，");
                        }
                        lbcontent.Text = sb.ToString().TrimEnd('，');

                    }
                    break;
                case "矩阵复选":
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        DataTable dtSHIM01 = dsinfo.Ds.Tables[0];
                        // Collects the distinct rowid values first so each matrix line is listed
                        // once, in order of first appearance.
                        DataTable dtCC01 = dtSHIM01.DefaultView.ToTable(
                        "Dist", true, new string[] { "rowid" });
                        for (int i = 0; i < dtCC01.Rows.Count; i++)
                        {
                            if (!string.IsNullOrWhiteSpace(dtCC01.Rows[i]["rowid"].ToString()))
                            {
                                string cc1 = dtCC01.Rows[i]["rowid"].ToString();
                                sb.Append(cc1 + "：");
                                DataTable dtSh01 = dtSHIM01.Clone();
                                // Single quotes in the rowid are doubled for the DataTable filter
                                // expression. Because the rowid came from this same table, the
                                // filter always returns at least one row, and the last-row access
                                // below is safe.
                                foreach (DataRow dr2 in dtSHIM01.Select("rowid ='" + cc1.Replace("'", "''") + "'"))
                                {
                                    dtSh01.Rows.Add(dr2.ItemArray);
                                }
                                // All but the last choice of a line end with "、", and the last
                                // ends with "；". For example, R1 with A and B and R2 with C gives
                                // "R1：A、B；R2：C" after the final "；" is trimmed.
                                for (int ii = 0; ii < dtSh01.Rows.Count - 1; ii++)
                                {
                                    sb.Append(dtSh01.Rows[ii]["iditemcontent"].ToString() + "、");
                                }
                                sb.Append(dtSh01.Rows[dtSh01.Rows.Count - 1]["iditemcontent"].ToString() + "；");
                            }

                        }

                        lbcontent.Text = sb.ToString().TrimEnd('；');
                    }
                    break;
                case "日期":
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        // Date answers are shown as stored, the yyyy-MM-dd text written by
                        // BtSaveClick.
                        lbcontent.Text = dsinfo.Ds.Tables[0].Rows[0]["itemcontent"].ToString();
                    }
                    break;
            }
        }
    }
}
