using System.Globalization;
using global::SY.BLL;
using Xunit;

namespace Web.Tests.SY
{
    /// <summary>
    /// Plans, notes and inspections: club plans, the admin's semester plans, the admin's notes,
    /// the lead scores, the lead's records, the teacher's scores, the admin's records.
    /// </summary>
    [Collection("Site")]
    public class ReviewTests
    {
        /// <summary>An inspection of Sy.Teacher by Sy.Lead in the term's subject; its note.</summary>
        private static string Inspection(Term t, string categories, decimal score)
        {
            string note = Base.Unique("检查");
            Assert.Null(new SYTeacherCheck().InsTeacherChecked(t.Semester, t.Code, Sy.Teacher, Sy.TeacherName, categories, score, note, "完成", Sy.Lead, Sy.LeadName).StrException);
            return note;
        }

        /// <summary>The club teacher saves the club's activity plan as 编辑, then submits it: 待审核.</summary>
        [Fact]
        public void ClubPlanIsSavedThenSubmitted()
        {
            Term t = new Term(subject: false);
            string club = Base.Unique("社团");
            Assert.Null(new SYTeacherClass().InsTeacher(t.Semester, t.Code, club, "0", Sy.Teacher, Sy.TeacherName).StrException);
            string sql = "SELECT state+' '+categories+' '+sytitle FROM sy_semester_plan WHERE semestername=@p0 AND grade=@p1";
            using (Site site = Base.Staff(Sy.Teacher))
            {
                Page page = site.Get("/sy/show/StSemesterPlan.aspx");
                page = site.Click(page, "btAddNotice", Sy.Values("HiddenField1", "%3Cp%3E%E8%AE%A1%E5%88%92%3C%2Fp%3E"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal("编辑 stjh " + t.Semester + club + "活动计划", Sy.Value(sql, t.Semester, club));
                page = site.Click(page, "btCheck", Sy.Values("HiddenField1", "%3Cp%3E%E8%AE%A1%E5%88%92%3C%2Fp%3E"));
                Assert.False(page.IsServerError, page.Html);
                Assert.False(page.Buttons.ContainsKey("btCheck"));
            }
            Assert.Equal("待审核 stjh " + t.Semester + club + "活动计划", Sy.Value(sql, t.Semester, club));
        }

        /// <summary>The admin finds a class's semester plan in the list, opens it and deletes it.</summary>
        [Fact]
        public void AdminDeletesSemesterPlan()
        {
            Term t = new Term().Claim();
            Assert.Null(new SYSemesterPlan().Ins(t.Semester, t.Code, t.Grade, "1", Sy.Teacher, Sy.TeacherName, "计划", "%3Cp%3E1%3C%2Fp%3E", "", "待审核", "jxjh").StrException);
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/sy/admin/LSemesterPlan.aspx");
                page = site.Click(page, "btCha", Sy.Values("ddlSemester", t.Semester, "ddlcourse", t.Code, "ddlGrade", t.Grade));
                int row = page.RowOf("GridView1", Sy.TeacherName);
                Assert.True(row >= 0, page.Html);
                page = Sy.Grid(site, page, "GridView1", "Select$" + row);
                page = site.Click(page, "btDel");
                Assert.False(page.IsServerError, page.Html);
            }
            Assert.Equal(0, Sy.Count("SELECT count(*) FROM sy_semester_plan WHERE semestername=@p0", t.Semester));
        }

        /// <summary>The admin lists a teacher's notes of a subject and deletes one.</summary>
        [Fact]
        public void AdminDeletesNote()
        {
            Term t = new Term().Claim();
            string text = Base.Unique("随笔");
            Assert.Null(new SYSuibi().Ins(t.Semester, t.Code, t.Grade, "1", Sy.Teacher, Sy.TeacherName, "随笔题", text, "0", "编辑", "jxsb").StrException);
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/sy/admin/LSuibi.aspx");
                page = site.Click(page, "btCha", Sy.Values("ddlSemester", t.Semester, "ddlcourse", t.Code, "ddlTeacher", Sy.Teacher));
                Assert.Contains(text, page.Html);
                page = site.ClickLink(page, page.LinkIn("DataList1", text, "lbtDel"));
                Assert.False(page.IsServerError, page.Html);
                Assert.DoesNotContain(text, page.Html);
            }
            Assert.Equal(0, Sy.Count("SELECT count(*) FROM sy_suibi WHERE sycontents=@p0", text));
        }

