using System;
using System.Globalization;
using global::SY.BLL;
using Xunit;

namespace Web.Tests.SY
{
    /// <summary>
    /// Lab lessons: the teacher writes and submits, the lead approves, the teacher
    /// confirms equipment and books the lab, the lab manager evaluates the lesson.
    /// </summary>
    [Collection("Site")]
    public class PlanTests
    {
        private static int Id(string id)
        {
            return int.Parse(id, CultureInfo.InvariantCulture);
        }

        /// <summary>A lesson is added as 编辑 beside a draft; submitting sends the drafts to review and leaves an approved lesson alone.</summary>
        [Fact]
        public void LessonIsAddedAndSubmitted()
        {
            Term t = new Term().Claim();
            string approved = t.Plan("审核通过");
            string draft = t.Plan("编辑");
            string title = Base.Unique("课题");
            using (Site site = Base.Staff(Sy.Teacher))
            {
                Page page = site.Get("/sy/show/Plan.aspx");
                page = site.Click(page, "btAddPlan", Sy.Values("tbPlanname", title));
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains(title, page.Html);
                string id = Sy.Value("SELECT id FROM sy_plan WHERE planname=@p0", title);
                Assert.Equal("编辑", t.State(id));

                page = site.Click(page, "btCheck");
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal("待审核", t.State(id));
                Assert.Equal("待审核", t.State(draft));
                Assert.False(page.Buttons.ContainsKey("btCheck"));
            }
            Assert.Equal("审核通过", t.State(approved));
        }

        /// <summary>The lesson title is required before the form posts.</summary>
        [Fact]
        public void LessonWithoutTitleIsRefused()
        {
            new Term().Claim();
            using (Site site = Base.Staff(Sy.Teacher))
            {
                Assert.True(site.Get("/sy/show/Plan.aspx").Requires("tbPlanname"));
            }
        }

        /// <summary>The lead approves a class's submitted lessons; the review is logged.</summary>
        [Fact]
        public void LeadApprovesSubmittedLessons()
        {
            Term t = new Term().Claim();
            string id = t.Plan("待审核");
            string note = Base.Unique("意见");
            using (Site site = Base.Staff(Sy.Lead))
            {
                Page page = site.Get("/sy/show/MPlan.aspx");
                Assert.Contains(Sy.TeacherName, page.Html);
                page = site.Click(page, "btCheck", Sy.Values("rblCheck", "审核通过", "tbChecknote", note));
                Assert.False(page.IsServerError, page.Html);
            }
            Assert.Equal("审核通过", t.State(id));
            Assert.Equal("计划审核 审核通过 " + Sy.Lead, Sy.Value(
                "SELECT categories+' '+checked+' '+managerid FROM sy_plancheck WHERE checknote=@p0", note));
            Assert.Equal(1, new SYCheck().SelectCheck1(t.Semester, t.Code, t.Grade, "1", "计划审核").Ds.Tables[0].Rows.Count);
        }

