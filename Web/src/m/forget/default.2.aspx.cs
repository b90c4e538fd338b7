/*
 * Drives a password reset in four steps on one page. The user picks mobile or e-mail, and the
 * matching handler looks up exactly one account by that contact, saves a fresh six-digit code with
 * its send time, and delivers the code by SMS or mail. btyanzheng_Click then checks the account
 * and code, and btReset_Click stores the new transformed password. The account number found in the
 * first step is kept in lbUser and read by every later step, so the handlers must run in that
 * order. Each step hides its own panel and shows the next one, and business-layer errors appear in
 * a script alert.
 */
using System;
using System.Web;

using GARTATRO.Model;

namespace Web.m.forget
{
    public partial class _default : System.Web.UI.Page
    {
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// dsinfo and trinfo hold the result of whichever business call ran last; every handler
        /// reassigns them and checks strException before it reads ds or the row counts.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        GARTATRO.BLL.LS_Sms smsBLL = new GARTATRO.BLL.LS_Sms();
        smsapi sms = new smsapi();
        GARTATRO.BLL.LS_OA01 OA01 = new GARTATRO.BLL.LS_OA01();
        /// <summary>
        /// Used only in btReset_Click, where it turns the account number and the new password into
        /// the value handed to forgetreset.
        /// </summary>
        password psd = new password();
        readonly GARTATRO.BLL.LS_System systemBLL = new GARTATRO.BLL.LS_System();
        GARTATRO.BLL.LS_Public publicBLL = new GARTATRO.BLL.LS_Public();

        protected void Page_Load(object sender, EventArgs e)
        {
            // The title and the strength hint are filled only on the first request; postbacks do
            // not rebuild them.
            if (!IsPostBack)
            {
                GARTATRO.Model.ls_OA01info OA01info = OA01.OA01yrfjkyrddeyg59();
                // A positive nException stops here, so the title and the strength label stay
                // unset.
                if (OA01info.nException > 0)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('连接数据库异常1。')</script>");
                    return;
                }
                biaoti.Text = OA01info.company + publicBLL.Projectname();
                lbPsdL.Text = systemBLL.PasswordStrength().ToString(mg.cu());//显示密码强度
            }
        }

        #region 获取随机码
        /// <summary>
        /// 获取随机码
        /// </summary>
        /// <returns>6位随机数</returns>
        private string GetRandomint()
        {
            // Reads four random bytes as an unsigned integer and maps it into 100000..999998, so
            // the code always has six digits; for example, value 1,000,000 gives 1,000,000 %
            // 899,999 = 100,001, and 100,000 + 100,001 = 200,001.
            using (System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                byte[] bytes = new byte[4];
                rng.GetBytes(bytes);
                uint value = BitConverter.ToUInt32(bytes, 0);
                return (100000 + value % 899999).ToString(mg.cu());
            }
        }
        #endregion

