using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using WX.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>What the WX, YS, ZB, DC and CMS tests share: open a page, click a grid row, read the database.</summary>
    internal static class Mod
    {
        public static void Ok(TransitInfo trinfo)
        {
            Assert.Null(trinfo.StrException);
        }

        /// <summary>Opens a page behind the login (no bounce, no error).</summary>
        public static Page Open(Site site, string path)
        {
            Page page = site.Get(path);
            Assert.Equal(path.Split('?')[0], page.Url.AbsolutePath);
            Assert.False(page.IsServerError, page.Html);
            return page;
        }

        /// <summary>Asserts the page rendered without a server error; returns it.</summary>
        public static Page Fine(Page page)
        {
            Assert.False(page.IsServerError, page.Html);
            return page;
        }

        /// <summary>The first column of the first row, or null.</summary>
        public static object Scalar(string sql, params object[] args)
        {
            using (SqlConnection conn = new SqlConnection(new LSConfigStringDAO().DecryptLsString()))
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@p" + i, args[i]);
                conn.Open();
                object value = cmd.ExecuteScalar();
                return value == DBNull.Value ? null : value;
            }
        }

        public static string Text(string sql, params object[] args)
        {
            object v = Scalar(sql, args);
            return v == null ? null : v.ToString().Trim();
        }

        /// <summary>Posts the first __doPostBack of the table row showing <paramref name="text"/> whose target or argument holds <paramref name="control"/>.</summary>
        public static Page ClickRow(Site site, Page page, string text, string control, IDictionary<string, string> values = null)
        {
            foreach (string row in page.Html.Split(new[] { "<tr" }, StringSplitOptions.None))
            {
                if (!row.Contains(text)) continue;
                foreach (Match m in Regex.Matches(row, @"__doPostBack\((?:'|&#39;)([^'&]+)(?:'|&#39;),(?:'|&#39;)([^'&]*)(?:'|&#39;)\)"))
                {
                    if ((m.Groups[1].Value + m.Groups[2].Value).Contains(control))
                        return Fine(site.ClickLink(page, m.Groups[1].Value, values, m.Groups[2].Value));
                }
            }
            throw new Xunit.Sdk.XunitException("no row shows " + text + " with " + control);
        }

        /// <summary>A browser with a staff member logged in on the mobile login page (/m/Default.aspx, which sets the company).</summary>
        public static Site Mobile(string staffId)
        {
            Site site = new Site();
            Page page = site.ClickLink(site.Get("/m/Default.aspx"), "btSubmit", Values("tbUserName", staffId, "tbPassword", Site.LoginPassword(Base.Strong, staffId)));
            Assert.Equal("/m/Main.aspx", page.Url.AbsolutePath);
            return site;
        }

        public static Dictionary<string, string> Values(params string[] pairs)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            for (int i = 0; i + 1 < pairs.Length; i += 2) values[pairs[i]] = pairs[i + 1];
            return values;
        }

        /// <summary>The name of the radio/check input of list <paramref name="list"/> whose value is <paramref name="value"/> (e.g. rbl1$1).</summary>
        public static string ItemOf(Page page, string list, string value)
        {
            Match m = Regex.Match(page.Html, "<input[^>]*id=\"(" + list + "_\\d+)\"[^>]*value=\"" + Regex.Escape(value) + "\"|<input[^>]*value=\"" + Regex.Escape(value) + "\"[^>]*id=\"(" + list + "_\\d+)\"");
            Assert.True(m.Success, list + " offers no " + value);
            string id = m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value;
            return list + "$" + id.Substring(list.Length + 1);
        }
    }

    /// <summary>The WX (repairs) tables once a run, technicians, dispatchers and requests.</summary>
    internal static class Wx
    {
        private static readonly object Gate = new object();
        private static bool made;

        /// <summary>WXInstall.CreateTableWX, as the install wizard's 网络报修系统 item.</summary>
        public static void Ready()
        {
            lock (Gate)
            {
                if (made) return;
                Mod.Ok(new WXInstall().CreateTableWX());
                made = true;
            }
        }

        /// <summary>A new staff member registered in wx_repairman as <paramref name="category"/> (维修人员/业务人员).</summary>
        public static string Member(string category)
        {
            string id = Base.NewStaff();
            Mod.Ok(new WXSystem().InsStaffCategory(id, "员工" + id, category));
            return id;
        }

        /// <summary>A request filed in-process by a new staff member, moved to <paramref name="state"/>; returns its id.</summary>
        public static string Request(string trouble, string state, string requester = null, string repairman = null)
        {
            requester = requester ?? Base.NewStaff();
            WXRepair repair = new WXRepair();
            TransitInfo t = repair.InsTouble(trouble, requester, "员工" + requester, "办公室", "", "");
            Mod.Ok(t);
            string id = Mod.Text("SELECT id FROM wx_repair WHERE trouble=@p0", trouble);
            if (state != "已申请") Mod.Ok(repair.UpdateRepairState(id, state));
            if (repairman != null) Mod.Ok(repair.UpdateRepairMan(id, repairman, "员工" + repairman));
            return id;
        }

        public static string State(string id)
        {
            return Mod.Text("SELECT repairstate FROM wx_repair WHERE id=@p0", id);
        }
    }
}
