using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using GARTATRO.BLL;
using Web.Tests.CG;
using Xunit;

namespace Web.Tests
{
    /// <summary>Login styles and notices, IC and IM logins, forgotten password, manager log, open questionnaires, fund-quota lists, approvers' mail, the footer.</summary>
    [Collection("Site")]
    public class BaseJobsTests
    {
        /// <summary>Runs <paramref name="test"/> with the login style (LSystem's defaultstyle_w) and the contact tel set (null: kept), then puts the old ones back.</summary>
        private static void WithStyle(string style, Action test, string tel = null)
        {
            LSSystem system = new LSSystem();
            DataRow r = system.SelectInformation().Ds.Tables[0].Rows[0];
            Func<string, string, int> set = (s, t) => system.Up(r["department"].ToString(), t ?? r["tel"].ToString(), r["email"].ToString(), r["beian"].ToString(),
                r["logerrnum"].ToString(), r["stafflognum"].ToString(), r["managerlognum"].ToString(), r["yanzheng"].ToString(), s,
                r["A1"].ToString(), r["A2"].ToString(), r["passwordstrength"].ToString()).SuccessRows;
            Assert.Equal(1, set(style, tel));
            try { test(); }
            finally { set(r["defaultstyle_w"].ToString(), null); }
        }

        /// <summary>Runs <paramref name="test"/> with the IM (微信) channel on and its accounts set, then puts the old settings back.</summary>
        private static void WithWechat(Action test)
        {
            LSWechat wechat = new LSWechat();
            DataTable old = wechat.SelectWechat().Ds.Tables[0];
            bool had = new LSPublic().ExistValue("ls_messagetype", "messagetype", "微信");
            Mod.Ok(new LSMessageType().UpdateMessageType("微信", 3));
            Mod.Ok(wechat.InsWechat("wxmp01", "mpsecret", "wxopen01", "opensecret", "oa.example.com"));
            try { test(); }
            finally
            {
                if (!had) new LSMessageType().DelMessage("微信");
                if (old.Rows.Count > 0)
                {
                    DataRow o = old.Rows[0];
                    wechat.InsWechat(o["appid"].ToString(), o["appsecret"].ToString(), o["open_appid"].ToString(), o["open_appsecret"].ToString(), o["domain"].ToString());
                }
            }
        }

        /// <summary>With login style 2 the staff login moves to share/login2, where a right password opens the staff portal.</summary>
        [Fact]
        public void LoginStyleTwoPageLogsIn()
        {
            string id = Base.NewStaff();
            WithStyle("2", () =>
            {
                using (Site site = new Site())
                {
                    Page page = site.Get("/Default.aspx");
                    Assert.Equal("/share/login2/Default.aspx", page.Url.AbsolutePath);
                    Assert.False(page.IsServerError, page.Html);
                    page = site.ClickLink(page, "btSubmit", Mod.Values("tbUserName", id, "tbPassword", Site.LoginPassword(Base.Strong, id)));
                    Assert.False(page.IsServerError, page.Html);
                    Assert.Contains("window.top.location.href='/navigation/yw/Main.aspx'", page.Html);
                    Assert.Equal("/navigation/yw/Main.aspx", site.Get("/navigation/yw/Main.aspx").Url.AbsolutePath);
                }
            });
            Assert.NotEqual("0", Mod.Text("SELECT COUNT(*) FROM ls_stafflog WHERE [人员编号]=@p0", id));
        }

        /// <summary>
        /// Login style 1 lists the notices before login; one for 所有 opens with its content,
        /// one for a department is refused until login.
        /// </summary>
        [Fact]
        public void LoginStyleOneShowsNoticesForAll()
        {
            string all = Base.Unique("公告所有"), dep = Base.Unique("公告机构");
            LSNotice notices = new LSNotice();
            string a = notices.InsNotice(all, Uri.EscapeDataString("<p>正文" + all + "</p>"), "所有", "管理员", "1", "否").ToString();
            string b = notices.InsNotice(dep, Uri.EscapeDataString("<p>正文" + dep + "</p>"), "办公室", "管理员", "1", "否").ToString();
            try
            {
                WithStyle("1", () =>
                {
                    using (Site site = new Site())
                    {
                        Page page = site.Get("/Default.aspx");
                        Assert.Equal("/share/login1/Default.aspx", page.Url.AbsolutePath);
                        Assert.False(page.IsServerError, page.Html);
                        Assert.Contains(dep, page.Html);
                        Page view = site.ClickLink(page, "GridView1", argument: "Select$" + page.RowOf("GridView1", all));
                        Assert.Contains("正文" + all, view.Html);
                        view = site.ClickLink(page, "GridView1", argument: "Select$" + page.RowOf("GridView1", dep));
                        Assert.Contains("请登录后查看所属机构公告。", view.Alerts);
                        Assert.DoesNotContain("正文" + dep, view.Html);
                    }
                });
            }
            finally
            {
                notices.DelNotice(a);
                notices.DelNotice(b);
            }
        }

