using System;
using System.Globalization;
using System.Linq;
using SY.BLL;
using Xunit;

namespace Web.Tests.SY
{
    /// <summary>The admin's set-up: semesters, subjects per grade, labs, purge.</summary>
    [Collection("Site")]
    public class SetupTests
    {
        public SetupTests()
        {
            Sy.Ensure();
        }

        /// <summary>A semester added as current becomes the only current one.</summary>
        [Fact]
        public void SemesterIsAddedAsTheOnlyCurrentOne()
        {
            new Term(subject: false);
            string name = Base.Unique("学期");
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/sy/admin/LSemester.aspx");
                page = site.Click(page, "btAddsemester", Sy.Values("tbsemester", name, "tbClassnum", "7", "CheckBox1", "on"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains(name, page.Html);
            }
            Assert.Equal("7", Sy.Value("SELECT classnum FROM sy_semester WHERE semestername=@p0", name));
            Assert.Equal(name, new SYSemester().GetSemesterName("是"));
            Assert.Equal(1, Sy.Count("SELECT count(*) FROM sy_semester WHERE state=N'是'"));
        }

        /// <summary>A subject is given to a grade, then a lead and a lab, then its empty teacher slots.</summary>
        [Fact]
        public void SubjectIsGivenToGradeLeadLabAndSlots()
        {
            Term t = new Term(subject: false);
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/sy/admin/LCourse.aspx");
                page = site.Click(page, "btCoursegrade", Sy.Values("ddlCourse", t.Code, Sy.Item(page, "cblGrade", t.Grade), t.Grade));
                Assert.Equal(t.Grade, Sy.Value("SELECT grade FROM sy_coursegrade WHERE semestername=@p0 AND coursecode=@p1", t.Semester, t.Code));

                page = Sy.Grid(site, page, "GridView2", "Select$0");
                Assert.Contains(t.Code, page.Html);
                page = site.Click(page, "btEDit", Sy.Values("tbEditTeacher", Sy.Lead, Sy.Item(page, "cblEditLab", t.Lab), t.Lab));
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal(Sy.Lead + " " + t.Lab + " " + t.Grade, Sy.Value(
                    "SELECT managerid+' '+labname+' '+grade FROM sy_coursegrade WHERE semestername=@p0 AND coursecode=@p1", t.Semester, t.Code));

                page = site.Click(page, "Button2");
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal(2, page.Rows("GridView3").Count);
            }
            Assert.Equal(2, Sy.Count("SELECT count(*) FROM sy_teacherclass WHERE semestername=@p0 AND coursecode=@p1 AND grade=@p2 AND teacherid=''",
                t.Semester, t.Code, t.Grade));
        }

        /// <summary>A subject whose lab was deleted still opens for editing; a lead given by name is stored by staff number.</summary>
        [Fact]
        public void SubjectLeadGivenByNameIsStoredByNumber()
        {
            Term t = new Term();
            Assert.Null(new SYLab().Del(Sy.Value("SELECT id FROM sy_lab WHERE labname=@p0", t.Lab)).StrException);
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/sy/admin/LCourse.aspx");
                page = Sy.Grid(site, page, "GridView2", "Select$" + page.RowOf("GridView2", t.Code));
                Assert.False(page.IsServerError, page.Html);
                page = site.Click(page, "btEDit", Sy.Values("tbEditTeacher", Sy.LeadName));
                Assert.False(page.IsServerError, page.Html);
            }
            Assert.Equal(Sy.Lead + " " + Sy.LeadName, Sy.Value(
                "SELECT managerid+' '+managername FROM sy_coursegrade WHERE semestername=@p0 AND coursecode=@p1", t.Semester, t.Code));
        }

