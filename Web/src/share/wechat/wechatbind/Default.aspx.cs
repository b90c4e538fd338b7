/*
 * Handles WeChat website login. On the first load, the code query value is exchanged for an id
 * using the open_appid and open_appsecret settings, and that id is looked up through
 * SelectStaffUnIonid. Exactly one matching staff row logs that person in, stores the user in
 * Session["mg"] and sends the top window to a navigation page. With no match, the id is kept in
 * lbOpenid so the person can sign in with user name and password. BtSubmitClick checks those
 * credentials through staffBLL.Login, writes the id onto the account, and routes the user by
 * password strength, first-login tag and rank. Failures in Page_Load show an alert and send the
 * parent window back to /Default.aspx.
 */
using System;
using System.Net;
using System.Web;
using GARTATRO.Model;

namespace Web.share.wechat.wechatbind
{
    public class Default : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.TextBox tbUserName;
        protected System.Web.UI.WebControls.TextBox tbPassword;
        protected System.Web.UI.WebControls.LinkButton btSubmit;
        protected System.Web.UI.WebControls.Label lbOpenid;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;

        private readonly Password psd = new Password();
        private DataSetInfo dsinfo = new DataSetInfo();

        private TransitInfo trinfo = new TransitInfo();

        private readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        private readonly GARTATRO.BLL.LSOA01 OA01 = new GARTATRO.BLL.LSOA01();
        private readonly Mg mg = new Mg();
        private readonly GARTATRO.BLL.LSSystem systemBLL = new GARTATRO.BLL.LSSystem();
        private readonly WeChatGetUserIdOpen goi = new WeChatGetUserIdOpen();
        private readonly GARTATRO.BLL.LSWechat ls_wechatBLL = new GARTATRO.BLL.LSWechat();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first load runs the exchange; postbacks from the sign-in form skip it, and
            // BtSubmitClick reads the pending id back from lbOpenid.
            if (!IsPostBack)
            {
                dsinfo = ls_wechatBLL.SelectWechat();
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('微信登录失败，请使用账号密码登录2');window.parent.location.href='/Default.aspx'</script>");
                    return;
                }

                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    var code = Request.QueryString["code"];
                    // These open_ settings are separate from the appid and appsecret that the
                    // QR-code binding pages use.
                    var appid = dsinfo.Ds.Tables[0].Rows[0]["open_appid"].ToString().Trim();
                    var appsecret = dsinfo.Ds.Tables[0].Rows[0]["open_appsecret"].ToString();

