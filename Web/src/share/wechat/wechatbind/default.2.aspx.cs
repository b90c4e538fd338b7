/*
 * Signs staff in through WeChat website login, and binds an unlinked WeChat user to an account
 * after a username and password check. The first request exchanges the query's authorization code
 * for a user id, using the open_appid and open_appsecret settings, and looks up staff by that id.
 * One match logs in and redirects. No match keeps the id in lbOpenid for the bind form, and other
 * outcomes send the parent window to /default.aspx. btForget_Click then verifies the credentials,
 * stores the id with update_unionid and routes the user by the login result.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.share.wechat.wechatbind
{
    public partial class _default : System.Web.UI.Page
    {
        password psd = new password();

        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();//dataset实体类
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();//Staff的BLL,获取人员数据sql
        GARTATRO.BLL.LS_OA01 OA01 = new GARTATRO.BLL.LS_OA01();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();//实例化mg类
        GARTATRO.BLL.LS_System systemBLL = new GARTATRO.BLL.LS_System();
        WeChatGetUserIdOpen goi = new WeChatGetUserIdOpen();
        GARTATRO.BLL.LS_Wechat ls_wechatBLL = new GARTATRO.BLL.LS_Wechat();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first request. On the bind postback the WeChat id is read from
            // lbOpenid, whose text is kept in view state, rather than fetched again.
            if (!this.Page.IsPostBack)
            {
                dsinfo = ls_wechatBLL.selectwechat();
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('微信登录失败，请使用账号密码登录2');window.parent.location.href='/default.aspx'</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    string code = Request.QueryString["code"];
                    // These open_ columns differ from the appid and appsecret columns used by the
                    // QR code pages.
                    string appid = dsinfo.ds.Tables[0].Rows[0]["open_appid"].ToString().Trim();
                    string appsecret = dsinfo.ds.Tables[0].Rows[0]["open_appsecret"].ToString();

                    if (!string.IsNullOrWhiteSpace(code) && (!string.IsNullOrEmpty(appid)) && (!string.IsNullOrEmpty(appsecret)))
                    {
                        // An empty id from the code exchange is treated as failure.
                        string strUserId = goi.GetUserId(code, appid, appsecret);
                        if (string.IsNullOrWhiteSpace(strUserId))
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('微信登录失败，请使用账号密码登录2');window.parent.location.href='/default.aspx'</script>");
                            return;
                        }

                        // Staff rows are matched on the WeChat id just returned; a query error
                        // sends the user back to password login.
                        dsinfo = staffBLL.selectstaff_unionid(strUserId);
                        if (dsinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('微信登录失败，请使用账号密码登录2');window.parent.location.href='/default.aspx'</script>");
                            return;
                        }
                        if (dsinfo.ds.Tables[0].Rows.Count == 1)//验证员工表人员编号和姓名是否正确
                        {
                            // Login writes a log entry, fills Session["mg"] from the staff row and
                            // sends the top window to the main page picked from componentsBL. For
                            // example, {"a", "oa"} gives /navigation/oa/show/main.aspx, and any
                            // other length gives /navigation/yw/main.aspx.
                            staffBLL.insls_log(dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString(), dsinfo.ds.Tables[0].Rows[0]["登录名"].ToString(), dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString(), GetIP4Address());
                            mg.mgid = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString();
                            mg.mgname = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
                            mg.mglogin = dsinfo.ds.Tables[0].Rows[0]["登录名"].ToString();
                            mg.mgrank = dsinfo.ds.Tables[0].Rows[0]["权限"].ToString();
                            mg.mgdep = dsinfo.ds.Tables[0].Rows[0]["所属机构"].ToString();
                            Session["mg"] = mg;
                            string[] oaname = OA01.componentsBL();
                            if (oaname.Length == 2)
                            {
                                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/" + oaname[1] + "/show/main.aspx'</script>");
                            }
                            else
                            {
                                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/yw/main.aspx'</script>");
                            }
                        }
                        else if (dsinfo.ds.Tables[0].Rows.Count == 0)
                        {
                            // No staff row is linked yet, so the id is kept in lbOpenid for
                            // btForget_Click to bind after the user enters credentials.
                            lbOpenid.Text = strUserId;
                        }
                        else
                        {
                            // More than one staff row carries this id, so login is refused.
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('微信登录失败，请通过账号密码登录3');window.parent.location.href='/default.aspx'</script>");
                        }
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('微信登录失败，请使用账号密码登录2');window.parent.location.href='/default.aspx'</script>");
                    }
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('微信登录失败，请使用账号密码登录2');window.parent.location.href='/default.aspx'</script>");
                }
            }
        }

        protected void btForget_Click(object sender, EventArgs e)
        {
            // The bind needs the id that Page_Load left in lbOpenid; an empty label means no
            // unlinked WeChat user was found first.
            if (string.IsNullOrWhiteSpace(lbOpenid.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('微信绑定失败，请使用账号密码登录3');window.parent.location.href='/default.aspx'</script>");
                return;
            }

            if (string.IsNullOrWhiteSpace(this.tbUserName_lan.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入用户名')</script>");
                return;
            }
            else
            {
                // The staff row is found by login name, and exactly one match is required;
                // otherwise failure message 5 is shown.
                dsinfo = staffBLL.selectstaff_login(tbUserName_lan.Text.Trim());

                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('微信绑定失败，请使用账号密码登录1');window.parent.location.href='/default.aspx'</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count == 1)//验证员工表人员编号和姓名是否正确
                {
                    //截取后一位
                    string currPWD = this.tbPassword_lan.Text.Trim().Substring(0, this.tbPassword_lan.Text.Trim().Length - 1);
                    // The last typed character is split off as a strength digit and the rest is
                    // the password, so "pass4" gives "pass" and "4". The field must hold at least
                    // one character.
                    string pwdNum = this.tbPassword_lan.Text.Trim().Substring(this.tbPassword_lan.Text.Trim().Length - 1, 1);
                    // The value passed to login is derived from the staff number and the password
                    // part only; the strength digit is not included.
                    string pass = psd.strPassword(dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString(), currPWD);
                    // The row's id column, not 人员编号, is the key later given to update_unionid.
                    string selectid = dsinfo.ds.Tables[0].Rows[0]["id"].ToString();
                    GARTATRO.Model.logininfo li = staffBLL.login(dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString(), pass, GetIP4Address());
                    // A positive nException means the login call itself failed, as opposed to
                    // wrong credentials.
                    if (li.nException > 0)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('微信绑定失败，请使用账号密码登录2');window.parent.location.href='/default.aspx'</script>");
                        return;
                    }
                    // Only results 0 and 4 are accepted. Result 4 is routed to the first-login
                    // page below, and any other value fails with message 7.
                    if (li.errormessage == 4 || li.errormessage == 0)//验证用户名密码是否正确
                    {
                        mg.mgid = li.shenfenzheng;
                        mg.mgname = li.name;
                        mg.mglogin = li.loginname;
                        mg.mgrank = li.rank;
                        mg.mgdep = li.department;
                        Session["mg"] = mg;

                        // Binds the WeChat id to the row found by login name, after the session
                        // has already been filled.
                        trinfo = staffBLL.update_unionid(selectid, lbOpenid.Text.Trim());

                        if (trinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('微信绑定失败，请使用账号密码登录3');window.parent.location.href='/default.aspx'</script>");
                            return;
                        }

                        if (li.errormessage == 0)
                        {
                            // The strength digit is compared with the configured minimum. A
                            // non-numeric digit counts as 0, so any positive minimum sends the
                            // user down the weak-password path.
                            int nPasswordStrength = this.systemBLL.PasswordStrength();
                            int nCurrStrength;
                            try
                            {
                                nCurrStrength = Convert.ToInt32(pwdNum, mg.cu());
                            }
                            catch
                            {
                                nCurrStrength = 0;
                            }

                            // Both scripts here use this page type and an empty key, and a startup
                            // script whose key is already registered is not added again. So when
                            // this alert is registered, the user goes to the password page instead
                            // of the main page.
                            if (nCurrStrength < nPasswordStrength)
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('登录成功，但密码强度过低，请重设密码。');window.location.href='/yw/staffpassword.aspx'</script>");
                            }

                            string[] oaname = OA01.componentsBL();
                            if (oaname.Length == 2)
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('微信绑定成功，登录系统 ');window.top.location.href='/navigation/" + oaname[1] + "/show/main.aspx'</script>");
                            }
                            else
                            {
                                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/yw/main.aspx'</script>");
                            }
                        }
                        else if (li.errormessage == 4)
                        {
                            // Result 4 sends the newly bound user to the first-login page.
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('微信绑定成功，登录系统 ');window.top.location.href='/share/firstlogin.aspx'</script>");
                        }
                        else
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('微信绑定失败，请使用账号密码登录4');window.parent.location.href='/default.aspx'</script>");
                        }
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('微信绑定失败，请使用账号密码登录7');window.parent.location.href='/default.aspx'</script>");
                    }
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('微信绑定失败，请使用账号密码登录5');window.parent.location.href='/default.aspx'</script>");
                }
            }
        }

        ///<summary> 
        /// 取得客户端的IPv4地址
        /// </summary >
        public static string GetIP4Address()
        {
            string IP4Address = String.Empty;

            // Resolves the address from GetClientIP through DNS and keeps its first IPv4 result;
            // an IPv4 address string resolves to itself.
            foreach (System.Net.IPAddress IPA in System.Net.Dns.GetHostAddresses(GetClientIP()))
            {
                if (IPA.AddressFamily.ToString() == "InterNetwork")
                {
                    IP4Address = IPA.ToString();
                    break;
                }
            }

            // If no IPv4 address was found, a full host entry lookup on the same address is tried.
            // The result stays empty if that also yields no IPv4 address.
            if (IP4Address == String.Empty)
            {
                foreach (System.Net.IPAddress IPA in System.Net.Dns.GetHostEntry(GetClientIP()).AddressList)
                {
                    if (IPA.AddressFamily.ToString() == "InterNetwork")
                    {
                        IP4Address = IPA.ToString();
                        break;
                    }
                }
            }

            return IP4Address;
        }
        ///<summary> 
        /// 客户端IP
        /// </summary >
        public static string GetClientIP()
        {
            string forwarded = System.Web.HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];
            // The forwarded header is used only when HTTP_VIA is present and the header is
            // non-blank. Its first comma-separated entry is taken, so "A, B" gives "A"; otherwise
            // REMOTE_ADDR is returned.
            if (System.Web.HttpContext.Current.Request.ServerVariables["HTTP_VIA"] == null || string.IsNullOrWhiteSpace(forwarded))
                return System.Web.HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
            else
                return forwarded.Split(',')[0].Trim();
        }
    }
}
