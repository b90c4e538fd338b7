/*
 * Runs the mobile login. Every load, postbacks included, reads the company and project names from
 * the OA settings into the session and the headings. On submit the password box is split on '|'
 * and the user name is resolved to an id. The id, the Password.Psd value and a client IPv4 address
 * then go to LSStaff.Login. On success an Mg is stored in Session["mg"] and the user is routed by
 * password strength, first-login tag and rank.
 */
using System;
using System.Net;

using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.m
{
    public partial class Default : System.Web.UI.Page
    {
        private readonly LsClass LsC = new LsClass();

        private readonly LSStaff staffBLL = new LSStaff();

        private readonly LSSystem systemBLL = new LSSystem();

        private readonly LSOA01 OA01 = new LSOA01();

        private readonly Mg mg = new Mg();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly Password psd = new Password();
        private readonly LSPublic publicBLL = new LSPublic();

        protected void Page_Load(object sender, EventArgs e)
        {
            //OA取得公司名，模块名
            var OAInfo = OA01.OA01yrfjkyrddeyg59();
            // A database error on the settings read stops the load before any session value is
            // set.
            if (OAInfo.Exception > 0) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('连接数据库异常1。')</script>"); return; }
            // When StaffNumA differs from the expected value, the session is emptied and a script
            // sends the top window to the quit page.
            if (!string.Equals(OAInfo.StaffNumA, "lsoafn3s07sd4sk3swk7wafosddaw4ahfcWFF8HGFAW3EAGHAWRdd17asd44d6gf5dfs9x1kfs3sddlg72wrfey8j7023v46g4h4h5frh21b356d7g8dfmr555g2fgg04ls5rre", StringComparison.Ordinal))
            {
                Session.RemoveAll(); //清空Session
                                     //跳转退出页
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/share/quit.htm'</script>");
            }

            //判断试用时间
            LsC.TestDays(Page);

            Session["company"] = OAInfo.Company;
            biaoti.Text = OAInfo.Company;
            Session["OA_projectA"] = publicBLL.ProjectName();

            GetIP4Address();

            dsinfo = systemBLL.SelectInformation(); //读取当前系统信息
            biaoti2.Text = Session["OA_projectA"].ToString();
            biaoti.Visible = true;
            // A defaultstyle_w of "2" replaces the company heading with a fixed title.
            if (string.Equals(dsinfo.Ds.Tables[0].Rows[0]["defaultstyle_w"].ToString(),"2", StringComparison.Ordinal)) { biaoti.Text = "brasanor"; }
        }

        /// <summary>
        /// 提交按钮事件
        /// </summary>
        [Obsolete]
        protected void BtSubmitClick(object sender, EventArgs e)
        {
            // Page_Load runs before this handler and normally sets OA_projectA; it stays unset
            // when that load stopped at the database error check.
            if(Session["OA_projectA"] == null) { Response.Redirect("Default.aspx"); }

            //截取页面传来的值
            var rarr = tbPassword.Text.Trim().Split('|');
            if (rarr.Length == 0) { return; }

            if (string.IsNullOrWhiteSpace(tbUserName.Text.Trim())) {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入用户名')</script>");
                return;
            } //用户名为空

            // An unknown user name gets the same message as a wrong password.
            var id = staffBLL.GetStaffId(tbUserName.Text.Trim());
            if (string.IsNullOrWhiteSpace(id))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('用户名或密码错误')</script>");
                return;
            } //id为空

            // The first part must be at least 32 characters; shorter input is rejected before
            // Login is called.
            if (rarr[0].Length < 32)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请规范输入密码。如密码无误，请使用最新版的edge或chrome浏览器。')</script>");
                return;
            } //密码格式不符合要求

            //返回 0:正常 2:登录失败 3:禁用
            var rstrArr = staffBLL.Login(id, psd.Psd(id, rarr[0]), GetIP4Address());

            // The status comes first in the result array. On "0", items 1 to 4 fill the Mg. On
            // "2", item 5 is the number of remaining attempts shown in the alert. Any other status
            // shows nothing.
            switch (rstrArr[0])
            {
                case "0":
                    mg.MgId = rstrArr[1];
                    mg.MgName = rstrArr[2];
                    mg.MgRank = rstrArr[3];
                    mg.MgdDep = rstrArr[4];
                    Session["mg"] = mg;
                    var passwordLength = Convert.ToInt16(rarr[1]);
                    var passwordStrength = Convert.ToInt16(rarr[2]);
                    // The strength rules apply only when the box held exactly seven parts. With a
                    // system strength of 3, "x|10|3|t|t|t|t" passes, while a length of 6, a
                    // strength of 2 or any "f" in parts 3 to 6 sends the user to the password
                    // page.
                    if (rarr.Length == 7)
                    {
                        if (passwordLength < 8 || passwordStrength < systemBLL.PasswordStrength() || rarr[3] == "f" || rarr[4] == "f" || rarr[5] == "f" || rarr[6] == "f")
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('登录成功，但密码强度过低，请重设密码。');window.location.href='/yw/StaffPassword.aspx'</script>");
                            return;
                        }
                    }
                    //根据登录人的身份跳转到不同的主页
                    if (string.Equals(staffBLL.GetPsdTag(mg.MgId), "0", StringComparison.Ordinal))
                    {
                        //跳转到强制改密界面
                        ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/m/MFirstLogin.aspx'</script>");
                        return;
                    }
                    // Rank is checked only after the strength and first-login checks, either of
                    // which can return first.
                    if (string.Equals(mg.MgRank, "其他", StringComparison.Ordinal))
                    {
                        Response.Redirect("/m/MainOther.aspx");
                        return;
                    }
                    Response.Redirect("Main.aspx");
                    break;
                case "2":
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('登录名或密码错误！如果您再连续 '+'" + rstrArr[5] + "'+' 次错误输入密码，系统将禁用此账户。')</script>");
                    break;
                case "3":
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('用户被禁用。')</script>");
                    break;
            }
        }

        /// <summary>
        /// 获取IP地址
        /// </summary>
        /// <returns>IP地址，字符型</returns>
        public static string GetIP4Address()
        {
            var IP4Address = string.Empty;

            // The client address from the request is resolved through DNS, and its first IPv4
            // (InterNetwork) entry is used. If there is none, the server's own host addresses are
            // tried, and an empty string is returned when neither has one.
            foreach (IPAddress IPA in Dns.GetHostAddresses(System.Web.HttpContext.Current.Request.UserHostAddress))
                if (IPA.AddressFamily.ToString() == "InterNetwork")
                {
                    IP4Address = IPA.ToString();
                    break;
                }

            if (!string.IsNullOrWhiteSpace(IP4Address)) { return IP4Address; }

            foreach (IPAddress IPA in Dns.GetHostAddresses(Dns.GetHostName()))
                if (IPA.AddressFamily.ToString() == "InterNetwork")
                {
                    IP4Address = IPA.ToString();
                    break;
                }
            return IP4Address;
        }
    }
}
