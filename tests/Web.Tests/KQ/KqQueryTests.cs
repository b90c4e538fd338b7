using Xunit;

namespace Web.Tests
{
    /// <summary>Punches, period list, per-staff totals, their print page.</summary>
    [Collection("Site")]
    public class KqQueryTests
    {
        public KqQueryTests()
        {
            Kq.Ready();
        }

        /// <summary>LoginAttendance lists a staff member's punches, prints and exports them, and deletes a ticked one.</summary>
        [Fact]
        public void PunchesQueriedPrintedExportedDeleted()
        {
            string id = Base.NewStaff();
            Kq.Punches(id, "2023-06-06 08:50:00", "2023-06-06 18:10:00");
            using (Site site = Base.Admin())
            {
                Page page = Hr.Open(site, "/kq/admin/LoginAttendance.aspx");
                page = Hr.Fine(site.Click(page, "btnQuery", Hr.Values("tbStaff", id, "date1", "2023-06-01", "date2", "2023-06-30")));
                Assert.Contains("共查到 2 行数据。", page.Html);
                Page print = Hr.Fine(site.Click(page, "btPrintView"));
                Assert.Equal("/kq/admin/LoginAttendancePrint.aspx", print.Url.AbsolutePath);
                Assert.Contains(id, print.Html);
                Page sheet = site.Click(page, "btExcel");
                Assert.True(Hr.IsSheet(sheet));
                Assert.Contains(id, sheet.Html);
                Hr.Fine(site.Click(page, "btDelAll", Hr.Values(Hr.Box(page, id), "on")));
            }
            Assert.Equal(1, Hr.Count("SELECT COUNT(*) FROM kq_attendancedetails WHERE staffid=@p0", id));
        }

        /// <summary>LoginAttendanceList lists a staff member's period, prints it, and deletes it.</summary>
        [Fact]
        public void PeriodListQueriedPrintedDeleted()
        {
            string id = Base.NewStaff(), item = Kq.Item();
            Kq.Period(id, 20230701, 20230731, item, 21);
            using (Site site = Base.Admin())
            {
                Page page = Hr.Open(site, "/kq/admin/LoginAttendanceList.aspx");
                page = Hr.Fine(site.Click(page, "btnQuery", Hr.Values("tbStaff", id, "date1", "2023-07-01", "date2", "2023-07-31")));
                Assert.Contains(item, page.Html);
                Assert.Contains("21", page.Rows("GridView1").Find(r => r.Contains(id)));
                Assert.Contains(id, Hr.Fine(site.Click(page, "btPrintView")).Html);
                Hr.Fine(site.Click(page, "btDelAll", Hr.Values(Hr.Box(page, id), "on")));
            }
            Assert.Equal(0, Hr.Count("SELECT COUNT(*) FROM kq_attendancelist WHERE [人员编号]=@p0", id));
        }

        /// <summary>LoginAttendanceListSum adds up a staff member's periods in the range.</summary>
        [Fact]
        public void TotalsAddUpThePeriods()
        {
            string id = Base.NewStaff(), item = Kq.Item();
            Kq.Period(id, 20230801, 20230831, item, 20);
            Kq.Period(id, 20230901, 20230930, item, 18.5m);
            using (Site site = Base.Admin())
            {
                Page page = Hr.Open(site, "/kq/admin/LoginAttendanceListSum.aspx");
                page = Hr.Fine(site.Click(page, "btnQuery", Hr.Values("tbStaff", id, "date1", "2023-08-01", "date2", "2023-09-30")));
                string row = page.Rows("GridView1").Find(r => r.Contains(id));
                Assert.Contains("38.5", row);
            }
        }
    }
}