        /// <summary>The teacher confirms the equipment of an approved lesson and books the lab for tomorrow.</summary>
        [Fact]
        public void ApprovedLessonIsConfirmedAndBooked()
        {
            Term t = new Term().Claim();
            string id = t.Plan("审核通过");
            string tomorrow = DateTime.Now.Date.AddDays(1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            using (Site site = Base.Staff(Sy.Teacher))
            {
                Page page = site.Get("/sy/show/PlanDetails.aspx?id=" + id);
                page = site.Click(page, "btadd", Sy.Values("tbZhunbei", "烧杯", "HiddenField1", "%3Cp%3E%E5%86%85%E5%AE%B9%3C%2Fp%3E"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal("器材确认", t.State(id));
                Assert.Equal("烧杯", Sy.Value("SELECT syzhunbei FROM sy_plan WHERE id=@p0", Id(id)));

                page = site.Click(page, "btCha", Sy.Values("ddlLab", t.Lab, "tbDate", tomorrow));
                page = site.Click(page, "btTiaojiao", Sy.Values("rblClaaid", "2"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains("本实验安排在" + t.Lab + "， " + tomorrow + "第2节", page.Html);
            }
            Assert.Equal(t.Lab + " 2", Sy.Value("SELECT labname+' '+CAST(classid AS nvarchar(10)) FROM sy_labplan WHERE planid=@p0", Id(id)));
        }

        /// <summary>A period already booked in the lab that day is not offered again; a day not ahead is refused.</summary>
        [Fact]
        public void BookedPeriodIsNotOfferedAgain()
        {
            Term t = new Term().Claim("1").Claim("2");
            DateTime tomorrow = DateTime.Now.Date.AddDays(1);
            Assert.Null(new SYLabPlan().Ins(t.Lab, tomorrow, "1", t.Plan("器材确认", "1")).StrException);
            string id = t.Plan("器材确认", "2");
            using (Site site = Base.Staff(Sy.Teacher))
            {
                Page page = site.Get("/sy/show/PlanDetails.aspx?id=" + id);
                page = site.Click(page, "btCha", Sy.Values("ddlLab", t.Lab, "tbDate", tomorrow.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
                Assert.Throws<InvalidOperationException>(() => Sy.Item(page, "rblClaaid", "1"));
                Sy.Item(page, "rblClaaid", "2");

                page = site.Click(page, "btCha", Sy.Values("tbDate", DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
                Assert.Contains("请提前一天预定。", page.Alerts);
            }
            Assert.Equal(1, Sy.Count("SELECT count(*) FROM sy_labplan WHERE labname=@p0", t.Lab));
        }

        /// <summary>A period found for one day is not booked for another day typed in before submitting.</summary>
        [Fact]
        public void BookingIsCheckedAgainForTheSubmittedDay()
        {
            Term t = new Term().Claim();
            string id = t.Plan("器材确认");
            using (Site site = Base.Staff(Sy.Teacher))
            {
                Page page = site.Get("/sy/show/PlanDetails.aspx?id=" + id);
                page = site.Click(page, "btCha", Sy.Values("ddlLab", t.Lab, "tbDate", DateTime.Now.Date.AddDays(1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
                page = site.Click(page, "btTiaojiao", Sy.Values("rblClaaid", "2", "tbDate", DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains("选定日期无可用节次。", page.Alerts);
            }
            Assert.Equal(0, Sy.Count("SELECT count(*) FROM sy_labplan WHERE planid=@p0", Id(id)));
        }

        /// <summary>The lab manager evaluates today's lesson: the booking holds the marks, the lesson is 完成 with its absentees.</summary>
        [Fact]
        public void LabManagerEvaluatesTodaysLesson()
        {
            Term t = new Term().Claim();
            string id = t.Plan("器材确认");
            Assert.Null(new SYLabPlan().Ins(t.Lab, DateTime.Now.Date, "1", id).StrException);
            string absent = Base.Unique("学生");
            using (Site site = Base.Staff(Sy.Lead))
            {
                Page page = site.Get("/sy/show/MLabPlan.aspx");
                int row = page.RowOf("GridView1", t.Course);
                Assert.True(row >= 0, page.Html);
                page = Sy.Grid(site, page, "GridView1", "Select$" + row);
                page = site.Click(page, "btpingjia", Sy.Values("rblZhun", "是", "rblBei", "否", "rblHao", "是", "tbAtt", absent));
                Assert.False(page.IsServerError, page.Html);
            }
            Assert.Equal("是 否 是", Sy.Value("SELECT pingjia_zhu+' '+pingjia_bei+' '+pingjia_hao FROM sy_labplan WHERE planid=@p0", Id(id)));
            Assert.Equal("完成", t.State(id));
            Assert.Equal(absent, Sy.Value("SELECT att FROM sy_plan WHERE id=@p0", Id(id)));
        }
    }
}
