/*
 * Shows a questionnaire to fill in and stores the answers. On first load it fills the
 * questionnaire dropdown from the query-string id or from all open public titles, keeping only
 * those that titletimeout finds within their time window. viewList then binds the chosen
 * questionnaire's questions into DataList1, and DataList1_ItemDataBound turns on the input control
 * for each question type. On save the window is checked again and a guest id is made if needed;
 * every answer is validated before anything is written, then each question's old answers for that
 * respondent are deleted and the new ones inserted. DataList2 then reads the stored answers back
 * for review. The fields trinfo and dsinfo are shared result holders that every BLL call
 * overwrites, so each one is read right after the call that set it.
 */
using System;
using System.Data;

using System.Linq;
using System.Text;

namespace Web.m.dcopen
{
    public partial class _default : System.Web.UI.Page
    {
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// Supplies the option rows (itemid and itemcontent) for choice and dropdown questions, and
        /// the row and column items for matrix questions.
        /// </summary>
        DC.BLL.DCItems dcItemsBLL = new DC.BLL.DCItems();
        /// <summary>
        /// Shared status result. strFail "0" means the questionnaire is open now, "1" means it is
        /// not, and a non-null strException carries an error text that is shown in an alert.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Shared query result that each select call overwrites; ds.Tables[0] is read straight
        /// after the call that filled it.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();

        GARTATRO.BLL.LS_OA01 OA01BLL = new GARTATRO.BLL.LS_OA01();

