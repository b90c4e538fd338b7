using System.Globalization;
using global::SY.BLL;
using Xunit;

namespace Web.Tests.SY
{
    /// <summary>Semester plans: the teacher writes and submits, the lead reviews.</summary>
    [Collection("Site")]
    public class SemesterPlanTests
    {
        private static string Submitted(Term t)
        {
            Assert.Null(new SYSemesterPlan().Ins(t.Semester, t.Code, t.Grade, "1", Sy.Teacher, Sy.TeacherName, "计划", "%3Cp%3E%E8%AE%A1%E5%88%92%3C%2Fp%3E", "", "待审核", "jxjh").StrException);
            return Sy.Value("SELECT id FROM sy_semester_plan WHERE semestername=@p0", t.Semester);
        }

        /// <summary>The teacher submits the class's semester plan: 待审核, shown read-only.</summary>
        [Fact]
        public void TeacherSubmitsSemesterPlan()
        {
            Term t = new Term().Claim();
            string text = Base.Unique("计划内容");
            using (Site site = Base.Staff(Sy.Teacher))
            {
                Page page = site.Get("/sy/show/SemesterPlan.aspx");
                page = site.Click(page, "btCheck", Sy.Values("HiddenField1", System.Uri.EscapeDataString("<p>" + text + "</p>")));
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains("<p>" + text + "</p>", page.Html);
                Assert.False(page.Buttons.ContainsKey("btCheck"));
            }
            Assert.Equal("待审核 jxjh " + Sy.Teacher, Sy.Value(
                "SELECT state+' '+categories+' '+teacherid FROM sy_semester_plan WHERE semestername=@p0 AND coursecode=@p1 AND grade=@p2 AND classname=1",
                t.Semester, t.Code, t.Grade));
        }

        /// <summary>The lead passes a submitted plan: 完成, logged, and the teacher sees the review.</summary>
        [Fact]
        public void LeadPassesSemesterPlan()
        {
            Term t = new Term().Claim();
            string id = Submitted(t);
            string note = Base.Unique("意见");
            using (Site site = Base.Staff(Sy.Lead))
            {
                Page page = site.Get("/sy/show/SemesterPlanV.aspx?type=m&id=" + id);
                page = site.Click(page, "btCheck", Sy.Values("rblCheck", "通过", "tbChecknote", note));
                Assert.False(page.IsServerError, page.Html);
            }
            Assert.Equal("完成", Sy.Value("SELECT state FROM sy_semester_plan WHERE id=@p0", int.Parse(id, CultureInfo.InvariantCulture)));
            Assert.Equal("教学计划审核 完成 " + t.Code, Sy.Value("SELECT categories+' '+checked+' '+coursecode FROM sy_plancheck WHERE checknote=@p0", note));
            using (Site site = Base.Staff(Sy.Teacher))
            {
                Assert.Contains(note, site.Get("/sy/show/SemesterPlan.aspx").Html);
            }
        }

        /// <summary>The lead, no 教务 manager, opens a plan with type=admin and presses delete: the plan stays.</summary>
        [Fact]
        public void LeadCannotDeleteSemesterPlan()
        {
            Term t = new Term().Claim();
            string id = Submitted(t);
            using (Site site = Base.Staff(Sy.Lead))
            {
                Page page = site.Get("/sy/show/SemesterPlanV.aspx?id=" + id + "&type=admin");
                page = site.Click(page, "btDel");
                Assert.False(page.IsServerError, page.Html);
            }
            Assert.Equal(1, Sy.Count("SELECT COUNT(*) FROM sy_semester_plan WHERE id=@p0", int.Parse(id, CultureInfo.InvariantCulture)));
        }

        /// <summary>A teacher who does not lead the course opens a submitted plan with type=m and passes it: the plan stays 待审核.</summary>
        [Fact]
        public void OtherStaffCannotReviewSemesterPlan()
        {
            Term t = new Term().Claim();
            string id = Submitted(t);
            using (Site site = Base.Staff(Sy.Teacher))
            {
                Page page = site.Get("/sy/show/SemesterPlanV.aspx?type=m&id=" + id);
                page = site.Click(page, "btCheck", Sy.Values("rblCheck", "通过", "tbChecknote", "x"));
                Assert.False(page.IsServerError, page.Html);
            }
            Assert.Equal("待审核", Sy.Value("SELECT state FROM sy_semester_plan WHERE id=@p0", int.Parse(id, CultureInfo.InvariantCulture)));
        }
    }
}
