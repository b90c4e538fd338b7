using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using NPOI.XSSF.UserModel;
using Xunit;

namespace Web.Tests
{
    /// <summary>
    /// What the RL, KQ, KH and GZ tests share: the database, sheets made with NPOI, form values, grid
    /// postbacks and pages opened behind the login.
    /// </summary>
    internal static class Hr
    {
        public static void Ok(TransitInfo trinfo)
        {
            Assert.Null(trinfo.StrException);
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

        public static int Count(string sql, params object[] args)
        {
            return Convert.ToInt32(Scalar(sql, args));
        }

        /// <summary>An .xlsx workbook with one sheet: the first row is the header.</summary>
        public static byte[] Xlsx(params object[][] rows)
        {
            XSSFWorkbook book = new XSSFWorkbook();
            NPOI.SS.UserModel.ISheet sheet = book.CreateSheet("Sheet1");
            for (int r = 0; r < rows.Length; r++)
            {
                NPOI.SS.UserModel.IRow row = sheet.CreateRow(r);
                for (int c = 0; c < rows[r].Length; c++)
                {
                    object v = rows[r][c];
                    if (v is int || v is double || v is decimal)
                    {
                        row.CreateCell(c).SetCellValue(Convert.ToDouble(v));
                    }
                    else
                    {
                        row.CreateCell(c).SetCellValue(Convert.ToString(v));
                    }
                }
            }
            using (MemoryStream ms = new MemoryStream())
            {
                book.Write(ms);
                return ms.ToArray();
            }
        }

        /// <summary>An .xlsx workbook: the header row, then the rows.</summary>
        public static byte[] Xlsx(string[] head, params object[][] rows)
        {
            object[][] all = new object[rows.Length + 1][];
            all[0] = head;
            Array.Copy(rows, 0, all, 1, rows.Length);
            return Xlsx(all);
        }

        public static object[] Row(params object[] cells)
        {
            return cells;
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

        /// <summary>Adds the box of check box list <paramref name="list"/> whose label holds <paramref name="label"/>, ticked (its item's value).</summary>
        public static Dictionary<string, string> Tick(this Dictionary<string, string> values, Page page, string list, string label)
        {
            Match m = Regex.Match(page.Html, "<input[^>]*name=\"(" + Regex.Escape(list) + "\\$\\d+)\"[^>]*value=\"([^\"]*)\"[^>]*/?>\\s*<label[^>]*>[^<]*" + Regex.Escape(label) + "[^<]*</label>");
            Assert.True(m.Success, "no box " + label + " in " + list);
            values[m.Groups[1].Value] = m.Groups[2].Value;
            return values;
        }

        /// <summary>Opens a page behind the login (no bounce to a login page, no error).</summary>
        public static Page Open(Site site, string path)
        {
            Page page = site.Get(path);
            Assert.Equal(path, page.Url.AbsolutePath);
            return Fine(page);
        }

        /// <summary>The page's text with the alerts' joined pieces ('…'+'…') put together.</summary>
        public static string Said(Page page)
        {
            return page.Html.Replace("'+'", "");
        }

        /// <summary>Whether a response is a spreadsheet file (an .xls compound file or an .xlsx zip), not a page.</summary>
        public static bool IsSheet(Page page)
        {
            return page.Html.StartsWith("\uFFFD\uFFFD\u0011\u0871\u001A", StringComparison.Ordinal) || page.Html.StartsWith("PK", StringComparison.Ordinal);
        }

        /// <summary>Asserts a page came back without a server error and returns it.</summary>
        /// <remarks>A list box (size="n") with nothing selected is not posted, as in a browser.</remarks>
        public static Page Fine(Page page)
        {
            Assert.False(page.IsServerError, page.Html);
            foreach (Match m in Regex.Matches(page.Html, "<select[^>]*name=\"([^\"]*)\"[^>]*size=[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                if (!m.Groups[2].Value.Contains("selected")) page.Fields.Remove(m.Groups[1].Value);
            }
            return page;
        }

        /// <summary>
        /// Posts the postback of the table row showing <paramref name="text"/>: the first one whose
        /// target or argument holds <paramref name="control"/> (a LinkButton id, or "Select$").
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
                        return Fine(site.ClickLink(page, m.Groups[1].Value, values, m.Groups[2].Value));
                    }
                }
            }
            throw new Xunit.Sdk.XunitException("no row shows " + text + " with " + control);
        }

        /// <summary>The name of the check box in the table row showing <paramref name="text"/>.</summary>
        public static string Box(Page page, string text, string box = "CheckBox1")
        {
            foreach (string row in page.Html.Split(new[] { "<tr" }, StringSplitOptions.None))
            {
                Match m = Regex.Match(row, "name=\"([^\"]*\\$" + box + ")\"");
                if (row.Contains(text) && m.Success) return m.Groups[1].Value;
            }
            throw new Xunit.Sdk.XunitException("no row shows " + text + " with " + box);
        }

        /// <summary>The value of the option showing <paramref name="text"/> in the select named <paramref name="select"/>.</summary>
        public static string Option(Page page, string select, string text)
        {
            Match s = Regex.Match(page.Html, "<select[^>]*name=\"" + Regex.Escape(select) + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline);
            Match o = Regex.Match(s.Groups[1].Value, "<option[^>]*value=\"([^\"]*)\"[^>]*>" + Regex.Escape(text) + "</option>");
            Assert.True(o.Success, "no option " + text + " in " + select);
            return o.Groups[1].Value;
        }

        /// <summary>
        /// The dept-manager rights page of a module (LPermissionsGL): a staff number is required; a
        /// staff member found and added gets the role for the department; the row's 删除 takes it away.
        /// </summary>
        public static void GrantDeptManager(string path, string role)
        {
            string id = Base.NewStaff();
            using (Site site = Base.Admin())
            {
                Page page = Fine(site.ClickLink(Open(site, path), "ddlDepartment", Values("ddlDepartment", "办公室")));
                Assert.Contains("请输入人员编号", Fine(site.Click(page, "btCheckergrade", Values("tbAdd", ""))).Alerts);
                page = Fine(site.Click(page, "btsearchStaff", Values("tbAdd", id)));
                Assert.Contains("员工" + id, page.Html);
                page = Fine(site.Click(page, "btCheckergrade", Values("tbAdd", id)));
                Assert.Contains(id, page.Html);
                Assert.True(new GARTATRO.BLL.LSPermission().ExistStaff(id, role, "办公室"));
                ClickRow(site, page, id, "lbtDel");
                Assert.False(new GARTATRO.BLL.LSPermission().ExistStaff(id, role));
            }
        }

        /// <summary>Whether the session was cleared: an admin page then sends the browser to the login.</summary>
        public static bool AdminSessionGone(Site site)
        {
            return site.Get("/rl/admin/LstaffUpdate.aspx").Url.AbsolutePath != "/rl/admin/LstaffUpdate.aspx";
        }
    }
}
