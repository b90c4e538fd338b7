/*
 * Serves the desktop login page. On first load it sends visitors to mobile, intranet or alternate
 * login pages, styles the title and decides whether to offer WeChat sign-in. On submit it checks
 * the user name, passes a value derived by psd.Psd from the password field to the staff layer, and
 * routes the user by the result code. A successful login stores mg in Session["mg"], which
 * Global.asax checks before serving other .aspx pages. Response.Redirect ends the response, so
 * earlier routing checks in Page_Load take priority over later ones.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web
{
    public partial class Default : System.Web.UI.Page
    {
        private readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        private readonly GARTATRO.BLL.LSSystem systemBLL = new GARTATRO.BLL.LSSystem();
        private readonly GARTATRO.BLL.LSOA01 OA01 = new GARTATRO.BLL.LSOA01();
        /// <summary>
        /// Filled only on a successful login and then kept in the session.
        /// </summary>
        private readonly GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// Reassigned by Page_Load and LbWechatClick, each reading it right away; page fields are
        /// recreated on every request, so nothing carries over between postbacks.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private readonly Password psd = new Password();
        private readonly GARTATRO.BLL.LSPublic publicBLL = new GARTATRO.BLL.LSPublic();
        private readonly GARTATRO.BLL.LSWechat ls_wechatBLL = new GARTATRO.BLL.LSWechat();
        private readonly LsClass LsC = new LsClass();

        #region 网页加载

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Everything below runs only on the initial GET; postbacks from the login button or
            // the WeChat link skip it.
            if (!this.Page.IsPostBack)
            {
                string MobileAgent = Request.UserAgent.ToLower();
                string MobileAgents = "(iphone|ipod|android|windows phone|blackberry|mobile|opera mini)";
                // Any listed token anywhere in the lowercased user agent sends the visitor to the
                // mobile login, and nothing below runs for them.
                if (Regex.IsMatch(MobileAgent, MobileAgents)) //自动识别分辨手机而跳转到相应的手机页面
                {
                    Response.Redirect("/m/Default.aspx");
                }
                LSOA01info OA01info = OA01.OA01yrfjkyrddeyg59();
                // A value read by OA01yrfjkyrddeyg59 is compared with a fixed string; on mismatch
                // the session is emptied and a startup script moves the top window to
                // share/quit.htm once the page reaches the browser.
                if (OA01info.StaffNumA != "lsoafn3s07sd4sk3swk7wafosddaw4ahfcWFF8HGFAW3EAGHAWRdd17asd44d6gf5dfs9x1kfs3sddlg72wrfey8j7023v46g4h4h5frh21b356d7g8dfmr555g2fgg04ls5rre")
                {
                    Session.RemoveAll();
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='share/quit.htm'</script>");
                }
                // These two session values form the page title below, and BtSubmitClick treats a
                // missing OA_projectA as a lost session.
                Session["company"] = OA01info.Company;
                Session["OA_projectA"] = publicBLL.ProjectName();
                #region 内网模块
                // Both conditions must hold: the client IPv4 address passes IsClient and the
                // configured Ver is "ic".
                if (systemBLL.IsClient(GetIP4Address()) && OA01info.Ver == "ic") //如果是在办公网
                {
                    Response.Redirect("/share/ic/Default.aspx");
                }
                #endregion
                LsC.TestDays(this.Page);
                String StrStyle = systemBLL.GetDefaultStyle();
                // A null, blank or "0" style keeps this page; any other value picks a login
                // folder, for example "2" gives /share/login2/Default.aspx.
                if (!String.IsNullOrWhiteSpace(StrStyle) && !string.Equals(StrStyle, "0", StringComparison.Ordinal))
                {
                    Response.Redirect("/share/login" + StrStyle + "/Default.aspx"); //使用公共登录系统
                }
                #region 微信登录
                // The link starts hidden and is shown only when the browser is not WeChat's own,
                // the message type 微信 exists, the WeChat settings load without error and their
                // first row has both open_appid and open_appsecret filled.
                lbWechat.Visible = false;
                if (!Request.UserAgent.ToLower().Contains("micromessenger") && publicBLL.ExistValue("ls_messagetype", "messagetype","微信"))
                {
                    dsinfo = ls_wechatBLL.SelectWechat();
                    if (dsinfo.StrException == null)
                    {
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0 && !String.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["open_appid"].ToString()) && !String.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["open_appsecret"].ToString()))
                        {
                            lbWechat.Visible = true;
                        }
                    }
                }
                #endregion
                // The first two entries of Fontsize become the title's CSS font-size and
                // letter-spacing.
                String[] strd = OA01.Fontsize();
                biaoti.Attributes.Add("style", "font-size:" + strd[0] + ";letter-spacing:" + strd[1]);
                biaoti.Text = Session["company"].ToString() + Session["OA_projectA"].ToString();
                biaoti.Visible = true;
            }
        }
        #endregion
        #region 登录
        [Obsolete]
        protected void BtSubmitClick(object sender, ImageClickEventArgs e)
        {
            // A missing project name means the session was lost after Page_Load, so the page is
            // reloaded to rebuild it.
            if (Session["OA_projectA"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            // The password box carries fields joined by '|': index 0 is the value checked for
            // length and given to psd.Psd, index 1 a length, index 2 a strength score, and indexes
            // 3 to 6 flags where "f" marks a failed check.
            string[] stringValues = tbPassword.Text.Trim().Split('|');
            String[] strd = new String[7];
            if (stringValues.Length > 0)
            {
                if (string.IsNullOrWhiteSpace(tbUserName.Text.Trim()))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入用户名')</script>");
                    return;
                }
                String MgId = staffBLL.GetStaffId(tbUserName.Text.Trim());
                if (string.IsNullOrWhiteSpace(MgId))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('用户名或密码错误')</script>");
                    return;
                }
                // A first field shorter than 32 characters is refused before any login attempt.
                if (stringValues[0].Length < 32)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请规范输入密码。如密码无误，请使用最新版的edge或chrome浏览器。')</script>");
                    return;
                }
                else
                {
                    // Login gets the staff id, the value psd.Psd derives from that id and field 0,
                    // and the client IPv4 address; the first entry of its result picks the case
                    // below.
                    strd = staffBLL.Login(MgId, psd.Psd(MgId, stringValues[0]), GetIP4Address());
                }

                switch (strd[0])
                {
                    // Entries 1 to 4 fill mg, which goes into the session before any further
                    // check, so the password-change and first-login pages reached below already
                    // pass the Global.asax session guard.
                    case "0":
                        mg.MgId = strd[1];
                        mg.MgName = strd[2];
                        mg.MgRank = strd[3];
                        mg.MgdDep = strd[4];
                        Session["mg"] = mg;
                        int passwordLength = Convert.ToInt16(stringValues[1]);
                        int passwordStrength = Convert.ToInt16(stringValues[2]);
                        // Example: "…|6|3|t|t|t|t" gives length 6, under 8, so the user is sent to
                        // /yw/StaffPassword.aspx despite correct credentials; with any other part
                        // count this strength check is skipped.
                        if (stringValues.Length == 7)
                        {
                            if (passwordLength < 8 || passwordStrength < systemBLL.PasswordStrength() || stringValues[3] == "f" || stringValues[4] == "f" || stringValues[5] == "f" || stringValues[6] == "f")
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('登录成功，但密码强度过低，请重设密码。');window.location.href='/yw/StaffPassword.aspx'</script>");
                                return;
                            }
                        }

                        // A tag of "0" sends the user to FirstLogin; it is checked before the
                        // rank, so it applies to every rank.
                        string tag = staffBLL.GetPsdTag(mg.MgId);
                        if (string.Equals(tag, "0", StringComparison.Ordinal))
                        {
                            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/share/FirstLogin.aspx'</script>");
                            return;
                        }
                        if (string.Equals(mg.MgRank, "其他", StringComparison.Ordinal))
                        {
                            Response.Redirect("/navigation/other/Main.aspx");
                            return;
                        }
                        else
                        {
                            var strd1 = OA01.ComponentsBL();
                            // When ComponentsBL returns exactly two entries the second names the
                            // navigation folder, e.g. {"x","kq"} gives
                            // /navigation/kq/show/Main.aspx; any other length falls back to
                            // /navigation/yw/Main.aspx.
                            if (strd1.Length == 2)
                            {
                                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/" + strd1[1] + "/show/Main.aspx'</script>");
                            }
                            else
                            {
                                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/yw/Main.aspx'</script>");
                            }
                        }

                        break;
                    case "3":
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('用户被禁用。')</script>");
                        return;
                    case "2":
                        // strd[5] holds the number of attempts left before the account is
                        // disabled.
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('登录名或密码错误！如果您再连续 '+'" + strd[5] + "'+' 次错误输入密码，系统将禁用此账户。')</script>");
                        return;
                    // Any other status leaves the page as it is, with no message.
                    default:
                        return;
                }
            }
        }
        #endregion
        #region 获取外网IP

        // ReSharper disable once InconsistentNaming
        public static string GetIP4Address()
        {
            // Returns the first IPv4 address found for the request's REMOTE_ADDR, or an empty
            // string; for an address literal GetHostAddresses returns that address itself, so an
            // IPv4 client comes back unchanged.
            string IP4Address = String.Empty;

            foreach (IPAddress IPA in Dns.GetHostAddresses(GetClientIP()))
            {
                // "InterNetwork" is the AddressFamily name for IPv4, so IPv6 entries are skipped.
                if (IPA.AddressFamily.ToString() == "InterNetwork")
                {
                    IP4Address = IPA.ToString();
                    break;
                }
            }

            if (!string.IsNullOrWhiteSpace(IP4Address)) return IP4Address;

            // If the first pass found no IPv4 address, for example for an IPv6 client, a
            // host-entry lookup is tried; a socket error there leaves the result empty.
            try
            {
                foreach (IPAddress IPA in Dns.GetHostEntry(GetClientIP()).AddressList)
                {
                    if (IPA.AddressFamily.ToString() == "InterNetwork")
                    {
                        IP4Address = IPA.ToString();
                        break;
                    }
                }
            }
            catch (System.Net.Sockets.SocketException)
            {
            }
            return IP4Address;
        }


        public static string GetClientIP()
        {
            // Relies on HttpContext.Current, so this and GetIP4Address work only inside a request.
            return HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
        }
        #endregion

        #region 微信登 录

        #region 第三方网站应用登录（PC网站登录）
        /// <summary>
        /// 第三方网站应用登录（PC网站登录）
        /// </summary>
        protected void LbWechatClick(object sender, EventArgs e)
        {
            // Settings are reloaded here because the Page_Load result is not kept across the
            // postback.
            dsinfo = ls_wechatBLL.SelectWechat();
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('微信接口读取失败，请用其他方式登录');window.parent.location.href='Default.aspx'</script>");
                return;
            }
            // With no settings row nothing happens and the page simply re-renders.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                if (!String.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["open_appid"].ToString()))
                {
                    // The WeChat QR login returns to /share/wechat/wechatbind/Default.aspx on the
                    // configured domain with state=login; the app id and domain are trimmed first.
                    Response.Redirect("https://open.weixin.qq.com/connect/qrconnect?appid=" + dsinfo.Ds.Tables[0].Rows[0]["open_appid"].ToString().Trim() + "&redirect_uri=http://" + dsinfo.Ds.Tables[0].Rows[0]["domain"].ToString().Trim() + "/share/wechat/wechatbind/Default.aspx?response_type=code&scope=snsapi_login&state=login#wechat_redirect");
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('微信接口读取失败，请用其他方式登录');window.parent.location.href='Default.aspx'</script>");
                    return;
                }
            }
        }
        #endregion

        #endregion
    }
}
