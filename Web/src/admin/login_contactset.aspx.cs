/*
 * Serves an admin page for notification settings. viewmessage reads the enabled message types and
 * shows or hides the SMS, Wechat and email sections by them. The SMS part saves one settings row
 * per provider chosen in ddlCom, shows the provider whose status is "T", and stores message
 * templates per module and category. The Wechat part saves app settings and per-module notice
 * templates, and the email part edits a single SMTP settings row. Every helper writes into the
 * shared dsinfo and trinfo fields. Page_Load fills the module lists before any call that reads
 * them.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;

namespace Web.admin
{
    public partial class login_contactset : System.Web.UI.Page
    {
        /// <summary>
        /// mg.cu() is the culture passed to Convert.ToInt32 when ids and order values are parsed.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        GARTATRO.BLL.LS_Messagetype messagetypeBLL = new GARTATRO.BLL.LS_Messagetype();
        GARTATRO.BLL.LS_Sms smsBLL = new GARTATRO.BLL.LS_Sms();
        GARTATRO.BLL.LS_Email emailBLL = new GARTATRO.BLL.LS_Email();
        GARTATRO.BLL.LS_OA01 OA01BLL = new GARTATRO.BLL.LS_OA01();

        /// <summary>
        /// Every view and save method reassigns these two fields, so a value read from dsinfo is
        /// only valid until the next helper call.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();

        GARTATRO.BLL.LS_Wechat ls_wechatBLL = new GARTATRO.BLL.LS_Wechat();

        protected void Page_Load(object sender, EventArgs e)
        {
            // viewmodular runs before viewSmsname, because viewSmsname reads ddlSMSmodular to load
            // template categories.
            if (!IsPostBack)
            {
                viewmessage();
                viewmodular();
                viewSmsname();
                viewemailset();
                viewwechat();

                // When componentsBL returns none of the known module codes, the Wechat category
                // list and gvWechat are never filled.
                if (ddlWechatmodular.Items.Count > 0)
                {
                    viewtemplatecategories_Wechat(ddlWechatmodular.SelectedValue);
                    viewwechatnotice();
                }
            }
        }

        private void viewSmsname()
        {
            // Finds the provider saved with status "T" and uses only the first row if there are
            // several; its name drives ddlCom and, through lbSMSname, btTemplate's placeholder
            // style.
            dsinfo = smsBLL.selectsmsset_status("T");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbSMSname.Text = dsinfo.ds.Tables[0].Rows[0]["smsname"].ToString();

                // Setting Text selects the ddlCom item with that value; viewsmsset_ddlCom then
                // loads that provider's stored fields into the form.
                ddlCom.Text = lbSMSname.Text;
                viewsmsset_ddlCom();
                tableSMSNotice.Visible = true;
                if (ddlSMSmodular.Items.Count > 0)
                {
                    viewtemplatecategories(ddlSMSmodular.SelectedValue);
                    viewsmsnotice();
                }
            }
            else
            {
                // An empty lbSMSname marks "no active provider"; btSub_Click checks this before it
                // loads template categories.
                lbSMSname.Text = "";
                tableSMSNotice.Visible = false;
            }
        }

        private void viewmodular()
        {
            // Each known code ("wx", "ys", "cg") becomes one item added to both module lists, so
            // both show the same modules in the same order. Unknown codes are skipped. Nothing is
            // cleared first, so a second call would add duplicates.
            string[] strarr = OA01BLL.componentsBL();

            for (int i = 0; i < strarr.Length; i++)
            {
                System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem();

                switch (strarr[i])
                {
                    case "wx":
                        li.Text = "网络报修系统";
                        li.Value = strarr[i];
                        ddlSMSmodular.Items.Add(li);
                        ddlWechatmodular.Items.Add(li);
                        break;
                    case "ys":
                        li.Text = "文印管理系统";
                        li.Value = strarr[i];
                        ddlSMSmodular.Items.Add(li);
                        ddlWechatmodular.Items.Add(li);
                        break;
                    case "cg":
                        li.Text = "采购管理系统";
                        li.Value = strarr[i];
                        ddlSMSmodular.Items.Add(li);
                        ddlWechatmodular.Items.Add(li);
                        break;
                }
            }
        }

        private void viewtemplatecategories(string strModular)
        {
            // Clearing first means switching modules replaces the category list instead of adding
            // to it; an unknown module code leaves the list empty.
            ddlSMStemplatecategories.Items.Clear();
            switch (strModular)
            {
                case "wx": 
                    ddlSMStemplatecategories.Items.Add("维修处理通知");
                    ddlSMStemplatecategories.Items.Add("报修发布通知");
                    ddlSMStemplatecategories.Items.Add("维修评价通知");
                    break;
                case "ys":
                    ddlSMStemplatecategories.Items.Add("文印完成通知");
                    ddlSMStemplatecategories.Items.Add("文印退回通知");
                    break;
                case "cg":
                    ddlSMStemplatecategories.Items.Add("采购申请审核通知");
                    break;
            }
        }

        protected void btSub_Click(object sender, EventArgs e)
        {
            // The status is "T" when checked and an empty string otherwise; viewSmsname only picks
            // up rows with "T".
            string strstatus = "";
            if (cbStatus.Checked)
                strstatus = "T";

            // Works as an upsert keyed by provider: an existing row for ddlCom is updated,
            // otherwise a new one is inserted.
            dsinfo = smsBLL.selectsmsset(ddlCom.Text.Trim());
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                //修改
                trinfo = smsBLL.updatesmsset(tbUserid.Text.Trim(), tbPassword.Text.Trim(), strstatus, tbChannel.Text.Trim(), tbSign.Text.Trim(), ddlCom.Text.Trim());
            }
            else
            {
                //创建
                trinfo = smsBLL.inssms(tbUserid.Text.Trim(), tbPassword.Text.Trim(), strstatus, tbChannel.Text.Trim(), tbSign.Text.Trim(), ddlCom.Text.Trim());
            }

            //先看是否有异常              
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            // viewSmsname can move ddlCom back to the active provider. For example, saving
            // provider B unchecked while A has "T" reloads the form with A's settings.
            viewsmsset_ddlCom();
            viewSmsname();
            if (ddlSMSmodular.Items.Count > 0 && !string.IsNullOrEmpty(lbSMSname.Text))
            {
                viewtemplatecategories(ddlSMSmodular.SelectedValue);
            }
        }

        protected void btSMSNotice_Click(object sender, EventArgs e)
        {
            // The template is stored with the active provider name from lbSMSname, alongside the
            // module and category.
            trinfo = smsBLL.inssmsnotice(ddlSMSmodular.SelectedValue, ddlSMStemplatecategories.SelectedValue, lbSMSname.Text, tbSMStemplate.Text.Trim(), tbSMSNoticeSign.Text.Trim());
            //先看是否有异常              
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            viewsmsnotice();
        }

        protected void ddlSMSmodular_SelectedIndexChanged(object sender, EventArgs e)
        {
            viewtemplatecategories(ddlSMSmodular.SelectedValue);
        }

        protected void GridView1_RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // Cell 0 holds the notice id; RowCreated hides it on screen, but its text is still
            // read here and must parse as an integer.
            trinfo = smsBLL.delsmsnotice(Convert.ToInt32(GridView1.Rows[e.RowIndex].Cells[0].Text.Trim(), mg.cu()));
            //先看是否有异常              
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            viewsmsnotice();
        }

        private void viewsmsnotice()
        {
            dsinfo = smsBLL.selectsmsnotice();
            //先看是否有异常              
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds.Tables[0];
            GridView1.DataBind();
        }

        private void viewwechatnotice()
        {
            dsinfo = ls_wechatBLL.selectls_wechatnotice();
            //先看是否有异常              
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            gvWechat.DataSource = dsinfo.ds.Tables[0];
            gvWechat.DataBind();
        }

        protected void GridView1_RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Hides the id column in every row, header included, so deletes can read it without
            // showing it.
            e.Row.Cells[0].Visible = false;
        }

        protected void GridView1_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                // Saves the row's current colour in the page-level script variable c and restores
                // it on mouseout; only data rows get this.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void btTemplate_Click(object sender, EventArgs e)
        {
            // Shows sample text for the chosen category in the active provider's placeholder
            // syntax: one style uses ${code}, ${code2}, and so on, the other numbered {1}, {2},
            // and so on. Categories need from one placeholder up to six.
            switch (ddlSMStemplatecategories.SelectedValue)
            {
                case "维修处理通知":
                    // None of the inner switches has a default, so if lbSMSname matches neither
                    // provider name, lbTemplate keeps its previous text; only an unknown category
                    // clears it.
                    switch (lbSMSname.Text)
                    {
                        case "百度":
                            lbTemplate.Text = "您提交的报修，由${code}处理，处理进度：${code2}，更新内容：${code3}。详情请登录查看。";
                            break;
                        case "腾讯":
                            lbTemplate.Text = "您提交的报修，由{1}处理，处理进度：{2}，更新内容：{3}。详情请登录查看。";
                            break;
                    }
                    break;
                case "报修发布通知":
                    switch (lbSMSname.Text)
                    {
                        case "百度":
                            lbTemplate.Text = "接单通知：报修单号：${code}，工作任务：${code2}。请及时登录接单。";
                            break;
                        case "腾讯":
                            lbTemplate.Text = "接单通知：报修单号：{1}，工作任务：{2}。请及时登录接单。";
                            break;
                    }
                    break;
                case "维修评价通知":
                    switch (lbSMSname.Text)
                    {
                        case "百度":
                            lbTemplate.Text = "${code}您好，您提交的报修已经处理完成，请登录后打开“报修查询”，给本次维修作出评价。";
                            break;
                        case "腾讯":
                            lbTemplate.Text = "{1}您好，您提交的报修已经处理完成，请登录后打开“报修查询”，给本次维修作出评价。";
                            break;
                    }
                    break;
                case "文印完成通知":
                    switch (lbSMSname.Text)
                    {
                        case "百度":
                            lbTemplate.Text = "${code}：您申请印刷的材料：${code2}已完成，存放位置：${code3}。请及时取回。";
                            break;
                        case "腾讯":
                            lbTemplate.Text = "{1}：您申请印刷的材料：{2}已完成，存放位置：{3}。请及时取回。";
                            break;
                    }
                    break;
                case "文印退回通知":
                    switch (lbSMSname.Text)
                    {
                        case "百度":
                            lbTemplate.Text = "${code}：您的印刷材料申请：${code2}因${code3}被退回，详情请登录查看。";
                            break;
                        case "腾讯":
                            lbTemplate.Text = "{1}：您的印刷材料申请：{2}因{3}被退回，详情请登录查看。";
                            break;
                    }
                    break;
                case "采购申请审核通知":
                    switch (lbSMSname.Text)
                    {
                        case "百度":
                            lbTemplate.Text = "${code}，有需要您审核的采购申请：采购事由：${code2}，预估金额：${code3}，申请人：${code4}，所属机构：${code5}，申请时间：${code6}。详情请登录查看。";
                            break;
                        case "腾讯":
                            lbTemplate.Text = "{1}，有需要您审核的采购申请：采购事由：{2}，预估金额：{3}，申请人：{4}，所属机构：{5}，申请时间：{6}。详情请登录查看。";
                            break;
                    }
                    break;
                default:
                    lbTemplate.Text = "";
                    break;
            }
        }

        protected void btMessagetype_Click(object sender, EventArgs e)
        {
            // ddlOrder's text is parsed as the new sort order of the type chosen in
            // ddlMessagetype.
            trinfo = messagetypeBLL.updatemessagetype(ddlMessagetype.Text, Convert.ToInt32(ddlOrder.Text, mg.cu()));
            //先看是否有异常              
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            viewmessage();
        }

        protected void GridView2_RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // Deletes by the type name in cell 0; the following viewmessage then hides the
            // matching section.
            trinfo = messagetypeBLL.delmessage(GridView2.Rows[e.RowIndex].Cells[0].Text.Trim());
            //先看是否有异常              
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            viewmessage();
        }

        private void viewmessage()
        {
            dsinfo = messagetypeBLL.selectmessagetype();
            //先看是否有异常              
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }

            // The grid is bound before the type names are read, so even a list with no types shows
            // an empty grid and hides all three sections.
            GridView2.DataSource = dsinfo.ds.Tables[0];
            GridView2.DataBind();

            // Section visibility depends on exact matches with these three type names; any other
            // stored name shows in the grid but opens no section.
            var ienum = from c in dsinfo.ds.Tables[0].AsEnumerable()
                        select c.Field<string>("messagetype");
            string[] strs = ienum.ToArray<string>();

            if (strs.Contains("短信"))
            {
                tableSMS.Visible = true;
            }
            else
            {
                tableSMS.Visible = false;
            }

            if (strs.Contains("微信"))
            {
                tableWechat.Visible = true;
            }
            else
            {
                tableWechat.Visible = false;
            }

            if (strs.Contains("邮件"))
            {
                tableEmail.Visible = true;
            }
            else
            {
                tableEmail.Visible = false;
            }
        }

        protected void ddlCom_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Loads the stored settings for the newly chosen provider. If it has no row yet, the
            // fields keep whatever values they had before.
            viewsmsset_ddlCom();
        }

        private void viewemailset()
        {
            dsinfo = emailBLL.selectemailset();
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            // Only the first row is used. The password box is never filled from storage, so it is
            // empty when the page loads.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                tbEmailname.Text = dsinfo.ds.Tables[0].Rows[0]["emailname"].ToString();
                tbUsername.Text = dsinfo.ds.Tables[0].Rows[0]["username"].ToString();
                tbSmtpname.Text = dsinfo.ds.Tables[0].Rows[0]["smtpname"].ToString();
                tbSmtpport.Text = dsinfo.ds.Tables[0].Rows[0]["smtpport"].ToString();
                tbEmailsign.Text = dsinfo.ds.Tables[0].Rows[0]["emailsign"].ToString();
            }
        }

        private void viewsmsset_ddlCom()
        {
            dsinfo = smsBLL.selectsmsset(ddlCom.Text.Trim());
            //先看是否有异常              
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // The password is not loaded back; a stored status of "T" is the only value that
                // checks cbStatus.
                tbUserid.Text = dsinfo.ds.Tables[0].Rows[0]["userid"].ToString().Trim();
                tbChannel.Text = dsinfo.ds.Tables[0].Rows[0]["channel"].ToString().Trim();
                tbSign.Text = dsinfo.ds.Tables[0].Rows[0]["sign"].ToString().Trim();

                if (dsinfo.ds.Tables[0].Rows[0]["status"].ToString().Trim() == "T")
                    cbStatus.Checked = true;
                else
                    cbStatus.Checked = false;
            }
        }

        protected void btSubEmail_Click(object sender, EventArgs e)
        {
            // All six fields are sent as typed, including tbPasswd, which viewemailset leaves
            // empty.
            trinfo = emailBLL.updateemailset(tbEmailname.Text.Trim(), tbUsername.Text.Trim(), tbPasswd.Text.Trim(), tbSmtpname.Text.Trim(), tbSmtpport.Text.Trim(), tbEmailsign.Text.Trim());
            //先看是否有异常              
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            // rowsnum is the affected-row count reported by the update; a positive count raises
            // the success alert.
            if (trinfo.rowsnum > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('修改成功。')</script>");
                return;
            }
            viewemailset();
        }

        protected void btWechat_Click(object sender, EventArgs e)
        {
            // Both secrets are sent exactly as typed; after saving, viewwechat blanks their boxes
            // again.
            trinfo = ls_wechatBLL.inswechat(tbAppID.Text.Trim(), tbAppSecret.Text.Trim(), tbOpenAppID.Text.Trim(), tbOpenAppSecret.Text.Trim(), tbDomain.Text.Trim());
            //先看是否有异常              
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            viewwechat();
        }

        private void viewwechat()
        {
            dsinfo = ls_wechatBLL.selectwechat();
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                tbOpenAppID.Text = dsinfo.ds.Tables[0].Rows[0]["open_appid"].ToString();
                tbAppID.Text = dsinfo.ds.Tables[0].Rows[0]["appid"].ToString();
                tbDomain.Text = dsinfo.ds.Tables[0].Rows[0]["domain"].ToString();
                // Stored secrets are never shown back; the boxes are blanked on every load.
                tbAppSecret.Text = "";
                tbOpenAppSecret.Text = "";

                // The Wechat notice table appears only once an AppID is stored. With no row at
                // all, its visibility stays as the markup sets it.
                if (!string.IsNullOrWhiteSpace(tbAppID.Text))
                {
                    tbWechatNotice.Visible = true;
                }
                else
                {
                    tbWechatNotice.Visible = false;
                }
            }
        }

        protected void ddlWechatmodular_SelectedIndexChanged(object sender, EventArgs e)
        {
            viewtemplatecategories_Wechat(ddlWechatmodular.SelectedValue);
        }

        private void viewtemplatecategories_Wechat(string strModular)
        {
            // Offers the same categories per module as viewtemplatecategories does for SMS.
            ddlWechattemplatecategories.Items.Clear();
            switch (strModular)
            {
                case "wx":
                    ddlWechattemplatecategories.Items.Add("维修处理通知");
                    ddlWechattemplatecategories.Items.Add("报修发布通知");
                    ddlWechattemplatecategories.Items.Add("维修评价通知");
                    break;
                case "ys":
                    ddlWechattemplatecategories.Items.Add("文印完成通知");
                    ddlWechattemplatecategories.Items.Add("文印退回通知");
                    break;
                case "cg":
                    ddlWechattemplatecategories.Items.Add("采购申请审核通知");
                    break;
            }
        }

        protected void btWechatTemplate_Click(object sender, EventArgs e)
        {
            // Only the first category gets a hint. Every other category, including those not
            // listed, clears the label.
            switch (ddlWechattemplatecategories.SelectedValue)
            {
                case "维修处理通知":lbWechatTemplate.Text = "关键字依次为：报修内容、报修人、报修时间、维修人、处理状态。参考模板编号：OPENTM407429121";
                    break;
                case "报修发布通知":
                    lbWechatTemplate.Text = "";
                    break;
                case "维修评价通知":
                    lbWechatTemplate.Text = "";
                    break;
                case "文印完成通知":
                    lbWechatTemplate.Text = "";
                    break;
                case "文印退回通知":
                    lbWechatTemplate.Text = "";
                    break;
                default:
                    lbWechatTemplate.Text = "";
                    break;
            }
        }

        protected void btWechatNotice_Click(object sender, EventArgs e)
        {
            // Unlike the SMS notice, no provider name is stored, only the module, category and
            // template text.
            trinfo = ls_wechatBLL.inswechatnotice(ddlWechatmodular.SelectedValue, ddlWechattemplatecategories.SelectedValue, tbWechattemplate.Text.Trim());
            //先看是否有异常              
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            viewwechatnotice();
        }

        protected void gvWechat_RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // Like GridView1, the hidden cell 0 carries the notice id, which must parse as an
            // integer.
            trinfo = ls_wechatBLL.delwechatnotice(Convert.ToInt32(gvWechat.Rows[e.RowIndex].Cells[0].Text.Trim(), mg.cu()));
            //先看是否有异常              
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            viewwechatnotice();
        }

        protected void gvWechat_RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Hides the id column in every gvWechat row so it stays readable server-side but is
            // not displayed.
            e.Row.Cells[0].Visible = false;
        }

        protected void gvWechat_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
    }
}
