/*
 * Runs the administrator login page. On the first load it reads company, project and style
 * settings from the business layer, puts the company and project names in session and shows them
 * in the heading labels. On submit it checks the user name and the pipe-separated password field,
 * then calls adm.Login with the client's IPv4 address from GetIP4Address. It branches on the
 * status code in element 0 of the result. On success it stores the Mg object in Session["mg"], may
 * warn about the staff limit or a weak password, and sends the top window to a Main.aspx path
 * chosen from OA01.ComponentsBL().
 */
using System;
using System.Globalization;
using System.Net;
using System.Resources;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.admin
{
    public partial class Default : Page
    {
        /// <summary>
        /// Loads strings from the "web.App_Code.tips" resources in the running assembly. It is read
        /// only for key "c1" in Page_Load.
        /// </summary>
        private readonly ResourceManager resource = new ResourceManager("web.App_Code.tips",
            System.Reflection.Assembly.GetExecutingAssembly());

        private readonly LSManager adm = new LSManager();
        private readonly LSSystem systemBLL = new LSSystem();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly Mg mg = new Mg();
        private readonly Password psd = new Password();
        private readonly LSPublic publicBLL = new LSPublic();
        private readonly LSOA01 OA01 = new LSOA01();
        private readonly LsClass LsC = new LsClass();

        [Obsolete]
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first GET, so postbacks from the submit button keep the labels and
            // session values already set.
            if (!Page.IsPostBack)
            {
                var mginfo = OA01.OA01yrfjkyrddeyg59();
                LsC.TestDays(Page);
                // BtSubmitClick treats a missing Session["OA_projectA"] as an expired page, so
                // both values must be stored here before any submit.
                Session["company"] = mginfo.Company;
                Session["OA_projectA"] = publicBLL.ProjectName();
                biaoti.Text = Session["company"].ToString();
                OA_projectA.Text = Session["OA_projectA"].ToString();
                dsinfo = systemBLL.SelectInformation();
                var strings = OA01.ComponentsBL();
                // Reads column defaultstyle_w from the first row of the first table. The override
                // applies only when it is exactly "2" under an ordinal comparison.
                if (string.Equals(dsinfo.Ds.Tables[0].Rows[0]["defaultstyle_w"].ToString(), "2",
                        StringComparison.Ordinal))
                {
                    // If ComponentsBL returns two elements, the heading becomes "brasanor"
                    // followed by the project name. With any other count it becomes the resource
                    // string c1.
                    biaoti.Text = strings.Length == 2 ? "brasanor" + Session["OA_projectA"] : resource.GetString("c1", CultureInfo.CurrentCulture);
                    OA_projectA.Text = "";
                }
            }
        }

        [Obsolete]
        protected void BtSubmitClick(object sender, ImageClickEventArgs e)
        {
            // Page_Load is the only place that sets the project name, so the page is reloaded to
            // run Page_Load again before any login is attempted.
            if (Session["OA_projectA"] == null)
            {
                Response.Redirect("Default.aspx");
            }

            var user = tbUserName.Text.Trim();
            // The password box is expected to hold fields separated by '|'. Example: a
            // 32-character value followed by "|10|3|t|t|t|t" splits into seven elements.
            var tgetPasswordArray = tbPassword.Text.Trim().Split('|');
            if (tgetPasswordArray.Length == 0) return;
            // Only the true case has a branch: an empty or blank user name shows "please enter
            // user name" and stops.
            switch (string.IsNullOrWhiteSpace(tbUserName.Text.Trim()))
            {
                case true:
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入用户名')</script>");
                    return;
            }

            // If element 0 is shorter than 32 characters, the alert asks for proper input or the
            // newest Edge or Chrome, and the login stops.
            if (tgetPasswordArray[0].Length < 32)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('请规范输入密码。如密码无误，请使用最新版的edge或chrome浏览器。')</script>");
                return;
            }

            // The server-side login receives psd.PasswordM of the user and element 0, not the raw
            // field. The returned array's element 0 is "0" for success, "1" for a wrong name or
            // password, "2" for a wrong password with the remaining tries in element 4, and "3"
            // for a disabled user. Any other code shows nothing.
            var logininfo = adm.Login(user, psd.PasswordM(user, tgetPasswordArray[0]), GetIP4Address());
            switch (logininfo[0])
            {
                case "0":
                {
                    mg.MgLogin = user;
                    mg.MgName = logininfo[1];
                    mg.MgId = logininfo[2];
                    mg.MgRank = logininfo[3];
                    // Session["mg"] is what the other pages check before they run; without it they
                    // redirect to /Default.aspx.
                    Session["mg"] = mg;
                    var mginfo = OA01.OA01yrfjkyrddeyg59();

                    // When StaffNumA differs from the fixed literal, the alert reports the
                    // StaffNum limit as exceeded and navigates to LStaffDel.aspx.
                    if (mginfo.StaffNumA != "lsoafn3s07sd4sk3swk7wafosddaw4ahfcWFF8HGFAW3EAGHAWRdd17asd44d6gf5dfs9x1kfs3sddlg72wrfey8j7023v46g4h4h5frh21b356d7g8dfmr555g2fgg04ls5rre")
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('系统最大可容纳人数为" + mginfo.StaffNum +
                            "人，目前已经超过限制，请清理人员或联系软件供货商升级软件。');window.location.href='LStaffDel.aspx'</script>");
                    var passwordLength = Convert.ToInt16(tgetPasswordArray[1]);
                    var passwordStrength = Convert.ToInt16(tgetPasswordArray[2]);
                    // The strength check runs only when there are exactly seven fields. Example:
                    // "…|6|4|t|t|t|t" fails because 6 < 8, and the user is sent to
                    // LManagerPassword.aspx. The check also fails when the strength is below
                    // systemBLL.PasswordStrength() or when any of fields 3 to 6 equals "f".
                    if (tgetPasswordArray.Length == 7)
                    {
                        if (passwordLength < 8 || passwordStrength < systemBLL.PasswordStrength() || tgetPasswordArray[3] == "f" ||
                            tgetPasswordArray[4] == "f" || tgetPasswordArray[5] == "f" || tgetPasswordArray[6] == "f")
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "",
                                "<script>alert('登录成功，但密码强度过低，请重设密码。');window.location.href='/admin/LManagerPassword.aspx'</script>");
                        }
                    }

                    // Every script on this page is registered with the same type and an empty key,
                    // so only the first one registered in a request is rendered. An earlier
                    // staff-limit or weak-password script replaces this redirect, and that script
                    // navigates by itself.
                    var strings = OA01.ComponentsBL();
                    if (strings.Length == 2)
                        ClientScript.RegisterStartupScript(GetType(), "",
                            "<script language=javascript>window.top.location.href='/navigation/" + strings[1] +
                            "/admin/Main.aspx'</script>");
                    else
                        ClientScript.RegisterStartupScript(GetType(), "",
                            "<script language=javascript>window.top.location.href='/navigation/admin/Main.aspx'</script>");

                    break;
                }
                case "1":
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('用户名或密码错误。')</script>");
                    break;
                case "2":
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('登录名或密码错误！如果您再连续 '+'" + logininfo[4] + "'+' 次错误输入密码，系统将禁用此账户。')</script>");
                    break;
                case "3":
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('用户被禁用。')</script>");
                    break;
            }
        }

        public static string GetIP4Address()
        {
            var ip4 = string.Empty;
            foreach (var ipa in Dns.GetHostAddresses(GetClientIP()))
            {
                // "InterNetwork" is the AddressFamily name for IPv4.
                if (ipa.AddressFamily.ToString() != "InterNetwork") continue;
                ip4 = ipa.ToString();
                break;
            }

            if (!string.IsNullOrWhiteSpace(ip4)) return ip4;

            // Only this second lookup is guarded. A SocketException here leaves ip4 empty instead
            // of failing the login.
            try
            {
                foreach (var ipa in Dns.GetHostEntry(GetClientIP()).AddressList)
                {
                    if (ipa.AddressFamily.ToString() != "InterNetwork") continue;
                    ip4 = ipa.ToString();
                    break;
                }
            }
            catch (System.Net.Sockets.SocketException)
            {
            }

            return ip4;
        }

        /// <summary>
        /// Depends on HttpContext.Current, so it works only during a request. It gives the address
        /// of the direct peer.
        /// </summary>
        public static string GetClientIP()
        {
            return HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
        }
    }
}