        /// <summary>A lab is added with its open days; editing sets its manager and periods and keeps the days.</summary>
        [Fact]
        public void LabIsAddedThenGivenManagerAndPeriods()
        {
            new Term(subject: false);
            string lab = Base.Unique("实验室");
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/sy/admin/LLab.aspx");
                page = site.Click(page, "Button1", Sy.Values("tbAddlabname", lab, "rblAddCategories", "实验",
                    Sy.Item(page, "cblDays", "monday"), "monday", Sy.Item(page, "cblDays", "friday"), "friday"));
                Assert.Equal("实验 monday、friday", Sy.Value("SELECT categories+' '+days FROM sy_lab WHERE labname=@p0", lab));

                int row = page.RowOf("gvUserlocation", lab);
                page = Sy.Grid(site, page, "gvUserlocation", "Edit$" + row);
                string manager = page.Fields.Keys.First(k => k.EndsWith("$tbStaffnumber", StringComparison.Ordinal));
                page = Sy.Grid(site, page, "gvUserlocation", "Update$" + row,
                    Sy.Values(manager, Sy.Lead, manager.Replace("tbStaffnumber", "tbLabclassnum"), "1、2、3"));
                Assert.False(page.IsServerError, page.Html);
            }
            Assert.Equal(Sy.Lead + " " + Sy.LeadName + " monday、friday 1、2、3", Sy.Value(
                "SELECT labmanagerid+' '+labmanagername+' '+days+' '+labclassnum FROM sy_lab WHERE labname=@p0", lab));
        }

        /// <summary>A lab's usable periods may not exceed the current semester's lessons a day.</summary>
        [Fact]
        public void LabPeriodBeyondLessonsPerDayIsRefused()
        {
            Term t = new Term(subject: false);
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/sy/admin/LLab.aspx");
                int row = page.RowOf("gvUserlocation", t.Lab);
                page = Sy.Grid(site, page, "gvUserlocation", "Edit$" + row);
                string periods = page.Fields.Keys.First(k => k.EndsWith("$tbLabclassnum", StringComparison.Ordinal));
                page = Sy.Grid(site, page, "gvUserlocation", "Update$" + row, Sy.Values(periods, "1、9"));
                Assert.Contains("可使用的节次9不能大于每天总课时数8。", page.Alerts);
            }
            Assert.Equal("1、2", Sy.Value("SELECT labclassnum FROM sy_lab WHERE labname=@p0", t.Lab));
        }

        /// <summary>A semester's data is purged; so are the bookings in a date range.</summary>
        [Fact]
        public void SemesterDataAndBookingsInRangeArePurged()
        {
            Term t = new Term().Claim();
            string plan = t.Plan("器材确认");
            DateTime day = new DateTime(2090, 1, 1).AddDays(Environment.TickCount & 0xFFF);
            Assert.Null(new SYLabPlan().Ins(t.Lab, day, "1", plan).StrException);
            Assert.Null(new SYLabPlan().Ins(t.Lab, day.AddDays(1), "1", t.Plan("器材确认", "2")).StrException);
            Assert.Null(new SYSemesterPlan().Ins(t.Semester, t.Code, t.Grade, "1", Sy.Teacher, Sy.TeacherName, "计划", "内容", "", "编辑", "jxjh").StrException);
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/sy/admin/LClear.aspx");
                string d = day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                page = site.Click(page, "btDel3", Sy.Values("Date3A", d, "Date3B", d));
                Assert.Contains("清理成功。", page.Alerts);
                Assert.Equal(0, Sy.Count("SELECT count(*) FROM sy_labplan WHERE planid=@p0", int.Parse(plan, CultureInfo.InvariantCulture)));
                Assert.Equal(1, Sy.Count("SELECT count(*) FROM sy_labplan WHERE labname=@p0", t.Lab));

                page = site.Click(page, "btDel_Semester", Sy.Values("ddlSemester", t.Semester));
                Assert.False(page.IsServerError, page.Html);
                Assert.Empty(page.Alerts);
            }
            foreach (string table in new[] { "sy_semester", "sy_class", "sy_teacherclass", "sy_plan", "sy_semester_plan" })
            {
                Assert.Equal(0, Sy.Count("SELECT count(*) FROM " + table + " WHERE semestername=@p0", t.Semester));
            }
        }

        /// <summary>A semester without a name is refused.</summary>
        [Fact]
        public void SemesterWithoutNameIsRefused()
        {
            int before = Sy.Count("SELECT count(*) FROM sy_semester");
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/sy/admin/LSemester.aspx");
                page = site.Click(page, "btAddsemester", Sy.Values("tbsemester", " ", "tbClassnum", "8"));
                Assert.Contains("请填入学期名称。", page.Alerts);
            }
            Assert.Equal(before, Sy.Count("SELECT count(*) FROM sy_semester"));
        }
    }
}
