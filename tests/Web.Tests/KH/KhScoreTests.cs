using System;
using System.Collections.Generic;
using System.Data;
using GARTATRO.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>
    /// Locking computes the final scores, score imports, online evaluation,
    /// the staff summary.
    /// </summary>
    [Collection("Site")]
    public class KhScoreTests
    {
        public KhScoreTests()
        {
            Kh.Ready();
        }

        /// <summary>A score sheet for 办公室: 人员编号, then every item of the department, each row scored <paramref name="score"/>.</summary>
        private static byte[] Sheet(object score, params string[] ids)
        {
            List<string> head = new List<string> { "人员编号" };
            foreach (DataRow item in Kh.Items().Rows) head.Add(item["字段名称"].ToString());
            object[][] rows = new object[ids.Length][];
            for (int r = 0; r < ids.Length; r++)
            {
                rows[r] = new object[head.Count];
                rows[r][0] = ids[r];
                for (int c = 1; c < head.Count; c++) rows[r][c] = score;
            }
            return Hr.Xlsx(head.ToArray(), rows);
        }

        /// <summary>
        /// Locking a period on LKhSetdate blends the department's score with the staff's
        /// evaluations (averaged, ×20) by the period's department ratio, and grades the result.
        /// </summary>
        [Fact]
        public void LockBlendsDepartmentAndStaffScores()
        {
            string id = Base.NewStaff(), period = Kh.Period(50);
            Kh.Score(id, period, "1", 60, "60", "合格");
            Kh.Score(id, period, Base.NewStaff(), 5, "100", "优秀");
            Kh.Score(id, period, Base.NewStaff(), 4, "80", "良好");
            using (Site site = Base.Admin())
            {
                Page page = Hr.ClickRow(site, Hr.Open(site, "/kh/admin/LKhSetdate.aspx"), period, "lbtLock");
                Assert.Contains("锁", page.Rows("GridView1").Find(r => r.Contains(period)));
            }
            Assert.Equal("锁", Hr.Scalar("SELECT lock FROM kh_evaluationset WHERE evaluationdate=@p0", period));
            Assert.Equal(90m, Convert.ToDecimal(Kh.Result(id, period, "2", "考核得分")));
            Assert.Equal(75m, Convert.ToDecimal(Kh.Result(id, period, "0", "考核得分")));
            Assert.Equal("良好", Kh.Result(id, period, "0", "考核等第"));
        }

        /// <summary>Locking on LKhSetdate with no department score grades the staff's evaluations alone, averaged ×20.</summary>
        [Fact]
        public void LockGradesStaffScoresWithoutDepartmentScore()
        {
            string id = Base.NewStaff(), period = Kh.Period(50);
            Kh.Score(id, period, Base.NewStaff(), 5, "100", "优秀");
            Kh.Score(id, period, Base.NewStaff(), 4, "80", "良好");
            using (Site site = Base.Admin())
            {
                Hr.ClickRow(site, Hr.Open(site, "/kh/admin/LKhSetdate.aspx"), period, "lbtLock");
            }
            Assert.Equal(90m, Convert.ToDecimal(Kh.Result(id, period, "0", "考核得分")));
            Assert.Equal("优秀", Kh.Result(id, period, "0", "考核等第"));
        }

        /// <summary>
        /// LKhUpload imports a department's scores into an open period (weighted score and grade
        /// computed); a sheet whose items differ, or with a staff member not in the department, is refused.
        /// </summary>
        [Fact]
        public void AdminImportsDepartmentScores()
        {
            string id = Base.NewStaff(), outsider = Base.NewStaff(department: "外" + Base.Unique("D")), period = Kh.Period();
            var values = Hr.Values("ddlDate", period, "ddlDepartment", "办公室");
            using (Site site = Base.Admin())
            {
                Page form = Hr.Open(site, "/kh/admin/LKhUpload.aspx");
                Page page = Hr.Fine(site.Upload(form, "btLoad1", "FileUpload1", "k.xlsx", Hr.Xlsx(Hr.Row("人员编号", "态度"), Hr.Row(id, 80)), values));
                Assert.Contains("EXCEL项目和系统项目不同，无法导入。", page.Alerts);
                page = Hr.Fine(site.Upload(form, "btLoad1", "FileUpload1", "k.xlsx", Sheet(80, id, outsider), values));
                Assert.Contains("本机构中不存在人员编号为" + outsider + "的员工，请确认后重新提交。", page.Alerts);

                page = Hr.Fine(site.Upload(form, "btLoad1", "FileUpload1", "k.xlsx", Sheet(80, id), values));
                page = Hr.Fine(site.Click(page, "btLoadt"));
                Assert.Contains("共成功导入 1 行。", Hr.Said(page));
            }
            Assert.Equal(80m, Convert.ToDecimal(Kh.Result(id, period, "1", "考核得分")));
            Assert.Equal("良好", Kh.Result(id, period, "1", "考核等第"));
            Kh.Lock(period);
        }

        /// <summary>A score sheet on LKhUpload with a score that is not a whole number is refused, naming the staff member.</summary>
        [Fact]
        public void AdminImportRefusesNonIntegerScore()
        {
            string id = Base.NewStaff(), period = Kh.Period();
            using (Site site = Base.Admin())
            {
                Page page = Hr.Fine(site.Upload(Hr.Open(site, "/kh/admin/LKhUpload.aspx"), "btLoad1", "FileUpload1", "k.xlsx", Sheet("80.5", id), Hr.Values("ddlDate", period, "ddlDepartment", "办公室")));
                Assert.Contains("人员编号为" + id + "的员工得分不是整数，请确认后重新提交。", page.Alerts);
            }
            Kh.Lock(period);
        }

        /// <summary>A department's appraisal manager imports its scores on KhUpload; a staff member without the rights cannot.</summary>
        [Fact]
        public void ManagerImportsDepartmentScores()
        {
            string id = Base.NewStaff(), manager = Base.NewStaff(), period = Kh.Period();
            Hr.Ok(new LSPermission().Ins(manager, "考核", "办公室"));
            using (Site site = Base.Staff(id))
            {
                Assert.Contains("您没有管理权限。", Hr.Open(site, "/kh/show/KhUpload.aspx").Alerts);
            }
            using (Site site = Base.Staff(manager))
            {
                Page page = Hr.Fine(site.Upload(Hr.Open(site, "/kh/show/KhUpload.aspx"), "btLoad1", "FileUpload1", "k.xlsx", Sheet(90, id), Hr.Values("ddlDate", period, "ddlDepartment", "办公室")));
                page = Hr.Fine(site.Click(page, "btLoadt"));
                Assert.Contains("共成功导入 1 行。", Hr.Said(page));
            }
            Assert.Equal("优秀", Kh.Result(id, period, "1", "考核等第"));
            Kh.Lock(period);
        }

        /// <summary>
        /// On the mobile KhEvaluate a staff member scores a colleague on every item, computes the
        /// total and grade, and submits (not before computing); the evaluation is stored under the evaluator.
        /// </summary>
        [Fact]
        public void ColleagueEvaluatedOnline()
        {
            string id = Base.NewStaff(), evaluator = Base.NewStaff(), period = Kh.Period();
            using (Site site = Base.Staff(evaluator))
            {
                Page page = Hr.Open(site, "/m/kh/KhEvaluate.aspx");
                page = Hr.Fine(site.ClickLink(page, "ddlDate", Hr.Values("ddlDate", period, "ddlDepartment", "办公室")));
                var values = Hr.Values().Tick(page, "cblField", "员工" + id);
                foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(page.Html, "name=\"(GridView2\\$ctl\\d+\\$RadioButtonList1)\""))
                {
                    values[m.Groups[1].Value] = "4";
                }
                Assert.Contains("请先计算得分和等第。", Hr.Fine(site.Click(page, "btTiaojiao", values)).Alerts);
                page = Hr.Fine(site.Click(page, "btCount", values));
                Assert.Contains("良好", page.Html);
                Hr.Fine(site.Click(page, "btTiaojiao", values));
            }
            Assert.Equal("良好", Kh.Result(id, period, evaluator, "考核等第"));
            Kh.Lock(period);
        }

        /// <summary>After a submit on the mobile KhEvaluate the colleague just rated is no longer offered for rating.</summary>
        [Fact]
        public void ColleagueRatedOnlineNotOfferedAgain()
        {
            string id = Base.NewStaff(), evaluator = Base.NewStaff(), period = Kh.Period();
            using (Site site = Base.Staff(evaluator))
            {
                Page page = Hr.Open(site, "/m/kh/KhEvaluate.aspx");
                page = Hr.Fine(site.ClickLink(page, "ddlDate", Hr.Values("ddlDate", period, "ddlDepartment", "办公室")));
                var values = Hr.Values().Tick(page, "cblField", "员工" + id);
                foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(page.Html, "name=\"(GridView2\\$ctl\\d+\\$RadioButtonList1)\""))
                {
                    values[m.Groups[1].Value] = "4";
                }
                page = Hr.Fine(site.Click(page, "btCount", values));
                page = Hr.Fine(site.Click(page, "btTiaojiao", values));
                Assert.DoesNotMatch("<input[^>]*name=\"cblField\\$\\d+\"[^>]*/?>\\s*<label[^>]*>员工" + id + "</label>", page.Html);
            }
            Kh.Lock(period);
        }

        /// <summary>A staff member writes the period's summary with an attachment on KHAddSummary; an empty summary is refused.</summary>
        [Fact]
        public void SummaryWrittenWithAttachment()
        {
            string id = Base.NewStaff(), period = Kh.Period();
            using (Site site = Base.Staff(id))
            {
                Page page = Hr.Open(site, "/kh/show/KHAddSummary.aspx");
                var date = Hr.Values("ddlDate", period);
                Assert.Contains("请输入内容。", Hr.Fine(site.Click(page, "btAdd", date)).Alerts);
                page = Hr.Fine(site.Upload(page, "btUpload", "FileUpload1", "note.txt", System.Text.Encoding.ASCII.GetBytes("done"), date));
                page = Hr.Fine(site.Click(page, "btAdd", Hr.Values("ddlDate", period, "tbAddContent", "小结" + id).Tick(page, "cblFileList", id)));
            }
            Assert.Equal("小结" + id, Hr.Scalar("SELECT summarycontent FROM kh_staffsummary WHERE staffid=@p0 AND evaluationdate=@p1", id, period));
            Assert.Contains(id, (string)Hr.Scalar("SELECT attachment FROM kh_staffsummary WHERE staffid=@p0", id));
            Kh.Lock(period);
        }

        /// <summary>The attachment of a summary written on KHAddSummary downloads from its 附件 list.</summary>
        [Fact]
        public void SummaryAttachmentDownloads()
        {
            string id = Base.NewStaff(), period = Kh.Period();
            using (Site site = Base.Staff(id))
            {
                var date = Hr.Values("ddlDate", period);
                Page page = Hr.Fine(site.Upload(Hr.Open(site, "/kh/show/KHAddSummary.aspx"), "btUpload", "FileUpload1", "note.txt", System.Text.Encoding.ASCII.GetBytes("done"), date));
                page = Hr.Fine(site.Click(page, "btAdd", Hr.Values("ddlDate", period, "tbAddContent", "小结" + id).Tick(page, "cblFileList", id)));
                Assert.Equal("done", site.ClickLink(page, "BulletedList1", date, "0").Html);
            }
            Kh.Lock(period);
        }
    }
}