        /// <summary>
        /// Returns the question rows of a questionnaire; they are bound to DataList1.
        /// </summary>
        DC.BLL.DC_Project projectBLL = new DC.BLL.DC_Project();
        /// <summary>
        /// Reads, checks for duplicates, deletes and inserts answer rows, keyed by questionnaire,
        /// question and respondent id.
        /// </summary>
        DC.BLL.DC_List listBLL = new DC.BLL.DC_List();
        /// <summary>
        /// Reads questionnaire title rows (dates, state, remarks) and sets a title's state.
        /// </summary>
        DC.BLL.DC_Title titleBLL = new DC.BLL.DC_Title();
        /// <summary>
        /// Returns extra time-window rows for a questionnaire; titletimeout uses them to narrow the
        /// open period.
        /// </summary>
        DC.BLL.DC_Runtime runtimeBLL = new DC.BLL.DC_Runtime();
        /// <summary>
        /// Builds the page only on the first request. Postbacks rely on the controls keeping their
        /// state, so the dropdown and question list are not rebuilt or cleared.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Clears the dropdown first because viewtitleid and viewtitle only append items to
                // it.
                ddlProject.Items.Clear();
                // A non-blank id in the query string limits the page to that one questionnaire;
                // otherwise every open public one is a candidate.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["id"]))
                {
                    viewtitleid(Request.QueryString["id"], Server.UrlDecode(Request.QueryString["title"]));
                }
                else
                {
                    viewtitle();
                }
                // An empty dropdown here means no candidate passed the time-window check, so the
                // whole form is hidden.
                if (ddlProject.Items.Count > 0)
                {
                    // With one questionnaire the selector is pointless, so it is hidden and its
                    // caption cleared; this also undoes the hiding done by each viewtitleid call
                    // when there are more.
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
                    // The first dropdown item is selected by default, so viewList binds that
                    // questionnaire's questions.
                    viewList();
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有调查问卷')</script>");
                    zong.Visible = false;
                }
            }
        }
        /// <summary>
        /// Adds one questionnaire to the dropdown only if titletimeout reports it open. An error
        /// alerts and returns from this method only, so when viewtitle loops over titles, the later
        /// titles are still tried.
        /// </summary>
        private void viewtitleid(string id, string title)
        {
            trinfo = titletimeout(id);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            if (trinfo.strFail == "0")
            {
                if (string.IsNullOrWhiteSpace(title))
                {
                    // A blank title is shown as "默认标题" (default title) so the dropdown item never
                    // has empty text.
                    title = "默认标题";
                }
                System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem();
                li.Text = title;
                li.Value = id;
                ddlProject.Items.Add(li);
                // Hidden on every add; Page_Load sets the final visibility once all items are in.
                ddlProject.Visible = false;
            }
        }
        /// <summary>
        /// Decides whether questionnaire id is open right now. It returns strFail "0" only when
        /// exactly one title row exists, the current time is in [datestart, dateend), state is "开启"
        /// (open), and either there are no runtime rows or the current time is in one runtime row's
        /// [datestar, dateend). Example: title window 09:00–17:00, runtime rows 10:00–11:00 and
        /// 11:30–13:00, now 12:00 → the second row matches → "0"; at 11:15 no row matches → "1".
        /// </summary>
        private GARTATRO.Model.transitinfo titletimeout(string id)
        {
            // trinfo is a shared field, so values left by earlier calls are reset here. The method
            // starts from "not open" and only the passing paths set "0".
            trinfo.strFail = "1";
            trinfo.strException = null;
            dsinfo = titleBLL.selectTitle_id(id);
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            // Zero or several matching title rows skip every check and fall through to the final
            // return with strFail "1".
            if (dsinfo.ds.Tables[0].Rows.Count == 1)
            {
                DateTime ds = DateTime.Now;
                DateTime de = DateTime.Now;
                try
                {
                    ds = Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["datestart"].ToString(), mg.cu());
                    de = Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["dateend"].ToString(), mg.cu());
                }
                catch
                {
                    trinfo.strException = "'查询数据有误";
                    return trinfo;
                }
                // Once the end time has passed, the title's state is switched to "关闭" (closed),
                // and the result of that edit is returned as-is. The caller then judges by that
                // result's strFail.
                if (DateTime.Now >= de)
                {
                    trinfo = titleBLL.EditTitle("关闭", id);
                    return trinfo;
                }
                // Not started yet: returns with strFail still "1", without changing the state.
                if (DateTime.Now < ds)
                {
                    return trinfo;
                }
                // Any state other than "开启" (open) keeps strFail "1", even inside the date window.
                if (dsinfo.ds.Tables[0].Rows[0]["state"].ToString() == "开启")
                {
                    dsinfo = runtimeBLL.select_dcid(id);
                    if (dsinfo.strException != null)
                    {
                        trinfo.strException = dsinfo.strException;
                        return trinfo;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        // The loop returns on the first runtime window that contains the current
                        // time. If none does, the loop ends and the method returns "1" at the
                        // bottom.
                        for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                        {
                            ds = Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[i]["datestar"].ToString(), mg.cu());
                            de = Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[i]["dateend"].ToString(), mg.cu());
                            if (DateTime.Now >= ds && DateTime.Now < de)
                            {
                                trinfo.strFail = "0";
                                return trinfo;
                            }
                        }
                    }
                    else
                    {
                        // No runtime rows means no narrower window applies, so the title's own
                        // dates decide.
                        trinfo.strFail = "0";
                        return trinfo;
                    }

                }
            }
            return trinfo;
        }
        /// <summary>
        /// Loads all titles with state "开启" (open) and visibility "公开" (public), and passes each
        /// through viewtitleid. The dropdown therefore holds, in query row order, only those that
        /// are open right now.
        /// </summary>
        private void viewtitle()
        {
            dsinfo = titleBLL.selectTitle("开启", "公开");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = dsinfo.ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    viewtitleid(dt.Rows[i]["id"].ToString(), dt.Rows[i]["title"].ToString());
                }
            }
        }
        /// <summary>
        /// Binds the questions of the selected questionnaire. It needs ddlProject to have a
        /// selected item; Page_Load calls it only when the dropdown is non-empty.
        /// </summary>
        private void viewList()
        {
            // Encoded so the questionnaire title is shown as literal text in the label.
            lbTitle.Text = Server.HtmlEncode(ddlProject.SelectedItem.Text);

            dsinfo = titleBLL.selectTitle_id(ddlProject.SelectedValue);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // The remarks column is HTML-decoded and set as inner HTML, so it renders as markup,
            // not as text. Rows[0] assumes the title row exists.
            divRemarks.InnerHtml = Server.HtmlDecode(dsinfo.ds.Tables[0].Rows[0]["remarks"].ToString());

            dsinfo = projectBLL.selectProject(ddlProject.SelectedValue);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            // Binding raises DataList1_ItemDataBound once per question, which shows the right
            // input and fills its options.
            DataList1.DataSource = dsinfo.ds;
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
        /// Builds a guest respondent id: "guest", the 14-digit local time, and a random number
        /// zero-padded to four digits. Random.Next(9999) gives 0–9998, so the suffix runs from
        /// "0000" to "9998"; for example 7 becomes "0007" and 1234 stays "1234", making the id 23
        /// characters long.
        /// </summary>
        private string getGuestId()
        {
            Random random = new Random();
            int number = random.Next(9999);
            string str = number.ToString();
            int strlength = str.Length;

            switch (strlength)
            {
                case 1:
                    str = "000" + str;
                    break;
                case 2:
                    str = "00" + str;
                    break;
                case 3:
                    str = "0" + str;
                    break;
                default:
                    break;
            }
            return "guest" + DateTime.Now.ToString("yyyyMMddHHmmss") + str;
        }
        /// <summary>
        /// Saves one response in a fixed order: time-window check, respondent id, a full validation
        /// pass with no writes, then a write pass. A rejected submission therefore leaves stored
        /// answers untouched.
        /// </summary>
        protected void btSave_Click(object sender, EventArgs e)
        {
            // Checked again on save, because the questionnaire may have closed or reached its end
            // time since the page was loaded.
            trinfo = titletimeout(ddlProject.SelectedValue);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            // "1" means closed or not open now. The user is told "问卷已截止" (questionnaire closed)
            // and the form is hidden.
            if (trinfo.strFail == "1")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('问卷已截止')</script>");
                zong.Visible = false;
                return;
            }
            // With no respondent id yet, guest ids are generated until one has no answers in this
            // questionnaire. The id stays in lbStaffid across postbacks, so a later save from the
            // same form (via btEdit) reuses it, and its delete-then-insert replaces that
            // respondent's answers.
            if (string.IsNullOrWhiteSpace(lbStaffid.Text))
            {
                int ii = 0;
                string newGuestId = "";
                do
                {
                    newGuestId = getGuestId();
                    dsinfo = listBLL.selectList_staff(ddlProject.SelectedValue, newGuestId);
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    ii = dsinfo.ds.Tables[0].Rows.Count;
                } while (ii > 0);

                lbStaffid.Text = newGuestId;
            }
            // Validation pass: each question is checked for required completion and then for the
            // no-repeat rule. The first failure alerts with the question text from Label5 and
            // stops the save.
            for (int i = 0; i < DataList1.Items.Count; i++)
            {
                System.Web.UI.WebControls.Label lbTitle = (System.Web.UI.WebControls.Label)DataList1.Items[i].FindControl("Label5");
                System.Web.UI.WebControls.Label lbProjectId = (System.Web.UI.WebControls.Label)DataList1.Items[i].FindControl("lbProjectId");
                // Items without the lbProjectId label are not questions and are skipped in both
                // passes.
                if (lbProjectId != null)
                {
                    // lbNecessary is made visible during binding when the question is required, so
                    // its Visible flag marks required questions here.
                    if (((System.Web.UI.WebControls.Label)DataList1.Items[i].FindControl("lbNecessary")).Visible)
                    {
                        string Type = ((System.Web.UI.WebControls.Label)DataList1.Items[i].FindControl("Lablecolumntype")).Text;
                        switch (Type)
                        {
                            case "文本":
                                // Text answers count as missing when empty or whitespace only.
                                if (string.IsNullOrWhiteSpace(((System.Web.UI.WebControls.TextBox)DataList1.Items[i].FindControl("tbItem")).Text))
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbTitle.Text + "为必须完成项。')</script>");
                                    return;
                                }
                                break;
                            case "单选":
                                if (((System.Web.UI.WebControls.RadioButtonList)DataList1.Items[i].FindControl("rbItem")).SelectedItem == null)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbTitle.Text + "为必须完成项。')</script>");
                                    return;
                                }
                                break;
                            case "复选":
                                if (((System.Web.UI.WebControls.CheckBoxList)DataList1.Items[i].FindControl("cbItem")).SelectedItem == null)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbTitle.Text + "为必须完成项。')</script>");
                                    return;
                                }
                                break;
                            case "矩阵单选":
                                System.Web.UI.WebControls.GridView gvRadio = (System.Web.UI.WebControls.GridView)DataList1.Items[i].FindControl("gvMatrix");
                                // A matrix question needs a choice in every grid row that has a
                                // radio list. A single unanswered row fails the whole question.
                                for (int t = 0; t < gvRadio.Rows.Count; t++)
                                {
                                    System.Web.UI.WebControls.RadioButtonList rbl = (System.Web.UI.WebControls.RadioButtonList)gvRadio.Rows[t].Cells[1].FindControl("RadioButtonList1");
                                    if (rbl != null && rbl.SelectedItem == null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbTitle.Text + "为必须完成项。')</script>");
                                        return;
                                    }
                                }
                                break;
                            case "矩阵复选":
                                System.Web.UI.WebControls.GridView gvCheck = (System.Web.UI.WebControls.GridView)DataList1.Items[i].FindControl("gvMatrix");
                                for (int t = 0; t < gvCheck.Rows.Count; t++)
                                {
                                    System.Web.UI.WebControls.CheckBoxList cbl = (System.Web.UI.WebControls.CheckBoxList)gvCheck.Rows[t].Cells[1].FindControl("CheckBoxList1");
                                    if (cbl != null && cbl.SelectedItem == null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbTitle.Text + "为必须完成项。')</script>");
                                        return;

                                    }
                                }
                                break;
                            case "日期":

                                System.Web.UI.WebControls.Calendar cal = (System.Web.UI.WebControls.Calendar)DataList1.Items[i].FindControl("cldItem");
                                DateTime ck = cal.SelectedDate;
                                break;
                            default:
                                break;
                        }
                    }
                    // lbRepeat "否" (no) means the answer may not repeat an existing one. The value
                    // is looked up together with the current respondent id, and any row returned
                    // is reported as "内容重复" (duplicate content).
                    if (((System.Web.UI.WebControls.Label)DataList1.Items[i].FindControl("lbRepeat")).Text == "否")
                    {
                        string Type = ((System.Web.UI.WebControls.Label)DataList1.Items[i].FindControl("Lablecolumntype")).Text;
                        switch (Type)
                        {
                            case "文本":
                                System.Web.UI.WebControls.TextBox tb = (System.Web.UI.WebControls.TextBox)DataList1.Items[i].FindControl("tbItem");
                                if (string.IsNullOrWhiteSpace(tb.Text))
                                { continue; }
                                dsinfo = listBLL.selectListSameItemsContent(lbProjectId.Text, tb.Text.Trim(), lbStaffid.Text);
                                if (dsinfo.strException != null)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                                    return;
                                }
                                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbTitle.Text + "内容重复。')</script>");
                                    return;
                                }
                                break;
                            case "单选":
                                System.Web.UI.WebControls.RadioButtonList rb = (System.Web.UI.WebControls.RadioButtonList)DataList1.Items[i].FindControl("rbItem");
                                // SelectedValue is an empty string when nothing is chosen, so the
                                // lookup then runs with an empty option id.
                                dsinfo = listBLL.selectListSameItemsId(lbProjectId.Text, rb.SelectedValue, lbStaffid.Text);
                                if (dsinfo.strException != null)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                                    return;
                                }
                                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbTitle.Text + "内容重复。')</script>");
                                    return;
                                }
                                break;
                            case "下拉菜单":
                                System.Web.UI.WebControls.DropDownList ddl = (System.Web.UI.WebControls.DropDownList)DataList1.Items[i].FindControl("ddlItem");
                                dsinfo = listBLL.selectListSameItemsId(lbProjectId.Text, ddl.SelectedValue, lbStaffid.Text);
                                if (dsinfo.strException != null)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                                    return;
                                }
                                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbTitle.Text + "内容重复。')</script>");
                                    return;
                                }
                                break;
                            case "日期":
                                System.Web.UI.WebControls.Calendar cal = (System.Web.UI.WebControls.Calendar)DataList1.Items[i].FindControl("cldItem");
                                if (string.IsNullOrWhiteSpace(cal.SelectedDate.ToString("yyyy-MM-dd")))
                                { continue; }
                                dsinfo = listBLL.selectListSameItemsContent(lbProjectId.Text, cal.SelectedDate.ToString("yyyy-MM-dd"), lbStaffid.Text);
                                if (dsinfo.strException != null)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                                    return;
                                }
                                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + lbTitle.Text + "内容重复。')</script>");
                                    return;
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            // Write pass. For each question, that respondent's earlier answers are deleted and the
            // current ones are inserted. insList takes questionnaire id, question id, matrix row
            // id, respondent id, option id and text content, with unused parts passed as "".
            for (int i = 0; i < DataList1.Items.Count; i++)
            {
                System.Web.UI.WebControls.Label lbProjectId = (System.Web.UI.WebControls.Label)DataList1.Items[i].FindControl("lbProjectId");
                if (lbProjectId != null)
                {
                    // The delete runs even when no new answer follows, so clearing an optional
                    // answer removes the stored one. A delete error stops the save, while insert
                    // errors only alert and the loop goes on.
                    trinfo = listBLL.delProject(lbProjectId.Text, lbStaffid.Text);
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    string Type = ((System.Web.UI.WebControls.Label)DataList1.Items[i].FindControl("Lablecolumntype")).Text;
                    switch (Type)
                    {
                        case "文本":
                            System.Web.UI.WebControls.TextBox tb = (System.Web.UI.WebControls.TextBox)DataList1.Items[i].FindControl("tbItem");
                            trinfo = listBLL.insList(ddlProject.SelectedValue, lbProjectId.Text, "", lbStaffid.Text, "", tb.Text.Trim());
                            if (trinfo.strException != null)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                            }
                            break;
                        case "单选":
                            System.Web.UI.WebControls.RadioButtonList rb = (System.Web.UI.WebControls.RadioButtonList)DataList1.Items[i].FindControl("rbItem");
                            // No selection: the old answer was already deleted and nothing is
                            // inserted.
                            if (rb.SelectedItem == null)
                            { break; }
                            trinfo = listBLL.insList(ddlProject.SelectedValue, lbProjectId.Text, "", lbStaffid.Text, rb.SelectedItem.Value, "");
                            if (trinfo.strException != null)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                            }
                            break;
                        case "复选":
                            System.Web.UI.WebControls.CheckBoxList cb = (System.Web.UI.WebControls.CheckBoxList)DataList1.Items[i].FindControl("cbItem");
                            // A multiple-choice question stores one row per ticked option, all
                            // sharing the question and respondent ids.
                            for (int j = 0; j < cb.Items.Count; j++)
                            {
                                if (cb.Items[j].Selected)
                                {
                                    trinfo = listBLL.insList(ddlProject.SelectedValue, lbProjectId.Text, "", lbStaffid.Text, cb.Items[j].Value, "");
                                    if (trinfo.strException != null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                                    }
                                }
                            }
                            break;
                        case "下拉菜单":
                            System.Web.UI.WebControls.DropDownList ddl = (System.Web.UI.WebControls.DropDownList)DataList1.Items[i].FindControl("ddlItem");
                            trinfo = listBLL.insList(ddlProject.SelectedValue, lbProjectId.Text, "", lbStaffid.Text, ddl.SelectedItem.Value, "");
                            if (trinfo.strException != null)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                            }
                            break;
                        case "矩阵单选":
                            System.Web.UI.WebControls.GridView gvRadio = (System.Web.UI.WebControls.GridView)DataList1.Items[i].FindControl("gvMatrix");

                            // One row per matrix line that has a choice. The line id comes from
                            // lbProjectValue in cell 0 and the chosen column id from the radio
                            // list in cell 1.
                            for (int t = 0; t < gvRadio.Rows.Count; t++)
                            {
                                System.Web.UI.WebControls.RadioButtonList rbl = (System.Web.UI.WebControls.RadioButtonList)gvRadio.Rows[t].Cells[1].FindControl("RadioButtonList1");
                                System.Web.UI.WebControls.Label lbrid = (System.Web.UI.WebControls.Label)gvRadio.Rows[t].Cells[0].FindControl("lbProjectValue");
                                if (lbrid != null && rbl != null && rbl.SelectedItem != null)
                                {
                                    trinfo = listBLL.insList(ddlProject.SelectedValue, lbProjectId.Text, lbrid.Text, lbStaffid.Text, rbl.SelectedItem.Value, "");
                                    if (trinfo.strException != null)
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                                    }
                                }
                            }
                            break;
                        case "矩阵复选":
                            System.Web.UI.WebControls.GridView gvCheck = (System.Web.UI.WebControls.GridView)DataList1.Items[i].FindControl("gvMatrix");
                            for (int t = 0; t < gvCheck.Rows.Count; t++)
                            {
                                System.Web.UI.WebControls.CheckBoxList cbl = (System.Web.UI.WebControls.CheckBoxList)gvCheck.Rows[t].Cells[1].FindControl("CheckBoxList1");
                                System.Web.UI.WebControls.Label lbrid = (System.Web.UI.WebControls.Label)gvCheck.Rows[t].Cells[0].FindControl("lbProjectValue");
                                if (lbrid != null && cbl != null)
                                {
                                    // Every ticked column in every matrix line becomes its own
                                    // row, tagged with that line's id.
                                    for (int j = 0; j < cbl.Items.Count; j++)
                                    {
                                        if (cbl.Items[j].Selected)
                                        {
                                            trinfo = listBLL.insList(ddlProject.SelectedValue, lbProjectId.Text, lbrid.Text, lbStaffid.Text, cbl.Items[j].Value, "");
                                            if (trinfo.strException != null)
                                            {
                                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        case "日期":
                            System.Web.UI.WebControls.Calendar cal = (System.Web.UI.WebControls.Calendar)DataList1.Items[i].FindControl("cldItem");
                            // The calendar always has a date, because binding sets it to today, so
                            // a date answer is stored as "yyyy-MM-dd" text content.
                            trinfo = listBLL.insList(ddlProject.SelectedValue, lbProjectId.Text, "", lbStaffid.Text, "", cal.SelectedDate.ToString("yyyy-MM-dd"));
                            if (trinfo.strException != null)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            // Shows the stored answers for review by swapping the form panel for the result panel.
            gvlist();
            Panel1.Visible = false;
            Panel2.Visible = true;
        }
        /// <summary>
        /// Rebinds the question list for the newly chosen questionnaire.
        /// </summary>
        protected void ddlProject_SelectedIndexChanged(object sender, EventArgs e)
        {
            viewList();
        }
        /// <summary>
        /// Prepares one question item. It formats the order number, shows the required marker,
        /// turns on the input control that matches the type label, and fills options for choice,
        /// dropdown and matrix types.
        /// </summary>
        protected void DataList1_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            System.Web.UI.WebControls.Label lbOrder = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbOrder");
            System.Web.UI.WebControls.Label lbProjectId = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbProjectId");
            try
            {
                // Orders 1 to 999 get a ". " suffix, so "3" becomes "3. ". Zero, negative, 1000
                // and above, or non-numeric text (caught below) show no number.
                if (Convert.ToInt32(lbOrder.Text, mg.cu()) > 0 && Convert.ToInt32(lbOrder.Text, mg.cu()) < 1000)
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
            System.Web.UI.WebControls.Label lbN1 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbNecessary1");
            System.Web.UI.WebControls.Label lbN = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbNecessary");
            // "是" (yes) marks a required question. The visible marker is what btSave_Click reads
            // later.
            if (lbN1.Text == "是")
            {
                lbN.Visible = true;
            }
            switch (((System.Web.UI.WebControls.Label)e.Item.FindControl("Lablecolumntype")).Text)
            {
                case "文本":
                    ((System.Web.UI.WebControls.TextBox)e.Item.FindControl("tbItem")).Visible = true;
                    break;
                case "单选":
                    System.Web.UI.WebControls.RadioButtonList rbl = (System.Web.UI.WebControls.RadioButtonList)e.Item.FindControl("rbItem");
                    rbl.Visible = true;
                    // Option values are itemid and texts are itemcontent. Both arrays come from
                    // the same rows in the same order, so kd[i] and kj[i] belong to the same
                    // option. A query error alerts and leaves the list empty.
                    dsinfo = dcItemsBLL.selectProjectItems((lbProjectId).Text);
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        string[] kd = (from d in dsinfo.ds.Tables[0].AsEnumerable() select d.Field<string>("itemid")).ToArray();
                        string[] kj = (from d in dsinfo.ds.Tables[0].AsEnumerable() select d.Field<string>("itemcontent")).ToArray();
                        for (int i = 0; i < kd.Length; i++)
                        {
                            System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem();
                            li.Value = kd[i];
                            li.Text = kj[i];
                            rbl.Items.Add(li);
                        }
                    }

                    break;
                case "复选":
                    System.Web.UI.WebControls.CheckBoxList cbl = (System.Web.UI.WebControls.CheckBoxList)e.Item.FindControl("cbItem");
                    cbl.Visible = true;
                    dsinfo = dcItemsBLL.selectProjectItems((lbProjectId).Text);
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        string[] kd = (from d in dsinfo.ds.Tables[0].AsEnumerable() select d.Field<string>("itemid")).ToArray();
                        string[] kj = (from d in dsinfo.ds.Tables[0].AsEnumerable() select d.Field<string>("itemcontent")).ToArray();
                        for (int i = 0; i < kd.Length; i++)
                        {
                            System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem();
                            li.Value = kd[i];
                            li.Text = kj[i];
                            cbl.Items.Add(li);
                        }
                    }

                    break;
                case "下拉菜单":
                    System.Web.UI.WebControls.DropDownList ddl = (System.Web.UI.WebControls.DropDownList)e.Item.FindControl("ddlItem");
                    ddl.Visible = true;
                    dsinfo = dcItemsBLL.selectProjectItems((lbProjectId).Text);
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        string[] kd = (from d in dsinfo.ds.Tables[0].AsEnumerable() select d.Field<string>("itemid")).ToArray();
                        string[] kj = (from d in dsinfo.ds.Tables[0].AsEnumerable() select d.Field<string>("itemcontent")).ToArray();
                        for (int i = 0; i < kd.Length; i++)
                        {
                            System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem();
                            li.Value = kd[i];
                            li.Text = kj[i];
                            ddl.Items.Add(li);
                        }
                    }

                    break;
                case "矩阵单选":
                    System.Web.UI.WebControls.GridView gvRadio = (System.Web.UI.WebControls.GridView)e.Item.FindControl("gvMatrix");
                    gvRadio.Visible = true;
                    // Matrix questions get a grid of row items, each with a radio list of the
                    // column options.
                    viewMatrix(gvRadio, lbProjectId.Text, "Radio");
                    break;
                case "矩阵复选":
                    System.Web.UI.WebControls.GridView gvCheck = (System.Web.UI.WebControls.GridView)e.Item.FindControl("gvMatrix");
                    gvCheck.Visible = true;
                    viewMatrix(gvCheck, lbProjectId.Text, "Check");
                    break;
                case "日期":
                    System.Web.UI.WebControls.Calendar cal = (System.Web.UI.WebControls.Calendar)e.Item.FindControl("cldItem");
                    cal.Visible = true;
                    // Defaults to today, so a date question always carries a date.
                    cal.SelectedDate = DateTime.Now.Date;
                    break;
                default:
                    break;

            }
        }
        /// <summary>
        /// Binds the questionnaire's questions into DataList2. Its ItemDataBound fills each item
        /// with the respondent's stored answer, so lbStaffid must still hold the id used when
        /// saving.
        /// </summary>
        private void gvlist()
        {
            dsinfo = listBLL.selectProject(ddlProject.SelectedValue);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            DataList2.DataSource = dsinfo.ds.Tables[0];
            DataList2.DataBind();
        }
        /// <summary>
        /// Starts a fresh response. Rebinding recreates the inputs empty, and clearing lbStaffid
        /// makes the next save generate a new guest id instead of replacing the previous answers.
        /// </summary>
        protected void btback_Click(object sender, EventArgs e)
        {
            viewList();
            Panel1.Visible = true;
            Panel2.Visible = false;
            lbStaffid.Text = "";
        }
        /// <summary>
        /// Goes back to the form without rebinding, so the inputs keep their values and lbStaffid
        /// keeps the id; saving again replaces that respondent's answers.
        /// </summary>
        protected void btEdit_Click(object sender, EventArgs e)
        {
            Panel1.Visible = true;
            Panel2.Visible = false;
        }
        /// <summary>
        /// Formats only the order number of a review item: 1–999 gets ". " appended, anything else
        /// or unparsable text becomes blank.
        /// </summary>
        protected void DataList2_ItemDataBound1(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            System.Web.UI.WebControls.Label lbOrder = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbOrder");
            try
            {
                if (Convert.ToInt32(lbOrder.Text) > 0 && Convert.ToInt32(lbOrder.Text) < 1000)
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

        }

        /// <summary>
        /// Fills a matrix grid for ProjectId. Row items become grid rows (display text plus id),
        /// and in each row the RadioButtonList1 or CheckBoxList1 gets one blank-text option per
        /// column item, valued by the column itemid. The header is rebuilt so the column captions
        /// line up with those options. If the row query fails or returns nothing, the grid stays
        /// unbound and no alert is shown.
        /// </summary>
        private void viewMatrix(System.Web.UI.WebControls.GridView gv, string ProjectId, string ProType)
        {
            dsinfo = dcItemsBLL.selectProjectItems(ProjectId, "Row");   //行
            // Cell 0 is later read for each row's id label, and cell 1 for the option list.
            if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                string[] strRow = (from d in dsinfo.ds.Tables[0].AsEnumerable() select d.Field<string>("itemcontent")).ToArray();
                string[] strRowId = (from d in dsinfo.ds.Tables[0].AsEnumerable() select d.Field<string>("itemid")).ToArray();
                dsinfo = dcItemsBLL.selectProjectItems(ProjectId, "Column");   //列
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    string[] strCol = (from f in dsinfo.ds.Tables[0].AsEnumerable() select f.Field<string>("itemcontent")).ToArray();
                    string[] strItemId = (from f in dsinfo.ds.Tables[0].AsEnumerable() select f.Field<string>("itemid")).ToArray();

                    DataTable dt = new DataTable();
                    dt.Columns.Add("项目");
                    dt.Columns.Add("id");

                    for (int i = 0; i < strRow.Length; i++)
                    {
                        DataRow dr = dt.NewRow();
                        dr[0] = strRow[i];
                        dr[1] = strRowId[i];
                        dt.Rows.Add(dr);
                    }

                    gv.DataSource = dt;
                    gv.DataBind();
                    // ProType selects which list control is looked up in each row; values other
                    // than "Radio" and "Check" skip filling the lists.
                    if (string.Equals(ProType, "Radio", StringComparison.Ordinal))
                    {
                        for (int j = 0; j < gv.Rows.Count; j++)
                        {
                            System.Web.UI.WebControls.RadioButtonList rlb = (System.Web.UI.WebControls.RadioButtonList)gv.Rows[j].FindControl("RadioButtonList1");
                            if (rlb != null)
                            {
                                // Cleared so each row holds exactly the column options, in column
                                // query order.
                                rlb.Items.Clear();
                                for (int i = 0; i < strItemId.Length; i++)
                                {
                                    System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem();
                                    li.Text = "";
                                    li.Value = strItemId[i];
                                    rlb.Items.Add(li);
                                }
                            }
                            rlb.Visible = true;
                        }
                    }
                    else if (string.Equals(ProType, "Check", StringComparison.Ordinal))
                    {
                        for (int j = 0; j < gv.Rows.Count; j++)
                        {
                            System.Web.UI.WebControls.CheckBoxList cbl = (System.Web.UI.WebControls.CheckBoxList)gv.Rows[j].FindControl("CheckBoxList1");
                            if (cbl != null)
                            {
                                cbl.Items.Clear();
                                for (int i = 0; i < strItemId.Length; i++)
                                {
                                    System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem();
                                    li.Text = "";
                                    li.Value = strItemId[i];
                                    cbl.Items.Add(li);
                                }
                            }
                        }
                    }

                    // The header is replaced after DataBind, because HeaderRow exists only once
                    // the grid is bound.
                    gv.HeaderRow.Cells[0].Text = "<table style='width:100%'><tr><td style='text-align :center;'>项目</td></tr></table>";

                    // Each column gets an equal share of the width, rounded to two places. With 3
                    // columns that is 33.33 per column and 99.99% in total; with 4 columns it is
                    // 25 and 100%.
                    double width = Math.Round((100 / Convert.ToDouble(strCol.Length, mg.cu())), 2);
                    StringBuilder sb = new StringBuilder();
                    sb.Append("<table style='width:" + (width * strCol.Length).ToString() + "%'><tr>");
                    for (int i = 0; i < strCol.Length; i++)
                    {
                        sb.Append("<td style='width:" + width.ToString() + "%;'>" + strCol[i] + "</td>");
                    }
                    sb.Append("</tr></table>");
                    gv.HeaderRow.Cells[1].Text = sb.ToString();
                }
            }
        }

        /// <summary>
        /// Fills a review item with what the current respondent saved for this question (lbId) and
        /// formats its order number as the other handlers do. Text and date show itemcontent. Radio
        /// and dropdown show iditemcontent of the first row. Multiple choice joins options with
        /// "、". Matrix radio joins "row：option" with "，". Trailing separators are trimmed.
        /// </summary>
        protected void DataList2_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            System.Web.UI.WebControls.Label lbOrder = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbOrder");
            try
            {
                if (Convert.ToInt32(lbOrder.Text) > 0 && Convert.ToInt32(lbOrder.Text) < 1000)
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

            System.Web.UI.WebControls.Label lbId = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbId");
            dsinfo = listBLL.selectListStaffid(lbId.Text, lbStaffid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            string Type = ((System.Web.UI.WebControls.Label)e.Item.FindControl("lbColumnType")).Text;
            System.Web.UI.WebControls.Label lbContent = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbContent");
            switch (Type)
            {
                case "文本":
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        lbContent.Text = dsinfo.ds.Tables[0].Rows[0]["itemcontent"].ToString();
                    break;
                case "单选":
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        lbContent.Text = dsinfo.ds.Tables[0].Rows[0]["iditemcontent"].ToString();
                    break;
                case "复选":
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                        {
                            sb.Append(dsinfo.ds.Tables[0].Rows[i]["iditemcontent"].ToString() + "、");
                        }
                        lbContent.Text = sb.ToString().TrimEnd('、');
                    }
                    break;
                case "下拉菜单":
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        lbContent.Text = dsinfo.ds.Tables[0].Rows[0]["iditemcontent"].ToString();
                    break;
                case "矩阵单选":
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                        {
                            sb.Append(dsinfo.ds.Tables[0].Rows[i]["rowid"].ToString() + "：" + dsinfo.ds.Tables[0].Rows[i]["iditemcontent"].ToString() + "，");
                        }
                        lbContent.Text = sb.ToString().TrimEnd('，');
                    }
                    break;
                case "矩阵复选":
                    // Matrix multiple choice groups answers by row. For rows (A,x), (A,y), (B,z)
                    // it produces "A：x、y；B：z". Answer rows with a blank rowid are left out.
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        DataTable dt = dsinfo.ds.Tables[0];
                        // Distinct rowid values, in first-seen order, drive one group each.
                        DataTable dt2 = dt.DefaultView.ToTable("Dist", true, new string[]
                            {
                                "rowid"
                            });
                        for (int i = 0; i < dt2.Rows.Count; i++)
                        {
                            if (!string.IsNullOrWhiteSpace(dt2.Rows[i]["rowid"].ToString()))
                            {
                                string rowid = dt2.Rows[i]["rowid"].ToString();
                                sb.Append(rowid + "：");
                                DataTable dtd = dt.Clone();
                                // Single quotes are doubled so that a rowid containing an
                                // apostrophe still forms a valid filter expression.
                                foreach (DataRow dr in dt.Select("rowid ='" + rowid.Replace("'", "''") + "'"))
                                {
                                    dtd.Rows.Add(dr.ItemArray);
                                }
                                // Every answer but the last is followed by "、"; the last one
                                // closes the group with "；", which is trimmed from the end of the
                                // whole text.
                                for (int a = 0; a < dtd.Rows.Count - 1; a++)
                                {
                                    sb.Append(dtd.Rows[a]["iditemcontent"].ToString() + "、");
                                }
                                sb.Append(dtd.Rows[(dtd.Rows.Count - 1)]["iditemcontent"].ToString() + "；");
                            }
                        }
                        lbContent.Text = sb.ToString().TrimEnd('；');
                    }
                    break;
                case "日期":
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        lbContent.Text = dsinfo.ds.Tables[0].Rows[0]["itemcontent"].ToString();
                    break;
                default:
                    break;

            }
        }
    }
}
