using System.Globalization;
using System.IO;
using NPOI.SS.UserModel;
using global::SY.BLL;
using Xunit;

namespace Web.Tests.SY
{
    /// <summary>Overviews and frames: progress, absences, the print view, the admin frame, the staff frame and menu.</summary>
    [Collection("Site")]
    public class OverviewTests
    {
        /// <summary>A finished lesson of class <paramref name="cls"/> with absentee <paramref name="absent"/>; its title.</summary>
        private static string Absent(Term t, string cls, string absent)
        {
            string id = t.Plan("完成", cls);
            Assert.Null(new SYPlan().UpdateState(id, "完成", absent).StrException);
            return Sy.Value("SELECT planname FROM sy_plan WHERE id=@p0", int.Parse(id, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The admin sees a lab subject's progress per class: one of two lessons done is 完成50%, no
        /// lessons is 尚未制订计划. The lead's overview stops at the licence's staff check, which empties the session (back to the login).
        /// </summary>
        [Fact]
        public void ProgressPerClass()
        {
            Term t = new Term().Claim("1").Claim("2");
            t.Plan("完成", "1");
            t.Plan("器材确认", "1");
            using (Site site = Base.Staff(Sy.Lead))
            {
                Assert.EndsWith("/Default.aspx", site.Get("/sy/show/MOverView.aspx").Url.AbsolutePath);
            }
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/sy/admin/LOverView.aspx");
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains("完成50%", page.Rows("GridView1")[0]);
                Assert.Contains("尚未制订计划", page.Rows("GridView1")[1]);
            }
            Assert.Equal(2, Sy.Count("SELECT count(*) FROM sy_plan WHERE semestername=@p0 AND classname=1", t.Semester));
        }

        /// <summary>The class overview's export and the club overview's export and print show the progress their screens show.</summary>
        [Fact]
        public void ExportAndPrintShowScreensProgress()
        {
            Term t = new Term().Claim("1").Clubs();
            t.Plan("完成", "1");
            t.ClubPlan("完成");
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/sy/admin/LOverView.aspx");
                Assert.Contains("完成100%", page.Rows("GridView1")[0]);
                ISheet sheet = WorkbookFactory.Create(new MemoryStream(Sb.Download(site, page, "btExcel"))).GetSheetAt(0);
                Assert.Equal("完成100%", sheet.GetRow(1).GetCell(5).StringCellValue);
                page = site.Get("/sy/admin/LStOverView.aspx");
                Assert.Contains("完成1课时", page.Rows("GridView1")[0]);
                sheet = WorkbookFactory.Create(new MemoryStream(Sb.Download(site, page, "btExcel"))).GetSheetAt(0);
                Assert.Equal("完成1课时", sheet.GetRow(1).GetCell(4).StringCellValue);
                Assert.Contains("完成1课时", site.Click(page, "btPrintView").Rows("GridView1")[0]);
            }
        }

        /// <summary>The admin lists the absentees of one class of a subject.</summary>
        [Fact]
        public void AdminListsAbsencesOfClass()
        {
            Term t = new Term().Claim("1").Claim("2");
            string one = Base.Unique("学生"), two = Base.Unique("学生");
            string title = Absent(t, "1", one);
            Absent(t, "2", two);
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/sy/admin/LAtt.aspx");
                page = site.Click(page, "btCha", Sy.Values("ddlSemester", t.Semester, "ddlcourse", t.Code, "ddlGrade", t.Grade, "ddlClass", "1"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Single(page.Rows("GridView1"));
                Assert.Contains(one, page.Rows("GridView1")[0]);
                Assert.Contains(title, page.Rows("GridView1")[0]);
            }
            Assert.Equal(one, Sy.Value("SELECT att FROM sy_plan WHERE planname=@p0", title));
        }

        /// <summary>Printing the absences opens the print view with the same rows.</summary>
        [Fact]
        public void AbsencesPrintView()
        {
            Term t = new Term().Claim();
            string absent = Base.Unique("学生");
            string title = Absent(t, "1", absent);
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/sy/admin/LAtt.aspx");
                page = site.Click(page, "btCha", Sy.Values("ddlSemester", t.Semester, "ddlcourse", t.Code, "ddlClass", "所有"));
                page = site.Click(page, "btPrintView");
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains("学生缺勤记录", page.Html);
                Assert.Contains("学期：" + t.Semester + " 学科：" + t.Code, page.Html);
                Assert.Contains(absent, page.Rows("GridView1")[0]);
            }
            Assert.Equal(1, Sy.Count("SELECT count(*) FROM sy_plan WHERE planname=@p0 AND att=@p1", title, absent));
        }

        /// <summary>The admin frame refuses without the licence's sy component and clears the session; the admin menu offers only the way back.</summary>
        [Fact]
        public void AdminFrameRefusedWithoutLicence()
        {
            using (Site site = Base.Admin())
            {
                string left = site.Get("/navigation/sy/admin/Left.aspx").Html;
                Assert.Contains("/navigation/admin/Main.aspx", left);
                Assert.DoesNotContain("/sy/admin/LSemester.aspx", left);
                Assert.Contains("您没有实验管理模块使用权限。", site.Get("/navigation/sy/admin/Main.aspx").Alerts);
                Assert.EndsWith("/Default.aspx", site.Get("/sy/admin/LSemester.aspx").Url.AbsolutePath);
            }
        }

        /// <summary>
        /// The staff frame refuses without the licence and clears the session; the staff menu shows
        /// the lead's and lab manager's blocks only to them.
        /// </summary>
        [Fact]
        public void StaffFrameRefusedAndMenuFollowsRoles()
        {
            new Term().Claim();
            using (Site site = Base.Staff(Sy.Lead))
            {
                string left = site.Get("/navigation/sy/show/Left.aspx").Html;
                Assert.Contains("/sy/show/MPlan.aspx", left);
                Assert.Contains("/sy/show/MLabPlan.aspx", left);
            }
            using (Site site = Base.Staff(Sy.Teacher))
            {
                string left = site.Get("/navigation/sy/show/Left.aspx").Html;
                Assert.DoesNotContain("/sy/show/MPlan.aspx", left);
                Assert.DoesNotContain("/sy/show/MLabPlan.aspx", left);
                Assert.Contains("您没有实验管理权限。", site.Get("/navigation/sy/show/Main.aspx").Alerts);
                Assert.EndsWith("/Default.aspx", site.Get("/sy/show/Plan.aspx").Url.AbsolutePath);
            }
            Assert.Equal(0, Sy.Count("SELECT count(*) FROM sy_lab WHERE labmanagerid=@p0", Sy.Teacher));
        }
    }
}
