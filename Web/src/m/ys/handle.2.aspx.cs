/*
 * Backs a page for handling print applications in state "审核通过": it lists them, opens one with its
 * attachment, history and contacts, and lets the user set the state to "印刷完成" with a storage place
 * or to "退回" with a remark. After a state change, the applicant can be sent an email and an SMS.
 * Every query result passes through the shared dsinfo and trinfo fields, and each call overwrites
 * them, before the values land in labels and data lists. viewAppdetails fills the labels and then
 * calls viewdetails and viewmessage, which read lbId and lbStaffid, so those labels must be set
 * first. btCheck_Click saves the state, then sends notices from the label and checkbox values,
 * then returns to the list through backlist.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;

using GARTATRO.BLL;
using YS.BLL;
using GARTATRO.Model;
using LS.Common;

namespace Web.m.ys
{
    public partial class handle : System.Web.UI.Page
    {
        /// <summary>
        /// Supplies the configured notice types, which viewmessage turns into visible checkboxes.
        /// </summary>
        GARTATRO.BLL.LS_Messagetype messagetypeBLL = new GARTATRO.BLL.LS_Messagetype();

        /// <summary>
        /// Holds the result of every query in turn; each BLL call replaces it, so values must be
        /// read out before the next call.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Holds the result of update and send calls, checked through strException the same way as
        /// dsinfo.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        lspublic lspub = new lspublic();
        /// <summary>
        /// Replaced from Session["mg"] in Page_Load and again in each handler that passes its
        /// fields on, since each postback gets a new page object and Page_Load only reads the
        /// session on the first request.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        YS.BLL.YS_Application ys_applicationBLL = new YS.BLL.YS_Application();
        YS.BLL.YS_System ys_systemBLL = new YS.BLL.YS_System();

        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();

        GARTATRO.BLL.LS_Email emailBLL = new GARTATRO.BLL.LS_Email();
        GARTATRO.BLL.LS_Sms smsBLL = new GARTATRO.BLL.LS_Sms();
        /// <summary>
        /// smsMT receives the parameter array, the number and the template, sign and name read from
        /// an SMS notice row.
        /// </summary>
        smsapi sms = new smsapi();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on the first request only; on postbacks each handler rebinds what it changes.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect(string) ends the request, so the cast below runs only when
                    // the session entry exists.
                    Response.Redirect("/m/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                lbbiaoti.Text = Session["company"].ToString() + "文印管理系统";

                // The place dropdown is filled before the list; on a query error each method shows
                // an alert and stops.
                showplace();
                viewapp();
            }
        }
        private void showplace()
        {
            dsinfo = ys_systemBLL.selectplace();
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            ddlPlace.DataSource = dsinfo.ds;
            ddlPlace.DataTextField = "place";
            ddlPlace.DataBind();
            // Inserted after DataBind so binding does not remove it. Its text and value are both
            // "请选择", and btCheck_Click compares ddlPlace.Text against that. Bound items have no
            // DataValueField, so their value is the place text and ddlPlace.Text yields the place
            // name.
            ddlPlace.Items.Insert(0, "请选择");
        }
        private void viewapp()
        {
            // The list is read again by backlist after each state change and by Button1_Click.
            dsinfo = ys_applicationBLL.selectapplication_state("审核通过");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.ds;
            DataList1.DataBind();
        }
        /// <summary>
        /// Loads one application by id into the detail panel; on an empty result the panel is left
        /// as it was, but the paper edit area is hidden either way.
        /// </summary>
        private void viewAppdetails(string id)
        {
            dsinfo = ys_applicationBLL.selectapplication(id);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            // Only the first row is used.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Set before viewdetails, which reads it, and kept for the postback handlers that
                // act on this record.
                lbId.Text = id;
                lbName.Text = dsinfo.ds.Tables[0].Rows[0]["name"].ToString();
                lbPagetype.Text = dsinfo.ds.Tables[0].Rows[0]["pagetype"].ToString();
                lbPagedouble.Text = dsinfo.ds.Tables[0].Rows[0]["pagedouble"].ToString();
                lbEachnumber.Text = dsinfo.ds.Tables[0].Rows[0]["eachnumber"].ToString();
                lbCopyiesnumber.Text = dsinfo.ds.Tables[0].Rows[0]["copyiesnumber"].ToString();
                lbPagenumber.Text = dsinfo.ds.Tables[0].Rows[0]["pagenumber"].ToString();
                lbState.Text = dsinfo.ds.Tables[0].Rows[0]["state"].ToString();
                lbStaffid.Text = dsinfo.ds.Tables[0].Rows[0]["staffid"].ToString();
                lbStaffname.Text = dsinfo.ds.Tables[0].Rows[0]["staffname"].ToString();
                //附件
                BulletedList1.Items.Clear();
                // All row values are read here, before viewdetails and viewmessage overwrite
                // dsinfo.
                ListItem bulletlist = new ListItem();
                // Joins folder and file name with a backslash, so folder "a" and file "b.doc" give
                // "a\b.doc"; only the file name is shown as text.
                bulletlist.Value = dsinfo.ds.Tables[0].Rows[0]["folder"].ToString()+ "\\" + dsinfo.ds.Tables[0].Rows[0]["filename"].ToString();
                bulletlist.Text = dsinfo.ds.Tables[0].Rows[0]["filename"].ToString();
                BulletedList1.Items.Add(bulletlist);

                //操作历史
                viewdetails();
                //联系方式
                viewmessage(lbStaffid.Text.Trim());

                // Shown only when the record exists.
                PanelEdit.Visible = true;
            }
            // Runs in both cases, so opening a record or saving paper settings always closes the
            // edit area.
            divEditPaper.Visible = false;
        }
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            // Passes the clicked item's folder\filename value, the "ys\\" prefix and the page to
            // DownFile.
            lspub.DownFile("ys\\", BulletedList1.Items[e.Index].Value, this.Page);
        }
        private void viewdetails()
        {
            // Without an id nothing is loaded, and DataList2 keeps its previous binding.
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                dsinfo = ys_applicationBLL.selectoperation(lbId.Text);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }
                DataList2.DataSource = dsinfo.ds;
                DataList2.DataBind();
            }
        }
        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Header and footer rows get no hover effect.
            if (e.Row.RowType == DataControlRowType.DataRow)//移上效果
            {
                // Keeps the row's old background in a page-wide script variable c so that
                // onmouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                //鼠标经过
            }
        }
        protected void btBack_Click(object sender, EventArgs e)
        {
            backlist();
        }
        private void backlist()
        {
            // Clears the record labels and history so the next record starts empty; lbStaffid and
            // lbStaffname are overwritten by the next viewAppdetails.
            PanelEdit.Visible = false;
            lbId.Text = "";
            lbId.Text = "";
            lbName.Text = "";
            lbPagetype.Text = "";
            lbPagedouble.Text = "";
            lbEachnumber.Text = "";
            lbCopyiesnumber.Text = "";
            lbPagenumber.Text = "";
            lbState.Text = "";

            // Binding a null source empties the history list.
            DataList2.DataSource = null;
            DataList2.DataBind();

            viewapp();
        }
        /// <summary>
        /// Resets all three checkboxes to hidden and unchecked and their labels to blank, so one
        /// record's contacts never carry over to the next.
        /// </summary>
        private void viewmessage(string strStaffid)
        {
            cbEmail.Visible = false; cbSMS.Visible = false; cbChat.Visible = false;
            cbEmail.Checked = false; cbSMS.Checked = false; cbChat.Checked = false;
            lbEmail.Text = ""; lbSMS.Text = ""; lbChat.Text = "";
            // The staff row supplies the "邮箱" and "电话" columns read below.
            dsinfo = staffBLL.selectstaff_zhengjian(strStaffid);
            if (dsinfo.strException != null)
            {
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }
            }
            // With no staff row the notice types are not read, so all checkboxes stay hidden.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["邮箱"].ToString()))
                {
                    lbEmail.Text = dsinfo.ds.Tables[0].Rows[0]["邮箱"].ToString();
                }
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["电话"].ToString()))
                {
                    lbSMS.Text = dsinfo.ds.Tables[0].Rows[0]["电话"].ToString();
                }
                //此菜单设置可用的提示方式
                dsinfo = messagetypeBLL.selectmessagetype();
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }
                // Each configured type shows its checkbox. A box is pre-checked only if its
                // contact is non-blank and no box is checked yet, so the first type in row order
                // that has a contact wins. Example: rows "短信" then "邮件", with both contacts
                // filled, check cbSMS and leave cbEmail visible but unchecked. Other type names
                // are ignored.
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    string messagetype = dsinfo.ds.Tables[0].Rows[i]["messagetype"].ToString();
                    switch (messagetype)
                    {
                        case "邮件":
                            cbEmail.Visible = true;
                            if (!string.IsNullOrWhiteSpace(lbEmail.Text) && !cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                            {
                                cbEmail.Checked = true;
                            }
                            break;
                        case "短信":
                            cbSMS.Visible = true;
                            if (!string.IsNullOrWhiteSpace(lbSMS.Text) && !cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                            {
                                cbSMS.Checked = true;
                            }
                            break;
                        case "微信":
                            cbChat.Visible = true;
                            // lbChat is cleared at the top and not filled in this method, so this
                            // case only shows cbChat.
                            if (!string.IsNullOrWhiteSpace(lbChat.Text) && !cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                            {
                                cbChat.Checked = true;
                            }
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Applies the state chosen in rblState to the record in lbId, sends notices, then returns
        /// to the list.
        /// </summary>
        protected void btCheck_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            // Reloaded because Page_Load does not set mg on postbacks.
            mg = (GARTATRO.Model.mg)Session["mg"];
            //State
            string place = "";
            // Any other value, including no selection, skips the update and just returns to the
            // list.
            switch (rblState.SelectedValue)
            {
                case "印刷完成":
                    // The inserted placeholder still selected means no place was chosen.
                    if (string.Equals(ddlPlace.Text, "请选择", StringComparison.Ordinal))
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择存放位置')</script>");
                        return;
                    }
                    place = ddlPlace.Text;
                    // The state is saved before any notice, and nothing in the notice step changes
                    // it back.
                    trinfo = ys_applicationBLL.updatestate(lbId.Text, rblState.SelectedValue, tbRemarks.Text.Trim(), mg.mgid, mg.mgname, place);
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                        return;
                    }
                    // A notice error returns from messagefinished only, so backlist below still
                    // runs.
                    messagefinished();
                    break;
                case "退回":
                    // The remark is required because it becomes the reason in both the email and
                    // the SMS.
                    if (string.IsNullOrWhiteSpace(tbRemarks.Text))
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请在备注栏填写退回原因')</script>");
                        return;
                    }
                    // place stays empty for this state.
                    trinfo = ys_applicationBLL.updatestate(lbId.Text, rblState.SelectedValue, tbRemarks.Text.Trim(), mg.mgid, mg.mgname, place);
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                        return;
                    }
                    messageback();
                    break;
            }
            // Reached only after a successful update or when no case matched; on a check or update
            // error the detail panel stays open.
            backlist();
        }
        //发送确认邮件
        private void messagefinished()
        {
            // Email comes first; an error loading email settings or sending returns early and
            // skips the SMS step.
            if (cbEmail.Checked)
            {
                dsinfo = emailBLL.selectemailset();
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('发送邮件异常')</script>");
                    return;
                }
                // With no settings row or a blank "emailname", email is skipped silently and SMS
                // is still tried.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["emailname"].ToString()))
                    {
                        string mailtitle = lbStaffname.Text + "，您的印刷申请已完成";
                        // Name and place are HTML-encoded before going into the HTML body, which
                        // ends with the current time.
                        string mailbody = "<DIV style=\"FONT-SIZE: 14px\">您申请印刷的材料：" + System.Web.HttpUtility.HtmlEncode(lbName.Text) +"已完成，存放位置："+System.Web.HttpUtility.HtmlEncode(ddlPlace.Text)+ "。请及时取回。 <BR><BR>" +
                                       "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; " + DateTime.Now.ToString() + "</DIV>";
                        trinfo = emailBLL.toEmail(lbEmail.Text.Trim(), mailtitle, mailbody);
                        if (trinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                            return;
                        }
                    }
                }
            }
            if (cbSMS.Checked)
            {
                string mobile = lbSMS.Text.Trim();
                // Only an 11-digit number beginning with 1 passes; anything else skips SMS without
                // an alert.
                if (System.Text.RegularExpressions.Regex.IsMatch(mobile, @"^1\d{10}$"))
                {
                    // At least one SMS setting row with status "T" must exist, or nothing is sent.
                    dsinfo = smsBLL.selectsmsset_status("T");
                    if (dsinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                        return;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        // The "文印完成通知" row supplies the sms name, template and sign.
                        dsinfo = smsBLL.selectsmsnotice("文印完成通知");
                        if (dsinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                            return;
                        }
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            string smsname = dsinfo.ds.Tables[0].Rows[0]["smsname"].ToString().Trim();
                            string template = dsinfo.ds.Tables[0].Rows[0]["template"].ToString().Trim();
                            string smssign = dsinfo.ds.Tables[0].Rows[0]["smssign"].ToString().Trim();
                            string tonotes = lbName.Text.Trim();
                            // Over 20 characters keeps the first 16 plus "...", so 25 characters
                            // become 19. One to 20 characters get a trailing "。" unless one is
                            // already there. An empty name becomes "无。".
                            if (tonotes.Length > 20)
                            {
                                tonotes = tonotes.Substring(0, 16) + "...";
                            }
                            else if (tonotes.Length > 0)
                            {
                                if (!tonotes.Substring(tonotes.Length - 1, 1).EndsWith("。"))
                                {
                                    tonotes = tonotes + "。";
                                }
                            }
                            else
                            {
                                tonotes = "无。";
                            }
                            // ASCII commas in the name become full-width commas.
                            tonotes = tonotes.Replace(',', '，');
                            // Passed in this order: staff name, shortened name, place.
                            string[] replecePara = new string[] { lbStaffname.Text, tonotes, ddlPlace.Text };
                            sms.smsMT(replecePara, mobile, template, smssign, smsname);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Follows the same flow as messagefinished, using the remark as the reason and the
        /// "文印退回通知" notice.
        /// </summary>
        private void messageback()
        {
            if (cbEmail.Checked)
            {
                dsinfo = emailBLL.selectemailset();
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('发送邮件异常')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["emailname"].ToString()))
                    {
                        string mailtitle = lbStaffname.Text + "，您的印刷申请已退回";
                        // The trimmed remark is HTML-encoded like the name.
                        string mailbody = "<DIV style=\"FONT-SIZE: 14px\">您的印刷材料申请：" + System.Web.HttpUtility.HtmlEncode(lbName.Text) + "，因" + System.Web.HttpUtility.HtmlEncode(tbRemarks.Text.Trim()) + "被退回。详情请登录查看。 <BR><BR>" +
                                       "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; " + DateTime.Now.ToString() + "</DIV>";
                        trinfo = emailBLL.toEmail(lbEmail.Text.Trim(), mailtitle, mailbody);
                        if (trinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                            return;
                        }
                    }
                }
            }
            if (cbSMS.Checked)
            {
                string mobile = lbSMS.Text.Trim();
                if (System.Text.RegularExpressions.Regex.IsMatch(mobile, @"^1\d{10}$"))
                {
                    dsinfo = smsBLL.selectsmsset_status("T");
                    if (dsinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                        return;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        dsinfo = smsBLL.selectsmsnotice("文印退回通知");
                        if (dsinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                            return;
                        }
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            string smsname = dsinfo.ds.Tables[0].Rows[0]["smsname"].ToString().Trim();
                            string template = dsinfo.ds.Tables[0].Rows[0]["template"].ToString().Trim();
                            string smssign = dsinfo.ds.Tables[0].Rows[0]["smssign"].ToString().Trim();
                            string tonotes = lbName.Text.Trim();
                            // Over 18 characters keeps the first 14 plus "...". One to 18
                            // characters get an ASCII "," unless the last character is already
                            // "，", and the Replace below turns that "," into "，", so "ABC" becomes
                            // "ABC，". An empty name stays empty.
                            if (tonotes.Length > 18)
                            {
                                tonotes = tonotes.Substring(0, 14) + "...";
                            }
                            else if (tonotes.Length > 0)
                            {
                                if (!tonotes.Substring(tonotes.Length - 1, 1).EndsWith("，"))
                                {
                                    tonotes = tonotes + ",";
                                }
                            }
                            tonotes = tonotes.Replace(',', '，');

                            string back = tbRemarks.Text.Trim();
                            // The remark gets the same length rule and comma handling as the name.
                            if (back.Length > 18)
                            {
                                back = back.Substring(0, 14) + "...";
                            }
                            else if (back.Length > 0)
                            {
                                if (!back.Substring(back.Length - 1, 1).EndsWith("，"))
                                {
                                    back = back + ",";
                                }
                            }
                            back = back.Replace(',', '，');
                            // Passed in this order: staff name, shortened name, shortened remark.
                            string[] replecePara = new string[] { lbStaffname.Text, tonotes, back };
                            sms.smsMT(replecePara, mobile, template, smssign, smsname);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Copies the current label values into the edit controls; setting a RadioButtonList's Text
        /// selects the item with that value.
        /// </summary>
        protected void btEdit_Click(object sender, EventArgs e)
        {
            divEditPaper.Visible = true;
            rblPagetype.Text = lbPagetype.Text;
            rblPagedouble.Text = lbPagedouble.Text;
            tbCopyiesnumber.Text = lbCopyiesnumber.Text;
            tbEachnumber.Text = lbEachnumber.Text;
        }
        /// <summary>
        /// Saves paper type, duplex choice, per-copy count and number of copies for the record in
        /// lbId, then reloads it.
        /// </summary>
        protected void btEditpaper_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Both radio lists must have a selection before anything is converted.
            if (string.IsNullOrWhiteSpace(rblPagetype.SelectedValue))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择纸张规格')</script>");
                return;
            }
            if (string.IsNullOrWhiteSpace(rblPagedouble.SelectedValue))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择是否双面印刷')</script>");
                return;
            }
            // The catch covers both conversions and the update call, so a non-number, an overflow
            // or any exception from updatepaper all show the same format alert.
            try
            {
                trinfo = ys_applicationBLL.updatepaper(lbId.Text, mg.mgid, mg.mgname, rblPagetype.SelectedValue, rblPagedouble.SelectedValue, Convert.ToInt32(tbEachnumber.Text.Trim(), mg.cu()), Convert.ToInt32(tbCopyiesnumber.Text.Trim(), mg.cu()));
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请检查格式')</script>");
                return;
            }
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            // Reloading refreshes labels, history and contacts, and hides the edit area.
            viewAppdetails(lbId.Text);
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            viewapp();
        }
        protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the first cell of every created row, header included, since the row type is
            // not checked.
            e.Row.Cells[0].Visible = false;
        }
        protected void DataList1_ItemCommand(object source, DataListCommandEventArgs e)
        {
            // The id comes from the Labela1 label inside the clicked item.
            viewAppdetails(((Label)e.Item.FindControl("Labela1")).Text);
        }
        protected void imgBHome_Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/main.aspx");
        }
        protected void imgBExit_Click(object sender, ImageClickEventArgs e)
        {
            // With the session cleared, later requests to these pages redirect to /m/default.aspx.
            Session.RemoveAll();
            Response.Redirect("/m/default.aspx");
        }
    }
}
