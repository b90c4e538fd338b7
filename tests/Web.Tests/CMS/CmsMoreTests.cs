using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using CMS.BLL;
using GARTATRO.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>Include files, tag reference, trial application, trial status, desk and frames.</summary>
    [Collection("Site")]
    public class CmsMoreTests
    {
        public CmsMoreTests()
        {
            Cms.Ready();
        }

        /// <summary>LInclude makes a new include file and saves its text; the same name again is refused; 删除文件 removes it.</summary>
        [Fact]
        public void IncludeFileAddedSavedAndDeleted()
        {
            string name = Base.Unique("inc");
            string file = Path.Combine(Base.RepoRoot, "Web", "src", "template", "include", name);
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/cms/LInclude.aspx");
                Assert.True(page.Requires("TbAdd"));
                Page edit = Mod.Fine(site.Click(page, "BtAdd", Mod.Values("TbAdd", name)));
                page = Mod.Fine(site.Click(edit, "BtSave", Mod.Values("HiddenField1", "<div>" + name + "</div>")));
                Assert.Equal("<div>" + name + "</div>", File.ReadAllText(file));
                Assert.Contains("模板文件已存在", Mod.Fine(site.Click(page, "BtAdd", Mod.Values("TbAdd", name))).Alerts);
                Match link = Regex.Match(page.Html, @"__doPostBack\((?:'|&#39;)BulletedList1(?:'|&#39;),(?:'|&#39;)(\d+)(?:'|&#39;)\)""[^>]*>" + name + "<");
                page = Mod.Fine(site.ClickLink(page, "BulletedList1", null, link.Groups[1].Value));
                Assert.Contains("\\u003cdiv\\u003e" + name, page.Html);
                Mod.Fine(site.Click(page, "BtFileDel"));
            }
            Assert.False(File.Exists(file));
        }

        /// <summary>LTemplateTag lists the template tags with what each inserts.</summary>
        [Fact]
        public void TagReferenceListed()
        {
            using (Site site = Base.Admin())
            {
                string html = Mod.Open(site, "/cms/LTemplateTag.aspx").Html;
                Assert.Contains("{cms:channelname}", html);
                Assert.Contains("当前栏目名称", html);
            }
        }

        /// <summary>
        /// On the public trial page a visitor asks for a code by e-mail (sent through the SMTP sink); a wrong
        /// code is refused, the right one opens the form, which needs a product and stores the request.
        /// </summary>
        [Fact]
        public void VisitorAppliesForTrialByEmail()
        {
            string email = Base.Unique("trial") + "@example.com";
            LSEmail mail = new LSEmail();
            DataRow old = mail.SelectEmailSet().Rows[0];
            Func<string, string> o = c => old[c].ToString();
            string port = Environment.GetEnvironmentVariable("SMTP_PORT");
            bool had = new LSPublic().ExistValue("ls_messagetype", "messagetype", "邮件");
            if (!had) Mod.Ok(new LSMessageType().UpdateMessageType("邮件", 9));
            try
            {
                Assert.Equal(1, mail.UpdateEmailSet("oa@example.com", "", "", "127.0.0.1", string.IsNullOrEmpty(port) ? "2525" : port, "LSOA",
                    o("testemail"), o("testnote"), o("testtime")).SuccessRows);
                using (Site site = new Site())
                {
                    Page page = Mod.Open(site, "/cms/trial/Default.aspx");
                    if (page.Field("tbEmail") == null)
                        page = Mod.Fine(site.ClickLink(page, "RadioButtonList1$1", Mod.Values("RadioButtonList1", "邮件申请")));
                    page = Mod.Fine(site.Click(page, "BtForgetEmail", Mod.Values("tbEmail", email)));
                    string code = Mod.Text("SELECT authorizationcode FROM cms_softtrialapply WHERE contact=@p0", email);
                    Assert.Contains("验证未通过，请检查您收到的授权码。", Mod.Fine(site.Click(page, "BtYanzheng", Mod.Values("tbYanzheng", "1"))).Alerts);
                    page = Mod.Fine(site.Click(page, "BtYanzheng", Mod.Values("tbYanzheng", code)));
                    var values = Mod.Values("TbCom", "丙公司" + email, "TbContacts", "王五", "TbDays", "20");
                    Assert.Contains("请选择要测试的软件。", Mod.Fine(site.ClickLink(page, "LbtSubmit", values)).Alerts);
                    values["CblSoftList$1"] = "设备管理系统";
                    Assert.Contains(Mod.Fine(site.ClickLink(page, "LbtSubmit", values)).Alerts, a => a.StartsWith("提交成功"));
                }
            }
            finally
            {
                mail.UpdateEmailSet(o("emailname"), o("username"), "", o("smtpname"), o("smtpport"), o("emailsign"), o("testemail"), o("testnote"), o("testtime"));
                if (!had) new LSMessageType().DelMessage("邮件");
            }
            Assert.Equal("设备管理系统|丙公司" + email + "|20", Mod.Text("SELECT softname + '|' + company + '|' + CONVERT(nvarchar(10), days) FROM cms_softtrialapply WHERE contact=@p0", email));
            string dir = Path.Combine(Base.RepoRoot, "run", "mail");
            bool sent = false;
            for (int i = 0; i < 20 && !sent; i++)
            {
                sent = Directory.Exists(dir) && Directory.GetFiles(dir).Any(f => File.ReadAllText(f).Contains(email));
                if (!sent) Thread.Sleep(250);
            }
            Assert.True(sent, "no code sent to " + email);
        }

        /// <summary>
        /// With the SMS channel on, a visitor asks for a code by SMS (recorded by the SMS stand-in); the code
        /// opens the form, the request is stored as 短信, and 申请查询 finds it with the mobile number and the code.
        /// </summary>
        [Fact]
        public void VisitorAppliesForTrialBySms()
        {
            string mobile = Base.Unique("1");
            bool had = new LSPublic().ExistValue("ls_messagetype", "messagetype", "短信");
            if (!had) Mod.Ok(new LSMessageType().UpdateMessageType("短信", 8));
            object provider = new LSPublic().Rows("ls_smslist", "status", "T") > 0 ? null
                : Mod.Scalar("INSERT INTO ls_smslist (smsname, userid, passwd, status, channel, sign) VALUES ('腾讯', '1400000001', 'k', 'T', '100001', '星河'); SELECT SCOPE_IDENTITY()");
            string outbox = Environment.GetEnvironmentVariable("SMS_OUTBOX");
            outbox = Path.Combine(string.IsNullOrWhiteSpace(outbox) ? Path.GetTempPath() : outbox, "sms-outbox.log");
            try
            {
                using (Site site = new Site())
                {
                    Page page = Mod.Open(site, "/cms/trial/Default.aspx");
                    if (page.Field("tbMobile") == null)
                        page = Mod.Fine(site.ClickLink(page, Mod.ItemOf(page, "RadioButtonList1", "短信申请"), Mod.Values("RadioButtonList1", "短信申请")));
                    page = Mod.Fine(site.Click(page, "BtForget", Mod.Values("tbMobile", mobile)));
                    string line = File.Exists(outbox) ? File.ReadAllLines(outbox).LastOrDefault(l => l.Contains(mobile)) : null;
                    Assert.NotNull(line);
                    string code = line.Split('\t').Last();
                    Assert.Matches("^[0-9]{6}$", code);
                    page = Mod.Fine(site.Click(page, "BtYanzheng", Mod.Values("tbYanzheng", code)));
                    var values = Mod.Values("TbCom", "戊公司" + mobile, "TbContacts", "孙七", "TbDays", "10", "CblSoftList$2", "维修管理系统");
                    Assert.Contains(Mod.Fine(site.ClickLink(page, "LbtSubmit", values)).Alerts, a => a.StartsWith("提交成功"));
                    page = Mod.Open(site, "/cms/trial/trialview/Default.aspx");
                    Assert.Contains("戊公司" + mobile, Mod.Fine(site.Click(page, "BtForget", Mod.Values("tbMobile", mobile, "tbYanzheng", code))).Html);
                }
            }
            finally
            {
                if (provider != null) Mod.Scalar("DELETE FROM ls_smslist WHERE id=@p0", provider);
                if (!had) new LSMessageType().DelMessage("短信");
            }
            Assert.Equal("短信", Mod.Text("SELECT type FROM cms_softtrialapply WHERE contact=@p0", mobile));
        }

        /// <summary>On trialview a wrong code is refused with the tries left; contact and code show the request.</summary>
        [Fact]
        public void ApplicantViewsTrialWithCode()
        {
            string contact = Base.Unique("v") + "@example.com";
            CMSSofttrialapply trial = new CMSSofttrialapply();
            string id = trial.Ins("邮箱", contact, "654321");
            Mod.Ok(trial.Up(id, "设备管理系统", "15", "乙公司" + contact, "李四", ""));
            using (Site site = new Site())
            {
                Page page = Mod.Open(site, "/cms/trial/trialview/Default.aspx");
                Assert.Contains("登录失败。你还可以尝试9次", Mod.Fine(site.Click(page, "BtForget", Mod.Values("tbMobile", contact, "tbYanzheng", "000000"))).Alerts);
                Assert.Contains("乙公司" + contact, Mod.Fine(site.Click(page, "BtForget", Mod.Values("tbMobile", contact, "tbYanzheng", "654321"))).Html);
            }
            Assert.Equal("1", Mod.Text("SELECT COUNT(*) FROM cms_loginlog WHERE account=@p0 AND state='err'", contact));
            Assert.Equal("1", Mod.Text("SELECT COUNT(*) FROM cms_loginlog WHERE account=@p0 AND state='ok'", contact));
        }

        /// <summary>The eleventh wrong code in a row locks the contact from that IP; the right code is then refused too.</summary>
        [Fact]
        public void RepeatedWrongCodesLockTheContact()
        {
            string contact = Base.Unique("l") + "@example.com";
            CMSSofttrialapply trial = new CMSSofttrialapply();
            Mod.Ok(trial.Up(trial.Ins("邮箱", contact, "112233"), "设备管理系统", "15", "丁公司" + contact, "赵六", ""));
            using (Site site = new Site())
            {
                Page page = Mod.Open(site, "/cms/trial/trialview/Default.aspx");
                Page answer = null;
                for (int i = 0; i < 11; i++) answer = Mod.Fine(site.Click(page, "BtForget", Mod.Values("tbMobile", contact, "tbYanzheng", "000000")));
                Assert.Contains(answer.Alerts, a => a.StartsWith("该账号已经锁定"));
                answer = Mod.Fine(site.Click(page, "BtForget", Mod.Values("tbMobile", contact, "tbYanzheng", "112233")));
                Assert.Contains(answer.Alerts, a => a.StartsWith("该账号已经锁定"));
                Assert.DoesNotContain("丁公司" + contact, answer.Html);
            }
            Assert.Equal("1", Mod.Text("SELECT COUNT(*) FROM cms_iplock WHERE account=@p0", contact));
        }

        /// <summary>The desk sends 内容管理 to LContent; the menu leads to the desk; the frame refuses without the licence's cms component and clears the session.</summary>
        [Fact]
        public void DeskLeadsToPagesAndFrameRefusedWithoutLicence()
        {
            using (Site site = Base.Admin())
            {
                Assert.Equal("/cms/LContent.aspx", site.ClickImage(Mod.Open(site, "/cms/Desk.aspx"), "imgContent").Url.AbsolutePath);
                Assert.Contains("/cms/Desk.aspx", Mod.Open(site, "/navigation/cms/admin/Left.aspx").Html);
                Assert.Contains("您没有CMS模块使用权限。", Mod.Open(site, "/navigation/cms/admin/Main.aspx").Alerts);
                Assert.EndsWith("/Default.aspx", site.Get("/cms/Desk.aspx").Url.AbsolutePath);
            }
        }
    }
}
