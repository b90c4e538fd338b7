using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net.Http;
using System.Text.RegularExpressions;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using SB.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>
    /// What the SB (equipment) tests share: the SB tables, stock to work on, grid rows, the database.
    /// The base tables, admin and the example staff 123/999 come from the Site collection's Schema.
    /// </summary>
    internal static class Sb
    {
        private static readonly object Gate = new object();
        private static bool made;

        /// <summary>The SB tables and their example data, once a run: SBInstall, as the install wizard's 设备借还系统 item.</summary>
        public static void Ready()
        {
            lock (Gate)
            {
                if (made) return;
                Ok(new SBInstall().CreateTableSB());
                Ok(new SBInstall().InsExample());
                made = true;
            }
        }

        public static void Ok(TransitInfo trinfo)
        {
            Assert.Null(trinfo.StrException);
        }

        /// <summary>A fresh code (letters and digits, 9 long) for a category.</summary>
        public static string Code()
        {
            return "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>Opens a page behind the login (no bounce to a login page, no error).</summary>
        public static Page Open(Site site, string path)
        {
            Page page = site.Get(path);
            Assert.Equal(path, page.Url.AbsolutePath);
            Assert.False(page.IsServerError, page.Html);
            return page;
        }

        /// <summary>
        /// A new category of the given type (借用/领用) with one device of <paramref name="quantity"/>
        /// units taken in and approved, through the classes behind LCategories, LWarehousingInto and
        /// LWarehousingAudit. Returns the device number.
        /// </summary>
        public static string Stock(string type, int quantity, bool approve = true)
        {
            string number = Code();
            Ok(new SBSystem().InsCategories("类别" + number, number, type));
            SBWarehousing warehousing = new SBWarehousing();
            string device = warehousing.GeDeviceNumber(number);
            Ok(warehousing.InsWarehousing(device, number, "设备" + number, "M1", "", 0, "", quantity, "台", device, 10, "", "", "", "", "",
                DateTime.Now.AddYears(1).ToString(new Mg().Cu()), "管理员", "L0", "", "正常"));
            if (approve)
            {
                Ok(warehousing.UpdateWarehousing(Scalar("SELECT id FROM sb_warehousing WHERE devicenumber=@p0", device).ToString(), "admin", "管理员", "通过"));
            }
            return device;
        }

        /// <summary>One unit of <paramref name="device"/> lent to staff 123 (张飞) through the classes behind LLend (预借 → 已借); returns the sb_lend id.</summary>
        public static string Lent(string device)
        {
            SBLendandreturn lend = new SBLendandreturn();
            Ok(lend.PreLendAdmin(device, 1, "123", "张飞", "", "预借", "管理员"));
            Ok(lend.Lend("123", "管理员"));
            return Scalar("SELECT id FROM sb_lend WHERE devicenumber=@p0", device).ToString();
        }

        /// <summary>sb_storage.actualinventory of a device (null: not in stock).</summary>
        public static object Inventory(string device)
        {
            return Scalar("SELECT actualinventory FROM sb_storage WHERE devicenumber=@p0", device);
        }

        /// <summary>The first column of the first row, or null.</summary>
        public static object Scalar(string sql, params object[] args)
        {
            using (SqlConnection conn = new SqlConnection(new LSConfigStringDAO().DecryptLsString()))
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                for (int i = 0; i < args.Length; i++)
                {
                    cmd.Parameters.AddWithValue("@p" + i, args[i]);
                }
                conn.Open();
                object value = cmd.ExecuteScalar();
                return value == DBNull.Value ? null : value;
            }
        }

        /// <summary>
        /// Posts the postback of the grid row showing <paramref name="text"/>: the first one whose target
        /// or argument holds <paramref name="control"/> (a LinkButton id, or "Select$" for a grid select).
        /// </summary>
        public static Page ClickRow(Site site, Page page, string text, string control, IDictionary<string, string> values = null)
        {
            foreach (string row in page.Html.Split(new[] { "<tr" }, StringSplitOptions.None))
            {
                if (!row.Contains(text)) continue;
                foreach (Match m in Regex.Matches(row, @"__doPostBack\((?:'|&#39;)([^'&]+)(?:'|&#39;),(?:'|&#39;)([^'&]*)(?:'|&#39;)\)"))
                {
                    if ((m.Groups[1].Value + m.Groups[2].Value).Contains(control))
                    {
                        return site.ClickLink(page, m.Groups[1].Value, values, m.Groups[2].Value);
                    }
                }
            }
            throw new Xunit.Sdk.XunitException("no row shows " + text + " with " + control);
        }

        /// <summary>Posts the page's form with <paramref name="button"/> and returns the raw response body (a file download).</summary>
        public static byte[] Download(Site site, Page page, string button)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>(page.Fields);
            fields[button] = page.Buttons.TryGetValue(button, out string value) ? value : button;
            using (HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = site.Cookies }))
            using (HttpResponseMessage response = client.PostAsync(page.Url, new FormUrlEncodedContent(fields)).GetAwaiter().GetResult())
            {
                return response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
            }
        }

        /// <summary>A browser logged in on the mobile staff login (/m/Default.aspx, LinkButton btSubmit; behind its password-change scripts).</summary>
        public static Site Mobile(string user, string password = Base.Strong)
        {
            Site site = new Site();
            Page page = site.ClickLink(site.Get("/m/Default.aspx"), "btSubmit", Values("tbUserName", user, "tbPassword", Site.LoginPassword(password, user)));
            Assert.False(page.IsServerError, page.Html);
            Assert.DoesNotContain(page.Alerts, a => a.Contains("错误") || a.Contains("禁用"));
            return site;
        }

        /// <summary>A browser with admin logged in on the mobile admin login (/adminm/Default.aspx, LinkButton lbLogin).</summary>
        public static Site MobileAdmin()
        {
            Site site = new Site();
            Page page = site.ClickLink(site.Get("/adminm/Default.aspx"), "lbLogin", Values("tbUserName", "admin", "tbPassword", Site.LoginPassword(Base.AdminPassword, "admin")));
            Assert.Equal("/adminm/Main.aspx", page.Url.AbsolutePath);
            return site;
        }

        public static Dictionary<string, string> Values(params string[] pairs)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            for (int i = 0; i + 1 < pairs.Length; i += 2)
            {
                values[pairs[i]] = pairs[i + 1];
            }
            return values;
        }
    }
}
