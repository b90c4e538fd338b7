using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using GARTATRO.BLL;
using GARTATRO.Model;
using Xunit;

// The tests share one database and one site: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Web.Tests
{
    /// <summary>
    /// The base tables, created once for the whole run, behind the licence: as install/Default.aspx's
    /// 开始安装 would, LSInstall.CreateTableLS (admin, password L@yyyyMMdd) and InsExample (staff 123
    /// and 999). CreateTableLS drops the tables, so it is called here only.
    /// </summary>
    public sealed class Schema
    {
        public TransitInfo Created { get; }
        public TransitInfo Example { get; }

        public Schema()
        {
            // On Mono the first System.Web.HttpUtility call (e.g. in LSEmail.ToTestEmail) reads the
            // encoder from the web configuration, which hands this process's configuration over to
            // System.Web: App.config's connection strings are then gone. The plain encoder, set first,
            // keeps the in-process calls working.
            System.Web.Util.HttpEncoder.Current = new System.Web.Util.HttpEncoder();
            Password psd = new Password();
            LSInstall install = new LSInstall();
            Created = install.CreateTableLS(psd.PasswordM("admin", Site.Md5(Base.AdminPassword)));
            string md5 = Site.Md5(Base.AdminPassword);
            Example = install.InsExample(psd.Psd("123", md5), psd.Psd("999", md5));
        }
    }

    [CollectionDefinition("Site")]
    public sealed class SiteCollection : ICollectionFixture<Schema>
    {
    }

    /// <summary>What the tests share: unique values, the test's own staff and managers, logins, grids.</summary>
    public static class Base
    {
        private static int counter;
        private static readonly string RunStamp = DateTime.Now.ToString("ddHHmmss", CultureInfo.InvariantCulture);

        /// <summary>The password the program gives new staff, resets and admin: L@ + today as yyyyMMdd.</summary>
        public static string AdminPassword
        {
            get { return "L@" + DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture); }
        }

        /// <summary>A password that passes every strength check (8+ characters, 4 kinds).</summary>
        public const string Strong = "Qz#7wK2m";

        /// <summary>Letters and digits, unique in this run (e.g. staff numbers, login names).</summary>
        public static string Unique(string prefix)
        {
            return prefix + RunStamp + Interlocked.Increment(ref counter).ToString("D3", CultureInfo.InvariantCulture);
        }

        /// <summary>The repository root (tests/Web.Tests/bin/Debug/net48 → ../../../../..).</summary>
        public static string RepoRoot
        {
            get { return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..")); }
        }

        /// <summary>A staff member added in-process; password <paramref name="password"/>; must change it at first login or not.</summary>
        public static string NewStaff(string password = Strong, string name = null, string department = "办公室", bool firstLogin = false)
        {
            string id = Unique("T");
            string hash = new Password().Psd(id, Site.Md5(password));
            LSStaff staff = new LSStaff();
            TransitInfo t = staff.Ins(id, "", hash, "", name ?? "员工" + id, department, "无", "", "");
            Assert.Null(t.StrException);
            Assert.Equal(1, t.SuccessRows);
            if (!firstLogin)
            {
                Assert.Equal(1, staff.UpStaffPsd(id, hash, "").SuccessRows);
            }
            return id;
        }

        /// <summary>A super administrator added in-process; with a module (采购, 设备 …), that module's manager, as LManager adds one.</summary>
        public static string NewManager(string password = Strong, string module = null)
        {
            string login = Unique("m");
            TransitInfo t = new LSManager().InsManager(login, new Password().PasswordM(login, Site.Md5(password)), "管理" + login, "110", module == null ? "超级管理员" : "", "正常");
            Assert.Null(t.StrException);
            Assert.Equal(1, t.SuccessRows);
            if (module != null) Assert.Null(new LSManager().InsRank(login, new[] { module + "管理员" }).StrException);
            return login;
        }

        public static DataSetInfo StaffRow(string staffId)
        {
            DataSetInfo d = new LSStaff().GetStaffStaffId(staffId);
            Assert.Null(d.StrException);
            return d;
        }

        public static string StaffField(string staffId, string column)
        {
            DataSetInfo d = StaffRow(staffId);
            return d.Ds.Tables[0].Rows.Count == 0 ? null : d.Ds.Tables[0].Rows[0][column].ToString();
        }

        /// <summary>Posts the staff login form (/Default.aspx) as js/login.js would fill it.</summary>
        public static Page LoginStaff(Site site, string user, string password)
        {
            Page login = site.Get("/Default.aspx");
            return site.ClickImage(login, "btSubmit", new Dictionary<string, string>
            {
                { "tbUserName", user }, { "tbPassword", Site.LoginPassword(password, user) }
            });
        }

        /// <summary>Posts the admin login form (/admin/Default.aspx).</summary>
        public static Page LoginAdmin(Site site, string user, string password)
        {
            Page login = site.Get("/admin/Default.aspx");
            return site.ClickImage(login, "btSubmit", new Dictionary<string, string>
            {
                { "tbUserName", user }, { "tbPassword", Site.LoginPassword(password, user) }
            });
        }

        /// <summary>A browser with admin logged in (behind the licence's staff-count alert).</summary>
        public static Site Admin()
        {
            Site site = new Site();
            Page page = LoginAdmin(site, "admin", AdminPassword);
            Assert.False(page.IsServerError, page.Html);
            Assert.Contains("LStaffDel.aspx", page.Html);
            return site;
        }

        /// <summary>A browser with a staff member logged in.</summary>
        public static Site Staff(string staffId, string password = Strong)
        {
            Site site = new Site();
            Page page = LoginStaff(site, staffId, password);
            Assert.False(page.IsServerError, page.Html);
            Assert.DoesNotContain(page.Alerts, a => a.Contains("错误") || a.Contains("禁用"));
            return site;
        }

        /// <summary>The data rows (those with &lt;td&gt;) of the grid rendered with id <paramref name="grid"/>.</summary>
        public static List<string> Rows(this Page page, string grid)
        {
            int start = page.Html.IndexOf("id=\"" + grid + "\"", StringComparison.Ordinal);
            if (start < 0) return new List<string>();
            int end = page.Html.IndexOf("</table>", start, StringComparison.Ordinal);
            string table = page.Html.Substring(start, end - start);
            return Regex.Matches(table, @"<tr\b.*?</tr>", RegexOptions.Singleline).Cast<Match>()
                .Select(m => m.Value).Where(r => r.Contains("<td")).ToList();
        }

        /// <summary>The index of the grid's data row holding <paramref name="text"/> (-1: none).</summary>
        public static int RowOf(this Page page, string grid, string text)
        {
            return page.Rows(grid).FindIndex(r => r.Contains(text));
        }

        /// <summary>The name of the check box <paramref name="box"/> in the grid's row holding <paramref name="text"/>.</summary>
        public static string BoxIn(this Page page, string grid, string text, string box = "CheckBox1")
        {
            string row = page.Rows(grid).First(r => r.Contains(text));
            return Regex.Match(row, "name=\"([^\"]*" + box + ")\"").Groups[1].Value;
        }

        /// <summary>The __doPostBack target of the link <paramref name="link"/> (e.g. lbDel) in the grid's row holding <paramref name="text"/>.</summary>
        public static string LinkIn(this Page page, string grid, string text, string link)
        {
            string row = page.Rows(grid).First(r => r.Contains(text));
            return Regex.Match(row, @"__doPostBack\((?:'|&#39;)([^'&]*" + link + ")(?:'|&#39;)").Groups[1].Value;
        }
    }
}
