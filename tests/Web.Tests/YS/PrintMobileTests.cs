using System.Linq;
using System.Text;
using YS.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>YS on the mobile pages m/ys/*: submit, track and rate, check, print.</summary>
    [Collection("Site")]
    public class PrintMobileTests
    {
        public PrintMobileTests()
        {
            Ys.Ready();
        }

        /// <summary>m/ys/Application refuses a file of a type not allowed; with a .docx the job is filed (已申请, pages × copies) and listed on ApplicationSearch.</summary>
        [Fact]
        public void MobileStaffSubmitsPrintJob()
        {
            string staff = Base.NewStaff();
            string title = Base.Unique("讲义");
            using (Site site = Mod.Mobile(staff))
            {
                Page page = Mod.Open(site, "/m/ys/Application.aspx");
                Page refused = Mod.Fine(site.Upload(page, "btUpload", "FileUpload1", "run.exe", Encoding.UTF8.GetBytes("MZ")));
                Assert.Contains(refused.Alerts, a => a.StartsWith("系统只允许上传"));
                page = Mod.Fine(site.Upload(page, "btUpload", "FileUpload1", "lesson.docx", Encoding.UTF8.GetBytes("PK docx")));
                page = Mod.Fine(site.Click(page, "btApp", Mod.Values("tbName", title, "tbEachnumber", "4", "tbCopyiesnumber", "5")));
                Assert.Equal("/m/ys/ApplicationSearch.aspx", page.Url.AbsolutePath);
                Assert.Contains(title, page.Html);
            }
            Assert.Equal("已申请", Mod.Text("SELECT state FROM ys_application WHERE name=@p0 AND staffid=@p1", title, staff));
            Assert.Equal("20", Mod.Text("SELECT pagenumber FROM ys_application WHERE name=@p0", title));
        }

        /// <summary>m/ys/ApplicationSearch deletes the requester's 已申请 job; an approved job offers no delete.</summary>
        [Fact]
        public void MobileRequesterDeletesOnlyUncheckedJob()
        {
            string staff = Base.NewStaff();
            string open = Base.Unique("报表"), approved = Base.Unique("报表");
            string id = Ys.Job(open, "已申请", requester: staff);
            Ys.Job(approved, "审核通过", requester: staff);
            using (Site site = Mod.Mobile(staff))
            {
                Page page = Mod.Open(site, "/m/ys/ApplicationSearch.aspx");
                Assert.False(Mod.ClickRow(site, page, approved, "lbtView").Buttons.ContainsKey("btDel"));
                page = Mod.ClickRow(site, page, open, "lbtView");
                Assert.DoesNotContain(open, Mod.Fine(site.Click(page, "btDel")).Html);
            }
            Assert.Equal(0, (int)Mod.Scalar("SELECT COUNT(*) FROM ys_application WHERE id=@p0", int.Parse(id)));
        }

        /// <summary>m/ys/ApplicationSearch rates a printed job (完成), which then shows on m/ys/ApplicationFinished.</summary>
        [Fact]
        public void MobileRequesterRatesPrintedJob()
        {
            string staff = Base.NewStaff();
            string title = Base.Unique("海报");
            string id = Ys.Job(title, "印刷完成", requester: staff);
            using (Site site = Mod.Mobile(staff))
            {
                Page page = Mod.ClickRow(site, Mod.Open(site, "/m/ys/ApplicationSearch.aspx"), title, "lbtView");
                Mod.Fine(site.Click(page, "btEvaluate", Mod.Values("rblEvaluate", "2")));
                Assert.Contains(title, Mod.ClickRow(site, Mod.Open(site, "/m/ys/ApplicationFinished.aspx"), title, "lbtView").Html);
            }
            Assert.Equal("完成", Ys.State(id));
            Assert.Equal("2", Mod.Text("SELECT evaluate FROM ys_application WHERE id=@p0", id));
        }

        /// <summary>m/ys/Check returns a job of the checker's department with a reason (审核退回); without a reason it is refused.</summary>
        [Fact]
        public void MobileCheckerReturnsJobWithReason()
        {
            string checker = Base.NewStaff();
            string department = Base.Unique("部门");
            Mod.Ok(new YSSystem().InsDepartment(department, checker, "员工" + checker));
            string title = Base.Unique("材料");
            string reason = Base.Unique("页数不符");
            string id = Ys.Job(title, "已申请", department);
            using (Site site = Mod.Mobile(checker))
            {
                Page page = Mod.ClickRow(site, Mod.Open(site, "/m/ys/Check.aspx"), title, "lbtView");
                Assert.Contains("请填写退回原因", Mod.Fine(site.Click(page, "btCheck", Mod.Values("rblState", "审核退回", "tbRemarks", ""))).Alerts);
                Assert.Equal("已申请", Ys.State(id));
                Mod.Fine(site.Click(page, "btCheck", Mod.Values("rblState", "审核退回", "tbRemarks", reason)));
            }
            Assert.Equal("审核退回", Ys.State(id));
            Assert.Equal(reason, Mod.Text("SELECT remarks FROM ys_operation WHERE appid=@p0 AND operation=@p1", int.Parse(id), "审核退回"));
        }

        /// <summary>m/ys/CheckSearch lists the jobs this checker decided (not others') and opens one.</summary>
        [Fact]
        public void MobileCheckerSeesOwnHistory()
        {
            string checker = Base.NewStaff();
            string mine = Base.Unique("稿件"), other = Base.Unique("稿件");
            string id = Ys.Job(mine, "已申请");
            Mod.Ok(new YSApplication().UpdateState(id, "审核通过", "", checker, "员工" + checker, ""));
            Ys.Job(other, "审核通过");
            using (Site site = Mod.Mobile(checker))
            {
                Page page = Mod.Open(site, "/m/ys/CheckSearch.aspx");
                Assert.DoesNotContain(other, page.Html);
                Assert.Contains("审核通过", Mod.ClickRow(site, page, mine, "lbtView").Html);
            }
        }

        /// <summary>m/ys/Handle changes the paper and counts, refuses a return without a reason, and completes the job at a pickup place.</summary>
        [Fact]
        public void MobileWorkerChangesPaperAndPrints()
        {
            string worker = Base.NewStaff();
            Mod.Ok(new YSSystem().InsWorker(worker, "员工" + worker));
            string title = Base.Unique("画册");
            string id = Ys.Job(title, "审核通过");
            using (Site site = Mod.Mobile(worker))
            {
                Page page = Mod.ClickRow(site, Mod.Open(site, "/m/ys/Handle.aspx"), title, "lbtView");
                page = Mod.Fine(site.Click(page, "btEdit"));
                page = Mod.Fine(site.Click(page, "btEditpaper", Mod.Values("rblPagetype", "A3", "rblPagedouble", "双面", "tbEachnumber", "5", "tbCopyiesnumber", "4")));
                Assert.Contains("请在备注栏填写退回原因", Mod.Fine(site.Click(page, "btCheck", Mod.Values("rblState", "退回", "tbRemarks", ""))).Alerts);
                Mod.Fine(site.Click(page, "btCheck", Mod.Values("rblState", "印刷完成", "ddlPlace", "一楼文印室")));
            }
            Assert.Equal("印刷完成", Ys.State(id));
            Assert.Equal(new[] { "A3", "双面", "20", "一楼文印室" }, new[] { "pagetype", "pagedouble", "pagenumber", "place" }.Select(c => Mod.Text("SELECT " + c + " FROM ys_application WHERE id=@p0", id)));
        }

        /// <summary>m/ys/HandleSearch lists the jobs this worker printed (not others') and opens one.</summary>
        [Fact]
        public void MobileWorkerSeesOwnHistory()
        {
            string worker = Base.NewStaff();
            string mine = Base.Unique("传单"), other = Base.Unique("传单");
            string id = Ys.Job(mine, "审核通过");
            Mod.Ok(new YSApplication().UpdateState(id, "印刷完成", "", worker, "员工" + worker, "一楼文印室"));
            Ys.Job(other, "印刷完成");
            using (Site site = Mod.Mobile(worker))
            {
                Page page = Mod.Open(site, "/m/ys/HandleSearch.aspx");
                Assert.DoesNotContain(other, page.Html);
                Assert.Contains("印刷完成", Mod.ClickRow(site, page, mine, "lbtView").Html);
            }
        }
    }
}