        /// <summary>On the IC kiosk page an unknown card logs no one in; a staff member's card opens the portal and is logged as an IC login.</summary>
        [Fact]
        public void IcCardLogsIn()
        {
            string id = Base.Unique("T"), card = Base.Unique("C");
            Mod.Ok(new LSStaff().Ins(id, "", new Password().Psd(id, Site.Md5(Base.Strong)), card, "刷卡" + id, "办公室", "无", "", ""));
            using (Site site = new Site())
            {
                site.Get("/Default.aspx");
                Page page = Mod.Fine(site.Get("/share/ic/Default.aspx"));
                Page wrong = Mod.Fine(site.Click(page, "Button1", Mod.Values("TextBox1", card + "x")));
                Assert.DoesNotContain("/navigation/yw/Main.aspx", wrong.Html);
                Assert.Equal("/Default.aspx", site.Get("/navigation/yw/Main.aspx").Url.AbsolutePath);
                page = Mod.Fine(site.Click(page, "Button1", Mod.Values("TextBox1", card)));
                Assert.Contains("window.top.location.href='/navigation/yw/Main.aspx'", page.Html);
                Assert.Contains("刷卡" + id, site.Get("/share/DefaultHead.aspx").Html);
            }
            Assert.Equal("IC", Mod.Text("SELECT [登录方式] FROM ls_stafflog WHERE [人员编号]=@p0", id));
        }

        /// <summary>
        /// With the IM login on, the login page's 微信登录 goes to the open platform with the
        /// bind page as callback; the sign-in service (a stand-in that knows no one) answers no user,
        /// so the callback refuses, binds nothing and logs no one in.
        /// </summary>
        [Fact]
        public void WechatLoginGoesOutAndUnknownCallbackBindsNothing()
        {
            string id = Base.NewStaff();
            WithWechat(() =>
            {
                using (Site site = new Site(followRedirects: false))
                {
                    Page page = site.Get("/Default.aspx");
                    Assert.Contains("lbWechat", page.Html);
                    page = site.ClickLink(page, "lbWechat");
                    Assert.StartsWith("https://open.weixin.qq.com/connect/qrconnect?appid=wxopen01&redirect_uri=http://oa.example.com/share/wechat/wechatbind/Default.aspx", page.Location.OriginalString);
                    page = Mod.Fine(site.Get("/share/wechat/wechatbind/Default.aspx?code=c" + id + "&state=login"));
                    Assert.Contains(page.Alerts, a => a.StartsWith("微信登录失败"));
                    page = site.ClickLink(page, "btSubmit", Mod.Values("tbUserName", id, "tbPassword", Site.LoginPassword(Base.Strong, id)));
                    Assert.Contains(page.Alerts, a => a.StartsWith("微信绑定失败"));
                    Assert.Equal(302, (int)site.Get("/navigation/yw/Main.aspx").Status);
                }
            });
            Assert.Equal("", Base.StaffField(id, "unionid"));
        }

        /// <summary>
        /// A logged-in staff member's binding 2-D code is a PNG (258 px); its callback with a code
        /// the IM service (stand-in) does not know binds no openid.
        /// </summary>
        [Fact]
        public void WechatBindingCodeImageAndUnknownCallback()
        {
            string id = Base.NewStaff();
            WithWechat(() =>
            {
                using (Site site = Base.Staff(id))
                using (HttpClient raw = new HttpClient(new HttpClientHandler { CookieContainer = site.Cookies }))
                {
                    byte[] png = raw.GetByteArrayAsync(site.Url("/share/wechat/GetCodeImg.aspx")).GetAwaiter().GetResult();
                    Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(png, 1, 3));
                    Assert.Equal(258, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
                }
                using (Site site = new Site())
                {
                    Page page = Mod.Fine(site.Get("/share/wechat/getuseropenid/Default.aspx?code=c" + id + "&state=id" + id));
                    Assert.Contains("微信绑定失败", page.Alerts);
                }
            });
            Assert.Equal("", Base.StaffField(id, "openid"));
        }