                    // A missing code, appid or appsecret is handled like a failed lookup.
                    if (!string.IsNullOrWhiteSpace(code) && !string.IsNullOrEmpty(appid) &&
                        !string.IsNullOrEmpty(appsecret))
                    {
                        //获取openid
                        var str = goi.GetUserId(code, appid, appsecret);
                        if (string.IsNullOrWhiteSpace(str))
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "",
                                "<script>alert('微信登录失败，请使用账号密码登录2');window.parent.location.href='/Default.aspx'</script>");
                            return;
                        }

                        //通过openid登录
                        dsinfo = staffBLL.SelectStaffUnIonid(str);
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "",
                                "<script>alert('微信登录失败，请使用账号密码登录2');window.parent.location.href='/Default.aspx'</script>");
                            return;
                        }

                        // The row count decides the outcome: one row logs in, zero offers binding,
                        // and two or more refuse the login.
                        switch (dsinfo.Ds.Tables[0].Rows.Count)
                        {
                            case 1:
                                //写入日志
                                staffBLL.Ins(dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString(), "微信",
                                    dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString(),
                                    GetIP4Address());

                                mg.MgId = dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString();
                                mg.MgName = dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();
                                mg.MgLogin = dsinfo.Ds.Tables[0].Rows[0]["登录名"].ToString();
                                mg.MgRank = dsinfo.Ds.Tables[0].Rows[0]["权限"].ToString();
                                mg.MgdDep = dsinfo.Ds.Tables[0].Rows[0]["所属机构"].ToString();
                                Session["mg"] = mg;

                                // When ComponentsBL returns two parts, the second names the
                                // navigation folder, e.g. {"a","abc"} goes to
                                // /navigation/abc/show/Main.aspx; any other length goes to
                                // /navigation/yw/Main.aspx.
                                var components = OA01.ComponentsBL();
                                if (components.Length == 2)
                                {
                                    ClientScript.RegisterStartupScript(GetType(), "",
                                        "<script language=javascript>window.top.location.href='/navigation/" +
                                        components[1] + "/show/Main.aspx'</script>");
                                    return;
                                }

                                ClientScript.RegisterStartupScript(GetType(), "",
                                    "<script language=javascript>window.top.location.href='/navigation/yw/Main.aspx'</script>");
                                break;
                            case 0:
                                //微信登录失败，判断微信是否已经注册，切最新的数据为有效数据
                                lbOpenid.Text = str;
                                break;
                            default:
                                Page.ClientScript.RegisterStartupScript(GetType(), "",
                                    "<script>alert('微信登录失败，请通过账号密码登录3');window.parent.location.href='/Default.aspx'</script>");
                                return;
                        }
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('微信登录失败，请使用账号密码登录2');window.parent.location.href='/Default.aspx'</script>");
                        return;
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('微信登录失败，请使用账号密码登录2');window.parent.location.href='/Default.aspx'</script>");
                }
            }
        }

        /// <summary>
        /// Binds the pending id to a password login. tbPassword holds a '|'-separated value: a
        /// first part of at least 32 characters, then length, strength and four flags. Once Login
        /// succeeds, usr[1] and usr[2] must be present and numeric, or Convert.ToInt16 throws.
        /// </summary>
        [Obsolete]
        protected void BtSubmitClick(object sender, EventArgs e)
        {
            // Without a pending id from Page_Load there is nothing to bind, so the user is sent
            // back to the normal login.
            if (string.IsNullOrWhiteSpace(lbOpenid.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('微信绑定失败，请使用账号密码登录3');window.parent.location.href='/Default.aspx'</script>");
                return;
            }

            var usr = tbPassword.Text.Trim().Split('|');
            if (usr.Length == 0) return;
            if (string.IsNullOrWhiteSpace(tbUserName.Text.Trim()))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入用户名')</script>");
                return;
            }

            //查询是这个人
            var id = staffBLL.GetStaffId(tbUserName.Text.Trim());
            if (string.IsNullOrWhiteSpace(id))
            {
                //这个人不存在，返回账号或密码错误
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('用户名或密码错误')</script>");
                return;
            }

            // A first part shorter than 32 characters is rejected before Login is called.
            if (usr[0].Length < 32)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请规范输入密码。如密码无误，请使用最新版的edge或chrome浏览器。')</script>");
                return;
            }

            // psd.Psd combines the staff id with the submitted first part into the value passed to
            // Login.
            var strPsd = psd.Psd(id, usr[0]);

            //登录进行
            var code = staffBLL.Login(id, strPsd, GetIP4Address());
            // code[0] is the outcome: "0" is success, "2" is a wrong password with code[5] shown
            // as the remaining tries, and "3" is a disabled account. Any other value shows
            // nothing.
            var l = code[0];
            int passwordLength, passwordStrength;
            switch (l)
            {
                case "0":
                    mg.MgId = code[1];
                    mg.MgName = code[2];
                    mg.MgRank = code[3];
                    mg.MgdDep = code[4];
                    // The session is set before the id is written, so a failed UpdateUnIonid still
                    // leaves the user signed in while the page alerts and returns to
                    // /Default.aspx.
                    Session["mg"] = mg;
                    //登录写入微信的openid
                    trinfo = staffBLL.UpdateUnIonid(id, lbOpenid.Text.Trim());
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('微信绑定失败，请使用账号密码登录3');window.parent.location.href='/Default.aspx'</script>");
                        return;
                    }
                    passwordLength = Convert.ToInt16(usr[1]);
                    passwordStrength = Convert.ToInt16(usr[2]);

                    //必须包含前4个传递参数
                    //弹框提示修改密码_专属页面提示_键盘输入方式获取密码_退格
                    if (usr.Length == 7)
                        if (passwordLength < 8 || passwordStrength < systemBLL.PasswordStrength() || usr[3] == "f" || usr[4] == "f" ||
                            usr[5] == "f" || usr[6] == "f")
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "",
                                "<script>alert('登录成功，但密码强度过低，请重设密码。');window.location.href='/yw/StaffPassword.aspx'</script>");
                            return;
                        }

                    //判断初始密码是否已修改过
                    if (string.Equals(staffBLL.GetPsdTag(mg.MgId), "0"))
                    {
                        ClientScript.RegisterStartupScript(GetType(), "",
                            "<script language=javascript>window.top.location.href='/share/FirstLogin.aspx'</script>");
                        return;
                    }
                    
                    //判断权限，其他权限禁止登录
                    if (string.Equals(mg.MgRank, "其他"))
                    {
                        Response.Redirect("/navigation/other/Main.aspx");
                        return;
                    }
                    
                    //转到对应页面，根据权限不同导航页不同
                    //必须写成绝对地址，客户端跳转到微信导航页面
                    var components = OA01.ComponentsBL();
                    // Same routing as the WeChat login path in Page_Load.
                    if (components.Length == 2)
                    {
                        ClientScript.RegisterStartupScript(GetType(), "",
                            "<script language=javascript>window.top.location.href='/navigation/" +
                            components[1] + "/show/Main.aspx'</script>");
                        return;
                    }

                    ClientScript.RegisterStartupScript(GetType(), "",
                        "<script language=javascript>window.top.location.href='/navigation/yw/Main.aspx'</script>");

                    break;
                case "3":
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('用户被禁用。')</script>");
                    break;
                case "2":
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('登录名或密码错误！如果您再连续 '+'" + code[5] + "'+' 次错误输入密码，系统将禁用此账户。')</script>");
                    break;
            }
        }

        /// <summary>
        /// 获取登录人客户端IP
        /// </summary>
        /// <returns></returns>
        public static string GetIP4Address()
        {
            var IP4Address = String.Empty;

            // REMOTE_ADDR is resolved, and the first IPv4 address is returned; an IPv6 client
            // address yields none and falls through to GetHostEntry.
            foreach (IPAddress IPA in Dns.GetHostAddresses(GetClientIP()))
            {
                if (IPA.AddressFamily.ToString() == "InterNetwork")
                {
                    IP4Address = IPA.ToString();
                    break;
                }
            }

            if (!string.IsNullOrWhiteSpace(IP4Address)) return IP4Address;

            // A SocketException from the GetHostEntry lookup is swallowed, so the result is an
            // empty string instead of an error that would fail the login.
            try
            {
                foreach (var IPA in Dns.GetHostEntry(GetClientIP()).AddressList)
                {
                    if (IPA.AddressFamily.ToString() != "InterNetwork") continue;
                    IP4Address = IPA.ToString();
                    break;
                }
            }
            catch (System.Net.Sockets.SocketException)
            {
            }

            return IP4Address;
        }

        public static string GetClientIP()
        {
            // REMOTE_ADDR is the address of the direct peer, so behind a proxy it is the proxy's
            // address.
            return HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
        }
    }
}
