using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using GARTATRO.BLL;
using GARTATRO.Model;
using Xunit;

namespace Web.Tests
{
    /// <summary>Notices and their attachments, the guestbook.</summary>
    [Collection("Site")]
    public class NoticeTests
    {
        private static string NoticeFolder
        {
            get { return Path.Combine(Base.RepoRoot, "Web", "src", "upload", "notice"); }
        }

        /// <summary>The name of the check box of a CheckBoxList item labelled <paramref name="text"/> (its value is the text).</summary>
        private static string Tick(Page page, string text)
        {
            return Regex.Match(page.Html, "<input[^>]*name=\"([^\"]+)\"[^>]*>\\s*<label[^>]*>" + Regex.Escape(text) + "</label>").Groups[1].Value;
        }

        /// <summary>The __doPostBack target of <paramref name="link"/> in the list item holding <paramref name="text"/>.</summary>
        private static string LinkInItem(Page page, string text, string link)
        {
            string li = Regex.Matches(page.Html, @"<li>.*?</li>", RegexOptions.Singleline).Cast<Match>().First(m => m.Value.Contains(text)).Value;
            return Regex.Match(li, @"__doPostBack\((?:'|&#39;)([^'&]*" + link + ")").Groups[1].Value;
        }

        private static DataSetInfo Notice(string id)
        {
            DataSetInfo d = new LSNotice().SelectNotice(id);
            Assert.Null(d.StrException);
            return d;
        }

        /// <summary>
        /// Post a notice to one department, not visible before login, go on to its
        /// attachments: upload two, download one, delete one, finish.
        /// </summary>
        [Fact]
        public void PostNoticeWithAttachments()
        {
            string dep = Base.Unique("通");
            Assert.Equal(1, new LSDepartment().Ins(dep).SuccessRows);
            string title = Base.Unique("公告");
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/admin/LNoticeAdd.aspx");
                page = site.Click(page, "BtGoAtt", new Dictionary<string, string>
                {
                    { "tbNoticetitle", title }, { Tick(page, dep), dep }, { "rblView", "否" },
                    { "HiddenField1", Uri.EscapeDataString("<p>内容" + title + "</p>") }
                });
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal("/admin/LNoticeAtt.aspx", page.Url.AbsolutePath);
                string id = Regex.Match(page.Url.Query, @"[?&]id=(\d+)").Groups[1].Value;
                DataSetInfo d = Notice(id);
                Assert.Equal(title, d.Ds.Tables[0].Rows[0]["noticetitle"].ToString());
                Assert.Equal(dep, d.Ds.Tables[0].Rows[0]["department"].ToString());
                Assert.Equal("否", d.Ds.Tables[0].Rows[0]["noviceview"].ToString());

                page = site.Upload(page, "BtUpload", "FileUpload2", "keep.txt", Encoding.UTF8.GetBytes("keep " + title));
                page = site.Upload(page, "BtUpload", "FileUpload2", "drop.txt", Encoding.UTF8.GetBytes("drop " + title));
                Assert.False(page.IsServerError, page.Html);
                string keep = Regex.Match(page.Html, @"\d{14}_keep\.txt").Value, drop = Regex.Match(page.Html, @"\d{14}_drop\.txt").Value;
                Assert.True(File.Exists(Path.Combine(NoticeFolder, keep)) && File.Exists(Path.Combine(NoticeFolder, drop)));
                Assert.Equal("keep " + title, site.ClickLink(page, LinkInItem(page, keep, "LbTAtt")).Html);

                page = site.ClickLink(page, LinkInItem(page, drop, "LbTDel"));
                Assert.DoesNotContain(drop, page.Html);
                Assert.False(File.Exists(Path.Combine(NoticeFolder, drop)));
                page = site.Click(page, "BtAttAdd");
                Assert.Equal("/admin/LNotice.aspx", page.Url.AbsolutePath);
                Assert.True(page.RowOf("GridView1", title) >= 0);
                Assert.Equal(keep, new LSNotice().GetAttachment(id));

                new LSNotice().DelNotice(id);
                File.Delete(Path.Combine(NoticeFolder, keep));
            }
        }

        /// <summary>
        /// A manager posts a notice with an attachment; another (not 超级管理员) opening its attachment
        /// page is refused, is offered no delete or save, and the attachment stays.
        /// </summary>
        [Fact]
        public void OtherManagerCannotChangeAttachments()
        {
            string author = Base.NewManager(module: "采购"), other = Base.NewManager(module: "采购");
            string title = Base.Unique("公告"), id, file;
            using (Site site = new Site())
            {
                Base.LoginAdmin(site, author, Base.Strong);
                Page page = site.Get("/admin/LNoticeAdd.aspx");
                page = site.Click(page, "BtGoAtt", new Dictionary<string, string>
                {
                    { "tbNoticetitle", title }, { Tick(page, "办公室"), "办公室" }, { "rblView", "否" },
                    { "HiddenField1", Uri.EscapeDataString("<p>内容</p>") }
                });
                id = Regex.Match(page.Url.Query, @"[?&]id=(\d+)").Groups[1].Value;
                page = site.Upload(page, "BtUpload", "FileUpload2", "a.txt", Encoding.UTF8.GetBytes(title));
                file = Regex.Match(page.Html, @"\d{14}_a\.txt").Value;
                Assert.Equal("/admin/LNotice.aspx", site.Click(page, "BtAttAdd").Url.AbsolutePath);
                Assert.Equal(file, new LSNotice().GetAttachment(id));
            }
            using (Site site = new Site())
            {
                Base.LoginAdmin(site, other, Base.Strong);
                Page page = site.Get("/admin/LNoticeAtt.aspx?id=" + id + "&title=" + title);
                Assert.Contains("您没有修改权限。", page.Alerts);
                Assert.DoesNotContain(file, page.Html);
                Assert.False(page.Buttons.ContainsKey("BtAttAdd"));
            }
            Assert.Equal(file, new LSNotice().GetAttachment(id));
            Assert.True(File.Exists(Path.Combine(NoticeFolder, file)));
            new LSNotice().DelNotice(id);
            File.Delete(Path.Combine(NoticeFolder, file));
        }

