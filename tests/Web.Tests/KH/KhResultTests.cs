using GARTATRO.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>Results for the admin, a staff member's own results, a manager's department results.</summary>
    [Collection("Site")]
    public class KhResultTests
    {
        public KhResultTests()
        {
            Kh.Ready();
        }

        /// <summary>A locked period in which the staff members got the department's score <paramref name="score"/>.</summary>
        private static string Scored(int score, params string[] ids)
        {
            string period = Kh.Period();
            foreach (string id in ids) Kh.Score(id, period, "1", score, score.ToString(), score >= 85 ? "优秀" : "良好");
            Kh.Lock(period);
            return period;
        }

        /// <summary>LKH shows a locked period's final results with the grade chart, prints them (LKhPrint) and exports them.</summary>
        [Fact]
        public void ResultsQueriedChartedPrintedExported()
        {
            string id = Base.NewStaff(), period = Scored(80, id);
            using (Site site = Base.Admin())
            {
                Page page = Hr.Open(site, "/kh/admin/LKH.aspx");
                page = Hr.Fine(site.Click(page, "tijiao", Hr.Values("ddlYear1", period, "ddlYear2", period, "tbStaff", id, "RadioButtonList1", "0")));
                string row = page.Rows("GridView1").Find(r => r.Contains(id));
                Assert.Contains("良好", row);
                Assert.Contains("良好", page.Html.Substring(page.Html.IndexOf("Chart1", System.StringComparison.Ordinal)));
                Assert.Contains(id, Hr.Fine(site.Click(page, "btPrintView")).Html);
                Page sheet = site.Click(page, "btToExcel");
                Assert.True(Hr.IsSheet(sheet));
                Assert.Contains(id, sheet.Html);
            }
        }

        /// <summary>On Kh a staff member sees the own final result of a locked period, not a colleague's; the mobile page answers.</summary>
        [Fact]
        public void StaffSeesOwnResult()
        {
            string id = Base.NewStaff(), colleague = Base.NewStaff(), period = Scored(90, id, colleague);
            using (Site site = Base.Staff(id))
            {
                Page page = Hr.Open(site, "/kh/show/Kh.aspx");
                page = Hr.Fine(site.Click(page, "tijiao", Hr.Values("ddlYear1", period, "ddlYear2", period, "RadioButtonList1", "0")));
                Assert.Contains("优秀", page.Rows("GridView1").Find(r => r.Contains(id)));
                Assert.DoesNotContain(colleague, page.Html);
                Hr.Open(site, "/m/kh/Kh.aspx");
            }
        }

        /// <summary>An appraisal dept manager sees the department's results on DepartmentKh; a staff member without the rights is told so.</summary>
        [Fact]
        public void ManagerSeesDepartmentResults()
        {
            string id = Base.NewStaff(), manager = Base.NewStaff(), period = Scored(80, id);
            Hr.Ok(new LSPermission().Ins(manager, "考核", "办公室"));
            using (Site site = Base.Staff(id))
            {
                Assert.Contains("您没有查询的权限。", Hr.Open(site, "/kh/show/DepartmentKh.aspx").Alerts);
            }
            using (Site site = Base.Staff(manager))
            {
                Page page = Hr.Open(site, "/kh/show/DepartmentKh.aspx");
                page = Hr.Fine(site.Click(page, "tijiao", Hr.Values("ddlYear1", period, "ddlYear2", period, "tbStaff", id, "RadioButtonList1", "0")));
                Assert.Contains("良好", page.Rows("GridView1").Find(r => r.Contains(id)));
            }
        }
    }
}
