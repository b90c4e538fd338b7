using System;
using System.Linq;
using global::SY.BLL;
using Xunit;

namespace Web.Tests.SY
{
    /// <summary>
    /// The admin's set-up: grades and classes, subjects, club categories, club
    /// categories per semester, clubs, the 教务 permission, desk shortcuts.
    /// </summary>
    [Collection("Site")]
    public class CourseTests
    {
        public CourseTests()
        {
            Sy.Ensure();
        }

        private static string Field(Page page, string control)
        {
            return page.Fields.Keys.First(k => k.EndsWith("$" + control, StringComparison.Ordinal));
        }

        /// <summary>A grade of three classes is added to the current semester.</summary>
        [Fact]
        public void GradeIsAddedWithItsClasses()
        {
            Term t = new Term(subject: false);
            string grade = Base.Unique("G");
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/sy/admin/LClass.aspx");
                page = site.Click(page, "btAddclass", Sy.Values("tbGrade", grade, "tbClass", "3"));
                Assert.False(page.IsServerError, page.Html);
                Assert.True(page.RowOf("GridView1", grade) >= 0, page.Html);
            }
            Assert.Equal("1、2、3", Sy.Value("SELECT classname FROM sy_class WHERE semestername=@p0 AND grade=@p1", t.Semester, grade));
        }