        /// <summary>A message to <paramref name="email"/> lands in the SMTP sink's folder (run/mail).</summary>
        private static void MailArrives(string email)
        {
            string mail = Path.Combine(Base.RepoRoot, "run", "mail");
            bool sent = false;
            for (int i = 0; i < 20 && !sent; i++)
            {
                sent = Directory.Exists(mail) && Directory.GetFiles(mail).Any(f => File.ReadAllText(f).Contains(email));
                if (!sent) Thread.Sleep(250);
            }
            Assert.True(sent, "no mail to " + email);
        }

        /// <summary>A staff member with an e-mail address, the e-mail channel on and SMTP at the sink; the forget page after 发送验证码.</summary>
        private static Page ForgetCodeSent(Site site, out string id, out string email)
        {
            email = Base.Unique("fg") + "@example.com";
            id = Base.Unique("T");
            Mod.Ok(new LSStaff().Ins(id, "", new Password().Psd(id, Site.Md5(Base.Strong)), "", "忘记" + id, "办公室", "无", "", email));
            string port = Environment.GetEnvironmentVariable("SMTP_PORT");
            Mod.Ok(new LSMessageType().UpdateMessageType("邮件", 1));
            Mod.Ok(new LSEmail().UpdateEmailSet("oa@example.com", "", "", "127.0.0.1", string.IsNullOrEmpty(port) ? "2525" : port, "LSOA", "", "", "09:05"));
            Page page = Mod.Fine(site.Get("/m/forget/Default.aspx"));
            page = Mod.Fine(site.ClickLink(page, "RadioButtonList1", Mod.Values("RadioButtonList1", "邮件找回")));
            page = Mod.Fine(site.ClickLink(page, "BtForget_Email", Mod.Values("tbEmail", email)));
            Assert.Empty(page.Alerts);
            Assert.Contains("tbYanzheng", page.Fields.Keys);
            return page;
        }

        /// <summary>A code is mailed to the staff member's address; with it they set a new password, which then logs in.</summary>
        [Fact]
        public void ForgottenPasswordResetByEmailCode()
        {
            const string fresh = "Fg#8kLm2";
            string id, email;
            using (Site site = new Site())
            {
                Page page = ForgetCodeSent(site, out id, out email);
                MailArrives(email);
                string code = Mod.Text("SELECT [找回码] FROM ls_staff WHERE [人员编号]=@p0", id).Split('|')[0];
                page = Mod.Fine(site.ClickLink(page, "BtYanzheng", Mod.Values("tbYanzheng", code)));
                Assert.Contains("LbtSubmit", page.Html);
                page = Mod.Fine(site.ClickLink(page, "LbtSubmit", Mod.Values("tbPassword", Site.Md5(fresh), "tbPasswordRepeat", Site.Md5(fresh))));
                Assert.Contains("密码重设成功。您的登录账号为：" + id, page.Html);
            }
            Assert.Equal(new Password().Psd(id, Site.Md5(fresh)), Base.StaffField(id, "密码"));
            using (Site site = new Site())
            {
                Assert.Contains("/navigation/yw/Main.aspx", Base.LoginStaff(site, id, fresh).Html);
            }
        }

        /// <summary>A wrong code is refused and the password stays.</summary>
        [Fact]
        public void ForgottenPasswordWrongCodeRefused()
        {
            string id, email;
            using (Site site = new Site())
            {
                Page page = ForgetCodeSent(site, out id, out email);
                string code = Mod.Text("SELECT [找回码] FROM ls_staff WHERE [人员编号]=@p0", id).Split('|')[0];
                page = Mod.Fine(site.ClickLink(page, "BtYanzheng", Mod.Values("tbYanzheng", code == "123456" ? "654321" : "123456")));
                Assert.Contains("验证码错误。", page.Alerts);
                Assert.DoesNotContain("LbtSubmit", page.Html);
            }
            Assert.Equal(new Password().Psd(id, Site.Md5(Base.Strong)), Base.StaffField(id, "密码"));
        }

        /// <summary>A manager's login shows in the manager login log.</summary>
        [Fact]
        public void ManagerLoginShowsInLog()
        {
            string login = Base.NewManager();
            using (Site site = new Site())
            {
                Base.LoginAdmin(site, login, Base.Strong);
            }
            Assert.NotEqual("0", Mod.Text("SELECT COUNT(*) FROM ls_managerlog WHERE managersloginname=@p0", login));
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/admin/LManagerLog.aspx");
                Assert.True(page.RowOf("GridView1", login) >= 0, page.Html);
            }
        }

