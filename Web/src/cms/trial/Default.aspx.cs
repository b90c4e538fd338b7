/*
 * Runs a public trial-application wizard across four panels. Page_Load offers SMS and/or email as
 * ways to apply, depending on which message types LSPublicBLL reports, and SetApplyType shows the
 * matching entry panel. The send handlers text or mail a six-digit code from NewCode, create an
 * application through CMSSofttrialapplyBLL.Ins and keep the returned id in LbId, since page fields
 * are rebuilt on every request while label text survives postbacks. BtYanzhengClick checks the
 * code against that id, and LbtSubmitClick then completes the same record with the chosen
 * software, company, contact and days.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
namespace Web.cms.trial
{
    public partial class Default : System.Web.UI.Page
    {
        private readonly GARTATRO.BLL.LSEmail LsEmailBLL = new GARTATRO.BLL.LSEmail();
        private readonly SmsApi sms = new SmsApi();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                biaoti.Text = "星河示例科技公司软件试用申请";
                //短信申请加在第一个试用申请单位
                if (LSPublicBLL.ExistValue("ls_messagetype", "messagetype", "短信"))
                {
                    RadioButtonList1.Items.Add("短信申请");
                }
                if (LSPublicBLL.ExistValue("ls_messagetype", "messagetype", "邮件"))
                {
                    RadioButtonList1.Items.Add("邮件申请");
                }
                // Selecting the first option matters because SetApplyType reads SelectedItem; when
                // SMS is available it becomes the default and Panel1 opens first.
                if (RadioButtonList1.Items.Count > 0)
                {
                    RadioButtonList1.Items[0].Selected = true;
                }
                SetApplyType();
            }
        }

        protected void BtForgetClick(object sender, EventArgs e)
        {
            // A positive count from Rows for the trimmed mobile number blocks a second
            // application, so no code is sent and nothing is inserted.
            if (CMSSofttrialapplyBLL.Rows(tbMobile.Text.Trim()) > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('一个月内只可以申请一次试用。您可以点击右上角的“申请查询”查看当前试用申请信息。')</script>");
            }
            else
            {
                // The code is generated and sent before any record exists, so a failed send leaves
                // no application behind.
                string yzm = NewCode().ToString(mg.Cu());
                string[] args = { yzm };
                string ok = sms.SmsMT(args, tbMobile.Text.Trim());
                // SmsMT signals success only by returning this exact text; any other return value
                // is shown to the user as the error.
                if (ok != "发送成功")
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + ok + "')</script>");
                    return;
                }
                // Ins returns the new application id. Only non-blank text moves the wizard on to
                // the verification panel Panel2; otherwise the entry panel stays open.
                LbId.Text = CMSSofttrialapplyBLL.Ins("短信", tbMobile.Text.Trim(), yzm);
                if (!string.IsNullOrWhiteSpace(LbId.Text))
                {
                    Panel1.Visible = false;
                    Panel2.Visible = true;
                    //验证光标定位验证码
                    Page.SetFocus(tbYanzheng);
                }
            }
        }
        protected void RadioButtonList1_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetApplyType();
        }
        /// <summary>
        /// 申请类型
        /// </summary>
        private void SetApplyType()
        {
            // Switching the apply type clears all three inputs and hides the verification and
            // details panels, so a half-finished flow restarts from its entry panel.
            tbMobile.Text = "";
            tbEmail.Text = "";
            tbYanzheng.Text = "";
            //清空数据
            Panel2.Visible = false;
            Panel3.Visible = false;
            // Relies on an item being selected, which Page_Load arranges whenever at least one
            // option was added; text matching neither case leaves Panel1 and Panel4 as they were.
            string rg = RadioButtonList1.SelectedItem.Text;
            switch (rg)
            {
                case "短信申请":
                    Panel4.Visible = false;
                    Panel1.Visible = true;
                    break;
                case "邮件申请":
                    Panel4.Visible = true;
                    Panel1.Visible = false;
                    break;
            }
        }

        protected void BtYanzhengClick(object sender, EventArgs e)
        {
            // Passes the id kept in LbId with the typed code; a positive count means they match
            // and the details panel Panel3 opens.
            if (CMSSofttrialapplyBLL.Rows(LbId.Text, tbYanzheng.Text.Trim()) > 0)
            {
                Panel2.Visible = false;
                Panel3.Visible = true;
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('验证未通过，请检查您收到的授权码。')</script>");
            }
        }
        /// <summary>
        /// 邮件获取授权码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtForgetEmailClick(object sender, EventArgs e)
        {
            // Same guard as the SMS path, keyed on the trimmed email address instead of the mobile
            // number.
            if (CMSSofttrialapplyBLL.Rows(tbEmail.Text.Trim()) > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('一个月内只可以申请一次试用。您可以点击右上角的“申请查询”查看当前试用申请信息。')</script>");
            }
            else
            {
                string yzm = NewCode().ToString(mg.Cu());
                string a = "软件试用授权码";
                string b = "<DIV style=\"FONT-SIZE: 14px\">授权码：" + yzm + " 请妥善保存。查看申请进度及开通信息需要此码。</br>如非本人操作，请忽略本邮件。</DIV>";
                // The result goes into the shared trinfo field; a non-null StrException aborts
                // before any record is inserted.
                trinfo = LsEmailBLL.ToEmail(tbEmail.Text.Trim(), a, b);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                // The type text passed first, 邮箱 here and 短信 on the SMS path, matches the values
                // the admin list page switches on when it notifies the applicant.
                LbId.Text = CMSSofttrialapplyBLL.Ins("邮箱", tbEmail.Text.Trim(), yzm);
                if (!string.IsNullOrWhiteSpace(LbId.Text))
                {
                    Panel4.Visible = false;
                    Panel2.Visible = true;
                    //验证光标定位验证码
                    Page.SetFocus(tbYanzheng);
                }
            }
        }
        /// <summary>
        /// 生成六位授权码
        /// </summary>
        private static int NewCode()
        {
            // Four random bytes give an unsigned value that is reduced modulo 899999 and raised by
            // 100000, so every code lies between 100000 and 999998 and has six digits; for example
            // 900000 gives 900000 % 899999 = 1 and a code of 100001.
            byte[] buf = new byte[4];
            using (System.Security.Cryptography.RandomNumberGenerator rng = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                rng.GetBytes(buf);
            }
            return 100000 + (int)(BitConverter.ToUInt32(buf, 0) % 899999);
        }
        [Obsolete]
        protected void LbtSubmitClick(object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            string a;
            // Selected software names are joined with the ideographic comma 、 and the trailing one
            // is trimmed afterwards, so choosing A and C yields A、C.
            for (int i = 0; i < CblSoftList.Items.Count; i++)
            {
                if (CblSoftList.Items[i].Selected)
                {
                    sb.Append(CblSoftList.Items[i].Text + "、");
                }
            }
            // Checks run in order (software, company, contact, days) and stop at the first failure
            // with its own alert.
            if (sb.Length == 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择要测试的软件。')</script>");
                return;
            }
            a = sb.ToString().TrimEnd('、');
            if (string.IsNullOrWhiteSpace(TbCom.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写使用单位名称。')</script>");
                return;
            }
            if (string.IsNullOrWhiteSpace(TbContacts.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写联系人姓名。')</script>");
                return;
            }
            if (string.IsNullOrWhiteSpace(TbDays.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写测试天数。')</script>");
                return;
            }
            // Up completes the record created by the send step, found by the id in LbId; remarks
            // are passed untrimmed and may be empty.
            trinfo = CMSSofttrialapplyBLL.Up(LbId.Text, a, TbDays.Text.Trim(), TbCom.Text.Trim(), TbContacts.Text.Trim(), TbRemarks.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('测试申请提交异常，请联系工作人员人工开通。')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                // Only applicants on the email path send a notice to the address from
                // GetEmailName, and the company name is HTML-encoded before it goes into the mail
                // body.
                if (RadioButtonList1.SelectedItem.Text == "邮件申请")
                {
                    string a2 = "请处理软件试用申请";
                    string b2 = "<DIV style=\"FONT-SIZE: 14px\">有新的试用申请，请您处理。试用单位：" + HttpUtility.HtmlEncode(TbCom.Text.Trim()) + "</DIV>";
                    trinfo = LsEmailBLL.ToEmail(LsEmailBLL.GetEmailName(), a2, b2);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
                // Hiding all four panels after success leaves no entry, verification or details
                // panel on the page.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('提交成功，工作人员会在1个工作日内处理，请关注您的短信或邮件。也可点击右上角“查看申请”了解测试系统开通情况。')</script>");
                Panel1.Visible = false;
                Panel2.Visible = false;
                Panel3.Visible = false;
                Panel4.Visible = false;
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('测试申请提交异常，请联系工作人员处理。')</script>");
            }
        }
        #region 析构
        /// <summary>
        /// 公共类
        /// </summary> 
        private readonly GARTATRO.BLL.LSPublic LSPublicBLL = new GARTATRO.BLL.LSPublic();
        /// <summary>
        /// 软件试用申请
        /// </summary>
        private readonly CMS.BLL.CMSSofttrialapply CMSSofttrialapplyBLL = new CMS.BLL.CMSSofttrialapply();
        private readonly GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// Holds the result of the latest email or business call; each handler overwrites it before
        /// reading StrException or SuccessRows.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        #endregion
    }
}
