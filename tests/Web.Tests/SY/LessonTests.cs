using System;
using System.Globalization;
using System.Text;
using global::SY.BLL;
using Xunit;

namespace Web.Tests.SY
{
    /// <summary>
    /// Lessons: copy a lesson list, the club manager's list, an attachment, a
    /// 专业 lesson and its room, a 普通 lesson and its booking, completion and the note, the admin's list.
    /// </summary>
    [Collection("Site")]
    public class LessonTests
    {
        private const string Content = "%3Cp%3E%E5%86%85%E5%AE%B9%3C%2Fp%3E";

        private static int Id(string id)
        {
            return int.Parse(id, CultureInfo.InvariantCulture);
        }

        private static string Title(string id)
        {
            return Sy.Value("SELECT planname FROM sy_plan WHERE id=@p0", Id(id));
        }

        private static string Booking(string id)
        {
            return Sy.Value("SELECT labname+' '+CAST(classid AS nvarchar(10)) FROM sy_labplan WHERE planid=@p0", Id(id));
        }

        /// <summary>An approved 实验 lesson list is copied to the teacher's class without lessons, approved, logged as 系统.</summary>
        [Fact]
        public void ApprovedLessonListIsCopiedToEmptyClass()
        {
            Term t = new Term().Claim("1").Claim("2");
            string source = t.Plan("审核通过");
            Assert.Null(new SYCheck().InsPlanCheck("计划审核", t.Semester, t.Code, t.Grade, "1", "审核通过", "", Sy.Lead, Sy.LeadName).StrException);
            using (Site site = Base.Staff(Sy.Teacher))
            {
                Page page = site.Get("/sy/show/SelectPlan.aspx");
                Assert.Contains(Title(source), page.Html);
                Assert.Throws<InvalidOperationException>(() => Sy.Item(page, "cblClass", "1"));
                page = site.Click(page, "btTiaojiao", Sy.Values(Sy.Item(page, "cblClass", "2"), "2"));
                Assert.Contains("复制完成", page.Alerts);
            }
            Assert.Equal(Title(source) + " 审核通过 " + Sy.Teacher, Sy.Value(
                "SELECT planname+' '+state+' '+teacherid FROM sy_plan WHERE semestername=@p0 AND coursecode=@p1 AND classname=2", t.Semester, t.Code));
            Assert.Equal("审核通过 system", Sy.Value(
                "SELECT checked+' '+managerid FROM sy_plancheck WHERE semestername=@p0 AND coursecode=@p1 AND classname=2", t.Semester, t.Code));
        }

        /// <summary>A search that shows no lessons offers no copy, though the search before it did.</summary>
        [Fact]
        public void EmptySearchOffersNoCopy()
        {
            Term t = new Term("普通").Claim("1").Claim("2");
            string source = t.Plan("编辑");
            using (Site site = Base.Staff(Sy.Teacher))
            {
                Page page = site.Get("/sy/show/SelectPlan.aspx");
                Assert.Contains(Title(source), page.Html);
                Assert.True(page.Buttons.ContainsKey("btTiaojiao"));
                page = site.Click(page, "btCha", Sy.Values("ddlClass", "2"));
                Assert.False(page.IsServerError, page.Html);
                Assert.DoesNotContain(Title(source), page.Html);
                Assert.False(page.Buttons.ContainsKey("btTiaojiao"));
            }
        }

        /// <summary>A club's lesson list is copied to the teacher's other club of the category, as 编辑.</summary>
        [Fact]
        public void ClubLessonListIsCopiedToOtherClub()
        {
            Term t = new Term(subject: false).Clubs();
            string source = t.ClubPlan("完成"), other = Base.Unique("社团");
            Assert.Null(new SYTeacherClass().InsTeacher(t.Semester, t.ClubCode, other, "0", Sy.Teacher, Sy.TeacherName).StrException);
            using (Site site = Base.Staff(Sy.Teacher))
            {
                Page page = site.Get("/sy/show/StSelecPlan.aspx");
                page = site.Click(page, "btCha", Sy.Values("ddlGrade", t.Club));
                Assert.Contains(Title(source), page.Html);
                Assert.Throws<InvalidOperationException>(() => Sy.Item(page, "cblClass", t.Club));
                page = site.Click(page, "btTiaojiao", Sy.Values(Sy.Item(page, "cblClass", other), other));
                Assert.Contains("复制完成", page.Alerts);
            }
            Assert.Equal(Title(source) + " 编辑 0", Sy.Value(
                "SELECT planname+' '+state+' '+CAST(classname AS nvarchar(10)) FROM sy_plan WHERE semestername=@p0 AND coursecode=@p1 AND grade=@p2", t.Semester, t.ClubCode, other));
        }