        /// <summary>A visitor answers a public questionnaire on the mobile page; a required question left empty saves nothing.</summary>
        [Fact]
        public void VisitorAnswersMobileQuestionnaire()
        {
            Dc.Ready();
            string dcid = Dc.Open(Base.Unique("移动问卷"), "您的建议", "公开调查");
            string answer = Base.Unique("建议");
            using (Site site = new Site())
            {
                Page page = Mod.Open(site, "/m/dcopen/Default.aspx?id=" + dcid);
                Assert.Contains("您的建议", page.Html);
                Assert.Contains("您的建议为必须完成项。", Mod.Fine(site.Click(page, "btSave")).Alerts);
                Assert.Equal("0:", Dc.Answers(dcid));
                Mod.Fine(site.Click(page, "btSave", Mod.Values("DataList1$ctl00$tbItem", answer)));
            }
            Assert.Equal("1:" + answer, Dc.Answers(dcid));
        }

        /// <summary>The fund-quota search page's drop-downs list the years and every payment method as "code name".</summary>
        [Fact]
        public void ZbSearchListsPaymentMethods()
        {
            Zb.Ready();
            string code = Base.Unique("9");
            Mod.Ok(new ZB.BLL.ZBSystem().InsDsbursetype(code, "方式" + code));
            string member = Zb.Member(Zb.Agency(), "查询");
            using (Site site = Base.Staff(member))
            {
                Page page = Mod.Open(site, "/zb/show/search/SearchA.aspx");
                string list = Regex.Match(page.Html, "<select[^>]*DdlDisburseType.*?</select>", RegexOptions.Singleline).Value;
                Assert.Contains(">所有支付方式<", list);
                Assert.Contains("value=\"" + code + "\">" + code + " 方式" + code + "<", list);
                Assert.Equal(int.Parse(Mod.Text("SELECT COUNT(*) FROM zb_disbursetype")) + 1, Regex.Matches(list, "<option").Count);
                Assert.Contains(DateTime.Now.Year.ToString(), Regex.Match(page.Html, "<select[^>]*DdlYears.*?</select>", RegexOptions.Singleline).Value);
            }
        }

        /// <summary>
        /// When an applicant submits a purchase application, CgClass mails the reviewer by their
        /// first enabled channel that has an address (e-mail here).
        /// </summary>
        [Fact]
        public void CgApplicationMailsReviewer()
        {
            Cg.Ensure();
            string email = Base.Unique("rv") + "@example.com", port = Environment.GetEnvironmentVariable("SMTP_PORT");
            Mod.Ok(new LSMessageType().UpdateMessageType("邮件", 1));
            Mod.Ok(new LSEmail().UpdateEmailSet("oa@example.com", "", "", "127.0.0.1", string.IsNullOrEmpty(port) ? "2525" : port, "LSOA", "", "", "09:05"));
            Mod.Scalar("UPDATE ls_staff SET [邮箱]=@p0 WHERE [人员编号]=@p1", email, Cg.Reviewer);
            try
            {
                using (Site site = Base.Staff(Cg.Applicant))
                {
                    Page page = site.Click(site.Get("/cg/show/application/Application.aspx"), "btAddList", Cg.Values("tbTitle", Base.Unique("申请")));
                    page = site.Click(page, "btTijiao", Cg.Values("tbProject", "电脑", "tbNumber", "1", "ddlUnit", "台", "tbPrice", "1500", "tbUser", "使用人"));
                    Mod.Fine(site.Click(page, "btCheck"));
                }
            }
            finally
            {
                Mod.Scalar("UPDATE ls_staff SET [邮箱]='' WHERE [人员编号]=@p0", Cg.Reviewer);
            }
            MailArrives(email);
        }

        /// <summary>The footer (share/Foot) shows the contact details only under a licence: with LSOA01 refusing it stays empty.</summary>
        [Fact]
        public void FooterStaysEmptyWithoutLicence()
        {
            string tel = Base.Unique("0571");
            WithStyle("0", () =>
            {
                using (Site site = new Site())
                {
                    Page page = Mod.Fine(site.Get("/Default.aspx"));
                    Assert.Contains("<div class=\"foot\">", page.Html);
                    Assert.DoesNotContain(tel, page.Html);
                }
                Assert.Equal(tel, new LSSystem().SelectInformation().Ds.Tables[0].Rows[0]["tel"].ToString());
            }, tel);
        }
    }
}
