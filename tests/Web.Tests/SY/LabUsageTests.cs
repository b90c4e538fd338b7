using System;
using System.Globalization;
using global::SY.BLL;
using Xunit;

namespace Web.Tests.SY
{
    /// <summary>Lab usage: bookings of a lab, special-room bookings and their cancelling, the change log.</summary>
    [Collection("Site")]
    public class LabUsageTests
    {
        /// <summary>A booking of lesson <paramref name="planId"/> in the term's lab, <paramref name="days"/> ahead; the lesson's title.</summary>
        private static string Book(Term t, string planId, int days)
        {
            Assert.Null(new SYLabPlan().Ins(t.Lab, DateTime.Now.Date.AddDays(days), "1", planId).StrException);
            return Sy.Value("SELECT planname FROM sy_plan WHERE id=@p0", int.Parse(planId, CultureInfo.InvariantCulture));
        }

        /// <summary>The lab manager sees the lab's bookings narrowed to a grade's class; the admin sees all of the lab's.</summary>
        [Fact]
        public void LabBookingsAreListedByClass()
        {
            Term t = new Term().Claim("1").Claim("2");
            string one = Book(t, t.Plan("器材确认", "1"), 1), two = Book(t, t.Plan("器材确认", "2"), 2);
            using (Site site = Base.Staff(Sy.Lead))
            {
                Page page = site.Get("/sy/show/MLabPlanSearch.aspx");
                page = site.ClickLink(page, "ddlGrade", Sy.Values("rblLab", t.Lab, "ddlGrade", t.Grade));
                page = site.Click(page, "btCha", Sy.Values("ddlClass", "1"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Single(page.Rows("GridView1"));
                Assert.Contains(one, page.Rows("GridView1")[0]);
                Assert.Contains(Sy.TeacherName, page.Rows("GridView1")[0]);
            }
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/sy/admin/LLabPlanSearch.aspx");
                page = site.Click(page, "btCha", Sy.Values("rblLab", t.Lab));
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal(2, page.Rows("GridView1").Count);
                Assert.Contains(two, page.Html);
            }
            Assert.Equal(2, Sy.Count("SELECT count(*) FROM sy_labplan WHERE labname=@p0", t.Lab));
        }

        /// <summary>The room manager cancels a special-room booking: logged as 取消, the booking goes, the lesson is open again; a finished lesson offers no cancel.</summary>
        [Fact]
        public void RoomBookingIsCancelledUnlessDone()
        {
            Term t = new Term("专业").Claim("1").Claim("2");
            string id = t.Plan("编辑", "1");
            string title = Book(t, id, 1), done = Book(t, t.Plan("完成", "2"), 2);
            using (Site site = Base.Staff(Sy.Lead))
            {
                Page page = site.Get("/sy/show/MLabPlanSearchZy.aspx");
                page = site.Click(page, "btCha", Sy.Values("rblLab", t.Lab));
                Assert.DoesNotContain("LinkButton_del", page.Rows("GridView1").Find(r => r.Contains(done)));
                page = site.ClickLink(page, page.LinkIn("GridView1", title, "LinkButton_del"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Single(page.Rows("GridView1"));
            }
            Assert.Equal("取消 管理员取消 " + Sy.Lead + " " + Sy.TeacherName, Sy.Value(
                "SELECT categories+' '+checked+' '+managerid+' '+teacher FROM sy_labplanchange WHERE title=@p0", title));
            Assert.Equal(0, Sy.Count("SELECT count(*) FROM sy_labplan WHERE planid=@p0", int.Parse(id, CultureInfo.InvariantCulture)));
            Assert.Equal("审核通过", t.State(id));
        }

        /// <summary>A cancelled lab booking shows in the lab manager's change log with its reason.</summary>
        [Fact]
        public void CancelledBookingShowsInChangeLog()
        {
            Term t = new Term().Claim();
            string id = t.Plan("器材确认");
            string title = Book(t, id, 1), reason = Base.Unique("原因");
            Assert.Null(new SYLabPlanChange().Ins(t.Lab, DateTime.Now.Date.AddDays(1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), 1, "实验取消",
                t.Course, t.Grade, "1", Sy.TeacherName, id, title, reason, "", Sy.Lead, Sy.LeadName).StrException);
            using (Site site = Base.Staff(Sy.Lead))
            {
                Page page = site.Get("/sy/show/MLabPlanChangeSearch.aspx");
                page = site.Click(page, "btCha", Sy.Values("rblLab", t.Lab));
                Assert.False(page.IsServerError, page.Html);
                Assert.Single(page.Rows("GridView1"));
                Assert.Contains(title, page.Rows("GridView1")[0]);
                Assert.Contains(reason, page.Rows("GridView1")[0]);
            }
            Assert.Equal(1, Sy.Count("SELECT count(*) FROM sy_labplanchange WHERE labname=@p0 AND checked=@p1", t.Lab, reason));
        }
    }
}
