/*
 * Login page. Page_Load runs the trial-day check, stores the company and project names in Session
 * for later pages, and picks the header title from the default-style setting. LbLoginClick checks
 * the '|'-separated password segments and calls adm.Login with the client's IPv4 address. On
 * success it stores an Mg object in Session["mg"], which Main and Staff require, then redirects to
 * Main.aspx.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Net;
using System.Reflection;
using System.Resources;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.adminm
{
    public partial class Default : Page
    {

        private readonly ResourceManager resource = new ResourceManager("web.App_Code.tips", Assembly.GetExecutingAssembly());

        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSManager adm = new LSManager();
        private readonly LSSystem systemBLL = new LSSystem();
        private readonly Mg mg = new Mg();
        private readonly Password psd = new Password();
        private readonly LSPublic publicBLL = new LSPublic();
        private readonly LSOA01 OA01 = new LSOA01();
        private readonly LsClass LsC = new LsClass();

        [Obsolete]
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                LSOA01info OA01v = OA01.OA01yrfjkyrddeyg59();

                LsC.TestDays(Page);

                // Staff.aspx later builds its title from Session["company"].
                Session["company"] = OA01v.Company;
                Session["OA_projectA"] = publicBLL.ProjectName();

                biaoti.Text = Session["company"].ToString();
                OA_projectA.Text = Session["OA_projectA"].ToString();

                dsinfo = systemBLL.SelectInformation();

                string[] comp = OA01.ComponentsBL();

                // With default style "2", the title becomes a fixed prefix plus the project name
                // when ComponentsBL returns exactly two entries, otherwise the c1 resource string;
                // the project label is then cleared.
                if (string.Equals(dsinfo.Ds.Tables[0].Rows[0]["defaultstyle_w"].ToString(), "2", StringComparison.Ordinal))
                {
                    if (comp.Length == 2)
                    {
                        biaoti.Text = "云启" + Session["OA_projectA"].ToString();
                    }
                    else
                    {
                        biaoti.Text = resource.GetString("c1", System.Globalization.CultureInfo.CurrentCulture);
                    }


                    OA_projectA.Text = "";
                }
            }
        }

        [Obsolete]
        protected void LbLoginClick(object sender, EventArgs e)
        {
            // A missing OA_projectA means the session setup from Page_Load is gone, so the login
            // restarts from a fresh page load.
            if (Session["OA_projectA"] == null)
            {
                Response.Redirect("Default.aspx");
            }


            string strUserName = tbUserName.Text.Trim();

            // Segment [0] is the value passed to the password check and must be at least 32
            // characters long. Segments [1] and [2] are compared with 8 and with the configured
            // strength, and when there are seven segments, [3] to [6] are flags where "f" fails.
            string[] nPsd = tbPassword.Text.Trim().Split(new char[] { '|' });

            if (nPsd.Length == 0)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(tbUserName.Text.Trim()))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入用户名')</script>");
                return;
            }

            if (nPsd[0].Length < 32)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请规范输入密码。如密码无误，请使用最新版的edge或chrome浏览器。')</script>");
                return;
            }

            // Login returns a string array whose [0] is a status: "0" is success with name, id and
            // rank in [1] to [3]; "1" is wrong credentials; "2" is wrong credentials with the
            // remaining attempts in [4]; "3" is a disabled account.
            string[] nString = adm.Login(strUserName, psd.PasswordM(strUserName, nPsd[0]), GetIP4Address());

            if (nString[0] == "0")
            {
                mg.MgLogin = strUserName;
                mg.MgName = nString[1];
                mg.MgId = nString[2];
                mg.MgRank = nString[3];

                Session["mg"] = mg;


                LSOA01info OA01v = OA01.OA01yrfjkyrddeyg59();

                // Same fixed-string comparison as the settings page. Here it only adds an alert
                // that points to LStaffDel.aspx, and the login itself continues.
                if (OA01v.StaffNumA != "lsoafn3s07sd4sk3swk7wafosddaw4ahfcWFF8HGFAW3EAGHAWRdd17asd44d6gf5dfs9x1kfs3sddlg72wrfey8j7023v46g4h4h5frh21b356d7g8dfmr555g2fgg04ls5rre")
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('系统最大可容纳人数为" + OA01v.StaffNum + "人，目前已经超过限制，请清理人员或联系软件供货商升级软件。');window.location.href='LStaffDel.aspx'</script>");
                }



                // Convert.ToInt16 throws when a segment is missing or not numeric.
                int intPsdStr = Convert.ToInt16(nPsd[1]);
                int intPsdStength = Convert.ToInt16(nPsd[2]);


                if (nPsd.Length == 7)
                {
                    // Example with a configured strength of 2 and segments hash|10|3|t|t|f|t: 10 ≥
                    // 8 and 3 ≥ 2, but [5] is "f", so the reset-password prompt is registered.
                    if (intPsdStr < 8 || intPsdStength < systemBLL.PasswordStrength() || nPsd[3] == "f" || nPsd[4] == "f" || nPsd[5] == "f" || nPsd[6] == "f")
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('登录成功，但密码强度过低，请重设密码。');window.location.href='/admin/LManagerPassword.aspx'</script>");
                    }
                }
                Response.Redirect("Main.aspx");
            }
            else if (nString[0] == "1")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('用户名或密码错误。')</script>");
            }
            else if (nString[0] == "2")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('登录名或密码错误！如果您再连续 '+'" + nString[4] + "'+' 次错误输入密码，系统将禁用此账户。')</script>");
            }
            else if (nString[0] == "3")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('用户被禁用。')</script>");
            }
        }

        /// <summary>
        /// Resolves REMOTE_ADDR through DNS and returns its first InterNetwork (IPv4) address; for
        /// an IP literal, GetHostAddresses yields that address itself, so an IPv4 client comes back
        /// unchanged.
        /// </summary>
        public static string GetIP4Address()
        {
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
            {
                return IP4Address;
            }

            // When no IPv4 address was found, for example for an IPv6 client, GetHostEntry is
            // tried; a SocketException is swallowed and the result stays an empty string.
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
            return HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
        }


    }
}
