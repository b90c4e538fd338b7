using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using GARTATRO.BLL;
using GARTATRO.DAL_SQL;
using Xunit;

namespace Web.Tests
{
    /// <summary>System settings: message channels and e-mail, code formats, the exception log.</summary>
    [Collection("Site")]
    public class SettingsTests
    {
        /// <summary>
        /// Switch the e-mail channel on and save the SMTP settings (the sink started with the
        /// site); the daily test e-mail then goes out and lands in run/mail.
        /// </summary>
        [Fact]
        public void EmailSettingsSavedAndTestMailSent()
        {
            string to = Base.Unique("to") + "@example.com";
            string port = Environment.GetEnvironmentVariable("SMTP_PORT");
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/admin/LContactSet.aspx");
                Assert.False(page.IsServerError, page.Html);
                page = site.Click(page, "btMessagetype", new Dictionary<string, string> { { "ddlMessagetype", "邮件" }, { "ddlOrder", "1" } });
                Assert.Contains("btSubEmail", page.Buttons.Keys);
                page = site.Click(page, "btSubEmail", new Dictionary<string, string>
                {
                    { "tbEmailname", "oa@example.com" }, { "tbUsername", "" }, { "tbPasswd", "" }, { "tbSmtpname", "127.0.0.1" },
                    { "tbSmtpport", string.IsNullOrEmpty(port) ? "2525" : port }, { "tbEmailsign", "LSOA" },
                    { "TbTestEmail", to }, { "TbTestNote", "daily test" }, { "TbTestTime", "09:05" }
                });
                Assert.Contains("修改成功。", page.Alerts);
            }
            DataTable set = new LSEmail().SelectEmailSet();
            Assert.Equal(to, set.Rows[0]["testemail"].ToString());
            Assert.Equal("09:05", new LSEmail().GetTestTime());

            Assert.Equal(1, new LSEmail().ToTestEmail().SuccessRows);
            string mail = Path.Combine(Base.RepoRoot, "run", "mail");
            bool found = false;
            for (int i = 0; i < 20 && !found; i++)
            {
                found = Directory.Exists(mail) && Directory.GetFiles(mail).Any(f => File.ReadAllText(f).Contains(to));
                if (!found) Thread.Sleep(250);
            }
            Assert.True(found, "no message to " + to + " in " + mail);
        }

        /// <summary>Save the 2-D code print format.</summary>
        [Fact]
        public void CodeFormatSaved()
        {
            int width = 100 + (int)(DateTime.Now.Ticks % 800);
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/admin/LCode.aspx");
                Assert.False(page.IsServerError, page.Html);
                page = site.Click(page, "BtCode", new Dictionary<string, string>
                {
                    { "ddlCodeMod", "二维码" }, { "tbWidth", width.ToString() }, { "tbFontSize", "11" }, { "tbSpace", "-3" }, { "tbCodeorder", "2" }
                });
                Assert.False(page.IsServerError, page.Html);
                Assert.Empty(page.Alerts);
                Assert.True(page.RowOf("GridView1", ">" + width + "<") >= 0);
            }
            DataRow row = new LSCode().SelectCode("二维码").Ds.Tables[0].Rows[0];
            Assert.Equal(width.ToString(), row["codewidth"].ToString());
            Assert.Equal("-3", row["space"].ToString());
        }

        /// <summary>Deleting a format removes the row clicked, not the type the dropdown shows.</summary>
        [Fact]
        public void CodeFormatDeleteRemovesClickedRow()
        {
            LSCode codes = new LSCode();
            Assert.Null(codes.InsCode("条形码", 200, 10, 0, 1).StrException);
            Assert.Null(codes.InsCode("信息标签", 300, 12, 0, 3).StrException);
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/admin/LCode.aspx");
                int row = page.RowOf("GridView1", ">信息标签<");
                Assert.True(row >= 0, page.Html);
                page = site.ClickLink(page, "GridView1", new Dictionary<string, string> { { "ddlCodeMod", "条形码" } }, "Delete$" + row);
                Assert.False(page.IsServerError, page.Html);
            }
            Assert.Equal(0, codes.SelectCode("信息标签").Ds.Tables[0].Rows.Count);
            Assert.Equal(1, codes.SelectCode("条形码").Ds.Tables[0].Rows.Count);
            codes.InsCode("信息标签", 100, 12, 0, 3); // as installed: the SB label print lists it
        }

        /// <summary>A logged exception shows in the exception log, and is still there after the admin frames' purge of old entries.</summary>
        [Fact]
        public void ExceptionLogShowsEntries()
        {
            string source = Base.Unique("Src");
            new LSExceptionDAO().InsException(source, "测试异常");
            using (Site site = Base.Admin())
            {
                Assert.False(site.Get("/navigation/admin/Main.aspx").IsServerError);
                Page page = site.Get("/admin/ls_Exception.aspx");
                Assert.False(page.IsServerError, page.Html);
                Assert.True(page.RowOf("GridView1", source) >= 0);
                Assert.Contains("测试异常", page.Rows("GridView1")[page.RowOf("GridView1", source)]);
            }
        }
    }
}
