using System.Text;
using GARTATRO.BLL;
using YS.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>YS: checker's history, worker's history, admin search, permission, desks.</summary>
    [Collection("Site")]
    public class PrintMoreTests
    {
        public PrintMoreTests()
        {
            Ys.Ready();
        }

        /// <summary>CheckSearch lists the jobs this checker approved (not others') and opens one.</summary>
        [Fact]
        public void CheckerSeesOwnHistory()
        {
            string checker = Base.NewStaff();
            string mine = Base.Unique("讲稿"), other = Base.Unique("讲稿");
            string id = Ys.Job(mine, "已申请");
            Mod.Ok(new YSApplication().UpdateState(id, "审核通过", "", checker, "员工" + checker, ""));
            Ys.Job(other, "审核通过");
            using (Site site = Base.Staff(checker))
            {
                Page page = Mod.Open(site, "/ys/show/CheckSearch.aspx");
                Assert.DoesNotContain(other, page.Html);
                page = Mod.ClickRow(site, page, mine, "Select$");
                Assert.Contains(mine, page.Html);
                Assert.Contains("审核通过", page.Html);
            }
            Assert.Equal(checker, Mod.Text("SELECT staffid FROM ys_operation WHERE appid=@p0 AND operation=@p1", int.Parse(id), "审核通过"));
        }

        /// <summary>HandleSearch lists the jobs this worker printed or returned (not others').</summary>
        [Fact]
        public void WorkerSeesOwnHistory()
        {
            string worker = Base.NewStaff();
            string mine = Base.Unique("试卷"), other = Base.Unique("试卷");
            string id = Ys.Job(mine, "审核通过");
            Mod.Ok(new YSApplication().UpdateState(id, "退回", "纸张不足", worker, "员工" + worker, ""));
            Ys.Job(other, "印刷完成");
            using (Site site = Base.Staff(worker))
            {
                Page page = Mod.Open(site, "/ys/show/HandleSearch.aspx");
                Assert.DoesNotContain(other, page.Html);
                Assert.Contains("纸张不足", Mod.ClickRow(site, page, mine, "Select$").Html);
            }
            Assert.Equal("退回", Ys.State(id));
        }

        /// <summary>LApplicationSearch finds a requester's finished job, prints it, and deletes the ticked one.</summary>
        [Fact]
        public void AdminSearchesPrintsAndDeletes()
        {
            string staff = Base.NewStaff();
            string title = Base.Unique("简报");
            string id = Ys.Job(title, "完成", requester: staff);
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/ys/admin/LApplicationSearch.aspx");
                page = Mod.Fine(site.Click(page, "btQuery1", Mod.Values("tbStaff", staff, "rbl1", "完成")));
                Assert.Contains(title, Mod.Fine(site.Click(page, "btPrintView")).Html);
                page = Mod.Fine(site.Click(page, "btDelAll", Mod.Values(page.BoxIn("GridView1", title), "on")));
                Assert.DoesNotContain(title, page.Html);
            }
            Assert.Equal(0, (int)Mod.Scalar("SELECT COUNT(*) FROM ys_application WHERE id=@p0", int.Parse(id)));
        }

        /// <summary>LApplicationSearch's bulk delete of a ticked job that was removed meanwhile gives no error (the print files' folder exists).</summary>
        [Fact]
        public void AdminBulkDeleteOfJobAlreadyRemoved()
        {
            string staff = Base.NewStaff();
            string title = Base.Unique("简报");
            string id = Ys.Job(title, "完成", requester: staff);
            using (Site site = Base.Staff(staff))
            {
                Mod.Fine(site.Upload(Mod.Open(site, "/ys/show/Application.aspx"), "btUpload", "FileUpload1", "notice.docx", Encoding.UTF8.GetBytes("PK docx")));
            }
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/ys/admin/LApplicationSearch.aspx");
                page = Mod.Fine(site.Click(page, "btQuery1", Mod.Values("tbStaff", staff, "rbl1", "完成")));
                Mod.Ok(new YSApplication().DelId(id));
                page = Mod.Fine(site.Click(page, "btDelAll", Mod.Values(page.BoxIn("GridView1", title), "on")));
                Assert.DoesNotContain(title, page.Html);
            }
        }

        /// <summary>LPermissionsGL grants 文印 for a department.</summary>
        [Fact]
        public void AdminGrantsPrintPermission()
        {
            string dep = Base.Unique("部门");
            Assert.Equal(1, new LSDepartment().Ins(dep).SuccessRows);
            string staff = Base.NewStaff(department: dep);
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/ys/admin/LPermissionsGL.aspx");
                page = Mod.Fine(site.ClickLink(page, "ddlDepartment", Mod.Values("ddlDepartment", dep)));
                Assert.Contains(staff, Mod.Fine(site.Click(page, "btCheckergrade", Mod.Values("tbAdd", staff))).Html);
            }
            Assert.True(new LSPermission().ExistStaff(staff, "文印"));
        }

        /// <summary>The staff menu shows 审核 to a department's checker only; the desk opens Application; the module frame refuses (no licence) and ends the session.</summary>
        [Fact]
        public void MenuShowsCheckerLinksFrameRefusesWithoutLicence()
        {
            string checker = Base.NewStaff();
            Mod.Ok(new YSSystem().InsDepartment(Base.Unique("部门"), checker, "员工" + checker));
            using (Site plain = Base.Staff(Base.NewStaff()))
            {
                Assert.DoesNotContain("/ys/show/Check.aspx", Mod.Open(plain, "/navigation/ys/show/Left.aspx").Html);
            }
            using (Site site = Base.Staff(checker))
            {
                Assert.Contains("/ys/show/Check.aspx", Mod.Open(site, "/navigation/ys/show/Left.aspx").Html);
                Page desk = Mod.Open(site, "/ys/show/Desk.aspx");
                Assert.Equal("/ys/show/Application.aspx", Mod.Fine(site.ClickImage(desk, "ImageApp")).Url.AbsolutePath);
                Assert.Contains("您没有网络报修使用权限。", Mod.Open(site, "/navigation/ys/show/Main.aspx").Alerts);
                Assert.Equal("/Default.aspx", site.Get("/navigation/ys/show/Left.aspx").Url.AbsolutePath);
            }
            Assert.Equal(1, new YSSystem().RowsCheckerid(checker));
        }
    }
}
