using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using CMS.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>CMS: channels (add, edit, delete), articles, templates and page generation, trial requests.</summary>
    [Collection("Site")]
    public class CmsTests
    {
        public CmsTests()
        {
            Cms.Ready();
        }

        /// <summary>LChannel adds a channel under 首页; a channel without name and code is refused.</summary>
        [Fact]
        public void AdminAddsChannelButNotWithoutNameAndCode()
        {
            string code = Base.Unique("c");
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/cms/LChannel.aspx");
                Assert.Contains("栏目名称及编码均不能为空。", Mod.Fine(site.Click(page, "BtAdd", Mod.Values("TbChannelName", "", "TbChannelCode", ""))).Alerts);
                Assert.Contains("新闻" + code, Mod.Fine(site.Click(page, "BtAdd", Mod.Values("TbChannelName", "新闻" + code, "TbChannelCode", code))).Html);
            }
            Assert.Equal("新闻" + code, Cms.ChannelName(code));
            Assert.Equal("index", Mod.Text("SELECT parentmenu FROM cms_channel WHERE channelcode=@p0", code));
        }

        /// <summary>LChannel 修改 (LbtEdit, BtEdit) renames a channel.</summary>
        [Fact]
        public void AdminRenamesChannel()
        {
            string code = Cms.Channel();
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/cms/LChannel.aspx");
                page = Mod.ClickRow(site, page, "栏目" + code, "LbtEdit");
                Mod.Fine(site.Click(page, "BtEdit", Mod.Values("TbChannelNameEdit", "团队" + code, "RbtFlag", "否")));
            }
            Assert.Equal("团队" + code, Cms.ChannelName(code));
        }

        /// <summary>LChannel 删除 (LbtDel): a channel with an article is kept; an empty one is deleted.</summary>
        [Fact]
        public void AdminDeletesOnlyEmptyChannel()
        {
            string full = Cms.Channel();
            string empty = Cms.Channel();
            Mod.Ok(new CMSContent().Ins("", full, "admin", "管理员", "", "文章" + full, "F", "F", "F", "", "x", "文章" + full, ""));
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/cms/LChannel.aspx");
                Assert.Contains(Mod.ClickRow(site, page, "栏目" + full, "LbtDel").Alerts, a => a.StartsWith("此栏目有内容"));
                Mod.ClickRow(site, page, "栏目" + empty, "LbtDel");
            }
            Assert.NotNull(Cms.ChannelName(full));
            Assert.Null(Cms.ChannelName(empty));
        }

        /// <summary>LContent: picking a channel on the tree (TreeView2) opens a new article, 保存 stores it (the editor's HTML sent URL-encoded).</summary>
        [Fact]
        public void AdminWritesArticleInChannel()
        {
            string code = Cms.Channel();
            string title = Base.Unique("十周年");
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/cms/LContent.aspx");
                Match node = Regex.Match(page.Html, @"__doPostBack\((?:'|&#39;)TreeView2(?:'|&#39;),(?:'|&#39;)([^'&]*)(?:'|&#39;)\)""[^>]*>栏目" + code + "<");
                Assert.True(node.Success, "no tree node for " + code);
                page = Mod.Fine(site.ClickLink(page, "TreeView2", null, WebUtility.HtmlDecode(node.Groups[1].Value).Replace("\\\\", "\\")));
                page = Mod.Fine(site.Click(page, "BtSave", Mod.Values("TbTitle", title, "HiddenField1", Uri.EscapeDataString("<p>今天是<b>十周年</b>庆典</p>"))));
                Assert.Contains(title, page.Html);
            }
            Assert.Equal(code, Mod.Text("SELECT channelcode FROM cms_content WHERE title=@p0", title));
        }

        /// <summary>LTemplate saves the channel template (raw text); LChannel 生成 (LbtGenerate) then writes the channel page from it.</summary>
        [Fact]
        public void TemplateSavedThenChannelPageGenerated()
        {
            string code = Cms.Channel();
            string mark = Base.Unique("tpl");
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/cms/LTemplate.aspx");
                page = Mod.ClickRow(site, page, "栏目模板", "Select$");
                Mod.Fine(site.Click(page, "BtSave", Mod.Values("HiddenField1", "<html><body><p>" + mark + "</p><h1>{cms:channelname}</h1></body></html>")));

                page = Mod.Open(site, "/cms/LChannel.aspx");
                Assert.Contains("文件生成成功", Mod.ClickRow(site, page, "栏目" + code, "LbtGenerate").Alerts);
                Page html = site.Get("/html/" + code + "/index.html");
                Assert.Equal(HttpStatusCode.OK, html.Status);
                Assert.Contains(mark, html.Html);
                Assert.Contains("<h1>栏目" + code + "</h1>", html.Html);
            }
        }

        /// <summary>LGenerateFileAll 全部生成 writes the home page and reports each part done.</summary>
        [Fact]
        public void GenerateAllWritesHomePage()
        {
            string index = Path.Combine(Base.RepoRoot, "Web", "src", "html", "index.html");
            DateTime before = DateTime.Now.AddSeconds(-2);
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/cms/LGenerateFileAll.aspx");
                page = Mod.Fine(site.Click(page, "BtGenerateFileAll"));
                Assert.Contains("首页生成成功", page.Html);
                Assert.Equal(HttpStatusCode.OK, site.Get("/html/index.html").Status);
            }
            Assert.True(File.Exists(index) && File.GetLastWriteTime(index) >= before);
        }

        /// <summary>Ltrial opens a trial request (已开通, address and days stored); opening without an address is refused.</summary>
        [Fact]
        public void AdminOpensTrialRequestOnlyWithAddress()
        {
            string contact = Base.Unique("tel");
            CMSSofttrialapply trial = new CMSSofttrialapply();
            string id = trial.Ins("短信", contact, "123456");
            Mod.Ok(trial.Up(id, "采购管理系统", "30", "甲公司" + contact, "张三", ""));
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/cms/trial/Ltrial.aspx");
                page = Mod.ClickRow(site, page, contact, "Select$");
                page = Mod.Fine(site.ClickLink(page, "DdlState", Mod.Values("DdlState", "已开通")));
                var values = Mod.Values("DdlState", "已开通", "TbDays", "30", "TbTrialAdd", "", "TbTrialPsd", "Pw123456");
                Assert.Contains("试用地址不能为空。", Mod.Fine(site.Click(page, "Button2", values)).Alerts);
                values["TbTrialAdd"] = "demo.example.test";
                Mod.Fine(site.Click(page, "Button2", values));
            }
            Assert.Equal("已开通", Mod.Text("SELECT state FROM cms_softtrialapply WHERE id=@p0", id));
            Assert.Equal("demo.example.test", Mod.Text("SELECT trialadd FROM cms_softtrialapply WHERE id=@p0", id));
        }
    }
}
