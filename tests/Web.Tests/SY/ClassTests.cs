using Xunit;

namespace Web.Tests.SY
{
    /// <summary>Teachers and classes: a teacher claims a class, the lead approves.</summary>
    [Collection("Site")]
    public class ClassTests
    {
        private static string Slot(Term t, string cls, string column)
        {
            return Sy.Value("SELECT " + column + " FROM sy_teacherclass WHERE semestername=@p0 AND coursecode=@p1 AND grade=@p2 AND class=@p3",
                t.Semester, t.Code, t.Grade, int.Parse(cls));
        }

        /// <summary>The teacher claims class 1 of the grade; the other class stays free.</summary>
        [Fact]
        public void TeacherClaimsClass()
        {
            Term t = new Term();
            using (Site site = Base.Staff(Sy.Teacher))
            {
                Page page = site.Get("/sy/show/SelectClass.aspx");
                page = site.Click(page, "btSelectclass", Sy.Values(Sy.Item(page, "cblClass", "1"), "1"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Single(page.Rows("GridView2"));
                Assert.Contains(t.Course, page.Rows("GridView2")[0]);
            }
            Assert.Equal(Sy.Teacher, Slot(t, "1", "teacherid"));
            Assert.Equal("", Slot(t, "2", "teacherid"));
        }

        /// <summary>A claim is released; an approved claim offers no release.</summary>
        [Fact]
        public void OnlyUnapprovedClaimIsReleased()
        {
            Term t = new Term().Claim("1").Claim("2");
            Assert.Null(new global::SY.BLL.SYTeacherClass().UpdateTeacherClass(Slot(t, "1", "id"), "已审核").StrException);
            using (Site site = Base.Staff(Sy.Teacher))
            {
                Page page = site.Get("/sy/show/SelectClass.aspx");
                Assert.DoesNotContain("gvlbdel", page.Rows("GridView2").Find(r => r.Contains("(1)班")));
                page = site.ClickLink(page, page.LinkIn("GridView2", "(2)班", "gvlbdel"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Single(page.Rows("GridView2"));
            }
            Assert.Equal(Sy.Teacher, Slot(t, "1", "teacherid"));
            Assert.Equal("", Slot(t, "2", "teacherid"));
        }

        /// <summary>The lead approves the grade's claimed classes; unclaimed ones stay unapproved.</summary>
        [Fact]
        public void LeadApprovesClaimedClasses()
        {
            Term t = new Term().Claim();
            using (Site site = Base.Staff(Sy.Lead))
            {
                Page page = site.Get("/sy/show/MTeacherSet.aspx");
                Assert.Contains(t.Course, page.Html);
                page = site.Click(page, "btChecked");
                Assert.False(page.IsServerError, page.Html);
            }
            Assert.Equal("已审核", Slot(t, "1", "checked"));
            Assert.NotEqual("已审核", Slot(t, "2", "checked"));
        }
    }
}
