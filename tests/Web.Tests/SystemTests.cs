using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using GARTATRO.BLL;
using GARTATRO.DAL_SQL;
using Xunit;

namespace Web.Tests
{
    /// <summary>Settings, the scheduled test e-mail, backup, install and upgrade.</summary>
    [Collection("Site")]
    public class SystemTests
    {
        private static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        /// <summary>
        /// admin/LSystem stops at the licence check (Server.Transfer to quit.htm), so the settings go through what
        /// it saves with: LSSystem.Up. The contact details are kept, and the password-error limit
        /// changes how many wrong passwords LSStaff.Login takes before it locks the account.
        /// </summary>
        [Fact]
        public void SettingsChangeTheErrorLimit()
        {
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/admin/LSystem.aspx");
                Assert.DoesNotContain("tbDepartment", page.Html);
            }
            LSSystem system = new LSSystem();
            DataRow old = system.SelectInformation().Ds.Tables[0].Rows[0];
            Func<string, string> o = c => old[c].ToString();
            string dep = Base.Unique("单位");
            try
            {
                Assert.Equal(1, system.Up(dep, "010-5555", "oa@example.com", "备" + dep, "2", o("stafflognum"), o("managerlognum"), o("yanzheng"),
                    o("defaultstyle_w"), "", "", o("passwordstrength")).SuccessRows);
                DataRow now = system.SelectInformation().Ds.Tables[0].Rows[0];
                Assert.Equal(dep, now["department"].ToString());
                Assert.Equal("备" + dep, now["beian"].ToString());

                string id = Base.NewStaff();
                LSStaff staff = new LSStaff();
                string wrong = new Password().Psd(id, Site.Md5("Wrong#123"));
                string[] first = staff.Login(id, wrong, "127.0.0.1");
                Assert.Equal("2", first[0]);
                Assert.Equal("1", first[5]);
                Assert.Equal("3", staff.Login(id, wrong, "127.0.0.1")[0]);
                Assert.Equal("锁定", Base.StaffField(id, "帐号状态"));
            }
            finally
            {
                system.Up(o("department"), o("tel"), o("email"), o("beian"), o("logerrnum"), o("stafflognum"), o("managerlognum"), o("yanzheng"),
                    o("defaultstyle_w"), "", "", o("passwordstrength"));
            }
        }

        /// <summary>The pages the licence check sends on to quit.htm (Server.Transfer) answer with it, and the session stays.</summary>
        [Fact]
        public void LicenceRefusalShowsQuitPage()
        {
            using (Site site = Base.Admin())
            {
                foreach (string path in new[] { "/admin/LSystem.aspx", "/dc/admin/LDcCreate.aspx", "/dc/admin/LTitle.aspx" })
                {
                    Page page = site.Get(path);
                    Assert.Equal(System.Net.HttpStatusCode.OK, page.Status);
                    Assert.Contains("软件授权验证未通过", page.Html);
                }
                Assert.Equal("/admin/Desk.aspx", site.Get("/admin/Desk.aspx").Url.AbsolutePath);
            }
        }

        /// <summary>
        /// The site's daily schedule (Global.asax's Lsup) runs at the saved test time
        /// (09:05 when that is not HH:mm), and its job sends the test e-mail.
        /// </summary>
        [Fact]
        public void DailyTestMailScheduledAndSent()
        {
            LSEmail email = new LSEmail();
            DataRow old = email.SelectEmailSet().Rows[0];
            Func<string, string> o = c => old[c].ToString();
            string to = Base.Unique("daily") + "@example.com";
            string port = Environment.GetEnvironmentVariable("SMTP_PORT");
            Type lsup = Assembly.LoadFrom(Path.Combine(Base.RepoRoot, "Web", "src", "bin", "Web.dll")).GetType("Web.Lsup", true);
            Func<object> schedule = () => ((IList)Field(Activator.CreateInstance(lsup, true), "Schedules"))[0];
            try
            {
                Assert.Equal(1, email.UpdateEmailSet("oa@example.com", "", "", "127.0.0.1", string.IsNullOrEmpty(port) ? "2525" : port, "LSOA",
                    to, "每日测试", "9:30").SuccessRows);
                Assert.Equal(new object[] { 9, 5 }, new[] { Field(schedule(), "Hour"), Field(schedule(), "Minute") });

                Assert.Equal(1, email.UpdateEmailSet("oa@example.com", "", "", "127.0.0.1", string.IsNullOrEmpty(port) ? "2525" : port, "LSOA",
                    to, "每日测试", "06:47").SuccessRows);
                object job = schedule();
                Assert.Equal(new object[] { 6, 47 }, new[] { Field(job, "Hour"), Field(job, "Minute") });
                ((Action)Field(job, "Job"))();
            }
            finally
            {
                email.UpdateEmailSet(o("emailname"), o("username"), "", o("smtpname"), o("smtpport"), o("emailsign"), o("testemail"), o("testnote"), o("testtime"));
            }
            string mail = Path.Combine(Base.RepoRoot, "run", "mail");
            bool found = false;
            for (int i = 0; i < 20 && !found; i++)
            {
                found = Directory.Exists(mail) && Directory.GetFiles(mail).Any(f => File.ReadAllText(f).Contains(to));
                if (!found) Thread.Sleep(250);
            }
            Assert.True(found, "no message to " + to + " in " + mail);
        }

