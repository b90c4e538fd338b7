using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using GARTATRO.BLL;
using GARTATRO.Model;
using Xunit;

namespace Web.Tests
{
    /// <summary>The staff portal pages under yw/.</summary>
    [Collection("Site")]
    public class YwTests
    {
        /// <summary>A new department and a staff member who manages it (an ls_permission row for it), logged in.</summary>
        private static Site Manager(out string dep, out string id)
        {
            dep = Base.Unique("管");
            Assert.Equal(1, new LSDepartment().Ins(dep).SuccessRows);
            id = Base.NewStaff(department: dep);
            Assert.Null(new LSPermission().Ins(id, "人力资源", dep).StrException);
            return Base.Staff(id);
        }

        private static string Notice(string id, string column)
        {
            DataSetInfo d = new LSNotice().SelectNotice(id);
            return d.Ds.Tables[0].Rows.Count == 0 ? null : d.Ds.Tables[0].Rows[0][column].ToString();
        }

        /// <summary>A staff member lists the notices, opens one and downloads its attachment.</summary>
        [Fact]
        public void ViewNoticeAndAttachment()
        {
            string title = Base.Unique("通知"), file = Base.Unique("y") + ".txt";
            string folder = Path.Combine(Base.RepoRoot, "Web", "src", "upload", "notice");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, file), "附件" + title);
            LSNotice notices = new LSNotice();
            string nid = notices.InsNotice(title, Uri.EscapeDataString("<p>正文" + title + "</p>"), "所有", "管理员", "1", "是").ToString();
            notices.Up(nid, file);
            try
            {
                using (Site site = Base.Staff(Base.NewStaff()))
                {
                    Page page = site.Get("/yw/Notice.aspx");
                    Assert.False(page.IsServerError, page.Html);
                    page = site.ClickLink(page, "GridView1", argument: "Select$" + page.RowOf("GridView1", title));
                    Assert.Contains("<p>正文" + title + "</p>", page.Html);
                    Assert.Contains(file, page.Html);
                    Assert.Equal("附件" + title, site.ClickLink(page, "BulletedList1", argument: "0").Html);
                }
            }
            finally
            {
                notices.DelNotice(nid);
                File.Delete(Path.Combine(folder, file));
            }
        }

        /// <summary>A notice without attachments, opened after one with attachments, lists no files.</summary>
        [Fact]
        public void NoticeWithoutAttachmentListsNoFiles()
        {
            string withFile = Base.Unique("附件通知"), without = Base.Unique("无附件通知"), file = Base.Unique("y") + ".txt";
            LSNotice notices = new LSNotice();
            string first = notices.InsNotice(withFile, Uri.EscapeDataString("<p>甲</p>"), "所有", "管理员", "1", "是").ToString();
            notices.Up(first, file);
            string second = notices.InsNotice(without, Uri.EscapeDataString("<p>乙</p>"), "所有", "管理员", "1", "是").ToString();
            try
            {
                using (Site site = Base.Staff(Base.NewStaff()))
                {
                    Page page = site.Get("/yw/Notice.aspx");
                    page = site.ClickLink(page, "GridView1", argument: "Select$" + page.RowOf("GridView1", withFile));
                    Assert.Contains(file, page.Html);
                    page = site.ClickLink(page, "GridView1", argument: "Select$" + page.RowOf("GridView1", without));
                    Assert.Contains("<p>乙</p>", page.Html);
                    Assert.DoesNotContain(file, page.Html);
                }
            }
            finally
            {
                notices.DelNotice(first);
                notices.DelNotice(second);
            }
        }

        /// <summary>A department manager posts a notice to their department, finds it in their list, and deletes it.</summary>
        [Fact]
        public void ManagerPostsThenDeletesNotice()
        {
            string dep, id;
            string title = Base.Unique("部门通知");
            using (Site site = Manager(out dep, out id))
            {
                Page page = site.Get("/yw/NoticeAddManage.aspx");
                string box = Regex.Match(page.Html, "<input[^>]*name=\"(cblAddDepartment\\$\\d+)\"[^>]*>\\s*<label[^>]*>" + dep + "</label>").Groups[1].Value;
                page = site.Click(page, "btAddNotice", new Dictionary<string, string>
                {
                    { "tbNoticetitle", title }, { box, dep }, { "HiddenField1", Uri.EscapeDataString("<p>部门</p>") }
                });
                Assert.Equal("/yw/NoticeManage.aspx", page.Url.AbsolutePath);
                int row = page.RowOf("GridView1", title);
                Assert.True(row >= 0);
                Assert.Contains(dep, page.Rows("GridView1")[row]);
                page = site.ClickLink(page, "GridView1", argument: "Select$" + row);
                page = site.Click(page, "BtDel");
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal(-1, page.RowOf("GridView1", title));
            }
            Assert.Equal(0, new LSPublic().Rows("ls_notice", "noticetitle", title));
        }

        /// <summary>A field the page checks left empty: a manager's notice without a title is refused and not stored.</summary>
        [Fact]
        public void NoticeWithoutTitleIsRefused()
        {
            string dep, id;
            using (Site site = Manager(out dep, out id))
            {
                int before = new LSPublic().Rows("ls_notice", "managerid", id);
                Page page = site.Get("/yw/NoticeAddManage.aspx");
                page = site.Click(page, "btAddNotice", new Dictionary<string, string> { { "tbNoticetitle", " " }, { "cblAddDepartment$0", dep } });
                Assert.Contains("没有标题。", page.Alerts);
                Assert.Equal("/yw/NoticeAddManage.aspx", page.Url.AbsolutePath);
                Assert.Equal(before, new LSPublic().Rows("ls_notice", "managerid", id));
            }
        }

        /// <summary>A staff member posts a message on the desktop guestbook, sees it, and deletes it while unanswered.</summary>
        [Fact]
        public void GuestbookPostThenDelete()
        {
            string id = Base.NewStaff();
            string text = Base.Unique("建议");
            using (Site site = Base.Staff(id))
            {
                Page page = site.Get("/yw/GuestBook.aspx");
                Assert.False(page.IsServerError, page.Html);
                page = site.Click(page, "btAddGuestbook", new Dictionary<string, string> { { "TextBox1", text } });
                Assert.False(page.IsServerError, page.Html);
                int row = page.RowOf("GridView1", text);
                Assert.True(row >= 0);
                Assert.Equal(text, new LSGuestbook().SelectGuestbook(10, 1, id).Ds.Tables[0].Rows[0]["留言内容"].ToString());

                page = site.ClickLink(page, page.LinkIn("GridView1", text, "LinkButton1"));
                Assert.Equal(-1, page.RowOf("GridView1", text));
            }
            Assert.Equal(0, new LSGuestbook().SelectGuestbook(10, 1, id).Ds.Tables[0].Rows.Count);
        }

        /// <summary>A department manager replies to a message from their department; the writer sees the reply.</summary>
        [Fact]
        public void ManagerRepliesToDepartmentMessage()
        {
            string dep, id;
            string text = Base.Unique("问"), reply = Base.Unique("答");
            using (Site site = Manager(out dep, out id))
            {
                string writer = Base.NewStaff(department: dep);
                Assert.Equal(1, new LSGuestbook().Ins(writer, "员工" + writer, dep, text).SuccessRows);
                Page page = site.Get("/yw/GuestbookManage.aspx");
                Assert.False(page.IsServerError, page.Html);
                page = site.ClickLink(page, "GridView1", argument: "Select$" + page.RowOf("GridView1", text));
                page = site.Click(page, "Button2", new Dictionary<string, string> { { "tbEditNeirong", reply } });
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains(reply, page.Rows("GridView1")[page.RowOf("GridView1", text)]);
                using (Site staff = Base.Staff(writer))
                {
                    Assert.Contains(reply, staff.Get("/yw/GuestBook.aspx").Html);
                }
            }
        }

        /// <summary>A reply holding "&amp;", opened again and saved as it stands, keeps its text.</summary>
        [Fact]
        public void ReplySavedAgainKeepsItsText()
        {
            string dep, id;
            string text = Base.Unique("问");
            using (Site site = Manager(out dep, out id))
            {
                string writer = Base.NewStaff(department: dep);
                Assert.Equal(1, new LSGuestbook().Ins(writer, "员工" + writer, dep, text).SuccessRows);
                Page page = site.Get("/yw/GuestbookManage.aspx");
                page = site.ClickLink(page, "GridView1", argument: "Select$" + page.RowOf("GridView1", text));
                page = site.Click(page, "Button2", new Dictionary<string, string> { { "tbEditNeirong", "甲&乙" } });
                page = site.ClickLink(page, "GridView1", argument: "Select$" + page.RowOf("GridView1", text));
                page = site.Click(page, "Button2");
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal("甲&amp;乙", new LSGuestbook().SelectGuestbook(10, 1, writer).Ds.Tables[0].Rows[0]["回复内容"].ToString().Trim());
            }
        }

        /// <summary>A staff member's own login log lists their logins.</summary>
        [Fact]
        public void OwnLoginLog()
        {
            string id = Base.NewStaff();
            Base.Staff(id).Dispose();
            using (Site site = Base.Staff(id))
            {
                Page page = site.Get("/yw/LoginLog.aspx");
                Assert.False(page.IsServerError, page.Html);
                Assert.True(page.Rows("GridView1").Count >= 2);
                Assert.All(page.Rows("GridView1"), r => Assert.Contains(id, r));
            }
        }

        /// <summary>On the desktop profile a staff member changes their tel and e-mail, then their password (the old one is checked).</summary>
        [Fact]
        public void ProfileAndPassword()
        {
            string id = Base.NewStaff();
            string login = Base.Unique("q");
            const string newPassword = "Yw#6kTr2";
            using (Site site = Base.Staff(id))
            {
                Page page = site.Get("/yw/StaffInfo.aspx");
                Assert.False(page.IsServerError, page.Html);
                page = site.Click(page, "btEdit", new Dictionary<string, string>
                {
                    { "tbEditLoginName", login }, { "tbTel", "13700000003" }, { "tbEditEmail", login + "@example.com" }
                });
                Assert.Contains("修改成功。", page.Alerts);

                Page wrong = site.Click(page, "btSubmit", new Dictionary<string, string>
                {
                    { "tbOldPassword", Site.Md5("Wrong#123") }, { "tbPassword", Site.Md5(newPassword) }, { "tbPasswordRepeat", Site.Md5(newPassword) }
                });
                Assert.Contains("原密码不正确，无法修改密码。", wrong.Alerts);
                page = site.Click(page, "btSubmit", new Dictionary<string, string>
                {
                    { "tbOldPassword", Site.Md5(Base.Strong) }, { "tbPassword", Site.Md5(newPassword) }, { "tbPasswordRepeat", Site.Md5(newPassword) }
                });
                Assert.Contains("密码修改成功。", page.Alerts);
            }
            Assert.Equal("13700000003", Base.StaffField(id, "电话"));
            Assert.Equal(login + "@example.com", Base.StaffField(id, "邮箱"));
            Base.Staff(login, newPassword).Dispose();
        }

        /// <summary>A login with a weak password is sent to yw/StaffPassword, where the new password is set.</summary>
        [Fact]
        public void WeakPasswordMustBeChanged()
        {
            const string weak = "Ab#123", strong = "Sp#9wQe4";
            string id = Base.NewStaff(weak);
            using (Site site = new Site())
            {
                Page page = Base.LoginStaff(site, id, weak);
                Assert.Contains("window.location.href='/yw/StaffPassword.aspx'", page.Html);
                page = site.Get("/yw/StaffPassword.aspx");
                Assert.Contains(id, page.Html);
                page = site.Click(page, "btSubmit", new Dictionary<string, string> { { "tbPassword", Site.Md5(strong) }, { "tbPasswordRepeat", Site.Md5(strong) } });
                Assert.Contains("密码修改成功，请使用新密码登录系统。", page.Alerts);
            }
            Assert.Equal(new Password().Psd(id, Site.Md5(strong)), Base.StaffField(id, "密码"));
            Base.Staff(id, strong).Dispose();
        }

        /// <summary>
        /// A department manager adds a staff member to their department, edits one, and resets
        /// their password to L@yyyyMMdd; staff of other departments are not listed.
        /// </summary>
        [Fact]
        public void ManagerMaintainsDepartmentStaff()
        {
            string dep, id;
            string added = Base.Unique("D"), outsider = Base.NewStaff();
            using (Site site = Manager(out dep, out id))
            {
                string member = Base.NewStaff(department: dep);
                Page page = site.Get("/yw/StaffManage.aspx");
                Assert.False(page.IsServerError, page.Html);
                Assert.True(page.RowOf("GridView1", member) >= 0);
                Assert.Equal(-1, page.RowOf("GridView1", outsider));

                page = site.ClickLink(page, "LbAdd");
                page = site.Click(page, "btAdd", new Dictionary<string, string> { { "tbAddStaffId", added }, { "tbAddStaffName", "新" + added } });
                Assert.Contains("添加成功。", page.Alerts);

                page = site.ClickLink(page, "GridView1", argument: "Select$" + page.RowOf("GridView1", member));
                page = site.Click(page, "Button2", new Dictionary<string, string> { { "tbEditStaffName", "改" + member }, { "tbEditTel", "021-7777" } });
                Assert.Contains("人员信息修改成功。", page.Alerts);
                page = site.ClickLink(page, "GridView1", argument: "Select$" + page.RowOf("GridView1", member));
                Assert.Contains("重置完成", site.Click(page, "Button1").Alerts);

                Assert.Equal("改" + member, Base.StaffField(member, "姓名"));
                Assert.Equal("021-7777", Base.StaffField(member, "电话"));
                Assert.Equal(new Password().Psd(member, Site.Md5(Base.AdminPassword)), Base.StaffField(member, "密码"));
            }
            Assert.Equal(dep, Base.StaffField(added, "所属机构"));
            Assert.Equal(new Password().Psd(added, Site.Md5(Base.AdminPassword)), Base.StaffField(added, "密码"));
        }

        /// <summary>A department manager follows 人员管理 in the yw menu to StaffManage and adds a staff member there.</summary>
        [Fact]
        public void ManagerReachesStaffManageFromMenu()
        {
            string dep, id;
            string added = Base.Unique("D");
            using (Site site = Manager(out dep, out id))
            {
                string href = Regex.Match(site.Get("/navigation/yw/Left.aspx").Html, "<a href=\"([^\"]*)\"[^>]*>人员管理</a>").Groups[1].Value;
                Assert.NotEmpty(href);
                Page page = site.ClickLink(site.Get(href), "LbAdd");
                page = site.Click(page, "btAdd", new Dictionary<string, string> { { "tbAddStaffId", added }, { "tbAddStaffName", "新" + added } });
                Assert.Contains("添加成功。", page.Alerts);
            }
            Assert.Equal(dep, Base.StaffField(added, "所属机构"));
        }

        /// <summary>The department manager's print view lists their department's staff only.</summary>
        [Fact]
        public void ManagerPrintsDepartmentStaff()
        {
            string dep, id;
            string outsider = Base.NewStaff();
            using (Site site = Manager(out dep, out id))
            {
                string member = Base.NewStaff(department: dep);
                Page page = site.Click(site.Get("/yw/StaffManage.aspx"), "btPrintView");
                Assert.Equal("/yw/StaffPrint.aspx", page.Url.AbsolutePath);
                Assert.False(page.IsServerError, page.Html);
                Assert.True(page.RowOf("GridView1", member) >= 0 && page.RowOf("GridView1", id) >= 0);
                Assert.Equal(2, page.Rows("GridView1").Count);
                Assert.Equal(-1, page.RowOf("GridView1", outsider));
            }
        }
    }
}