        /// <summary>The club manager sees the club's lessons and deletes one; a booked one is refused.</summary>
        [Fact]
        public void ClubManagerDeletesLessonButNotBookedOne()
        {
            Term t = new Term(subject: false).Clubs();
            string plan = t.ClubPlan("编辑"), booked = t.ClubPlan("编辑");
            Assert.Null(new SYLabPlan().Ins(t.Lab, DateTime.Now.Date.AddDays(1), "1", booked).StrException);
            using (Site site = Base.Staff(Sy.Lead))
            {
                Page page = site.Get("/sy/show/MStPlan.aspx");
                Assert.Equal(2, page.Rows("GridView1").Count);
                page = site.ClickLink(page, page.LinkIn("GridView1", Title(plan), "gvlbdel"));
                Assert.Single(page.Rows("GridView1"));
                page = site.ClickLink(page, page.LinkIn("GridView1", Title(booked), "gvlbdel"));
                Assert.Contains(page.Alerts, a => a.StartsWith("本节课已经申请了专用教室，不能删除", StringComparison.Ordinal));
            }
            Assert.Equal(0, Sy.Count("SELECT count(*) FROM sy_plan WHERE id=@p0", Id(plan)));
            Assert.Equal(1, Sy.Count("SELECT count(*) FROM sy_plan WHERE id=@p0", Id(booked)));
        }

        /// <summary>An attachment the teacher uploads to a 实验 lesson downloads as uploaded, twenty times in a row, without the page after it.</summary>
        [Fact]
        public void LessonAttachmentDownloadsAsUploaded()
        {
            string id = new Term().Claim().Plan("编辑"), text = "附件 " + Base.Unique("内容");
            using (Site site = Base.Staff(Sy.Teacher))
            {
                Page page = site.Upload(site.Get("/sy/show/PlanDetails.aspx?id=" + id), "btUpload", "FileUpload1", "att.txt", Encoding.UTF8.GetBytes(text));
                Assert.False(page.IsServerError, page.Html);
                for (int i = 0; i < 20; i++) Assert.Equal(text, site.ClickLink(page, page.LinkIn("GridView1", "_att.txt", "filename")).Html);
                site.ClickLink(page, page.LinkIn("GridView1", "_att.txt", "lbtDel"));
            }
        }

