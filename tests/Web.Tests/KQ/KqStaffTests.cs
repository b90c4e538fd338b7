using System.Data;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using GARTATRO.BLL;
using KQ.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>Own attendance, a department manager's attendance pages.</summary>
    [Collection("Site")]
    public class KqStaffTests
    {
        public KqStaffTests()
        {
            Kq.Ready();
        }

        /// <summary>
        /// The staff attendance pages (desktop and mobile) end on the licence check and clear the
        /// session, so the own punches and periods they show are read through the classes behind them.
        /// </summary>
        [Fact]
        public void OwnAttendanceReadBehindTheLicence()
        {
            string id = Base.NewStaff(), other = Base.NewStaff(), item = Kq.Item();
            Kq.Punches(id, "2023-11-06 08:40:00");
            Kq.Punches(other, "2023-11-06 08:45:00");
            Kq.Period(id, 20231101, 20231130, item, 20);
            foreach (string path in new[] { "/kq/show/Attendance.aspx", "/kq/show/AttendanceList.aspx", "/m/kq/Attendance.aspx", "/m/kq/AttendanceList.aspx" })
            {
                using (Site site = Base.Staff(id))
                {
                    site.Get(path);
                    Assert.NotEqual("/kq/show/Desk.aspx", site.Get("/kq/show/Desk.aspx").Url.AbsolutePath);
                }
            }
            DataTable punches = new KQAttendanceDetails().SelectAttendanceDetails(id, "2023-11-01", "2023-11-30").Ds.Tables[0];
            Assert.Equal(1, punches.Rows.Count);
            Assert.Equal(id, punches.Rows[0]["人员编号"].ToString());
            DataTable periods = new KQAttendanceList().SelectAttendance(id, "2023-11-01", "2023-11-30").Ds.Tables[0];
            Assert.Contains(periods.Rows.Cast<DataRow>(), r => r["人员编号"].ToString() == id && r[item].ToString().StartsWith("20"));
        }

        /// <summary>
        /// An attendance dept manager sees the department's punches, periods and totals and their
        /// print page; a staff member without the rights is told so.
        /// </summary>
        [Fact]
        public void ManagerSeesTheDepartmentsAttendance()
        {
            string id = Base.NewStaff(), manager = Base.NewStaff(), item = Kq.Item();
            Kq.Punches(id, "2023-12-04 08:40:00");
            Kq.Period(id, 20231201, 20231231, item, 19);
            Hr.Ok(new LSPermission().Ins(manager, "考勤", "办公室"));
            using (Site site = Base.Staff(id))
            {
                Assert.Contains("您没有查询的权限。", Hr.Open(site, "/kq/show/DepartmentAttendanceList.aspx").Alerts);
            }
            using (Site site = Base.Staff(manager))
            {
                var range = Hr.Values("tbStaff", id, "date1", "2023-12-01", "date2", "2023-12-31");
                Page page = Hr.Fine(site.Click(Hr.Open(site, "/kq/show/DepartmentAttendance.aspx"), "btnQuery", range));
                Assert.Contains("2023", page.Rows("GridView1").Find(r => r.Contains(id)));
                Page print = Hr.Fine(site.Click(page, "btPrintView"));
                Assert.Contains("考勤记录明细表", print.Html);
                Assert.Contains(id, print.Html);

                page = Hr.Fine(site.Click(Hr.Open(site, "/kq/show/DepartmentAttendanceList.aspx"), "btnQuery", range));
                Assert.Contains(item, page.Html);
                Assert.Contains("19", page.Rows("GridView1").Find(r => r.Contains(id)));
                page = Hr.Fine(site.Click(Hr.Open(site, "/kq/show/DepartmentAttendanceListSum.aspx"), "btQuery1", range));
                Assert.Contains("19", page.Rows("GridView1").Find(r => r.Contains(id)));
            }
        }

        /// <summary>
        /// A dept manager's pager link to 办公室's punches, followed again after the 办公室 right was
        /// taken away (another department kept), lists none of 办公室's punches.
        /// </summary>
        [Fact]
        public void PagerLinkListsOnlyAPermittedDepartment()
        {
            string id = Base.NewStaff(), manager = Base.NewStaff();
            Kq.Punches(id, "2023-10-09 08:40:00", "2023-10-09 18:10:00");
            Hr.Ok(new LSPermission().Ins(manager, "考勤", Base.Unique("部门")));
            Hr.Ok(new LSPermission().Ins(manager, "考勤", "办公室"));
            using (Site site = Base.Staff(manager))
            {
                var range = Hr.Values("ddlDepartment", "办公室", "tbNum", "1", "tbStaff", id, "date1", "2023-10-01", "date2", "2023-10-31");
                Page page = Hr.Fine(site.Click(Hr.Open(site, "/kq/show/DepartmentAttendance.aspx"), "btnQuery", range));
                string link = "/kq/show/" + WebUtility.HtmlDecode(Regex.Match(page.Html, "href=\"([^\"]*Page=2)\"").Groups[1].Value);
                Assert.Contains(id, Hr.Fine(site.Get(link)).Rows("GridView1").First());
                Hr.Ok(new LSPermission().Del(Hr.Scalar("SELECT id FROM ls_permission WHERE staffid=@p0 AND managedepartment=@p1", manager, "办公室").ToString()));
                Assert.Empty(Hr.Fine(site.Get(link)).Rows("GridView1"));
            }
        }
    }
}