        protected void btForget_Click(object sender, EventArgs e)
        {
            //判断输入的手机号码是否存在
            dsinfo = staffBLL.select_staff_Mobile(tbMobile.Text.Trim());
            // Business errors come back in strException instead of as exceptions, and a non-null
            // value ends the step.
            if (dsinfo.strException != null)//异常
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // More than one matching row stops the reset, because the code has to be tied to a
                // single account number.
                if (dsinfo.ds.Tables[0].Rows.Count == 1)//只有一个账号
                {
                    //账号
                    lbUser.Text = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString().Trim();

                    //保存短信验证码和发送时间
                    string yanzhengma = GetRandomint();
                    // Stores the code joined to the send time as "code|time", for example
                    // "200001|" followed by DateTime.Now in the server's current culture format.
                    // This runs before the number check and the send, so a failed send still
                    // leaves the new code saved for the account.
                    trinfo = staffBLL.update_loginforgetreset(lbUser.Text, yanzhengma + "|" + DateTime.Now.ToString());
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }

                    //发送短信
                    string mobile = tbMobile.Text.Trim();
                    // Only 11-digit numbers starting with 1 are sent to. If the number fails this
                    // test, or no SMS setting row comes back for status "T", the method ends with
                    // no alert and Panel1 stays shown.
                    if (System.Text.RegularExpressions.Regex.IsMatch(mobile, @"^1\d{10}$"))//检查手机号码规范性
                    {
                        dsinfo = smsBLL.selectsmsset_status("T");//查询短信账号信息
                        if (dsinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            string[] param = { yanzhengma };//短信内容
                            string strsms = sms.smsMT(param, mobile);//发送,成功返回“发送成功”
                            // Success is recognised only by the exact returned text "发送成功". Any
                            // other text, including null, is shown as the failure reason after
                            // being escaped for the JavaScript string.
                            if (strsms == "发送成功")
                            {
                                Panel1.Visible = false;
                                Panel2.Visible = true;
                                this.Page.SetFocus(tbYanzheng);
                            }
                            else
                            {
                                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('短信发送失败：" + HttpUtility.JavaScriptStringEncode(strsms ?? "") + "')</script>");
                                return;
                            }
                        }
                    }
                }
                else//系统存在相同手机号
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统中存在相同手机号码，请联系管理员处理。')</script>");
                    return;
                }
            }
            else//手机号码不存在提示
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('手机号码不存在。')</script>");
                return;
            }
        }

        protected void btReset_Click(object sender, EventArgs e)
        {
            // Runs only after a lookup step has filled lbUser; with a blank account the click does
            // nothing.
            if (!string.IsNullOrWhiteSpace(lbUser.Text))
            {
                dsinfo = staffBLL.selectstaff(lbUser.Text.Trim());
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // If the account number no longer matches a staff row, nothing is written and no
                // message appears.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Only tbResetpass1 is read here, and its value is transformed together with
                    // the account number before it is passed on.
                    string tb1 = psd.strPassword(lbUser.Text.Trim(), tbResetpass1.Text.Trim());//密码加密后数据 
                    // forgetreset receives the account, the entered code and the transformed
                    // password, so the code travels again at this final step.
                    trinfo = staffBLL.forgetreset(lbUser.Text.Trim(), tbYanzheng.Text.Trim(), tb1);
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    // On success the form panel is hidden, and divinfo shows the account number
                    // with a link to /default.aspx.
                    Panel3.Visible = false;
                    divinfo.InnerHtml = "<a href=\"/default.aspx\"  style =\" font-size :large  \">密码重设成功。您的登录账号为：" + lbUser.Text + "，请牢记。点击进入登录页面。 </a> ";
                }
            }
        }

        protected void RadioButtonList1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Switching the method clears every input and hides the code and password panels, so a
            // half-finished reset starts over; lbUser keeps its last value.
            cleartb();
            // Item 0 shows Panel4, which holds tbEmail; any other choice shows the mobile panel.
            if (RadioButtonList1.Items[0].Selected)
            {
                Panel4.Visible = true;
                Panel1.Visible = false;
            }
            else
            {
                Panel4.Visible = false;
                Panel1.Visible = true;
            }
        }

        private void cleartb()
        {
            this.tbMobile.Text = "";
            this.tbEmail.Text = "";
            this.tbYanzheng.Text = "";
            this.tbResetpass1.Text = "";
            this.tbResetpass2.Text = "";
            this.Panel2.Visible = false;
            this.Panel3.Visible = false;
        }

        protected void btyanzheng_Click(object sender, EventArgs e)
        {
            //按验证码和账号查询，账号+验证码
            trinfo = staffBLL.forgetviewreset(lbUser.Text.Trim(), tbYanzheng.Text.Trim());
            // An error here also navigates to default.aspx as a new GET request, so state carried
            // across postbacks does not survive and the user starts over.
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "');window.location.href='default.aspx'</script>");
                return;
            }
            // The password panel opens only when strException is null.
            Panel2.Visible = false;
            Panel3.Visible = true;
            this.Page.SetFocus(tbResetpass1);//设置焦点

        }

        protected void btForget_Email_Click(object sender, EventArgs e)
        {
            //判断输入的邮箱地址是否存在
            dsinfo = staffBLL.select_staff_Email(tbEmail.Text.Trim());
            if (dsinfo.strException != null)//异常
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Duplicate addresses are refused in the same way as duplicate mobile numbers.
                if (dsinfo.ds.Tables[0].Rows.Count == 1)//只有一个账号
                {
                    //账号
                    lbUser.Text = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString().Trim();

                    //保存验证码和发送时间
                    string yanzhengma = GetRandomint();
                    // As on the mobile path, the code is saved before the mail goes out.
                    trinfo = staffBLL.update_loginforgetreset(lbUser.Text, yanzhengma + "|" + DateTime.Now.ToString());
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }

                    //发送邮件
                    trinfo = staffBLL.forgetPasswd_Email(yanzhengma, tbEmail.Text.Trim());
                    // forgetPasswd_Email receives the plain code and the trimmed address, and a
                    // non-null strException means the mail step failed.
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    else
                    {
                        // Unlike the mobile path, success here is judged only by strException, and
                        // then the code panel replaces the e-mail panel.
                        Panel4.Visible = false;
                        Panel2.Visible = true;
                        this.Page.SetFocus(tbYanzheng);
                        return;
                    }
                }
                else//系统存在相同邮箱名称
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统中存在相同的邮箱名称，请联系管理员处理。')</script>");
                    return;
                }
            }
            else//邮箱不存在提示
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('邮箱不存在。')</script>");
                return;
            }
        }
    }
}