        /// <summary>The teacher saves a 专业 lesson's content and books the subject's room for tomorrow.</summary>
        [Fact]
        public void SpecialLessonIsWrittenAndRoomBooked()
        {
            Term t = new Term("专业").Claim();
            string id = t.Plan("编辑");
            string tomorrow = DateTime.Now.Date.AddDays(1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            using (Site site = Base.Staff(Sy.Teacher))
            {
                Page page = site.Get("/sy/show/PlanDetailsZy.aspx?id=" + id);
                page = site.Click(page, "btAddNotice", Sy.Values("HiddenField1", Content));
                Assert.Contains("保存成功。", page.Alerts);
                page = site.Click(page, "btCha", Sy.Values("ddlLab", t.Lab, "tbDate", tomorrow));
                page = site.Click(page, "btTiaojiao", Sy.Values("rblClaaid", "2"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains("本课安排在" + t.Lab + "， " + tomorrow + "第2节", page.Html);
            }
            Assert.Equal(Content, Sy.Value("SELECT sycontents FROM sy_plan WHERE id=@p0", Id(id)));
            Assert.Equal(t.Lab + " 2", Booking(id));
        }

        /// <summary>The upload button without a chosen file stores no attachment and gives no error.</summary>
        [Fact]
        public void UploadWithoutFileStoresNothing()
        {
            string id = new Term("专业").Claim().Plan("编辑");
            using (Site site = Base.Staff(Sy.Teacher))
            {
                Page page = site.Click(site.Get("/sy/show/PlanDetailsZy.aspx?id=" + id), "btUpload");
                Assert.False(page.IsServerError, page.Html);
            }
            Assert.True(string.IsNullOrEmpty(Sy.Value("SELECT syattachment FROM sy_plan WHERE id=@p0", Id(id))));
        }

        /// <summary>The teacher saves a 普通 lesson, then books a lab for it: equipment confirmed, booking made.</summary>
        [Fact]
        public void OrdinaryLessonIsWrittenAndLabBooked()
        {
            Term t = new Term("普通").Claim();
            string id = t.Plan("编辑");
            using (Site site = Base.Staff(Sy.Teacher))
            {
                Page page = site.Get("/sy/show/PlanDetailsPt.aspx?id=" + id);
                page = site.Click(page, "btAddNotice", Sy.Values("HiddenField1", Content));
                Assert.Contains("保存成功。", page.Alerts);
                Assert.Equal("编辑", t.State(id));

                page = site.Click(page, "btViewClass");
                string day = page.Field("ddlDate");
                page = site.Click(page, "btCha", Sy.Values("ddlLab", t.Lab));
                page = site.Click(page, "btTiaojiao", Sy.Values("rblClaaid", "2", "tbZhunbei", "烧杯"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains("本课安排在" + t.Lab + "， " + day + "第2节", page.Html);
            }
            Assert.Equal("器材确认 烧杯 " + Content, Sy.Value("SELECT state+' '+syzhunbei+' '+sycontents FROM sy_plan WHERE id=@p0", Id(id)));
            Assert.Equal(t.Lab + " 2", Booking(id));
        }

        /// <summary>The teacher records a 普通 lesson as given (period, absentees), then writes a note on it.</summary>
        [Fact]
        public void OrdinaryLessonIsCompletedAndNoted()
        {
            Term t = new Term("普通").Claim();
            string id = t.Plan("编辑");
            string absent = Base.Unique("学生"), note = Base.Unique("随笔");
            using (Site site = Base.Staff(Sy.Teacher))
            {
                Page page = site.Get("/sy/show/PlanDetailsViewPt1.aspx?id=" + id);
                Assert.False(page.Buttons.ContainsKey("bt_suibi"));
                page = site.Click(page, "tbWancheng", Sy.Values("ddlClassid", "3", "tbAtt", absent));
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal("完成 3 " + absent, Sy.Value("SELECT state+' '+CAST(classid AS nvarchar(10))+' '+att FROM sy_plan WHERE id=@p0", Id(id)));

                page = site.Click(page, "bt_suibi", Sy.Values("tb_suibi", note));
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains(note, page.Html);
            }
            Assert.Equal("jxsb " + Sy.Teacher + " " + note, Sy.Value(
                "SELECT categories+' '+teacherid+' '+CAST(sycontents AS nvarchar(200)) FROM sy_suibi WHERE sourceid=@p0", Id(id)));
        }

        /// <summary>A 专业 lesson is recorded as given with its absentees once its booked day is past, not before.</summary>
        [Fact]
        public void SpecialLessonIsCompletedOnlyAfterItsDay()
        {
            Term t = new Term("专业").Claim();
            string past = t.Plan("编辑"), coming = t.Plan("编辑");
            Assert.Null(new SYLabPlan().Ins(t.Lab, DateTime.Now.Date.AddDays(-1), "1", past).StrException);
            Assert.Null(new SYLabPlan().Ins(t.Lab, DateTime.Now.Date.AddDays(1), "1", coming).StrException);
            string absent = Base.Unique("学生");
            using (Site site = Base.Staff(Sy.Teacher))
            {
                Assert.False(site.Get("/sy/show/PlanDetailsViewZy1.aspx?id=" + coming).Buttons.ContainsKey("tbWancheng"));
                Page page = site.Get("/sy/show/PlanDetailsViewZy1.aspx?id=" + past);
                page = site.Click(page, "tbWancheng", Sy.Values("tbAtt", absent));
                Assert.False(page.IsServerError, page.Html);
                Assert.False(page.Buttons.ContainsKey("tbWancheng"));
            }
            Assert.Equal("完成 " + absent, Sy.Value("SELECT state+' '+att FROM sy_plan WHERE id=@p0", Id(past)));
            Assert.Equal("编辑", t.State(coming));
        }

        /// <summary>The admin lists a class's lessons, prints them and deletes one.</summary>
        [Fact]
        public void AdminListsPrintsAndDeletesLessons()
        {
            Term t = new Term().Claim();
            string keep = t.Plan("编辑"), drop = t.Plan("编辑");
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/sy/admin/LPlan.aspx");
                Assert.Equal(2, page.Rows("GridView1").Count);
                Page print = site.Click(page, "btPrintView");
                Assert.False(print.IsServerError, print.Html);
                Assert.Contains(Title(keep), print.Html);

                page = site.ClickLink(page, page.LinkIn("GridView1", Title(drop), "lbtDel"));
                Assert.Single(page.Rows("GridView1"));
                Assert.Contains(Title(keep), page.Rows("GridView1")[0]);
            }
            Assert.Equal(0, Sy.Count("SELECT count(*) FROM sy_plan WHERE id=@p0", Id(drop)));
        }
    }
}
