/*
 * Lists approved print applications and lets the user open one to see its attachment and operation
 * history, correct its paper settings, and mark it printed (with a storage place) or returned
 * (with a reason). After a decision, the applicant is told by email and/or SMS, using channel
 * boxes that viewmessage pre-sets from the staff record and the enabled message types. The open
 * application lives only in the detail labels across postbacks, led by lbId. dsinfo and trinfo are
 * shared by every method and replaced by each business call.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using GARTATRO.Model;
using GARTATRO.BLL;
using YS.BLL;
using System.Data;

using System.Security.Cryptography;

namespace Web.ys.show
{
    public partial class handle : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Messagetype messagetypeBLL = new GARTATRO.BLL.LS_Messagetype();
        /// <summary>
        /// Every query overwrites this shared instance, so a value needed after a later query is
        /// copied out first, usually into a label.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        lspublic lspub = new lspublic();

        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        YS.BLL.YS_Application ys_applicationBLL = new YS.BLL.YS_Application();
        YS.BLL.YS_System ys_systemBLL = new YS.BLL.YS_System();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        GARTATRO.BLL.LS_Email emailBLL = new GARTATRO.BLL.LS_Email();
        GARTATRO.BLL.LS_Sms smsBLL = new GARTATRO.BLL.LS_Sms();
        smsapi sms = new smsapi();
        #region 初始化
        /// <summary>
        /// The place list and the approved grid load only on the first request; postbacks rely on
        /// the controls keeping their items.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                showplace();
                viewapp();
            }
        }
        private void showplace()
        {
            dsinfo = ys_systemBLL.selectplace();
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlPlace.DataSource = dsinfo.ds;
            ddlPlace.DataTextField = "place";
            ddlPlace.DataBind();
            // The placeholder is inserted after DataBind so it sits first. With only DataTextField
            // set, each item's value equals its text, which is why btCheck_Click compares
            // ddlPlace.Text to this same string.
            ddlPlace.Items.Insert(0, "请选择");
        }

        /* 文件申请已审批 */
        private void viewapp()
        {
            // Only applications in state "审核通过" are listed. The grid is rebound on every call, and
            // backlist and Button1_Click use this to refresh it.
            dsinfo = ys_applicationBLL.selectapplication_state("审核通过");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
        }
        #endregion

        #region 查看
        /* 查看办理文件印刷 */
        protected void GridView2_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cell 0 holds the application id. GridView2_RowCreated hides it, but its text is
            // still read here.
            viewAppdetails(GridView2.Rows[e.NewSelectedIndex].Cells[0].Text.Trim());
        }
        /* 文件详情 */
        private void viewAppdetails(string id)
        {
            // When no row matches the id, the labels and PanelEdit keep their previous state, and
            // only the paper form is hidden at the end.
            dsinfo = ys_applicationBLL.selectapplication(id);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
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

                //绑定附件
                BulletedList1.Items.Clear();
                ListItem li = new ListItem();
                // The value joins folder and file name with a backslash, and BulletedList1_Click
                // hands it to DownFile under the ys folder.
                li.Value = dsinfo.ds.Tables[0].Rows[0]["folder"].ToString() + "\\" + dsinfo.ds.Tables[0].Rows[0]["filename"].ToString();
                li.Text = dsinfo.ds.Tables[0].Rows[0]["filename"].ToString();
                BulletedList1.Items.Add(li);

                // viewdetails reads lbId and viewmessage reads lbStaffid, so both must run after
                // the labels are filled; each of them replaces dsinfo.
                viewdetails();
                viewmessage(lbStaffid.Text.Trim());
                PanelEdit.Visible = true;
            }
            // This runs whether or not a row was found, so a refresh after btEditpaper_Click also
            // closes the paper form.
            divEditPaper.Visible = false;
        }
        //附件下载
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            // e.Index selects the clicked item, and its value is the folder\filename path built in
            // viewAppdetails.
            lspub.DownFile("ys\\", BulletedList1.Items[e.Index].Value, this.Page);
        }
        /* 查看办理过程 */
        private void viewdetails()
        {
            // With no open application there is no id to query, so the history list is left as it
            // is.
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                dsinfo = ys_applicationBLL.selectoperation(lbId.Text);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                DataList1.DataSource = dsinfo.ds;
                DataList1.DataBind();
            }
        }
        #endregion
        #region 行背景色改变
        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's current background is kept in the page-wide variable c on hover, so
                // onmouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        #endregion

        #region 返回
        protected void btBack_Click(object sender, EventArgs e)
        {
            backlist();
        }
        //返回列表
        private void backlist()
        {
            // Hides the details and clears the identifying labels and history, then re-queries the
            // approved list.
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

            DataList1.DataSource = null;
            DataList1.DataBind();

            viewapp();
        }
        #endregion

        #region 获取申请人消息通知途径
        /// <summary>
        /// Resets all three channel boxes and contact labels so nothing carries over from the
        /// previously opened application.
        /// </summary>
        private void viewmessage(string strStaffid)
        {
            cbEmail.Visible = false;
            cbSMS.Visible = false;
            cbChat.Visible = false;
            cbEmail.Checked = false;
            cbSMS.Checked = false;
            cbChat.Checked = false;
            lbEmail.Text = "";
            lbSMS.Text = "";
            lbChat.Text = "";
            dsinfo = staffBLL.selectstaff_zhengjian(strStaffid);
            if (dsinfo.strException != null)
            {
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Email and phone are copied into labels here because dsinfo is replaced by the
                // message-type query below.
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
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // Each enabled message type makes its box visible. Of those, the first in row
                // order whose contact is present gets checked, and the !Checked tests stop any
                // later one. For example, rows 短信 then 邮件 with both contacts present check only
                // cbSMS.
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
                        case "微信":
                            cbChat.Visible = true;
                            // lbChat is cleared at the start and never filled in this method, so
                            // this case only makes the box visible.
                            if (!string.IsNullOrWhiteSpace(lbChat.Text) && !cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                            {
                                cbChat.Checked = true;
                            }
                            break;
                        default: break;
                    }
                }
            }
        }
        #endregion

        #region 申请
        /// <summary>
        /// Applies the rblState decision to the application in lbId, notifies the applicant, then
        /// returns to the list. A validation or update error returns before backlist, so the detail
        /// panel stays open for correction. Any other state value skips the update and just goes
        /// back.
        /// </summary>
        protected void btCheck_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            switch (this.rblState.SelectedValue)
            {
                case "印刷完成":
                    // 印刷完成 needs a real storage place. The chosen place is saved with the update
                    // and quoted in both messages.
                    if (string.Equals(this.ddlPlace.Text, "请选择"))
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择存放位置')</script>");
                        return;
                    }
                    else
                    {
                        trinfo = ys_applicationBLL.updatestate(lbId.Text, this.rblState.SelectedValue, this.tbRemarks.Text.Trim(), mg.mgid, mg.mgname, this.ddlPlace.Text);
                        if (trinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                            return;
                        }
                        // The notifications read lbName, ddlPlace and the contact labels, so they
                        // must run before backlist clears the form.
                        this.messagefinished();
                    }
                    break;
                case "退回":
                    // 退回 needs a reason in tbRemarks, which messageback also sends. An empty
                    // string is passed as the place.
                    if (string.IsNullOrWhiteSpace(this.tbRemarks.Text))
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请在备注栏填写退回原因')</script>");
                        return;
                    }
                    else
                    {
                        trinfo = ys_applicationBLL.updatestate(lbId.Text, this.rblState.SelectedValue, this.tbRemarks.Text.Trim(), mg.mgid, mg.mgname, "");
                        if (trinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                            return;
                        }
                        this.messageback();
                    }
                    break;
                default: break;
            }
            backlist();
        }
        /* 发送完成文印消息 */
        private void messagefinished()
        {
            // Sends the completion notice on each checked channel. An error at any step returns,
            // so a failed email also skips the SMS.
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
                    // Email goes out only when the email settings have a first row with a
                    // non-empty emailname.
                    if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["emailname"].ToString()))
                    {
                        string title = lbStaffname.Text + "，您的印刷申请已完成";
                        string body = @"<DIV style=""FONT-SIZE: 14px"">您申请印刷的材料：" + lbName.Text + "已完成，存放位置：" + ddlPlace.Text + "。请及时取回。 <BR><BR>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; " + DateTime.Now.ToString(mg.cu()) + "</DIV>";
                        trinfo = emailBLL.toEmail(lbEmail.Text.Trim(), title, body);
                        if (trinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                            return;
                        }
                    }
                }
            }

            if (cbSMS.Checked)
            {
                //验证手机格式
                string strMobile = lbSMS.Text.Trim();

                // The trimmed number must be exactly 11 digits starting with 1. A leading +, inner
                // spaces or a 10-digit number send nothing and show no alert.
                if (System.Text.RegularExpressions.Regex.IsMatch(strMobile, @"^1\d{10}$"))
                {
                    // SMS needs both an enabled settings row (status "T") and a notice row for
                    // "文印完成通知"; without either, nothing is sent.
                    dsinfo = smsBLL.selectsmsset_status("T");
                    if (dsinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        dsinfo = smsBLL.selectsmsnotice("文印完成通知");
                        if (dsinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            string strUsername, strTemplate, strSign, strApplyunit;
                            strUsername = dsinfo.ds.Tables[0].Rows[0]["smsname"].ToString().Trim();
                            strTemplate = dsinfo.ds.Tables[0].Rows[0]["template"].ToString().Trim();
                            strSign = dsinfo.ds.Tables[0].Rows[0]["smssign"].ToString().Trim();
                            strApplyunit = this.lbName.Text.Trim();
                            // Fits the item name to the template. Over 20 characters keeps the
                            // first 16 plus "...", so a 25-character name becomes 19. A name of 1
                            // to 20 characters gets a closing 。 unless it already ends with one,
                            // and an empty name becomes 无。.
                            if (strApplyunit.Length > 20)
                            {
                                strApplyunit = strApplyunit.Substring(0, 16) + "...";
                            }
                            else if (strApplyunit.Length > 0)
                            {
                                if (!strApplyunit.Substring(strApplyunit.Length - 1, 1).EndsWith("。"))
                                {
                                    strApplyunit += "。";
                                }
                            }
                            else
                            {
                                strApplyunit = "无。";
                            }
                            // Every ASCII comma becomes a full-width one, so a,b is sent as a，b.
                            strApplyunit = strApplyunit.Replace(',', '，');

                            // The values go in the order staff name, item name, place, together
                            // with the number and the template, sign and account name from the
                            // notice row.
                            string[] strArray = new string[] { lbStaffname.Text, strApplyunit, ddlPlace.Text};
                            sms.smsMT(strArray, strMobile, strTemplate, strSign, strUsername);

                        }
                    }
                }
            }

        }
        /* 发送退回文印消息 */
        private void messageback()
        {
            // Mirrors messagefinished for a return. The email quotes the remark as the reason, and
            // the SMS uses the "文印退回通知" notice with the reason in place of the storage place.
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
                        string title = lbStaffname.Text + "，您的印刷申请已退回";
                        string body = @"<DIV style=""FONT-SIZE: 14px"">您的印刷材料申请：" + lbName.Text + "，因" + tbRemarks.Text.Trim() + "被退回。详情请登录查看。 <BR><BR>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; " + DateTime.Now.ToString() + "</DIV>";
                        trinfo = emailBLL.toEmail(lbEmail.Text.Trim(), title, body);
                        if (trinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                            return;
                        }
                    }
                }
            }

            if (cbSMS.Checked)
            {
                //验证手机格式
                string strMobile = lbSMS.Text.Trim();

                if (System.Text.RegularExpressions.Regex.IsMatch(strMobile, @"^1\d{10}$"))
                {
                    dsinfo = smsBLL.selectsmsset_status("T");
                    if (dsinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        dsinfo = smsBLL.selectsmsnotice("文印退回通知");
                        if (dsinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            string strUsername, strTemplate, strSign, strApplyunit;
                            strUsername = dsinfo.ds.Tables[0].Rows[0]["smsname"].ToString().Trim();
                            strTemplate = dsinfo.ds.Tables[0].Rows[0]["template"].ToString().Trim();
                            strSign = dsinfo.ds.Tables[0].Rows[0]["smssign"].ToString().Trim();

                            strApplyunit = this.lbName.Text.Trim();
                            // Over 18 characters keeps the first 14 plus "...". Otherwise a
                            // non-empty name not ending in a full-width comma gets an ASCII comma,
                            // which the Replace below turns full-width, so 海报 becomes 海报，. An
                            // empty name stays empty.
                            if (strApplyunit.Length > 18)
                            {
                                strApplyunit = strApplyunit.Substring(0, 14) + "...";
                            }
                            else if (strApplyunit.Length > 0 && !strApplyunit.Substring(strApplyunit.Length - 1, 1).EndsWith("，"))
                            {
                                strApplyunit += ",";
                            }
                            strApplyunit = strApplyunit.Replace(',', '，');


                            string reason = tbRemarks.Text.Trim();

                            // The reason goes through the same 18/14 cut and trailing-comma rule
                            // as the item name.
                            if (reason.Length > 18)
                            {
                                reason = reason.Substring(0, 14) + "...";
                            }
                            else if (reason.Length > 0 && !reason.Substring(reason.Length - 1, 1).EndsWith("，"))
                            {
                                reason += ",";
                            }

                            reason = reason.Replace(',', '，');
                            string[] strArray = new string[] { lbStaffname.Text, strApplyunit, reason };
                            sms.smsMT(strArray, strMobile, strTemplate, strSign, strUsername);
                        }
                    }
                }
            }
        }
        #endregion

        #region 编辑
        protected void btEdit_Click(object sender, EventArgs e)
        {
            // Opens the paper form pre-filled from the labels of the open application.
            divEditPaper.Visible = true;

            rblPagetype.Text = lbPagetype.Text;
            rblPagedouble.Text = lbPagedouble.Text;
            tbCopyiesnumber.Text = lbCopyiesnumber.Text;
            tbEachnumber.Text = this.lbEachnumber.Text;
        }
        protected void btEditpaper_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // Both radio lists must have a selection before anything is saved.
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

            try
            {
                // Convert.ToInt32 throws on empty or non-integer text. The catch turns that, and
                // any exception thrown inside updatepaper, into one format alert.
                trinfo = ys_applicationBLL.updatepaper(lbId.Text,mg.mgid,mg.mgname, rblPagetype.SelectedValue,rblPagedouble.SelectedValue,Convert.ToInt32(tbEachnumber.Text.Trim(),mg.cu()),Convert.ToInt32(tbCopyiesnumber.Text.Trim(),mg.cu()));
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请检查格式')</script>");
                return;
            }
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // Re-reading the record refreshes the labels and history and hides the paper form
            // again.
            viewAppdetails(lbId.Text);

        }
        #endregion

        protected void Button1_Click(object sender, EventArgs e)
        {
            // Rebinds the approved list and leaves the detail panel as it is.
            viewapp();
        }
        protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the id column in every row type, header included, while the cell text stays
            // readable for GridView2_SelectedIndexChanging.
            e.Row.Cells[0].Visible = false;
        }

    }
}
