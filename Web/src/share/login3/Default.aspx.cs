/*
 * Serves the login-page style whose default-style value is "3". First load checks the record from
 * OA01yrfjkyrddeyg59, stores company and project name in session, may send the visitor to the ic
 * page or another style, shows the WeChat link when configured, and writes the project name as a
 * title styled from Fontsize. Submit splits the password box on '|', logs in through LSStaff,
 * stores an Mg in Session["mg"] on success, then routes by strength, password tag and rank.
 * GetIP4Address turns REMOTE_ADDR into an IPv4 string used by both the ic check and the login
 * call.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Net;
using System.Web;
using System.Web.UI;

namespace Web.share.login3
{
    public partial class Default : Page
    {
        private readonly GARTATRO.BLL.LSSystem systemBLL = new GARTATRO.BLL.LSSystem();
        private readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        private readonly GARTATRO.BLL.LSOA01 OA01 = new GARTATRO.BLL.LSOA01();
        /// <summary>
        /// Reassigned by Page_Load and LbWechatClick with each SelectWechat call.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Filled only on a "0" login result, then placed in Session["mg"].
        /// </summary>
        private readonly GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly Password psd = new Password();
        private readonly LSPublic LSPublicBLL = new LSPublic();
        private readonly LSWechat ls_wechatBLL = new LSWechat();
        private readonly LsClass LsC = new LsClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                LSOA01info info = OA01.OA01yrfjkyrddeyg59();
                // If StaffNumA differs from the fixed string, the session is cleared and the top
                // window is sent to quit.htm by script. Server code continues and refills the
                // session below.
                if (info.StaffNumA != "lsoafn3s07sd4sk3swk7wafosddaw4ahfcWFF8HGFAW3EAGHAWRdd17asd44d6gf5dfs9x1kfs3sddlg72wrfey8j7023v46g4h4h5frh21b356d7g8dfmr555g2fgg04ls5rre")//授权
                {
                    Session.RemoveAll();
                    this.ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/share/quit.htm'</script>");
                }
                string company = info.Company;
                Session["company"] = company;
                // Read by BtSubmitClick and by the title step at the end of this method.
                Session["OA_projectA"] = LSPublicBLL.ProjectName();

                // Both must hold: IsClient accepts the IPv4 address and Ver equals "ic".
                if (systemBLL.IsClient(GetIP4Address()) && info.Ver == "ic")
                {
                    Response.Redirect("/share/ic/Default.aspx");
                    return;
                }

                LsC.TestDays(Page);

                // Empty or "3" keeps this page, "0" goes to /Default.aspx, and another value such
                // as "2" goes to /share/login2/Default.aspx. Response.Redirect here ends the
                // request.
                string tmp = systemBLL.GetDefaultStyle();
                if (!string.IsNullOrWhiteSpace(tmp) && tmp != "3")
                {
                    if (tmp=="0")
                    {
                        Response.Redirect("/Default.aspx");
                    }
                    else
                    {
                        Response.Redirect("/share/login"+tmp+"/Default.aspx");
                    }
                }
                
                // Shown only outside the WeChat browser, when ls_messagetype has 微信, and when the
                // first WeChat row has non-blank open_appid and open_appsecret.
                lbWechat.Visible = false;
                if (!Request.UserAgent.ToLower().Contains("micromessenger") && LSPublicBLL.ExistValue("ls_messagetype", "messagetype", "微信"))//网页端登录，并且微信登录启用
                {
                    dsinfo = ls_wechatBLL.SelectWechat();
                    if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0 && dsinfo.Ds.Tables[0].Rows[0]["open_appid"].ToString().Trim() != "" && dsinfo.Ds.Tables[0].Rows[0]["open_appsecret"].ToString().Trim() != "")
                    {
                        lbWechat.Visible = true;
                    }
                }

                // Entry 0 is the font size and entry 1 the letter spacing. For example,
                // {"30px","2px"} gives "font-size:30px;letter-spacing:2px".
                string[] Fontsize = OA01.Fontsize();

                biaoti.Attributes.Add("style", "font-size:" + Fontsize[0] + ";letter-spacing:" + Fontsize[1]);

                // Both values were stored just above, so this falls to /Default.aspx only when
                // Company or ProjectName came back null.
                if (Session["company"] != null && Session["OA_projectA"] != null)
                {
                    biaoti.Text = Session["OA_projectA"].ToString();
                }
                else
                {
                    Response.Redirect("/Default.aspx");
                }
                biaoti.Visible = true;
            }
        }

        /// <summary>
        /// Handles the login button. Each rejection registers an alert and returns, leaving the
        /// page to re-render.
        /// </summary>
        [Obsolete]
        protected void BtSubmitClick(object sender, EventArgs e)
        {
            if (Session["OA_projectA"] == null)
            {
                // Sends the user back here so Page_Load can restore the session values.
                Response.Redirect("Default.aspx");
            }
            // Fields: 0 is the password value for Psd, 1 is length, 2 is strength tag, and 3–6 are
            // flags tested against "f". For example, "<32+ chars>|12|4|t|t|t|t" gives 7 fields.
            string[] txtstr = tbPassword.Text.Trim().Split('|');
            if (txtstr == null|| txtstr.Length==0)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(tbUserName.Text.Trim()))//无登录账号
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入用户名')</script>");
                return;
            }

            string sId = staffBLL.GetStaffId(tbUserName.Text.Trim());
            // Unknown accounts get the same wording as wrong passwords.
            if(string.IsNullOrWhiteSpace(sId))//帐号不存在
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('用户名或密码错误')</script>");
                return;
            }

            // A first field shorter than 32 characters stops here without a login call.
            if (txtstr[0].Length < 32)//JS校验没开启
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请规范输入密码。如密码无误，请使用最新版的edge或chrome浏览器。')</script>");
                return;
            }

            //控制登录方式
            string[] staffInfo = staffBLL.Login(sId, psd.Psd(sId, txtstr[0]), GetIP4Address());
            switch (staffInfo[0])
            {
                case "0":
                    #region 登录
                    mg.MgId = staffInfo[1];
                    mg.MgName = staffInfo[2];
                    mg.MgRank = staffInfo[3];
                    mg.MgdDep = staffInfo[4];
                    Session["mg"] = mg;

                    // Parsed before the field count is checked, so at least three fields are
                    // needed at this point. Each value must fit Int16.
                    int passwordLength = Convert.ToInt16(txtstr[1]);//密码长度
                    int passwordTag = Convert.ToInt16(txtstr[2]);//密码强度
                    // The user is already in Session["mg"]. For example, a tag below
                    // PasswordStrength() or any "f" flag redirects to StaffPassword.aspx.
                    if (txtstr.Length == 7)//密码强度检测已开启
                    {
                        if (passwordLength < 8 || passwordTag < systemBLL.PasswordStrength() || txtstr[3] == "f" || txtstr[4] == "f" || txtstr[5] == "f" || txtstr[6] == "f")
                        {
                            this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('登录成功，但密码强度过低，请重设密码。');window.location.href='/yw/StaffPassword.aspx'</script>");
                            return;
                        }
                    }

                    // Tag "0" forces a visit to FirstLogin.aspx first.
                    if (staffBLL.GetPsdTag(mg.MgId) == "0")//登录成功要修改默认密码
                    {
                        this.ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/share/FirstLogin.aspx'</script>");
                        return;
                    }
                    // Rank 其他 goes to the other main page. Otherwise ComponentsBL with two entries
                    // gives /navigation/{Pc[1]}/show/Main.aspx, and anything else gives the yw
                    // main page.
                    if (mg.MgRank == "其他")
                    {
                        Response.Redirect("/navigation/other/Main.aspx");
                    }
                    else
                    {
                        string[] Pc = OA01.ComponentsBL();
                        if (Pc.Length == 2)
                        {
                            this.ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/navigation/" + Pc[1] + "/show/Main.aspx'</script>");
                            return;
                        }
                        else
                        {
                            this.ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/navigation/yw/Main.aspx'</script>");
                            return;
                        }
                    }
                    break;
                #endregion
                case "3"://禁用帐号
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('用户被禁用。')</script>");
                    break;
                case "2"://登录失败

                    // staffInfo[5] is placed into the alert as the number of further wrong tries
                    // allowed.
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('登录名或密码错误！如果您再连续 '+'" + staffInfo[5] + "'+' 次错误输入密码，系统将禁用此账户。')</script>");
                    break;
                // Other status codes show nothing.
                default:
                    break;
            }
        }

        /// <summary>
        /// Reloads WeChat settings on click. On error it alerts and reloads the parent. A non-blank
        /// open_appid in the first row redirects to the WeChat QR login, returning over http to the
        /// row's domain at the wechatbind page with state=login. With no rows nothing happens.
        /// </summary>
        protected void LbWechatClick(object sender, EventArgs e)
        {
            dsinfo = ls_wechatBLL.SelectWechat();
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('微信接口读取失败，请用其他方式登录');window.parent.location.href='Default.aspx'</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.Ds.Tables[0].Rows[0]["open_appid"].ToString().Trim() != "")
                {
                    Response.Redirect("https://open.weixin.qq.com/connect/qrconnect?appid=" +
                        dsinfo.Ds.Tables[0].Rows[0]["open_appid"].ToString().Trim() +
                        "&redirect_uri=http://" + dsinfo.Ds.Tables[0].Rows[0]["domain"].ToString().Trim() +
                        "/share/wechat/wechatbind/Default.aspx" +
                        "?response_type=code&scope=snsapi_login&state=login#wechat_redirect");
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('微信接口读取失败，请用其他方式登录');window.parent.location.href='Default.aspx'</script>");
                    return;
                }
            }

        }
        
        /// <summary>
        /// 获取本机电脑真实的IPV4地址
        /// </summary>
        /// <returns></returns>
        public static string GetIP4Address()
        {
            {
                // Takes the first IPv4 result of resolving REMOTE_ADDR. An IPv4 literal resolves
                // to itself.
                string IP4Address = string.Empty;

                foreach (IPAddress IPA in Dns.GetHostAddresses(GetClientIP()))
                {
                    // "InterNetwork" names the IPv4 address family.
                    if (IPA.AddressFamily.ToString() == "InterNetwork")
                    {
                        IP4Address = IPA.ToString();
                        break;
                    }
                }

                if (IP4Address != String.Empty)
                {
                    return IP4Address;
                }

                // Second attempt through a host entry. A SocketException is swallowed so the
                // caller gets an empty string.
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
        }
        /// <summary>
        /// 客户端真实IP地址
        /// </summary>
        /// <returns></returns>
        public static string GetClientIP()//获取客户端真实IP地址
        {
            // Depends on HttpContext.Current, so it is valid only during a request.
            return HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
        }


    }

}
