/*
 * Lets a signed-in approver review pending print applications for the departments linked to their
 * account and set each one's state. Page_Load fills the grid once. Selecting a row loads that
 * application, its file link and its operation history into the edit panel, and viewmessage
 * decides which notification boxes to show. btCheck_Click writes the chosen state; for "审核退回" it
 * also calls messageback to send email and/or SMS, then backlist resets the form and reloads the
 * list. When a data call returns a result with strException set, that text appears in a browser
 * alert and the step stops.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using GARTATRO.Model;

namespace Web.ys.show
{
    public class check : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected Panel Panelview;
        protected Panel Panel1;
        protected GridView GridView2;
        protected Panel PanelEdit;
        protected Label lbId;
        protected Label lbState;
        protected Label lbStaffname;
        protected Label lbStaffid;
        protected Label lbEmail;
        protected Label lbSMS;
        protected Label lbChat;
        protected Label lbName;
        protected BulletedList BulletedList1;
        protected Label lbPagetype;
        protected Label lbPagedouble;
        protected Label lbEachnumber;
        protected Label lbCopyiesnumber;
        protected Label lbPagenumber;
        protected DataList DataList1;
        protected RadioButtonList rblState;
        protected TextBox tbRemarks;
        protected CheckBox cbEmail;
        protected CheckBox cbSMS;
        protected CheckBox cbChat;
        protected Button btCheck;
        protected Button btBack;

        /// <summary>
        /// Shared result holder that each BLL query replaces, so a method must read what it needs
        /// from one result before making the next call.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        lspublic lspub = new lspublic();
        /// <summary>
        /// Signed-in user, reloaded from Session["mg"] in viewapp and btCheck_Click before its id
        /// and name are used.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        YS.BLL.YS_Application ys_applicationBLL = new YS.BLL.YS_Application();
        YS.BLL.YS_System ys_systemBLL = new YS.BLL.YS_System();

        GARTATRO.BLL.LS_Messagetype messagetypeBLL = new GARTATRO.BLL.LS_Messagetype();
        GARTATRO.BLL.LS_Email emailBLL = new GARTATRO.BLL.LS_Email();
        GARTATRO.BLL.LS_Sms smsBLL = new GARTATRO.BLL.LS_Sms();
        smsapi sms = new smsapi();

        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                //初始化
                viewapp();
            }
        }
        /// <summary>
        /// Builds the pending list in two queries: first the departments tied to the user's mgid,
        /// then the applications in those departments whose state is "已申请". If the user has no
        /// departments, nothing is bound and no alert appears.
        /// </summary>
        private void viewapp()
        {
            if (Session["mg"] == null)
            {
                // Without a user in session the department lookup has no id to use, so the browser
                // is sent back to the start page.
                Response.Redirect(@"/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = ys_systemBLL.selectdepartment(mg.mgid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Collects the department column of every row into the array that the application
                // query filters on.
                string[] depart = dsinfo.ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("department")).ToArray();
                dsinfo = ys_applicationBLL.selectapplication_depart(depart, "已申请");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                GridView2.DataSource = dsinfo.ds;
                GridView2.DataBind();
                // Panel1 is shown when at least one row was bound; an empty list gives an alert
                // instead.
                if (this.GridView2.Rows.Count > 0)
                {
                    this.Panel1.Visible = true;
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + @"没有待审批的申请" + "')</script>");
                }
            }
        }


        /// <summary>
        /// Opens the chosen application. The first cell of the selected grid row holds its id,
        /// which is looked up again to fill the read-only labels; if the lookup returns no row, the
        /// panels stay as they are.
        /// </summary>
        protected void GridView2_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            dsinfo = ys_applicationBLL.selectapplication(this.GridView2.Rows[e.NewSelectedIndex].Cells[0].Text.Trim());
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                this.lbId.Text = this.GridView2.Rows[e.NewSelectedIndex].Cells[0].Text.Trim();
                // The name and staff name are stored HTML-encoded, so messageback decodes them
                // before putting them into the email subject and the SMS text.
                this.lbName.Text = HttpUtility.HtmlEncode(dsinfo.ds.Tables[0].Rows[0]["name"].ToString());
                this.lbPagetype.Text = dsinfo.ds.Tables[0].Rows[0]["pagetype"].ToString();
                this.lbPagedouble.Text = dsinfo.ds.Tables[0].Rows[0]["pagedouble"].ToString();
                this.lbEachnumber.Text = dsinfo.ds.Tables[0].Rows[0]["eachnumber"].ToString();
                this.lbCopyiesnumber.Text = dsinfo.ds.Tables[0].Rows[0]["copyiesnumber"].ToString();
                this.lbPagenumber.Text = dsinfo.ds.Tables[0].Rows[0]["pagenumber"].ToString();
                this.lbState.Text = dsinfo.ds.Tables[0].Rows[0]["state"].ToString();
                this.lbStaffid.Text = dsinfo.ds.Tables[0].Rows[0]["staffid"].ToString();
                this.lbStaffname.Text = HttpUtility.HtmlEncode(dsinfo.ds.Tables[0].Rows[0]["staffname"].ToString());

                this.BulletedList1.Items.Clear();

                ListItem li = new ListItem();
                // The value joins folder and file name with a backslash, so folder a and file
                // b.pdf give a\b.pdf; BulletedList1_Click hands this value to DownFile.
                li.Value = dsinfo.ds.Tables[0].Rows[0]["folder"].ToString() + "\\" + dsinfo.ds.Tables[0].Rows[0]["filename"].ToString();
                li.Text = dsinfo.ds.Tables[0].Rows[0]["filename"].ToString();
                this.BulletedList1.Items.Add(li);


                // Order matters: viewdetails reads lbId, which is set just above, and viewmessage
                // needs the staff id already placed in lbStaffid.
                this.viewdetails();

                this.viewmessage(this.lbStaffid.Text.Trim());
                this.Panelview.Visible = false;
                this.PanelEdit.Visible = true;
            }
        }


        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            // Downloads the file whose relative path was stored as the clicked item's value, under
            // the ys\ prefix.
            lspub.DownFile(@"ys\", this.BulletedList1.Items[e.Index].Value, this.Page);
        }

        /// <summary>
        /// 明细
        /// </summary>
        private void viewdetails()
        {
            // Binds the application's operation records to DataList1. It does nothing when no
            // application is open, that is, when lbId is empty.
            if (this.lbId.Text.Trim() != "")
            {
                dsinfo = ys_applicationBLL.selectoperation(this.lbId.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                DataList1.DataSource = dsinfo.ds;
                DataList1.DataBind();
            }
        }

        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // On hover the row's current background is saved in the page-level script variable
                // c, and mouse-out puts it back.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void btBack_Click(object sender, EventArgs e)
        {
            this.backlist();
        }
        /// <summary>
        /// 返回列表
        /// </summary>
        private void backlist()
        {
            // Returns to the list view, clears the detail labels and the history list, and reloads
            // the grid from the database. A processed application no longer appears if its new
            // state differs from "已申请".
            this.Panelview.Visible = true;
            this.PanelEdit.Visible = false;

            this.lbId.Text = "";
            this.lbId.Text = "";
            this.lbName.Text = "";
            this.lbPagetype.Text = "";
            this.lbPagedouble.Text = "";
            this.lbEachnumber.Text = "";
            this.lbCopyiesnumber.Text = "";
            this.lbPagenumber.Text = "";
            this.lbState.Text = "";

            DataList1.DataSource = null;
            DataList1.DataBind();

            this.viewapp();
        }
        /// <summary>
        /// 审核
        /// </summary>
        protected void btCheck_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect(@"/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // An application cannot be returned without a reason, because the reason is the text
            // sent to the applicant.
            if (string.Equals(rblState.SelectedValue, "审核退回") && string.IsNullOrWhiteSpace(tbRemarks.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + @"请填写退回原因" + "')</script>");
                return;
            }

            // The state is written first and messages go out only after it succeeds; a failure
            // leaves the detail panel open and shows an alert.
            trinfo = ys_applicationBLL.updatestate(lbId.Text, rblState.SelectedValue, tbRemarks.Text.Trim(), mg.mgid, mg.mgname, "");
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (string.Equals(rblState.SelectedValue, "审核退回"))
            {
                this.messageback();
            }
            this.backlist();
        }
        /// <summary>
        /// Sets up the notification checkboxes for the selected state. For "审核退回" it loads the
        /// staff member's email and phone, then walks the configured message types. It shows the
        /// box for each type present and pre-ticks the first shown channel that has a contact,
        /// unless a box is already ticked. Any other state hides and unticks all three boxes, so
        /// messageback sends nothing.
        /// </summary>
        private void viewmessage(string strStaffid)
        {
            if (string.Equals(rblState.SelectedValue, "审核退回"))
            {
                this.cbEmail.Visible = false;
                this.cbSMS.Visible = false;
                this.cbChat.Visible = false;

                // Contacts are cleared first so that a previous applicant's details are not kept
                // when the lookup fails or returns no row.
                this.lbEmail.Text = "";
                this.lbSMS.Text = "";
                this.lbChat.Text = "";

                dsinfo = staffBLL.selectstaff_zhengjian(strStaffid);
                if (dsinfo.strException != null)
                {
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["邮箱"].ToString()))
                    {
                        this.lbEmail.Text = dsinfo.ds.Tables[0].Rows[0]["邮箱"].ToString();
                    }
                    if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["电话"].ToString()))
                    {
                        this.lbSMS.Text = dsinfo.ds.Tables[0].Rows[0]["电话"].ToString();
                    }

                    dsinfo = messagetypeBLL.selectmessagetype();
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    // Example: if the types come back as "短信" then "邮件" and both contacts exist,
                    // the SMS box is ticked and the email box stays unticked, because a box is
                    // pre-ticked only while all three are clear. lbChat is emptied above, so the
                    // chat box can be shown but is not pre-ticked here.
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        switch (dsinfo.ds.Tables[0].Rows[i]["messagetype"].ToString())
                        {
                            case "邮件":
                                this.cbEmail.Visible = true;
                                if (!string.IsNullOrWhiteSpace(this.lbEmail.Text) && !cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                                {
                                    this.cbEmail.Checked = true;
                                }
                                break;
                            case "短信":
                                this.cbSMS.Visible = true;
                                if (!string.IsNullOrWhiteSpace(this.lbSMS.Text) && !cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                                {
                                    this.cbSMS.Checked = true;
                                }
                                break;
                            case "微信":
                                this.cbChat.Visible = true;
                                if (!string.IsNullOrWhiteSpace(this.lbChat.Text) && !cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                                {
                                    this.cbChat.Checked = true;
                                }
                                break;
                        }
                    }
                }
            }
            else
            {
                this.cbEmail.Visible = false;
                this.cbSMS.Visible = false;
                this.cbChat.Visible = false;

                cbEmail.Checked = false;
                cbSMS.Checked = false;
                cbChat.Checked = false;
            }
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        private void messageback()
        {
            // Sends the return notice on each ticked channel. If the email settings lookup or the
            // send fails, an alert appears and the method returns, which also skips SMS. With no
            // settings row or a blank emailname, email is skipped without a message and SMS still
            // runs.
            if (cbEmail.Checked)
            {
                dsinfo = emailBLL.selectemailset();
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + "发送邮件异常" + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0 && !string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["emailname"].ToString()))
                {
                    // lbStaffname holds encoded text, so it is decoded for the plain-text subject;
                    // in the HTML body lbName is already encoded and the remarks are encoded here.
                    string subject = HttpUtility.HtmlDecode(lbStaffname.Text) + "，您的印刷申请已退回";
                    string body = "<DIV style=\"FONT-SIZE: 14px\">您的印刷材料申请：" + lbName.Text + "，因" + HttpUtility.HtmlEncode(tbRemarks.Text.Trim()) + "被退回。详情请登录查看。 <BR><BR>" +
                          "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; " + System.DateTime.Now.ToString() + "</DIV>";
                    trinfo = emailBLL.toEmail(lbEmail.Text.Trim(), subject, body);
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            if (cbSMS.Checked)
            {
                string strtel = lbSMS.Text.Trim();
                // Only an 11-digit number starting with 1 is texted; a blank value or a 10-digit
                // number skips SMS without a message.
                if (System.Text.RegularExpressions.Regex.IsMatch(strtel, @"^1\d{10}$"))
                {
                    // SMS is sent only when selectsmsset_status("T") returns a row and a notice
                    // named "文印退回通知" is found; otherwise it is skipped without a message.
                    dsinfo = smsBLL.selectsmsset_status("T");
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        dsinfo = smsBLL.selectsmsnotice(@"文印退回通知");
                        if (dsinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }

                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            string smsname = dsinfo.ds.Tables[0].Rows[0]["smsname"].ToString().Trim();
                            string template = dsinfo.ds.Tables[0].Rows[0]["template"].ToString().Trim();
                            string smssign = dsinfo.ds.Tables[0].Rows[0]["smssign"].ToString().Trim();

                            // Template fields are kept short. A value over 18 characters becomes
                            // its first 14 plus "...", so a 20-character name gives 17. A shorter
                            // non-empty value gets a trailing comma unless it already ends in a
                            // full-width one. Every ASCII comma is then made full-width, so
                            // "Report,A" becomes "Report，A，". An empty value stays empty.
                            string strName = HttpUtility.HtmlDecode(lbName.Text.Trim());
                            if (strName.Length > 18)
                            {
                                strName = strName.Substring(0, 14) + "...";
                            }
                            else if (strName.Length > 0 && !strName.Substring(strName.Length - 1, 1).EndsWith("，"))
                            {
                                strName = strName + ",";
                            }
                            strName = strName.Replace(',', '，');

                            string strmemo = tbRemarks.Text.Trim();
                            if (strmemo.Length > 18)
                            {
                                strmemo = strmemo.Substring(0, 14) + "...";
                            }
                            else if (strmemo.Length > 0 && !strmemo.Substring(strmemo.Length - 1, 1).EndsWith("，"))
                            {
                                strmemo = strmemo + ",";
                            }
                            strmemo = strmemo.Replace(',', '，');

                            // The template receives the parameters in this order: applicant name,
                            // application name, reason.
                            string[] strparams = new string[] { HttpUtility.HtmlDecode(lbStaffname.Text),strName, strmemo };
                            sms.smsMT(strparams, strtel, template, smssign
                                , smsname);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-runs viewmessage when the state choice changes, so the boxes follow the radio
        /// selection.
        /// </summary>
        protected void rblState_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.viewmessage(this.lbStaffid.Text.Trim());
        }

    }
}
