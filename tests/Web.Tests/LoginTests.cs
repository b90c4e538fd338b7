using System.Collections.Generic;
using GARTATRO.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>Logins, first login, the frames and their menus, logout.</summary>
    [Collection("Site")]
    public class LoginTests
    {
        /// <summary>A right password opens the staff portal (behind the licence's quit.htm redirect).</summary>
        [Fact]
        public void StaffLoginRightOpensPortal()
        {
            string id = Base.NewStaff();
            using (Site site = new Site())
            {
                Assert.Contains("share/quit.htm", site.Get("/Default.aspx").Html);
                Page page = Base.LoginStaff(site, id, Base.Strong);
                Assert.False(page.IsServerError, page.Html);
                Assert.Empty(page.Alerts);
                Assert.Contains("/navigation/yw/Main.aspx", page.Html);
            }
        }

        /// <summary>Each wrong password counts down, the last one locks the account.</summary>
        [Fact]
        public void StaffWrongPasswordCountsDownThenLocks()
        {
            string id = Base.NewStaff();
            using (Site site = new Site())
            {
                Page page = Base.LoginStaff(site, id, "Wrong#123");
                Assert.Contains("登录名或密码错误", page.Html);
                Assert.Contains("+'4'+", page.Html);
                for (int i = 0; i < 3; i++) page = Base.LoginStaff(site, id, "Wrong#123");
                Assert.Contains("+'1'+", page.Html);
                page = Base.LoginStaff(site, id, "Wrong#123");
                Assert.Contains("用户被禁用。", page.Alerts);
                page = Base.LoginStaff(site, id, Base.Strong);
                Assert.Contains("用户被禁用。", page.Alerts);
                Assert.DoesNotContain("/navigation/yw/Main.aspx", page.Html);
            }
            Assert.Equal("锁定", Base.StaffField(id, "帐号状态"));
        }

        /// <summary>A disabled account is refused with its right password.</summary>
        [Fact]
        public void DisabledStaffIsRefused()
        {
            string id = Base.NewStaff();
            Assert.Equal(1, new LSStaff().SetStaffZhuangtai(Base.StaffField(id, "id"), "禁用").SuccessRows);
            using (Site site = new Site())
            {
                Page page = Base.LoginStaff(site, id, Base.Strong);
                Assert.Contains("用户被禁用。", page.Alerts);
                Assert.DoesNotContain("/navigation/yw/Main.aspx", page.Html);
            }
        }

        /// <summary>A field the login checks left empty: no user name.</summary>
        [Fact]
        public void EmptyUserNameIsAskedFor()
        {
            using (Site site = new Site())
            {
                Page page = Base.LoginStaff(site, "", Base.Strong);
                Assert.Contains("请输入用户名", page.Alerts);
                Assert.DoesNotContain("/navigation/yw/Main.aspx", page.Html);
            }
        }

        /// <summary>
        /// The first-login redirect: a new account goes to share/FirstLogin, which sets the
        /// password, login name, tel and e-mail and clears the must-change tag; the new password works.
        /// </summary>
        [Fact]
        public void FirstLoginChangesPasswordAndDetails()
        {
            string id = Base.NewStaff(Base.AdminPassword, firstLogin: true);
            string login = Base.Unique("u");
            const string newPassword = "Nw#5pXr9";
            using (Site site = new Site())
            {
                Page page = Base.LoginStaff(site, id, Base.AdminPassword);
                Assert.Contains("/share/FirstLogin.aspx", page.Html);
                Page first = site.Get("/share/FirstLogin.aspx");
                Assert.False(first.IsServerError, first.Html);
                Assert.Contains(id, first.Html);
                page = site.Click(first, "btSubmit", new Dictionary<string, string>
                {
                    { "tbEditLoginName", login }, { "tbPassword", Site.Md5(newPassword) }, { "tbPasswordRepeat", Site.Md5(newPassword) },
                    { "tbTel", "13800000001" }, { "tbEditEmail", login + "@example.com" }
                });
                Assert.False(page.IsServerError, page.Html);
                Assert.Empty(page.Alerts);
            }
            Assert.Equal(new Password().Psd(id, Site.Md5(newPassword)), Base.StaffField(id, "密码"));
            Assert.Equal("", Base.StaffField(id, "密码标记"));
            Assert.Equal(login, Base.StaffField(id, "登录名"));
            Assert.Equal(login + "@example.com", Base.StaffField(id, "邮箱"));
            using (Site site = new Site())
            {
                Assert.Contains("/navigation/yw/Main.aspx", Base.LoginStaff(site, login, newPassword).Html);
            }
        }

        /// <summary>The staff frames, the header with the name, the menu, and logout.</summary>
        [Fact]
        public void StaffFramesMenuAndLogout()
        {
            string id = Base.NewStaff();
            using (Site site = Base.Staff(id))
            {
                Page main = site.Get("/navigation/yw/Main.aspx");
                Assert.False(main.IsServerError, main.Html);
                Assert.Contains("/navigation/yw/Left.aspx", main.Html);
                Assert.Contains("/share/DefaultHead.aspx", main.Html);
                Page head = site.Get("/share/DefaultHead.aspx");
                Assert.Contains("欢迎 员工" + id, head.Html);
                Page left = site.Get("/navigation/yw/Left.aspx");
                Assert.False(left.IsServerError, left.Html);
                Assert.Contains("/yw/Notice.aspx", left.Html);
                Assert.Contains("/yw/StaffPassword.aspx", left.Html);

                Page quit = site.ClickLink(left, "lbQuit");
                Assert.Contains("window.top.location.href='/Default.aspx'", quit.Html);
                Assert.Equal("/Default.aspx", site.Get("/navigation/yw/Main.aspx").Url.AbsolutePath);
            }
        }

        /// <summary>
        /// A manager's right password logs in; the licence's staff-count check then sends them
        /// to LStaffDel, which lists the staff.
        /// </summary>
        [Fact]
        public void AdminLoginRightGoesOnToStaffCleanUp()
        {
            string login = Base.NewManager();
            using (Site site = new Site())
            {
                Page page = Base.LoginAdmin(site, login, Base.Strong);
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains(page.Alerts, a => a.StartsWith("系统最大可容纳人数为"));
                Assert.Contains("LStaffDel.aspx", page.Html);
                Page del = site.Get("/admin/LStaffDel.aspx");
                Assert.False(del.IsServerError, del.Html);
                Assert.Contains("共查到", del.Html);
                Assert.NotEmpty(del.Rows("GridView1"));
            }
        }

        /// <summary>Behind a proxy that sends Via but no X-Forwarded-For, staff and managers still log in.</summary>
        [Fact]
        public void LoginThroughProxyWithoutForwardedFor()
        {
            string id = Base.NewStaff();
            using (Site site = new Site())
            {
                site.Header("Via", "1.1 proxy");
                Page page = Base.LoginStaff(site, id, Base.Strong);
                Assert.False(page.IsServerError, page.Html);
                Assert.DoesNotContain(page.Alerts, a => a.Contains("错误") || a.Contains("禁用"));
            }
            using (Site site = new Site())
            {
                site.Header("Via", "1.1 proxy");
                Page page = Base.LoginAdmin(site, "admin", Base.AdminPassword);
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains("LStaffDel.aspx", page.Html);
            }
        }

        /// <summary>A wrong password is refused with the tries left; an unknown name likewise.</summary>
        [Fact]
        public void AdminLoginWrongIsRefused()
        {
            string login = Base.NewManager();
            using (Site site = new Site())
            {
                Page page = Base.LoginAdmin(site, login, "Wrong#123");
                Assert.Contains("登录名或密码错误", page.Html);
                Assert.Contains("+'4'+", page.Html);
                Assert.DoesNotContain("LStaffDel.aspx", page.Html);
                Assert.Contains("用户名或密码错误。", Base.LoginAdmin(site, Base.Unique("x"), Base.Strong).Alerts);
                Assert.Equal("/Default.aspx", site.Get("/navigation/admin/Main.aspx").Url.AbsolutePath);
            }
        }

        /// <summary>The admin frames, the super administrator's menu, and logout.</summary>
        [Fact]
        public void AdminFramesMenuAndLogout()
        {
            using (Site site = Base.Admin())
            {
                Page main = site.Get("/navigation/admin/Main.aspx");
                Assert.False(main.IsServerError, main.Html);
                Assert.Contains("/navigation/admin/Left.aspx", main.Html);
                Assert.Contains("/share/Head.aspx", main.Html);
                Assert.False(site.Get("/share/Head.aspx").IsServerError);
                Assert.False(site.Get("/admin/Desk.aspx").IsServerError);
                Page left = site.Get("/navigation/admin/Left.aspx");
                Assert.False(left.IsServerError, left.Html);
                foreach (string link in new[] { "/admin/LStaff.aspx", "/admin/LNotice.aspx", "/admin/LPermissions.aspx?role=cg", "/admin/LManager.aspx", "/admin/LSystem.aspx" })
                {
                    Assert.Contains(link, left.Html);
                }

                Page quit = site.ClickLink(left, "lbQuit");
                Assert.Contains("window.top.location.href='/admin/Default.aspx'", quit.Html);
                Assert.Equal("/Default.aspx", site.Get("/navigation/admin/Main.aspx").Url.AbsolutePath);
            }
        }
    }
}
