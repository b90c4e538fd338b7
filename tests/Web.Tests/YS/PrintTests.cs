using System.Text;
using YS.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>YS: lookup lists, checker and worker, submit, approve, print, rate.</summary>
    [Collection("Site")]
    public class PrintTests
    {
        public PrintTests()
        {
            Ys.Ready();
        }

        /// <summary>LCategories and LPlace add a document category and a pickup place.</summary>
        [Fact]
        public void AdminAddsCategoryAndPlace()
        {
            string category = Base.Unique("类别");
            string place = Base.Unique("地点");
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/ys/admin/LCategories.aspx");
                Assert.Contains(category, Mod.Fine(site.Click(page, "btPlace", Mod.Values("tbPlace", category))).Html);
                page = Mod.Open(site, "/ys/admin/LPlace.aspx");
                Assert.Contains(place, Mod.Fine(site.Click(page, "btPlace", Mod.Values("tbPlace", place))).Html);
            }
            Assert.Equal(1, (int)Mod.Scalar("SELECT COUNT(*) FROM ys_categories WHERE categories=@p0", category));
            Assert.Equal(1, (int)Mod.Scalar("SELECT COUNT(*) FROM ys_place WHERE place=@p0", place));
        }

        /// <summary>LDepartment makes a staff member a department's checker (not without a department); LWorker adds a print worker.</summary>
        [Fact]
        public void AdminSetsCheckerAndWorker()
        {
            string checker = Base.NewStaff();
            string worker = Base.NewStaff();
            string department = Base.Unique("部门");
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/ys/admin/LDepartment.aspx");
                page = Mod.Fine(site.Click(page, "btsearchStaff", Mod.Values("tbStaff", checker)));
                Assert.Contains("请填入正确的所属机构名称", Mod.Fine(site.Click(page, "btCheckergrade", Mod.Values("tbDepartment", ""))).Alerts);
                Mod.Fine(site.Click(page, "btCheckergrade", Mod.Values("tbDepartment", department)));

                page = Mod.Open(site, "/ys/admin/LWorker.aspx");
                page = Mod.Fine(site.Click(page, "btsearchStaff", Mod.Values("tbStaff", worker)));
                Mod.Fine(site.Click(page, "btCheckergrade"));
            }
            Assert.Equal(checker, Mod.Text("SELECT checkerid FROM ys_department WHERE department=@p0", department));
            Assert.Equal(1, (int)Mod.Scalar("SELECT COUNT(*) FROM ys_worker WHERE workerid=@p0", worker));
        }

        /// <summary>Application refuses a job without a file; after the upload the job is filed (已申请, pages × copies).</summary>
        [Fact]
        public void StaffSubmitsPrintJobWithItsFile()
        {
            string staff = Base.NewStaff();
            string title = Base.Unique("通知");
            var fields = Mod.Values("tbName", title, "tbEachnumber", "3", "tbCopyiesnumber", "20");
            using (Site site = Base.Staff(staff))
            {
                Page page = Mod.Open(site, "/ys/show/Application.aspx");
                Assert.Contains("请上传文档", Mod.Fine(site.Click(page, "btApp", fields)).Alerts);
                page = Mod.Fine(site.Upload(page, "btUpload", "FileUpload1", "notice.docx", Encoding.UTF8.GetBytes("PK docx")));
                Mod.Fine(site.Click(page, "btApp", fields));
            }
            Assert.Equal("已申请", Mod.Text("SELECT state FROM ys_application WHERE name=@p0 AND staffid=@p1", title, staff));
            Assert.Equal("60", Mod.Text("SELECT pagenumber FROM ys_application WHERE name=@p0", title));
        }

        /// <summary>The department's checker approves a job; a return needs a reason.</summary>
        [Fact]
        public void CheckerApprovesButReturnNeedsReason()
        {
            string checker = Base.NewStaff();
            string department = Base.Unique("部门");
            Mod.Ok(new YSSystem().InsDepartment(department, checker, "员工" + checker));
            string title = Base.Unique("讲稿");
            string id = Ys.Job(title, "已申请", department);
            using (Site site = Base.Staff(checker))
            {
                Page page = Mod.Open(site, "/ys/show/Check.aspx");
                page = Mod.ClickRow(site, page, title, "Select$");
                Assert.Contains("请填写退回原因", Mod.Fine(site.Click(page, "btCheck", Mod.Values("rblState", "审核退回", "tbRemarks", ""))).Alerts);
                Assert.Equal("已申请", Ys.State(id));
                Mod.Fine(site.Click(page, "btCheck", Mod.Values("rblState", "审核通过")));
            }
            Assert.Equal("审核通过", Ys.State(id));
        }

        /// <summary>The older selectchecker lists a department's checker once, from ys_department.</summary>
        [Fact]
        public void OlderCheckerListHoldsDepartmentChecker()
        {
            string checker = Base.NewStaff();
            Mod.Ok(new YSSystem().InsDepartment(Base.Unique("部门"), checker, "员工" + checker));
            GARTATRO.Model.datasetinfo dsinfo = new YS.DAL_SQL.ys_operationDAO().selectchecker();
            Assert.Null(dsinfo.strException);
            Assert.Single(dsinfo.ds.Tables[0].Select("checkerid='" + checker + "'"));
        }

        /// <summary>A print worker completes an approved job at a pickup place (which must be chosen).</summary>
        [Fact]
        public void WorkerPrintsApprovedJob()
        {
            string worker = Base.NewStaff();
            Mod.Ok(new YSSystem().InsWorker(worker, "员工" + worker));
            string title = Base.Unique("试卷");
            string id = Ys.Job(title, "审核通过");
            using (Site site = Base.Staff(worker))
            {
                Page page = Mod.Open(site, "/ys/show/Handle.aspx");
                page = Mod.ClickRow(site, page, title, "Select$");
                Assert.Contains("请选择存放位置", Mod.Fine(site.Click(page, "btCheck", Mod.Values("rblState", "印刷完成", "ddlPlace", "请选择"))).Alerts);
                Mod.Fine(site.Click(page, "btCheck", Mod.Values("rblState", "印刷完成", "ddlPlace", "一楼文印室")));
            }
            Assert.Equal("印刷完成", Ys.State(id));
            Assert.Equal("一楼文印室", Mod.Text("SELECT place FROM ys_application WHERE id=@p0", id));
        }

        /// <summary>The requester rates a printed job, which becomes 完成 and shows among the finished ones.</summary>
        [Fact]
        public void RequesterRatesPrintedJob()
        {
            string staff = Base.NewStaff();
            string title = Base.Unique("简报");
            string id = Ys.Job(title, "印刷完成", requester: staff);
            using (Site site = Base.Staff(staff))
            {
                Page page = Mod.Open(site, "/ys/show/ApplicationSearch.aspx");
                page = Mod.ClickRow(site, page, title, "Select$");
                Mod.Fine(site.Click(page, "btEvaluate", Mod.Values("rblEvaluate", "4")));
                Assert.Contains(title, Mod.Open(site, "/ys/show/ApplicationFinished.aspx").Html);
            }
            Assert.Equal("完成", Ys.State(id));
            Assert.Equal("4", Mod.Text("SELECT evaluate FROM ys_application WHERE id=@p0", id));
        }
    }
}
