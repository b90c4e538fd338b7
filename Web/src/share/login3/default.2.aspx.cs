/*
 * Code-behind for a login page that shows the project title from the session and signs staff in by
 * password or through WeChat's QR sign-in. On first load it requires company and OA_projectA in
 * the session, styles the title with OA01.strFontsize, and shows the WeChat button only when
 * WeChat is configured. A login click splits the password's last character off as a strength digit
 * and hashes the rest with the staff number. staffBLL.login then picks the outcome, which sets the
 * session's mg object and the next page. GetIP4Address resolves the client IPv4 address passed to
 * login.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.share.login3
{
    public partial class _default : System.Web.UI.Page
    {
        /// <summary>
        /// Fields are created with each page instance, so they live for one request; dsinfo, trinfo
        /// and mg are overwritten by whichever handler runs.
        /// </summary>
        LS_System systemBLL = new LS_System();
        LS_Staff staffBLL = new LS_Staff();
        LS_OA01 OA01 = new LS_OA01();
        datasetinfo dsinfo = new datasetinfo();
        mg mg = new mg();
        password psd = new password();
        LS_Messagetype ls_messagetypeBLL = new LS_Messagetype();
        LS_Wechat ls_wechatBLL = new LS_Wechat();
        transitinfo trinfo = new transitinfo();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // strFontsize must have at least two elements: the first becomes the title's
                // font-size and the second its letter-spacing.
                string[] strFontsize = OA01.strFontsize();
                biaoti.Attributes.Add("style", "font-size:" + strFontsize[0] + ";letter-spacing:" + strFontsize[1]);
                // Without both company and OA_projectA in the session the user is redirected to
                // the site root default page, which ends the response before the title is made
                // visible.
                if (Session["company"] != null && Session["OA_projectA"] != null)
                {
                    biaoti.Text = Session["OA_projectA"].ToString();
                }
                else
                {
                    Response.Redirect("/default.aspx");
                }
                biaoti.Visible = true;
                lbWechat.Visible = false;
                // The WeChat button stays hidden unless a 微信 message type row exists and the first
                // WeChat config row has both a non-blank open_appid and open_appsecret.
                trinfo = ls_messagetypeBLL.selectconn("微信");
                if (trinfo.strException == null && trinfo.rowscount > 0)
                {
                    dsinfo = ls_wechatBLL.selectwechat();
                    if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0 && !string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["open_appid"].ToString()) && !string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["open_appsecret"].ToString()))
                    {
                        lbWechat.Visible = true;
                    }
                }
            }
        }

        #region 登录验证
        protected void LinkButton2_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tbUserName_lan.Text) || string.IsNullOrWhiteSpace(tbPassword_lan.Text))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('用户名或密码不能为空')</script>");
                return;
            }
            // The trimmed user name must match exactly one staff row; a lookup error, no match or
            // several matches all show the same generic message.
            dsinfo = staffBLL.selectstaff_login(tbUserName_lan.Text.Trim());
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('用户名或密码错误')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count != 1)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('用户名或密码错误')</script>");
                return;
            }
            // The trimmed password's last character is split off as a strength digit: "pass9"
            // gives password1 "pass" and password_start "9". A one-character password leaves
            // password1 empty.
            string password1 = tbPassword_lan.Text.Trim().Substring(0, tbPassword_lan.Text.Trim().Length - 1);
            string password_start = tbPassword_lan.Text.Trim().Substring(tbPassword_lan.Text.Trim().Length - 1, 1);
            // Only the part without the strength digit is hashed, together with the row's staff
            // number (人员编号), before login checks it along with the client IPv4 address.
            string NPassword = psd.strPassword(dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString(), password1);
            logininfo lginfo = staffBLL.login(dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString(), NPassword, GetIP4Address());
            switch (lginfo.errormessage)
            {
                case (int)LS_Staff.LoginCallback.staff_noexistence: Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('用户名或密码错误')</script>"); break;//用户名或密码错误
                // testnum is shown as the number of further wrong attempts before the account is
                // disabled, formatted with mg.cu() as the format provider.
                case (int)LS_Staff.LoginCallback.staff_pwdfalse: Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('登录名或密码错误！如果您再连续 '+'" + lginfo.testnum.ToString(mg.cu()) + "'+' 次错误输入密码，系统将禁用此账户。')</script>"); break;//登录名或密码错误！如果您再连续 3 次错误输入密码，系统将禁用此账户。
                case (int)LS_Staff.LoginCallback.staff_lock: Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('用户被禁用。')</script>"); break;//登录名被禁用。
                // The session gets the user as on success, but the top window is sent to the
                // first-login password page.
                case (int)LS_Staff.LoginCallback.staff_infomation_failure:
                    mg.mgid = lginfo.shenfenzheng;
                    mg.mgname = lginfo.name;
                    mg.mglogin = lginfo.loginname;
                    mg.mgrank = lginfo.rank;
                    mg.mgdep = lginfo.department;
                    Session["mg"] = mg;
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/share/firstlogin.aspx'</script>");//进入修改密码页
                    // Response.Redirect(string) ends the response, so without OA_projectA the user
                    // lands on default.aspx and the script above is not sent.
                    if (Session["OA_projectA"] == null)
                        Response.Redirect("default.aspx");
                    break;
                case (int)LS_Staff.LoginCallback.staff_succeed:
                    mg.mgid = lginfo.shenfenzheng;
                    mg.mgname = lginfo.name;
                    mg.mglogin = lginfo.loginname;
                    mg.mgrank = lginfo.rank;
                    mg.mgdep = lginfo.department;
                    Session["mg"] = mg;
                    // The strength check and navigation below run only when OA_projectA is in the
                    // session, since the redirect ends the response.
                    if (Session["OA_projectA"] == null)
                        Response.Redirect("default.aspx");
                    // A non-digit last character makes Convert.ToInt32 throw and counts as
                    // strength 0, so with a minimum of 3 both "a" and "1" trigger the reset
                    // prompt.
                    int minStrength = systemBLL.PasswordStrength(); //密码强度最小值
                    int pwdStrength;//后置密码强度
                    try
                    { pwdStrength = Convert.ToInt32(password_start, mg.cu()); }
                    catch
                    { pwdStrength = 0; }
                    if (pwdStrength < minStrength)
                    {
                        // All scripts here share the same type and empty key, and only the first
                        // registration is kept, so this prompt suppresses the navigation script
                        // below and sends the browser to the password page.
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('登录成功，但密码强度过低，请重设密码。');window.location.href='/yw/staffpassword.aspx'</script>");//密码强度过低，请重设密码
                    }
                    // Rank 其他 gets a server redirect to its own main page; other ranks go to the
                    // module main page named by componentsBL's second element, or to the yw main
                    // page.
                    if (mg.mgrank?.Equals("其他") == true)
                    {
                        Response.Redirect("/navigation/other/main.aspx");
                    }
                    else
                    {
                        string[] str = OA01.componentsBL();
                        if (str.Length == 2)
                            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/" + str[1] + "/show/main.aspx'</script>");
                        else
                            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/yw/main.aspx'</script>");
                    }
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Sends the browser to WeChat's QR connect URL built from the first config row's
        /// open_appid and domain, with state=login. A read error or a blank app id shows an alert
        /// and reloads default.aspx in the parent window; with no rows the page just re-renders.
        /// </summary>
        protected void lbWechat_Click(object sender, EventArgs e)
        {
            dsinfo = ls_wechatBLL.selectwechat();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('微信接口读取失败，请用其他方式登录');window.parent.location.href='default.aspx'</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["open_appid"].ToString()))
                {
                    Response.Redirect("https://open.weixin.qq.com/connect/qrconnect?appid=" + dsinfo.ds.Tables[0].Rows[0]["open_appid"].ToString().Trim() + "&redirect_uri=http://" + dsinfo.ds.Tables[0].Rows[0]["domain"].ToString().Trim() + "/share/wechat/wechatbind/default.aspx?response_type=code&scope=snsapi_login&state=login#wechat_redirect");
                    return;
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('微信接口读取失败，请用其他方式登录');window.parent.location.href='default.aspx'</script>");
                    return;
                }
            }
        }

        #region 获取IP
        /// <summary>
        /// IP
        /// </summary>
        /// <returns></returns>
        public static string GetIP4Address()
        {
            // The first InterNetwork (IPv4) address from resolving the client address wins. No
            // exception is caught here, so a null address or a failed DNS lookup reaches the login
            // click handler as an exception.
            string IP4Address = string.Empty;
            foreach (IPAddress IPA in Dns.GetHostAddresses(GetClientIP()))
            {
                if (IPA.AddressFamily.ToString() == "InterNetwork")
                {
                    IP4Address = IPA.ToString();
                    break;
                }
            }
            if (!string.IsNullOrWhiteSpace(IP4Address))
                return IP4Address;
            // Only if GetHostAddresses gave no IPv4 address is the value resolved again through
            // GetHostEntry; finding none there returns an empty string.
            foreach (IPAddress IPA in Dns.GetHostEntry(GetClientIP()).AddressList)
            {
                if (IPA.AddressFamily.ToString() == "InterNetwork")
                {
                    IP4Address = IPA.ToString();
                    break;
                }
            }
            return IP4Address;
        }

        public static string GetClientIP()
        {
            // Both branches read REMOTE_ADDR, so the result is the immediate peer's address
            // whether or not HTTP_VIA is present.
            if (HttpContext.Current.Request.ServerVariables["HTTP_VIA"] == null)//没有使用负载均衡
            {
                return HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
            }
            else//使用了负载均衡
            {
                return HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
            }
        }
        #endregion
    }
}
