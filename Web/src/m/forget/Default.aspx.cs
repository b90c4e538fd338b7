/*
 * Runs a password-recovery page that takes a staff member through three steps: find the account by
 * mobile number or email, prove ownership with a six-digit code, then set a new password. The
 * first load fills the radio list with recovery modes and shows the matching entry panel. Each
 * button handler hides the current panel and reveals the next one. A lookup saves the generated
 * code with a timestamp through UpdateForget, the verify handler checks it with the two-argument
 * ForgetViewReset, and the submit handler passes it again with the new password. The staff number
 * held in lbUser carries the account between these postbacks.
 */
using System;
using System.Security.Cryptography;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.m.forget
{
    public partial class Default : System.Web.UI.Page
    {
        private readonly LSPublic LSPublicBLL = new LSPublic();
        private readonly LSEmail LsEmailBLL = new LSEmail();

        private readonly Mg mg = new Mg();
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();

        private readonly LSStaff staffBLL = new LSStaff();
        private readonly SmsApi sms = new SmsApi();
        private readonly Password psd = new Password();

        private readonly LSSystem systemBLL = new LSSystem();
        private readonly LSMessageType LSMessageTypeBLL = new LSMessageType();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Setup runs only on the first request, because re-adding items on each postback would
            // duplicate the options kept in view state.
            if (Page.IsPostBack) return;
            lbPsdL.Text = systemBLL.PasswordStrength().ToString(mg.Cu());
            // The strength value is copied into a hidden field so that it is posted with the form
            // as well as shown in the label.
            HfPsdL.Value = lbPsdL.Text;
            dsinfo = LSMessageTypeBLL.SelectMessageType();
            if (dsinfo.StrException == null)
            {
                for (var j = 0; j < dsinfo.Ds.Tables[0].Rows.Count; j++)
                {
                    // Only the mail and SMS message types become options. Each item gets the
                    // suffix 找回, so its text and value equal the strings Mode compares against.
                    if (dsinfo.Ds.Tables[0].Rows[j]["messagetype"].ToString() == "邮件" || dsinfo.Ds.Tables[0].Rows[j]["messagetype"].ToString() == "短信")
                    {
                        RadioButtonList1.Items.Add(dsinfo.Ds.Tables[0].Rows[j]["messagetype"] + "找回");
                    }
                }

                // With no matching type, the list stays empty and Mode is skipped, since
                // SelectedItem would be null there.
                if (RadioButtonList1.Items.Count <= 0) return;
                RadioButtonList1.Items[0].Selected = true;
                Mode();
            }
        }

        private string NewCode()
        {
            var bytes = new byte[4];
            using (var rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }
            // The remainder lies in 0..899998, so codes range from 100000 to 999998. For example,
            // a random value of 900000 gives 900000 % 899999 = 1 and the code 100001.
            return (100000u + BitConverter.ToUInt32(bytes, 0) % 899999u).ToString(mg.Cu());
        }

        protected void BtForgetClick(object sender, EventArgs e)
        {
            dsinfo = staffBLL.SelectMobile(tbMobile.Text.Trim());
            if (dsinfo.StrException != null)
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // Exactly one matching row is needed. Zero rows reports an unknown number, and more
            // than one asks the user to contact an administrator.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.Ds.Tables[0].Rows.Count == 1)
                {
                    lbUser.Text = dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString().Trim();
                    string strsj = NewCode();
                    // The code and the current time are saved, joined by '|', before anything is
                    // sent. If the save fails, the flow stops and no code goes out.
                    trinfo = staffBLL.UpdateForget(lbUser.Text, strsj + "|" + DateTime.Now.ToString(mg.Cu()));
                    if (trinfo.StrException != null)
                    {
                        ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    var mobile = tbMobile.Text.Trim();
                    // If the number does not match the 11-digit pattern, or no ls_smslist row has
                    // status T, the handler ends with no alert and the panels unchanged.
                    if (System.Text.RegularExpressions.Regex.IsMatch(mobile, "^1\\d{10}$"))
                    {
                        if (LSPublicBLL.Rows("ls_smslist", "status", "T") > 0)
                        {
                            string[] args = { strsj };
                            var strerr = sms.SmsMT(args, mobile);
                            // Only this exact result string moves the user on to the code panel;
                            // any other result is encoded and shown as the failure reason.
                            if (strerr == "发送成功")
                            {
                                Panel1.Visible = false;
                                Panel2.Visible = true;
                                Page.SetFocus(tbYanzheng);
                                return;
                            }
                            ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('短信发送失败：" + System.Web.HttpUtility.JavaScriptStringEncode(strerr ?? "") + "')</script>");
                        }
                    }
                }
                else
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('系统中存在相同手机号码，请联系管理员处理。')</script>");
                    return;
                }
            }
            else
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('手机号码不存在。')</script>");
                return;
            }
        }

        [Obsolete]
        protected void LbtSubmitClick(object sender, EventArgs e)
        {
            // Acts only after a lookup has filled lbUser and ExistValue accepts the account;
            // otherwise the click does nothing.
            if (!string.IsNullOrWhiteSpace(lbUser.Text))
            {
                if (staffBLL.ExistValue(lbUser.Text.Trim(), ""))
                {
                    // A trimmed entry shorter than 32 characters is rejected before the repeat
                    // field is compared.
                    if (tbPassword.Text.Trim().Length < 32)
                    {
                        ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请规范输入密码。')</script>");
                    }
                    else if (string.Equals(tbPassword.Text.Trim(), tbPasswordRepeat.Text.Trim(), StringComparison.Ordinal))
                    {
                        var pass = psd.Psd(lbUser.Text.Trim(), tbPassword.Text.Trim());
                        // The code is sent again with the new password, so the reset is tied to
                        // the same code that BtYanzhengClick checked.
                        trinfo = staffBLL.ForgetViewReset(lbUser.Text.Trim(), tbYanzheng.Text.Trim(), pass);
                        if (trinfo.StrException != null)
                        {
                            ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            return;
                        }
                        else
                        {
                            Panel3.Visible = false;
                            // On success the reset form is hidden and a link to the login page
                            // shows the staff number, which serves as the login account.
                            divinfo.InnerHtml = "<a href=\"/Default.aspx\"  style =\" font-size :large  \">密码重设成功。您的登录账号为：" + lbUser.Text + "，请牢记。点击进入登录页面。 </a> ";
                        }
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('两次输入密码不一致。')</script>");
                    }
                }
            }
        }

        protected void RadioButtonList1_SelectedIndexChanged(object sender, EventArgs e)
        {
            Mode();
        }

        /// <summary>
        /// Clears all inputs and later steps, then shows the email or SMS entry panel. A value
        /// matching neither mode only clears.
        /// </summary>
        private void Mode()
        {
            ClearTb();
            var fz = RadioButtonList1.SelectedItem.Value;
            if (fz == "邮件找回")
            {
                Panel4.Visible = true;
                Panel1.Visible = false;
            }
            else if (fz == "短信找回")
            {
                Panel4.Visible = false;
                Panel1.Visible = true;
            }
        }

        /// <summary>
        /// Hiding Panel2 and Panel3 sends a mode switch back to the entry step.
        /// </summary>
        private void ClearTb()
        {
            tbMobile.Text = "";
            tbEmail.Text = "";
            tbYanzheng.Text = "";
            tbPassword.Text = "";
            tbPasswordRepeat.Text = "";
            Panel2.Visible = false;
            Panel3.Visible = false;
        }

        protected void BtYanzhengClick(object sender, EventArgs e)
        {
            // The result is "OK" when the code matches for the staff number in lbUser. Any other
            // string becomes the alert text.
            var strCheck = staffBLL.ForgetViewReset(lbUser.Text.Trim(), tbYanzheng.Text.Trim());
            if (strCheck == "OK")
            {
                Panel2.Visible = false;
                Panel3.Visible = true;
                Page.SetFocus(tbPassword);
            }
            else
            {
                // On failure the page reloads by redirect, so the user starts again from the mode
                // choice.
                ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + strCheck + "');window.location.href='Default.aspx'</script>");
                return;
            }
        }

        protected void BtForgetEmailClick(object sender, EventArgs e)
        {
            dsinfo = staffBLL.SelectEmail(tbEmail.Text.Trim());
            if (dsinfo.StrException != null)
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.Ds.Tables[0].Rows.Count == 1)
                {
                    lbUser.Text = dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString().Trim();
                    // Only the email path also stores the staff number in a hidden field.
                    HfStaffId.Value = lbUser.Text;
                    string strsj = NewCode();
                    trinfo = staffBLL.UpdateForget(lbUser.Text, strsj + "|" + DateTime.Now.ToString(mg.Cu()));
                    if (trinfo.StrException != null)
                    {
                        ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    var subject = "重设密码";
                    // The mail body carries the same code that UpdateForget just saved.
                    var body = "<DIV style=\"FONT-SIZE: 14px\">验证码：" + strsj + " 如非本人操作，请忽略本邮件。</DIV>";
                    trinfo = LsEmailBLL.ToEmail(tbEmail.Text.Trim(), subject, body);
                    if (trinfo.StrException != null)
                    {
                        ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    Panel4.Visible = false;
                    Panel2.Visible = true;
                    Page.SetFocus(tbYanzheng);
                    return;
                }

                // Reached only when more than one row shares the address.
                ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('系统中存在相同的邮箱名称，请联系管理员处理。')</script>");
            }
            else
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('邮箱不存在。')</script>");
            }
        }
    }
}
