/*
 * Mobile review page where the signed-in mg user sets a review state on print applications that
 * are in state "已申请" and belong to the departments selectdepartment returns for that user. The
 * first load binds the pending list. Picking an item fills the detail labels, including the staff
 * id and an HTML-encoded staff name, loads the history into DataList2, and calls viewmessage to
 * prepare the notification checkboxes. Changing rblState re-runs viewmessage with the staff id
 * kept in lbStaffid. btCheck_Click saves the decision with updatestate, sends the return notice
 * through messageback only when the choice is "审核退回", and finishes with backlist, which clears the
 * details and re-queries the pending list.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

using System.Text.RegularExpressions;

using GARTATRO.Model;
using YS.BLL;

namespace Web.m.ys
{
    public partial class check : System.Web.UI.Page
    {
        mg mg = new mg();
        YS_Application ys_applicationBLL = new YS_Application();
        YS_System ys_systemBLL = new YS_System();
        /// <summary>
        /// Channel, email, SMS and staff BLLs are used only by viewmessage and messageback, to find
        /// the submitter's contacts and send the return notice.
        /// </summary>
        GARTATRO.BLL.LS_Messagetype messagetypeBLL = new GARTATRO.BLL.LS_Messagetype();
        GARTATRO.BLL.LS_Email emailBLL = new GARTATRO.BLL.LS_Email();
        GARTATRO.BLL.LS_Sms smsBLL = new GARTATRO.BLL.LS_Sms();
        smsapi sms = new smsapi();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();

        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();

        lspublic lspub = new lspublic();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Page.IsPostBack != true)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/m/default.aspx");
                }
                mg = (mg)Session["mg"];
                lbbiaoti.Text = Session["company"].ToString() + "文印管理系统";

                
                viewapp();
            }
        }

        private void viewapp()
        {
            //查看本部门申请
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (mg)Session["mg"];

            // The departments linked to this mg id decide which applications are listed. With no
            // department rows the method stops without binding or alerting, so DataList1 keeps its
            // previous items.
            dsinfo = ys_systemBLL.selectdepartment(mg.mgid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Takes the "department" column of every row into an array; a DBNull cell becomes
                // a null element because Field<string> maps it to null.
                string[] department = dsinfo.ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("department")).ToArray<string>(); 

                // Only applications in state "已申请" from those departments are listed.
                dsinfo = ys_applicationBLL.selectapplication_depart(department, "已申请");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                DataList1.DataSource = dsinfo.ds;
                DataList1.DataBind();

                // Items.Count is read after binding, so it reflects the rows just returned.
                if (DataList1.Items.Count > 0)
                {
                    Panel1.Visible = true;
                }
                else
                {
                    // Every alert on this page registers under this page type with an empty key,
                    // and a second registration with the same type and key is ignored. So only the
                    // first alert of a request appears; for example, after a return whose SMS
                    // lookup failed, this notice is suppressed.
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有待审批的申请')</script>");                
                }
            }
        }
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            lspub.DownFile("ys\\", BulletedList1.Items[e.Index].Value, this.Page);
        }
        private void viewdetails()
        {
            // A blank lbId, as left by backlist, skips the history query.
            if (lbId.Text.Trim() != "")
            {
                dsinfo = ys_applicationBLL.selectoperation(lbId.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                DataList2.DataSource = dsinfo.ds;
                DataList2.DataBind();
            }
        }
        protected void btBack_Click(object sender, EventArgs e)
        {
            backlist();
        }
        /// <summary>
        /// Clears the detail fields and history so the next selection starts clean, then reloads
        /// the pending list, so a record whose state moved away from "已申请" drops out.
        /// </summary>
        private void backlist()
        {
            Panel1.Visible = true;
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

            DataList2.DataSource = null;
            DataList2.DataBind();

            viewapp();
        }
        protected void btCheck_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (mg)Session["mg"];
            // A return ("审核退回") must give a reason, because that text goes into the notice; other
            // choices may leave tbRemarks empty.
            if (string.Equals(rblState.SelectedValue, "审核退回", StringComparison.Ordinal) && string.IsNullOrWhiteSpace(tbRemarks.Text))
            {
                 Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写退回原因')</script>");
                 return;
            }
            // Writes the new state, the trimmed remarks and the acting mg id and name for the
            // record in lbId; the last argument is passed as an empty string.
            trinfo = ys_applicationBLL.updatestate(lbId.Text, rblState.SelectedValue, tbRemarks.Text.Trim(), mg.mgid, mg.mgname,"");
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // Notices are sent only after the state change has succeeded and only for a return. An
            // error inside messageback does not undo the update, and backlist still runs.
            if (string.Equals(rblState.SelectedValue, "审核退回", StringComparison.Ordinal))
            {
                messageback();
            }
            backlist();
            
        }
        /// <summary>
        /// Prepares the notification options for the staff member who filed the request. For a
        /// return, all three boxes are hidden and the contact labels cleared; the staff record then
        /// fills the email and phone labels, and each channel listed by selectmessagetype has its
        /// box shown. For any other choice the boxes are hidden and unchecked.
        /// </summary>
        private void viewmessage(string strStaffid)
        {
            if (string.Equals(rblState.SelectedValue, "审核退回", StringComparison.Ordinal))
            {

                cbEmail.Visible = false;
                cbSMS.Visible = false;
                cbChat.Visible = false;
                lbEmail.Text = "";
                lbSMS.Text = "";
                lbChat.Text = "";
                // selectstaff_zhengjian supplies the "邮箱" and "电话" columns read below; if it
                // returns no row, all boxes stay hidden.
                dsinfo = staffBLL.selectstaff_zhengjian(strStaffid);
                if (dsinfo.strException != null && dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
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
                    dsinfo = messagetypeBLL.selectmessagetype();
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    // A channel's box is auto-checked only if its contact label is filled and no
                    // box is checked yet, so at most one default is picked, following row order.
                    // For example, with email then SMS rows and both contacts known, only cbEmail
                    // is checked. Checks left from an earlier pass are not cleared in this branch.
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        switch (dsinfo.ds.Tables[0].Rows[i]["messagetype"].ToString())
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
                            // lbChat was emptied above and nothing here fills it, so this box is
                            // shown but not auto-checked.
                            case "微信":
                                cbChat.Visible = true;
                                if (!string.IsNullOrWhiteSpace(lbChat.Text) && !cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                                {
                                    cbChat.Checked = true;
                                }
                                break;
                        }
                    }
                }

            }
            else
            {
                cbEmail.Visible = false;
                cbSMS.Visible = false;
                cbChat.Visible = false;
                cbEmail.Checked = false;
                cbSMS.Checked = false;
                cbChat.Checked = false;
            }
        }
        /// <summary>
        /// Sends the return notice on each checked channel, email first and then SMS. Each channel
        /// has its own guards, and any error alert returns from the whole method, so an email
        /// failure also skips SMS.
        /// </summary>
        private void messageback()
        {
            if (cbEmail.Checked)
            {
                dsinfo = emailBLL.selectemailset();
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('发送邮件异常')</script>");
                    return;
                }
                // Email goes out only when the settings have a row with a non-blank "emailname";
                // otherwise it is skipped without an alert.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["emailname"].ToString()))
                    {
                        // lbStaffname and lbName hold HTML-encoded text from
                        // DataList1_ItemCommand. The subject decodes the name back to plain text,
                        // while the HTML body uses lbName as is and encodes the remarks itself.
                        string strsubject = HttpUtility.HtmlDecode(lbStaffname.Text) + "，您的印刷申请已退回";
                        string strbody = "<DIV style=\"FONT-SIZE: 14px\">您的印刷材料申请：" + lbName.Text + "，因" + HttpUtility.HtmlEncode(tbRemarks.Text.Trim()) + "被退回。详情请登录查看。 <BR><BR>" +
                            "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; " + DateTime.Now.ToString() + "</DIV>";

                        trinfo = emailBLL.toEmail(lbEmail.Text.Trim(), strsubject, strbody);
                        if (trinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                            return;
                        }
                    }
                }
            }
            if (cbSMS.Checked)
            {
                string mobile = lbSMS.Text.Trim();
                // Only a string of 11 digits starting with 1 qualifies; anything else, including
                // an empty label, skips SMS without an alert.
                if (Regex.IsMatch(mobile, @"^1\d{10}$"))//手机号
                {
                    // SMS proceeds only when a setting with status "T" exists and a notice named
                    // "文印退回通知" is found; if either row is missing, SMS ends without an alert.
                    dsinfo = smsBLL.selectsmsset_status("T");
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)//查有没有开启短信接口
                    {
                        dsinfo = smsBLL.selectsmsnotice("文印退回通知");
                        if (dsinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }

                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            string smsname = dsinfo.ds.Tables[0].Rows[0]["smsname"].ToString().Trim();
                            string template = dsinfo.ds.Tables[0].Rows[0]["template"].ToString().Trim();
                            string smssign = dsinfo.ds.Tables[0].Rows[0]["smssign"].ToString().Trim();

                            // Shortens the decoded name for the template. Text longer than 18
                            // characters keeps its first 14 plus "...", so 20 characters become
                            // 17. Otherwise, non-empty text that does not end in a full-width
                            // comma gets "," appended, and then every ASCII comma becomes
                            // full-width, so "Flyer" becomes "Flyer，". An 18-character name stays
                            // whole and grows to 19, and truncated text gets no comma.
                            string str1 = HttpUtility.HtmlDecode(lbName.Text.Trim());
                            if (str1.Length > 18)
                            {
                                str1 = str1.Substring(0, 14) + "...";
                            }
                            else if (str1.Length > 0 && !str1.Substring(str1.Length - 1, 1).EndsWith("，"))
                            {
                                str1 = str1 + ",";
                            }
                            str1 = str1.Replace(',', '，');

                            // The remarks follow the same shortening rule but are not
                            // HTML-decoded, since they come straight from tbRemarks.
                            string str2 = tbRemarks.Text.Trim();
                            if (str2.Length > 18)
                            {
                                str2 = str2.Substring(0, 14) + "...";
                            }
                            else if (str2.Length > 0 && !str2.Substring(str2.Length - 1, 1).EndsWith("，"))
                            {
                                str2 = str2 + ",";
                            }
                            str2 = str2.Replace(',', '，');

                            // Template arguments in order: decoded staff name, shortened
                            // application name, shortened reason.
                            string[] templateargument = { HttpUtility.HtmlDecode(lbStaffname.Text), str1, str2, };
                            sms.smsMT(templateargument, mobile, template, smssign, smsname);                            
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Rebuilds the notification options whenever the review choice changes, using the staff id
        /// kept from the selection.
        /// </summary>
        protected void rblState_SelectedIndexChanged(object sender, EventArgs e)
        {
             viewmessage(lbStaffid.Text.Trim());
        }
        protected void DataList1_ItemCommand(object source, DataListCommandEventArgs e)
        {
            Label txtidsl;
            txtidsl = (Label)e.Item.FindControl("Labela1");
            // Labela1 in the clicked template item carries the application id.
            lbId.Text = txtidsl.Text;

            dsinfo = ys_applicationBLL.selectapplication(lbId.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {

                // The name and staff name are stored HTML-encoded; messageback decodes them or
                // embeds them in HTML accordingly.
                lbName.Text = HttpUtility.HtmlEncode(dsinfo.ds.Tables[0].Rows[0]["name"].ToString());
                lbPagetype.Text = dsinfo.ds.Tables[0].Rows[0]["pagetype"].ToString();
                lbPagedouble.Text = dsinfo.ds.Tables[0].Rows[0]["pagedouble"].ToString();
                lbEachnumber.Text = dsinfo.ds.Tables[0].Rows[0]["eachnumber"].ToString();
                lbCopyiesnumber.Text = dsinfo.ds.Tables[0].Rows[0]["copyiesnumber"].ToString();
                lbPagenumber.Text = dsinfo.ds.Tables[0].Rows[0]["pagenumber"].ToString();
                lbState.Text = dsinfo.ds.Tables[0].Rows[0]["state"].ToString();
                lbStaffid.Text = dsinfo.ds.Tables[0].Rows[0]["staffid"].ToString();
                lbStaffname.Text = HttpUtility.HtmlEncode(dsinfo.ds.Tables[0].Rows[0]["staffname"].ToString());
                BulletedList1.Items.Clear();
                ListItem item = new ListItem();
                // Value is the "folder\filename" path that BulletedList1_Click passes to
                // lspub.DownFile with the "ys\\" prefix.
                item.Value = dsinfo.ds.Tables[0].Rows[0]["folder"].ToString() + "\\" + dsinfo.ds.Tables[0].Rows[0]["filename"].ToString();
                item.Text = dsinfo.ds.Tables[0].Rows[0]["filename"].ToString();
                BulletedList1.Items.Add(item);

                viewdetails();

                // Runs after lbStaffid is set, so the contacts of this record's submitter are
                // used; unless rblState already holds a return, this only hides and unchecks the
                // boxes.
                viewmessage(lbStaffid.Text.Trim());

                Panel1.Visible = false;
                PanelEdit.Visible = true;
            }
        }

        protected void imgBHome_Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/main.aspx");
        }
        protected void imgBExit_Click(object sender, ImageClickEventArgs e)
        {
            Session.RemoveAll();
            Response.Redirect("/m/default.aspx");
        }
    }
}
