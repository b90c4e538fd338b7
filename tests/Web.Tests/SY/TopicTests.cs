using System.Globalization;
using global::SY.BLL;
using Xunit;

namespace Web.Tests.SY
{
    /// <summary>Collective preparation: the lead sets topics, the main teacher writes and sends, others comment, the admin's list.</summary>
    [Collection("Site")]
    public class TopicTests
    {
        /// <summary>A topic of the term's subject and grade with Sy.Teacher as main teacher, in <paramref name="state"/>; its id (title in <paramref name="title"/>).</summary>
        private static string Topic(Term t, string state, out string title)
        {
            title = Base.Unique("备课");
            Assert.Null(new SYPlanBbs().Ins(1, t.Semester, t.Code, t.Grade, Sy.Teacher, Sy.TeacherName, title).StrException);
            string id = Sy.Value("SELECT id FROM sy_planbbs WHERE planname=@p0", title);
            Assert.Null(new SYPlanBbs().UpdatesData(id, "", "", "", state, t.Semester, t.Code, t.Grade, title, 1).StrException);
            return id;
        }

        private static string State(string id)
        {
            return Sy.Value("SELECT state FROM sy_planbbs WHERE id=@p0", int.Parse(id, CultureInfo.InvariantCulture));
        }

        /// <summary>The lead adds a topic with its main teacher, then deletes it while 编辑.</summary>
        [Fact]
        public void LeadAddsAndDeletesTopic()
        {
            Term t = new Term("普通").Claim();
            string title = Base.Unique("备课");
            using (Site site = Base.Staff(Sy.Lead))
            {
                Page page = site.Get("/sy/show/MPlanBbs.aspx");
                page = site.Click(page, "btAddPlan", Sy.Values("tbPlanname", title, "rblTeacher", Sy.Teacher));
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains(Sy.TeacherName, page.Rows("GridView2").Find(r => r.Contains(title)));
                Assert.Equal("编辑 " + Sy.Teacher + " " + t.Grade, Sy.Value(
                    "SELECT state+' '+mainteacherid+' '+grade FROM sy_planbbs WHERE planname=@p0 AND coursecode=@p1", title, t.Code));

                page = site.ClickLink(page, page.LinkIn("GridView2", title, "LinkButton3"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Empty(page.Rows("GridView2"));
            }
            Assert.Equal(0, Sy.Count("SELECT count(*) FROM sy_planbbs WHERE planname=@p0", title));
        }

        /// <summary>With no teacher in the grade a topic is refused.</summary>
        [Fact]
        public void TopicWithoutTeacherIsRefused()
        {
            Term t = new Term("普通");
            using (Site site = Base.Staff(Sy.Lead))
            {
                Page page = site.Get("/sy/show/MPlanBbs.aspx");
                page = site.Click(page, "btAddPlan", Sy.Values("tbPlanname", Base.Unique("备课")));
                Assert.Contains("请先安排任课教师。", page.Alerts);
            }
            Assert.Equal(0, Sy.Count("SELECT count(*) FROM sy_planbbs WHERE semestername=@p0", t.Semester));
        }

        /// <summary>
        /// The main teacher finds the topic, a draft offers only the next state; a closed topic is
        /// finished and sent: 已发送, with one 编辑 lesson per class of the grade.
        /// </summary>
        [Fact]
        public void MainTeacherSendsTopicToEachClass()
        {
            Term t = new Term("普通").Claim("1").Claim("2");
            string draft = Topic(t, "编辑", out string _);
            string id = Topic(t, "关闭", out string title);
            using (Site site = Base.Staff(Sy.Teacher))
            {
                Assert.Contains("PlanBbsDetails.aspx?id=" + id, site.Get("/sy/show/PlanBbs.aspx").Html);
                Page page = site.Get("/sy/show/PlanBbsDetails.aspx?id=" + draft);
                Assert.Throws<System.InvalidOperationException>(() => Sy.Item(page, "rblState", "完成并发送教案"));

                page = site.Get("/sy/show/PlanBbsDetails.aspx?id=" + id);
                page = site.Click(page, "btAddNotice", Sy.Values("rblState", "完成并发送教案", "HiddenField1", "%3Cp%3E%E5%86%85%E5%AE%B9%3C%2Fp%3E"));
                Assert.False(page.IsServerError, page.Html);
            }
            Assert.Equal("已发送", State(id));
            Assert.Equal(2, Sy.Count("SELECT count(*) FROM sy_plan WHERE planname=@p0 AND state=N'编辑' AND teacherid=@p1 AND semestername=@p2",
                title, Sy.Teacher, t.Semester));
        }

        /// <summary>Another teacher comments on an open topic; the comment is kept as jtbk and shown.</summary>
        [Fact]
        public void OpenTopicTakesComment()
        {
            Term t = new Term("普通").Claim();
            string id = Topic(t, "开放", out string _);
            string text = Base.Unique("评论");
            using (Site site = Base.Staff(Sy.Lead))
            {
                Page page = site.Get("/sy/show/PlanBbsDetailsView.aspx?id=" + id);
                page = site.Click(page, "bt_suibi", Sy.Values("tb_suibi", text));
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains(text, page.Html);
            }
            Assert.Equal("jtbk " + Sy.Lead, Sy.Value("SELECT categories+' '+teacherid FROM sy_suibi WHERE sycontents=@p0 AND sourceid=@p1",
                text, int.Parse(id, CultureInfo.InvariantCulture)));
        }

        /// <summary>A sent topic is shown without the comment box.</summary>
        [Fact]
        public void SentTopicTakesNoComment()
        {
            Term t = new Term("普通").Claim();
            string id = Topic(t, "已发送", out string title);
            using (Site site = Base.Staff(Sy.Lead))
            {
                Page page = site.Get("/sy/show/PlanBbsDetailsView.aspx?id=" + id);
                Assert.Contains(title, page.Html);
                Assert.DoesNotContain("tb_suibi", page.Fields.Keys);
            }
        }

        /// <summary>The admin lists the current semester's topics of a subject and deletes one.</summary>
        [Fact]
        public void AdminDeletesTopic()
        {
            Term t = new Term("普通").Claim();
            string id = Topic(t, "开放", out string title);
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/sy/admin/LPlanBbs.aspx");
                page = site.Click(page, "btCha", Sy.Values("ddlSemester", t.Semester, "ddlcourse", t.Code));
                Assert.Contains(Sy.TeacherName, page.Rows("GridView1").Find(r => r.Contains(title)));
                page = site.ClickLink(page, page.LinkIn("GridView1", title, "lbtDel"));
                Assert.False(page.IsServerError, page.Html);
                Assert.DoesNotContain(title, page.Html);
            }
            Assert.Null(State(id));
        }
    }
}