        /// <summary>A grade a subject is taught in is not deleted.</summary>
        [Fact]
        public void GradeInUseIsNotDeleted()
        {
            Term t = new Term();
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/sy/admin/LClass.aspx");
                page = site.ClickLink(page, page.LinkIn("GridView1", t.Grade, "lbtDel"));
                Assert.Contains("此年级已经被相关学科引用，不能删除。", page.Alerts);
            }
            Assert.Equal(1, Sy.Count("SELECT count(*) FROM sy_class WHERE semestername=@p0 AND grade=@p1", t.Semester, t.Grade));
        }

        /// <summary>A regular subject is added with its kind, renamed, then deleted.</summary>
        [Fact]
        public void SubjectIsAddedRenamedAndDeleted()
        {
            string code = Base.Unique("C"), name = Base.Unique("学科"), renamed = Base.Unique("学科");
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/sy/admin/LCourseAdd.aspx");
                page = site.Click(page, "btCoursegrade", Sy.Values("tbCourse", name, "tbCode", code, "rblAddCategories", "专业"));
                Assert.Equal(name + " 专业 常规", Sy.Value("SELECT coursename+' '+categories+' '+categories0 FROM sy_course WHERE coursecode=@p0", code));

                int row = page.RowOf("GridView2", code);
                page = Sy.Grid(site, page, "GridView2", "Edit$" + row);
                page = site.ClickLink(page, page.LinkIn("GridView2", code, "ctl00"), Sy.Values(Field(page, "TextBox1"), renamed));
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains(renamed, page.Rows("GridView2")[row]);
                Assert.Equal(renamed, Sy.Value("SELECT coursename FROM sy_course WHERE coursecode=@p0", code));

                page = site.ClickLink(page, page.LinkIn("GridView2", code, "lbtDel"));
                Assert.Equal(-1, page.RowOf("GridView2", code));
            }
            Assert.Equal(0, Sy.Count("SELECT count(*) FROM sy_course WHERE coursecode=@p0", code));
        }

        /// <summary>A subject with lessons is not deleted.</summary>
        [Fact]
        public void SubjectWithLessonsIsNotDeleted()
        {
            Term t = new Term().Claim();
            t.Plan("编辑");
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/sy/admin/LCourseAdd.aspx");
                page = site.ClickLink(page, page.LinkIn("GridView2", t.Code, "lbtDel"));
                Assert.Contains("此学科存在实验数据，不能删除。", page.Alerts);
            }
            Assert.Equal(1, Sy.Count("SELECT count(*) FROM sy_course WHERE coursecode=@p0", t.Code));
        }

        /// <summary>A club category is added as 社团 and listed with the club categories only.</summary>
        [Fact]
        public void ClubCategoryIsAdded()
        {
            string code = Base.Unique("S"), name = Base.Unique("类别");
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/sy/admin/LStCourseAdd.aspx");
                page = site.Click(page, "btCoursegrade", Sy.Values("tbCourse", name, "tbCode", code, "rblAddCategories", "普通"));
                Assert.False(page.IsServerError, page.Html);
                Assert.True(page.RowOf("GridView2", code) >= 0, page.Html);
                Assert.Equal(-1, site.Get("/sy/admin/LCourseAdd.aspx").RowOf("GridView2", code));
            }
            Assert.Equal("普通 社团", Sy.Value("SELECT categories+' '+categories0 FROM sy_course WHERE coursecode=@p0", code));
        }

        /// <summary>A club category is given to the current semester, then a manager and a room.</summary>
        [Fact]
        public void ClubCategoryIsGivenToSemesterManagerAndRoom()
        {
            Term t = new Term(subject: false);
            Assert.Null(new SYCourse().InsCourse(t.ClubCode + "类", t.ClubCode, "普通", "社团").StrException);
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/sy/admin/LStCourse.aspx");
                page = site.Click(page, "btCoursegrade", Sy.Values("ddlCourse", t.ClubCode));
                Assert.Equal("社团", Sy.Value("SELECT categories0 FROM sy_coursegrade WHERE semestername=@p0 AND coursecode=@p1", t.Semester, t.ClubCode));

                page = Sy.Grid(site, page, "GridView2", "Select$" + page.RowOf("GridView2", t.ClubCode));
                page = site.Click(page, "btEDit", Sy.Values("tbEditTeacher", Sy.Lead, Sy.Item(page, "cblEditLab", t.Lab), t.Lab));
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains(Sy.LeadName, page.Rows("GridView2").Find(r => r.Contains(t.ClubCode)));
            }
            Assert.Equal(Sy.Lead + " " + Sy.LeadName + " " + t.Lab, Sy.Value(
                "SELECT managerid+' '+managername+' '+labname FROM sy_coursegrade WHERE semestername=@p0 AND coursecode=@p1", t.Semester, t.ClubCode));
        }

        /// <summary>A manager who is no staff member is refused.</summary>
        [Fact]
        public void UnknownClubManagerIsRefused()
        {
            Term t = new Term(subject: false).Clubs(club: false);
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/sy/admin/LStCourse.aspx");
                page = Sy.Grid(site, page, "GridView2", "Select$" + page.RowOf("GridView2", t.ClubCode));
                page = site.Click(page, "btEDit", Sy.Values("tbEditTeacher", Base.Unique("无人")));
                Assert.Contains("没有查到此人员。", page.Alerts);
            }
            Assert.Equal(Sy.Lead, Sy.Value("SELECT managerid FROM sy_coursegrade WHERE semestername=@p0 AND coursecode=@p1", t.Semester, t.ClubCode));
        }

        private static string Club(Term t, string column)
        {
            return Sy.Value("SELECT " + column + " FROM sy_teacherclass WHERE semestername=@p0 AND coursecode=@p1 AND grade=@p2", t.Semester, t.ClubCode, t.Club);
        }

        /// <summary>The admin creates a club under a category, gives it a teacher and approves it.</summary>
        [Fact]
        public void AdminCreatesClubSetsTeacherAndApproves()
        {
            Term t = new Term(subject: false).Clubs(club: false);
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/sy/admin/LCourseStAdd.aspx");
                page = site.Click(page, "btAdd", Sy.Values("tbName", t.Club));
                int row = page.RowOf("GridView3", t.Club);
                page = Sy.Grid(site, page, "GridView3", "Edit$" + row);
                page = site.ClickLink(page, page.LinkIn("GridView3", t.Club, "ctl00"), Sy.Values(Field(page, "tbEditTeachd"), Sy.Teacher));
                page = site.Click(page, "btChecked");
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains("已审核", page.Rows("GridView3")[row]);
            }
            Assert.Equal("0 " + Sy.Teacher + " " + Sy.TeacherName + " 已审核", Club(t, "CAST(class AS nvarchar(10))+' '+teacherid+' '+teachername+' '+checked"));
        }

        /// <summary>A teacher registers a club of his own under a category.</summary>
        [Fact]
        public void TeacherRegistersClub()
        {
            Term t = new Term(subject: false).Clubs(club: false);
            using (Site site = Base.Staff(Sy.Teacher))
            {
                Page page = site.Get("/sy/show/StSelectClass.aspx");
                page = site.Click(page, "btSelectclass", Sy.Values("rblCourse", t.ClubCode, "tbName", t.Club));
                Assert.False(page.IsServerError, page.Html);
                Assert.Single(page.Rows("GridView2"));
                Assert.Contains(t.Club, page.Rows("GridView2")[0]);
            }
            Assert.Equal("0 " + Sy.Teacher, Club(t, "CAST(class AS nvarchar(10))+' '+teacherid"));
        }

        /// <summary>The club manager gives an empty club its teacher and approves it.</summary>
        [Fact]
        public void ClubManagerSetsTeacherAndApproves()
        {
            Term t = new Term(subject: false).Clubs(teacher: "");
            using (Site site = Base.Staff(Sy.Lead))
            {
                Page page = site.Get("/sy/show/MStTeacherSet.aspx");
                int row = page.RowOf("GridView1", t.Club);
                page = Sy.Grid(site, page, "GridView1", "Edit$" + row);
                page = Sy.Grid(site, page, "GridView1", "Update$" + row, Sy.Values(Field(page, "tbEditTeachd"), Sy.Teacher));
                page = site.Click(page, "btChecked");
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains(Sy.TeacherName, page.Rows("GridView1")[row]);
            }
            Assert.Equal(Sy.Teacher + " 已审核", Club(t, "teacherid+' '+checked"));
        }

        /// <summary>A club that already has a lesson is not deleted by its teacher.</summary>
        [Fact]
        public void ClubWithLessonIsNotDeleted()
        {
            Term t = new Term(subject: false).Clubs();
            t.ClubPlan("编辑");
            using (Site site = Base.Staff(Sy.Teacher))
            {
                Page page = site.Get("/sy/show/StSelectClass.aspx");
                page = site.ClickLink(page, page.LinkIn("GridView2", t.Club, "gvlbdel"));
                Assert.Contains("已经存在社团教案，不能删除。", page.Alerts);
            }
            Assert.Equal(Sy.Teacher, Club(t, "teacherid"));
        }

        /// <summary>A staff member is granted 教务 for a department, then revoked; an unknown number is refused.</summary>
        [Fact]
        public void JiaowuPermissionIsGrantedAndRevoked()
        {
            string staff = Base.NewStaff();
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/sy/admin/LPermissionsGL.aspx");
                string department = page.Field("ddlDepartment");
                page = site.Click(page, "btCheckergrade", Sy.Values("tbAdd", Base.Unique("无人")));
                Assert.Contains("没有此人员编号。", page.Alerts);

                page = site.Click(page, "btCheckergrade", Sy.Values("tbAdd", staff));
                Assert.False(page.IsServerError, page.Html);
                Assert.True(page.RowOf("gv", staff) >= 0, page.Html);
                Assert.Equal(department, Sy.Value("SELECT managedepartment FROM ls_permission WHERE staffid=@p0 AND role=N'教务'", staff));

                page = site.ClickLink(page, page.LinkIn("gv", staff, "lbtDel"));
                Assert.Equal(-1, page.RowOf("gv", staff));
            }
            Assert.Equal(0, Sy.Count("SELECT count(*) FROM ls_permission WHERE staffid=@p0", staff));
        }

        /// <summary>The desks' shortcuts open their pages (admin: purge, lab use; staff: lesson list).</summary>
        [Fact]
        public void DeskShortcutsOpenTheirPages()
        {
            new Term().Claim();
            using (Site site = Base.Admin())
            {
                Page desk = site.Get("/sy/admin/Desk.aspx");
                Page page = site.ClickImage(desk, "imgCl");
                Assert.EndsWith("/sy/admin/LClear.aspx", page.Url.AbsolutePath);
                Assert.False(page.IsServerError, page.Html);
                page = site.ClickImage(desk, "imgLabplan");
                Assert.EndsWith("/sy/admin/LLabPlanSearch.aspx", page.Url.AbsolutePath);
                Assert.False(page.IsServerError, page.Html);
            }
            using (Site site = Base.Staff(Sy.Teacher))
            {
                Page page = site.ClickImage(site.Get("/sy/show/Desk.aspx"), "ImagePlan");
                Assert.EndsWith("/sy/show/Plan.aspx", page.Url.AbsolutePath);
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains("btAddPlan", page.Html);
            }
        }
    }
}
