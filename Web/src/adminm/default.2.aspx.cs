/*
 * Runs the admin login page. The first load checks the database through the OA01 record, warns
 * when the system layer reports that the usage period has passed, and stores the company and
 * project names in session. For one specific company name it also forces the admin account to a
 * fixed login. On login the entered password is turned into a stored form by the password helper.
 * That value, the name and the client IPv4 address go to the manager layer, whose error code
 * becomes either an alert or, on success, a Session["mg"] object and a redirect to main.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net;
using System.Net.NetworkInformation;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.adminm
{
    public class _default : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected Label biaoti;
        protected Label OA_projectA;
        protected TextBox tbUserName;
        protected TextBox tbPassword;
        protected LinkButton lbLogin;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected RegularExpressionValidator RegularExpressionValidator2;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected RegularExpressionValidator RegularExpressionValidator1;

        GARTATRO.BLL.LS_Manager adm = new GARTATRO.BLL.LS_Manager();
        private GARTATRO.BLL.LS_System systemBLL = new GARTATRO.BLL.LS_System();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// mg serves as the culture source (mg.cu()) for every number conversion here. On a
        /// successful login it is also the object stored in Session["mg"], which the other admin
        /// pages read.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        password psd = new password();
        GARTATRO.BLL.LS_Public publicBLL = new GARTATRO.BLL.LS_Public();
        GARTATRO.BLL.LS_OA01 OA01 = new GARTATRO.BLL.LS_OA01();
        
        /// <summary>
        /// The checks run only on the first GET. Postbacks go straight to the event handlers, and
        /// the labels keep their text from view state.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                GARTATRO.Model.ls_OA01info OA01info = OA01.OA01yrfjkyrddeyg59();
                // A positive nException from the OA01 lookup stops the load after an alert, so the
                // title labels stay unset.
                if (OA01info.nException > 0)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('数据库连接异常1，请检查。')</script>");
                    return;
                }

                // The system layer returns either "f", which skips the check, or a day count as
                // text. For example, "2" only alerts, "5" (above 3) also navigates the browser
                // away, and "0" or a negative count shows nothing.
                string time = systemBLL.date_dsgse329ewqdfssre05d();
                if (!time.Equals("f"))
                {
                    if (Convert.ToInt32(time, mg.cu()) > 0)
                    {
                        if (Convert.ToInt32(time, mg.cu()) > 3)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您的系统已超过使用期限" + time + "天。');window.location.href='http://www.vendor.example'</script>");
                        }
                        else
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您的系统已超过使用期限" + time + "天。')</script>");
                        }
                    }
                }
                Session["company"] = OA01info.company;
                // For this one company name the login fields are prefilled with admin/admin888,
                // shown as plain text and locked. The admin manager record is rewritten on every
                // first load so that these fixed credentials match it.
                if (OA01info.company == "江苏省XXXX机构")
                {
                    tbUserName.Text = "admin";
                    tbPassword.TextMode = TextBoxMode.SingleLine;
                    // This MD5 hash is the same value lbLogin_Click derives from the literal
                    // admin888, so the stored password and the login attempt agree.
                    string psdHSOAB01 = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile("admin888", "MD5");
                    tbPassword.Text = "admin888";
                    tbUserName.Enabled = false;
                    tbPassword.Enabled = false;
                    // Any exception from the reset is swallowed, and the page still loads with the
                    // locked fields.
                    try
                    {
                        string newPsd = psd.strPassword_m(tbUserName.Text.Trim(), psdHSOAB01);
                        dsinfo = adm.selectmanager_loginname("admin");
                        // If an admin row exists, its first column is read as the manager id and
                        // both the password and the profile fields are overwritten. Otherwise any
                        // record with the same ID number is deleted before a fresh admin row is
                        // inserted with that number.
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            trinfo = adm.updatemanager(Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0][0].ToString(), mg.cu()), newPsd);
                            trinfo = adm.updatemanager(Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0][0].ToString(), mg.cu()), "admin", "管理员", "1234567890", "超级管理员", "正常");
                        }
                        else
                        {
                            trinfo = adm.delmanager_zhengjian("1234567890");
                            trinfo = adm.inssmanager("admin", newPsd, "管理员", "1234567890", "超级管理员", "正常");
                        }
                    }
                    catch
                    {
                    }
                }
                // Both labels are filled back from the session values just set. Other admin pages
                // read the same session keys.
                Session["OA_projectA"] = publicBLL.Projectname();
                biaoti.Text = Session["company"].ToString();
                OA_projectA.Text = Session["OA_projectA"].ToString();
            }
        }

        /// <summary>
        /// Only the literal admin888 is replaced by its MD5 hash before it reaches strPassword_m,
        /// matching how Page_Load stored it. Any other password is passed on trimmed but as typed.
        /// </summary>
        protected void lbLogin_Click(object sender, EventArgs e)
        {
            string userName = tbUserName.Text.Trim();
            string Password = tbPassword.Text.Trim();
            if (Password.Equals("admin888"))
            {
                Password = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile("admin888", "MD5");
            }
            string _strId = psd.strPassword_m(userName, Password);
            // adminlogin receives the login name, the derived password string and the client IPv4
            // address, and reports the outcome in errormessage and testnum.
            GARTATRO.Model.ls_managersinfo mginfo = adm.adminlogin(userName, _strId, GetIP4Address());
            if (mginfo.nException > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常3。')</script>");
                return;
            }
            // The codes are: 1 for a wrong name or password, 2 for a wrong entry with testnum
            // tries left before the account is disabled, 3 for a disabled account, and 0 for
            // success. Any other code registers nothing.
            switch (mginfo.errormessage)
            {
                case 1: this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('登录名或密码错误')</script>"); break;
                case 2: this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('登录名或密码错误！如果您再连续 '+'" + mginfo.testnum.ToString() + "'+' 次错误输入密码，系统将禁用此账户。')</script>"); break;
                case 3: this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('用户被禁用。')</script>"); break;
                case 0:
                    // The manager's ID number, login, name and rank are copied into mg. The other
                    // pages test mgrank from this object for their role checks.
                    mg.mgid = mginfo.shenfenzheng;
                    mg.mglogin = mginfo.managersloginname;
                    mg.mgname = mginfo.managersname;
                    mg.mgrank = mginfo.rank;
                    Session["mg"] = mg;
                    GARTATRO.Model.ls_OA01info OA01info = OA01.OA01yrfjkyrddeyg59();
                    // The OA01 record is read again. When strstaffnum differs from the fixed value
                    // below, an alert naming the staffnum limit is registered that points the
                    // browser at the staff-deletion page.
                    if (OA01info.strstaffnum != "lsoafn3s07sd4sk3swk7wafosddaw4ahfcWFF8HGFAW3EAGHAWRdd17asd44d6gf5dfs9x1kfs3sddlg72wrfey8j7023v46g4h4h5frh21b356d7g8dfmr555g2fgg04ls5rre")
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统最大可容纳人数为" + OA01info.staffnum + "人，目前已经超过限制，请清理人员或联系软件供货商升级软件。');window.location.href='/admin/login_staff_del.aspx'</script>");
                    }
                    Response.Redirect("main.aspx");
                    break;
            }
        }

        public static string GetIP4Address()
        {
            string IP4Address = String.Empty;
            foreach (IPAddress IPA in Dns.GetHostAddresses(GetClientIP()))
            {
                if (IPA.AddressFamily.ToString() == "InterNetwork")
                {
                    IP4Address = IPA.ToString();
                    break;
                }
            }

            if (!string.IsNullOrWhiteSpace(IP4Address)) return IP4Address;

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

        /// <summary>
        /// 获取请求方IP
        /// </summary>
        public static string GetClientIP()
        {
            if (HttpContext.Current.Request.ServerVariables["HTTP_VIA"] != null)
            {
                return HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
            }
            else
            {
                return HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
            }
        }
}
}