        /// <summary>The lead scores a teacher's notes; a second score the same day replaces the first.</summary>
        [Fact]
        public void LeadScoresNotesOncePerDay()
        {
            Term t = new Term().Claim();
            string note = Base.Unique("评语");
            using (Site site = Base.Staff(Sy.Lead))
            {
                Page page = site.Get("/sy/show/MTeacherCheck.aspx");
                page = site.ClickLink(page, "lbtSuibi", Sy.Values("ddlTeacher", Sy.Teacher));
                page = site.Click(page, "btAddSuibi", Sy.Values("tbSuibi", "8", "tbSuibiNote", "初评"));
                Assert.False(page.IsServerError, page.Html);
                page = site.Click(page, "btAddSuibi", Sy.Values("tbSuibi", "9", "tbSuibiNote", note));
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains(note, page.Rows("gvSuibiScore")[0]);
            }
            Assert.Equal(1, Sy.Count("SELECT count(*) FROM sy_teachercheck WHERE semester=@p0 AND teacherid=@p1", t.Semester, Sy.Teacher));
            Assert.Equal("jxsb 9 " + Sy.Lead, Sy.Value(
                "SELECT categories+' '+CAST(score AS nvarchar(10))+' '+checkerid FROM sy_teachercheck WHERE checknote=@p0", note));
        }

        /// <summary>The lead lists the notes inspections of a teacher.</summary>
        [Fact]
        public void LeadListsInspections()
        {
            Term t = new Term().Claim();
            string note = Inspection(t, "jxsb", 7);
            using (Site site = Base.Staff(Sy.Lead))
            {
                Page page = site.Get("/sy/show/MTeacherCheckList.aspx");
                page = site.Click(page, "btCha", Sy.Values("rblXiangmu", "随笔", "ddlcourse", t.Code, "tbTeacher", Sy.Teacher));
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains(note, page.Html);
            }
            Assert.Equal(1, Sy.Count("SELECT count(*) FROM sy_teachercheck WHERE checknote=@p0", note));
        }

        /// <summary>The teacher sees the plan score given in the subject as its grade (86: 优秀) with the note.</summary>
        [Fact]
        public void TeacherSeesOwnScore()
        {
            Term t = new Term().Claim();
            string note = Inspection(t, "jxjh", 86);
            using (Site site = Base.Staff(Sy.Teacher))
            {
                Page page = site.Get("/sy/show/TeacherCheck.aspx");
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains("备注：" + note, page.Html);
                Assert.Contains("优秀", page.Html);
            }
            Assert.Equal(Sy.Teacher, Sy.Value("SELECT teacherid FROM sy_teachercheck WHERE checknote=@p0", note));
        }

        /// <summary>The admin lists a teacher's plan inspections and deletes one.</summary>
        [Fact]
        public void AdminDeletesInspection()
        {
            Term t = new Term().Claim();
            string note = Inspection(t, "jxjh", 80);
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/sy/admin/LTeacherCheck.aspx");
                page = site.Click(page, "btCha", Sy.Values("rblXiangmu", "计划", "ddlSemester", t.Semester, "ddlcourse", t.Code, "tbTeacher", Sy.Teacher));
                Assert.Contains(note, page.Html);
                page = site.ClickLink(page, page.LinkIn("gv", note, "lbtDel"));
                Assert.False(page.IsServerError, page.Html);
                Assert.DoesNotContain(note, page.Html);
            }
            Assert.Equal(0, Sy.Count("SELECT count(*) FROM sy_teachercheck WHERE checknote=@p0", note));
        }
    }
}