        /// <summary>Edit a notice's title and content, then view and delete it with its attachment.</summary>
        [Fact]
        public void EditThenDeleteNotice()
        {
            string title = Base.Unique("旧"), renamed = Base.Unique("新");
            string file = Base.Unique("f") + ".txt";
            Directory.CreateDirectory(NoticeFolder);
            File.WriteAllText(Path.Combine(NoticeFolder, file), "att");
            LSNotice notices = new LSNotice();
            string id = notices.InsNotice(title, Uri.EscapeDataString("<p>旧内容</p>"), "所有", "管理员", "1", "是").ToString();
            Assert.NotEqual("0", id);
            notices.Up(id, file);
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/admin/LNoticeEdit.aspx?id=" + id);
                Assert.Equal(title, page.Field("tbNoticetitle"));
                page = site.Click(page, "btAddNotice", new Dictionary<string, string>
                {
                    { "tbNoticetitle", renamed }, { "HiddenField1", Uri.EscapeDataString("<p>新内容</p>") }
                });
                Assert.Equal("/admin/LNotice.aspx", page.Url.AbsolutePath);
                DataSetInfo d = Notice(id);
                Assert.Equal(renamed, d.Ds.Tables[0].Rows[0]["noticetitle"].ToString());
                Assert.Equal("<p>新内容</p>", Uri.UnescapeDataString(d.Ds.Tables[0].Rows[0]["noticecontent"].ToString()));

                page = site.ClickLink(page, "GridView1", argument: "Select$" + page.RowOf("GridView1", renamed));
                Assert.Contains("<p>新内容</p>", page.Html);
                Assert.Contains(file, page.Html);
                page = site.Click(page, "BtDel");
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal(-1, page.RowOf("GridView1", renamed));
            }
            Assert.Equal(0, Notice(id).Ds.Tables[0].Rows.Count);
            Assert.False(File.Exists(Path.Combine(NoticeFolder, file)));
        }

        /// <summary>A staff member posts a message on the mobile guestbook and sees it there.</summary>
        [Fact]
        public void StaffPostsGuestbookMessage()
        {
            string id = Base.NewStaff();
            string text = Base.Unique("留言");
            using (Site site = Base.Staff(id))
            {
                Page page = site.Get("/m/GuestBook.aspx");
                Assert.False(page.IsServerError, page.Html);
                page = site.Click(page, "btAddGuestbook", new Dictionary<string, string> { { "TextBox1", text } });
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains(text, page.Html);
            }
            DataSetInfo d = new LSGuestbook().SelectGuestbook(10, 1, id);
            Assert.Equal(text, d.Ds.Tables[0].Rows[0]["留言内容"].ToString());
        }

        /// <summary>The admin replies to a message (the staff member sees the reply), then deletes it.</summary>
        [Fact]
        public void AdminRepliesThenDeletesMessage()
        {
            string id = Base.NewStaff();
            string text = Base.Unique("问"), reply = Base.Unique("答");
            Assert.Equal(1, new LSGuestbook().Ins(id, "员工" + id, "办公室", text).SuccessRows);
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/admin/LGuestBook.aspx");
                Assert.False(page.IsServerError, page.Html);
                page = site.ClickLink(page, "GridView1", argument: "Select$" + page.RowOf("GridView1", text));
                Assert.Contains(text, page.Html);
                page = site.Click(page, "Button2", new Dictionary<string, string> { { "tbEditNeirong", reply } });
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains(reply, page.Rows("GridView1")[page.RowOf("GridView1", text)]);
                using (Site staff = Base.Staff(id))
                {
                    Assert.Contains(reply, staff.Get("/m/GuestBook.aspx").Html);
                }

                page = site.Click(page, "btDelAll", new Dictionary<string, string> { { page.BoxIn("GridView1", text), "on" } });
                Assert.Equal(-1, page.RowOf("GridView1", text));
            }
            Assert.Equal(0, new LSGuestbook().SelectGuestbook(10, 1, id).Ds.Tables[0].Rows.Count);
        }

        /// <summary>A reply with quotes and an ampersand opens again as written, not encoded twice.</summary>
        [Fact]
        public void ReplyReopensAsWritten()
        {
            string id = Base.NewStaff();
            string text = Base.Unique("问"), reply = "答 \"A&B\" " + Base.Unique("r");
            Assert.Equal(1, new LSGuestbook().Ins(id, "员工" + id, "办公室", text).SuccessRows);
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/admin/LGuestBook.aspx");
                page = site.ClickLink(page, "GridView1", argument: "Select$" + page.RowOf("GridView1", text));
                page = site.Click(page, "Button2", new Dictionary<string, string> { { "tbEditNeirong", reply } });
                Assert.False(page.IsServerError, page.Html);
                page = site.ClickLink(page, "GridView1", argument: "Select$" + page.RowOf("GridView1", text));
                Assert.Equal(reply, page.Field("tbEditNeirong").Trim());
                page = site.Click(page, "btDelAll", new Dictionary<string, string> { { page.BoxIn("GridView1", text), "on" } });
                Assert.Equal(-1, page.RowOf("GridView1", text));
            }
        }
    }
}