        /// <summary>Back the database up from admin/LDataBack, see the file listed, delete it.</summary>
        [Fact]
        public void DatabaseBackupListedThenDeleted()
        {
            string folder = Path.Combine(Base.RepoRoot, "Web", "database");
            bool existed = Directory.Exists(folder);
            try
            {
                using (Site site = Base.Admin())
                {
                    Page page = site.Get("/admin/LDataBack.aspx");
                    Assert.False(page.IsServerError, page.Html);
                    page = site.Click(page, "btBackTemp");
                    Assert.Contains("备份成功。", page.Alerts);
                    string file = Directory.GetFiles(folder, "ls*.bak").Select(Path.GetFileName).OrderBy(f => f).Last();
                    Assert.Contains("value=\"" + file + "\"", page.Html);

                    page = site.Click(page, "delbackupfile2", new Dictionary<string, string> { { "RadioButtonList2", file } });
                    Assert.Empty(page.Alerts);
                    Assert.DoesNotContain(file, page.Html);
                    Assert.False(File.Exists(Path.Combine(folder, file)));
                }
            }
            finally
            {
                if (!existed && Directory.Exists(folder)) Directory.Delete(folder, true);
            }
        }

        /// <summary>The install wizard shows the agreement, tests the configured connection, and goes on to the module step.</summary>
        [Fact]
        public void InstallWizardAgreementAndConnection()
        {
            using (Site site = new Site())
            {
                Page page = site.Get("/install/Default.aspx");
                Assert.Contains("软件安装与使用协议", page.Html);
                page = site.Click(page, "btStarSetSQL");
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains("数据库连接成功。", page.Html);
                Assert.Contains("btNext1", page.Buttons.Keys);
                page = site.Click(page, "btNext1");
                Assert.Contains("btSetproject", page.Buttons.Keys);
                Assert.Contains(Base.AdminPassword, page.Html);
            }
        }

        /// <summary>
        /// The installup page's button deletes its own folder, so the page is only opened; the upgrade of
        /// ls_staff and ls_permission it runs goes through the same LSPublic calls on a table in the
        /// older layout: 登录选择 becomes 在职状态 (default 在职), the permission columns are added, and
        /// a second run changes nothing.
        /// </summary>
        [Fact]
        public void UpgradeRenamesAndAddsColumns()
        {
            using (Site site = new Site())
            {
                Page page = site.Get("/installup/Default.aspx");
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains("install2", page.Buttons.Keys);
            }
            string table = Base.Unique("up_");
            LSPublic pub = new LSPublic();
            using (SqlConnection conn = new SqlConnection(new LSConfigStringDAO().DecryptLsString()))
            {
                conn.Open();
                new SqlCommand("CREATE TABLE [" + table + "] ([id] int IDENTITY(1,1) PRIMARY KEY, [姓名] nvarchar(50) NULL, [登录选择] nvarchar(10) NULL); " +
                    "INSERT INTO [" + table + "] ([姓名]) VALUES (N'旧人员')", conn).ExecuteNonQuery();
            }
            string[] add = { "staffid", "staff", "role", "managedepartment", "A1", "A2", "A3" };
            try
            {
                for (int run = 0; run < 2; run++)
                {
                    if (pub.ExistProject(table, "登录选择"))
                    {
                        Assert.Null(pub.RenameField(table, "登录选择", "在职状态").StrException);
                        Assert.Null(pub.SetFieldDefault(table, "在职状态", "在职").StrException);
                    }
                    foreach (string f in add) Assert.Null(pub.AddField(table, f, "nvarchar(50)", "").StrException);
                }
                Assert.False(pub.ExistProject(table, "登录选择"));
                Assert.Equal(1, pub.Rows(table, "在职状态", "在职"));
                Assert.All(add, f => Assert.True(pub.ExistProject(table, f)));
            }
            finally
            {
                pub.DelTable(table);
            }
        }
    }
}
