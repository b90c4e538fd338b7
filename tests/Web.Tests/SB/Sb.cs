using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Text.RegularExpressions;
using GARTATRO.BLL;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using SB.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>
    /// The SB tests share staff 123 and the SB tables: they run one after another, apart from the
    /// other collections (which may re-create the base tables).
    /// </summary>
    [CollectionDefinition("SB", DisableParallelization = true)]
    public class SbCollection
    {
    }

    /// <summary>What the SB (equipment) tests share: the schema, the logins, stock to work on, the database.</summary>
    internal static class Sb
    {
        private static readonly object Gate = new object();
        private static bool sbTables;

        /// <summary>The install password of admin, 123 and 999: L@yyyyMMdd.</summary>
        public static string Password => "L@" + DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture);

        /// <summary>
        /// The base tables and example staff (as install/Default.aspx makes them) where missing, and
        /// the SB tables with their example data (SBInstall, as the wizard's 设备借还系统) once a run.
        /// </summary>
        public static void Ready()
        {
            lock (Gate)
            {
                // On Mono a first System.Web.HttpUtility call hands this process's configuration over
                // to System.Web (App.config's connection strings gone); the plain encoder set first
                // keeps the in-process calls working.
                System.Web.Util.HttpEncoder.Current = new System.Web.Util.HttpEncoder();
                string md5 = Site.Md5(Password);
                Password psd = new Password();
                if (!new LSPublic().Tables("ls_information"))
                {
                    Ok(new LSInstall().CreateTableLS(psd.PasswordM("admin", md5)));
                }
                if (new LSStaff().GetStaffName("123") == string.Empty)
                {
                    Ok(new LSInstall().InsExample(psd.Psd("123", md5), psd.Psd("999", md5)));
                }
                if (!sbTables)
                {
                    Ok(new SBInstall().CreateTableSB());
                    Ok(new SBInstall().InsExample());
                    sbTables = true;
                }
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

        /// <summary>The manager admin, logged in through /admin/Default.aspx.</summary>
        public static Site Admin()
        {
            return Login("/admin/Default.aspx", "admin");
        }

        /// <summary>A staff member, logged in through /Default.aspx.</summary>
        public static Site Staff(string staffId)
        {
            return Login("/Default.aspx", staffId);
        }

        private static Site Login(string path, string user)
        {
            Ready();
            Site site = new Site();
            Page login = site.Get(path);
            site.ClickImage(login, "btSubmit", new Dictionary<string, string>
            {
                { "tbUserName", user }, { "tbPassword", Site.LoginPassword(Password, user) }
            });
            return site;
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
            Ready();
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
