using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using GARTATRO.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>Mobile logins and pages, the repair workers' entries.</summary>
    [Collection("Site")]
    public class MobileTests
    {
        /// <summary>A staff member of rank 其他 (a repair worker), added in-process.</summary>
        private static string NewOther()
        {
            string id = Base.Unique("W");
            string hash = new Password().Psd(id, Site.Md5(Base.Strong));
            LSStaff staff = new LSStaff();
            Assert.Equal(1, staff.Ins(id, "", hash, "", "维修" + id, "办公室", "其他", "", "").SuccessRows);
            Assert.Equal(1, staff.UpStaffPsd(id, hash, "").SuccessRows);
            return id;
        }

        /// <summary>Posts the mobile login form (/m/Default.aspx, the LinkButton btSubmit).</summary>
        private static Page LoginMobile(Site site, string user)
        {
            return site.ClickLink(site.Get("/m/Default.aspx"), "btSubmit", new Dictionary<string, string>
            {
                { "tbUserName", user }, { "tbPassword", Site.LoginPassword(Base.Strong, user) }
            });
        }

        /// <summary>A staff member logs in on the mobile page and gets the mobile home menu.</summary>
        [Fact]
        public void MobileLoginOpensHomeMenu()
        {
            string id = Base.NewStaff();
            using (Site site = new Site())
            {
                Page page = LoginMobile(site, id);
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal("/m/Main.aspx", page.Url.AbsolutePath);
                foreach (string link in new[] { "Notice.aspx", "GuestBook.aspx", "StaffInfo.aspx" }) Assert.Contains("\"" + link + "\"", page.Html);
            }
        }

        /// <summary>A repair worker (rank 其他) logs in on the mobile page and gets the short menu.</summary>
        [Fact]
        public void MobileOtherRankGetsOtherHome()
        {
            string id = NewOther();
            using (Site site = new Site())
            {
                Page page = LoginMobile(site, id);
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal("/m/MainOther.aspx", page.Url.AbsolutePath);
                Assert.Contains("\"StaffInfo.aspx\"", page.Html);
                Assert.DoesNotContain("Notice.aspx", page.Html);
            }
        }

        /// <summary>
        /// On the desktop a repair worker goes to navigation/other, which opens the repair frames
        /// for 维修人员 (their menu shows the repair links) and refuses others.
        /// </summary>
        [Fact]
        public void DesktopOtherRankGoesToRepairFrames()
        {
            if (!new LSPublic().Tables("wx_repairman")) Assert.Null(new WX.BLL.WXInstall().CreateTableRepairMan().StrException);
            string worker = NewOther(), other = NewOther();
            Assert.Null(new WX.BLL.WXSystem().InsStaffCategory(worker, "维修" + worker, "维修人员").StrException);
            using (Site site = new Site())
            {
                Page main = Base.LoginStaff(site, worker, Base.Strong);
                Assert.Equal("/navigation/other/Main.aspx", main.Url.AbsolutePath);
                Assert.Contains("window.top.location.href='wx/Main.aspx'", main.Html);
                Assert.Contains("/wx/show/Receiving.aspx", site.Get("/navigation/other/wx/Left.aspx").Html);
            }
            using (Site site = new Site())
            {
                Assert.Contains("您目前没有使用权限 ，请联系管理员解决。", Base.LoginStaff(site, other, Base.Strong).Alerts);
                Assert.DoesNotContain("/wx/show/Receiving.aspx", site.Get("/navigation/other/wx/Left.aspx").Html);
            }
        }

        /// <summary>A manager logs in on the mobile admin page, finds a staff member and resets their password to L@yyyyMMdd.</summary>
        [Fact]
        public void MobileAdminResetsStaffPassword()
        {
            string login = Base.NewManager();
            string id = Base.NewStaff();
            using (Site site = new Site())
            {
                Page page = site.ClickLink(site.Get("/adminm/Default.aspx"), "lbLogin", new Dictionary<string, string>
                {
                    { "tbUserName", login }, { "tbPassword", Site.LoginPassword(Base.Strong, login) }
                });
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal("/adminm/Main.aspx", page.Url.AbsolutePath);
                Assert.Contains("\"Staff.aspx\"", page.Html);

                page = site.Click(site.Get("/adminm/Staff.aspx"), "tijiao", new Dictionary<string, string> { { "tbStaff", id } });
                Assert.Contains(id, page.Html);
                string button = Regex.Match(page.Html, "name=\"(DataList1\\$[^\"]*btReset)\"").Groups[1].Value;
                page = site.Click(page, button);
                Assert.Contains("重置完成", page.Alerts);
            }
            Assert.Equal(new Password().Psd(id, Site.Md5(Base.AdminPassword)), Base.StaffField(id, "密码"));
            Assert.Equal("0", Base.StaffField(id, "密码标记"));
        }

        /// <summary>The mobile notices list the own department's notices (not another's); one opens with its attachment, which downloads.</summary>
        [Fact]
        public void MobileNoticesOfOwnDepartment()
        {
            string dep = Base.Unique("移"), otherDep = Base.Unique("移");
            string id = Base.NewStaff(department: dep);
            string mine = Base.Unique("本部"), theirs = Base.Unique("他部"), file = Base.Unique("m") + ".txt";
            string folder = Path.Combine(Base.RepoRoot, "Web", "src", "upload", "notice");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, file), "附件" + mine);
            LSNotice notices = new LSNotice();
            string a = notices.InsNotice(mine, Uri.EscapeDataString("<p>内容" + mine + "</p>"), dep, "管理员", "1", "否").ToString();
            string b = notices.InsNotice(theirs, "", otherDep, "管理员", "1", "否").ToString();
            notices.Up(a, file);
            try
            {
                using (Site site = Base.Staff(id))
                {
                    Page page = site.Get("/m/Notice.aspx");
                    Assert.False(page.IsServerError, page.Html);
                    Assert.Contains(mine, page.Html);
                    Assert.DoesNotContain(theirs, page.Html);
                    string link = Regex.Match(page.Html, @"__doPostBack\((?:'|&#39;)([^'&]*lbTitle)(?:'|&#39;)[^>]*>" + Regex.Escape(mine)).Groups[1].Value;
                    page = site.ClickLink(page, link);
                    Assert.Contains("<p>内容" + mine + "</p>", page.Html);
                    Assert.Contains(file, page.Html);
                    Assert.Equal("附件" + mine, site.ClickLink(page, "BulletedList1", argument: "0").Html);
                }
            }
            finally
            {
                notices.DelNotice(a);
                notices.DelNotice(b);
                File.Delete(Path.Combine(folder, file));
            }
        }

        /// <summary>A notice attachment whose file is gone does not download: 下载失败。, and no empty file is made.</summary>
        [Fact]
        public void MobileNoticeMissingAttachment()
        {
            string dep = Base.Unique("移");
            string id = Base.NewStaff(department: dep);
            string title = Base.Unique("缺件"), file = Base.Unique("m") + ".txt";
            string path = Path.Combine(Base.RepoRoot, "Web", "src", "upload", "notice", file);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            LSNotice notices = new LSNotice();
            string a = notices.InsNotice(title, "", dep, "管理员", "1", "否").ToString();
            notices.Up(a, file);
            try
            {
                using (Site site = Base.Staff(id))
                {
                    Page page = site.Get("/m/Notice.aspx");
                    string link = Regex.Match(page.Html, @"__doPostBack\((?:'|&#39;)([^'&]*lbTitle)(?:'|&#39;)[^>]*>" + Regex.Escape(title)).Groups[1].Value;
                    page = site.ClickLink(page, link);
                    Assert.Contains(file, page.Html);
                    Assert.Contains("下载失败。", site.ClickLink(page, "BulletedList1", argument: "0").Alerts);
                }
                Assert.False(File.Exists(path));
            }
            finally
            {
                notices.DelNotice(a);
                File.Delete(path);
            }
        }
    }
}
