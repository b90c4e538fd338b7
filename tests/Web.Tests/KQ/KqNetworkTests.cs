using System;
using GARTATRO.BLL;
using KQ.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>
    /// Network attendance: settings and recompute (LSystem), the desk's recompute,
    /// reviewing computed days, and the imports and reviews each state closes.
    /// </summary>
    [Collection("Site")]
    public class KqNetworkTests
    {
        public KqNetworkTests()
        {
            Kq.Ready();
        }

        private static int Yesterday
        {
            get { return Kq.Int(DateTime.Now.AddDays(-1)); }
        }

        /// <summary>
        /// On LSystem network attendance is switched on (its statistic items made), an IP range,
        /// rest days and a shift are set (a work time needs its clock-in window), and a past day is recomputed (not today).
        /// </summary>
        [Fact]
        public void SettingsSwitchOnAndRecomputeADay()
        {
            Kq.Net(false);
            string id = Base.NewStaff(), shift = "班" + Guid.NewGuid().ToString("N").Substring(0, 6);
            using (Site site = Base.Admin())
            {
                Page page = Hr.Open(site, "/kq/admin/LSystem.aspx");
                page = Hr.Fine(site.Click(page, "btNetatt", Hr.Values("rblNetatt", "T")));
                Assert.Equal("T", Hr.Scalar("SELECT netatt FROM kq_info"));
                Assert.Equal(1, Hr.Count("SELECT COUNT(*) FROM kq_project_b WHERE [字段名称]='旷工天数'"));

                page = Hr.Fine(site.Click(page, "btIPAdd", Hr.Values("tbIPStar", "127.0.0.1", "tbIPEnd", "127.0.0.255")));
                Assert.Equal(1, Hr.Count("SELECT COUNT(*) FROM kq_iplist WHERE ipstar='127000000001'"));
                page.Fields.Remove("cblRest$5");
                page = Hr.Fine(site.Click(page, "btInfo", Hr.Values("cblRest$6", "Sunday")));
                Assert.Equal("Sunday", Hr.Scalar("SELECT rest FROM kq_info"));

                var rule = Hr.Values("tbTimename", shift, "tbTimestar", "8:30", "tbTimeend", "17:30", "tbAtttimestar", "", "tbAtttimeend", "20:00", "tbLate", "10", "tbLeaveearly", "10", "tbAbsenteeism_day", "0.5");
                Assert.Contains("您已填入上班时间，请填入考勤开始时间。", Hr.Fine(site.Click(page, "btAddattregulation", rule)).Alerts);
                rule["tbAtttimestar"] = "7:00";
                Assert.Contains("添加成功。", Hr.Fine(site.Click(page, "btAddattregulation", rule)).Alerts);
                Assert.Equal(1, Hr.Count("SELECT COUNT(*) FROM kq_attregulation WHERE timename=@p0", shift));

                string today = DateTime.Now.ToString("yyyy-MM-dd");
                Assert.Contains("结束日期不能超过当天", Hr.Fine(site.Click(page, "btTime", Hr.Values("date1", Kq.Yesterday, "date2", today))).Alerts);
                Assert.Contains("更新成功", Hr.Fine(site.Click(page, "btTime", Hr.Values("date1", Kq.Yesterday, "date2", Kq.Yesterday))).Alerts);
            }
            Assert.Equal(1, Hr.Count("SELECT COUNT(*) FROM kq_attendancelist WHERE [人员编号]=@p0 AND [起始日期]=@p1", id, Yesterday));
        }

        /// <summary>The desk's 更新 recomputes from the last update to yesterday only while network attendance is on.</summary>
        [Fact]
        public void DeskRecomputesSinceLastUpdateOnlyWhenOn()
        {
            string id = Base.NewStaff();
            Hr.Ok(new KQSystem().InsAttRegulation("班" + id, "9:00", "18:00", "8:00", "20:00", 30, 30, 1m));
            using (Site site = Base.Admin())
            {
                Kq.Net(false);
                Hr.Ok(new KQ.DAL_SQL.KqInfoDAO().UpDate(Kq.Yesterday));
                Page desk = Hr.Open(site, "/kq/admin/Desk.aspx");
                Assert.DoesNotContain("数据更新成功", Hr.Fine(site.ClickImage(desk, "imgUpdate")).Alerts);
                Assert.Equal(0, Hr.Count("SELECT COUNT(*) FROM kq_attendancelist WHERE [人员编号]=@p0", id));

                Kq.Net(true);
                Hr.Ok(new KQ.DAL_SQL.KqInfoDAO().UpDate(Kq.Yesterday));
                Assert.Contains("数据更新成功", Hr.Fine(site.ClickImage(desk, "imgUpdate")).Alerts);
            }
            Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), Hr.Scalar("SELECT updatetime FROM kq_info").ToString());
            Assert.Equal(1, Hr.Count("SELECT COUNT(*) FROM kq_attendancelist WHERE [人员编号]=@p0 AND [起始日期]=@p1", id, Yesterday));
        }

        /// <summary>
        /// On LAttListCheck a computed day is adjusted and approved (一天事假); more than a day
        /// of leave, or lateness on a full day of leave, is refused.
        /// </summary>
        [Fact]
        public void AdminAdjustsAComputedDay()
        {
            string id = Base.NewStaff();
            Kq.AbsentDay(id, 20231002);
            using (Site site = Base.Admin())
            {
                Page page = Hr.Open(site, "/kq/admin/LAttListCheck.aspx");
                page = Hr.Fine(site.Click(page, "btnQuery", Hr.Values("tbStaff", id, "ddlCheck", "未审核", "date1", "2023-10-01", "date2", "2023-10-31")));
                Assert.Equal("已审核", Review(site, page, id));
            }
            Assert.Equal(1m, Convert.ToDecimal(Hr.Scalar("SELECT [事假天数] FROM kq_attendancelist WHERE [人员编号]=@p0", id)));
        }

        /// <summary>
        /// The edit of the staff member's day on a review grid: over a day of leave and lateness with a
        /// full day are refused; one day of 事假 is approved. Returns the day's 摘要.
        /// </summary>
        private static string Review(Site site, Page page, string id)
        {
            page = Hr.ClickRow(site, page, id, "Edit$");
            string[] boxes = Kq.EditBoxes(page);
            Assert.Equal(8, boxes.Length);
            var values = Hr.Values();
            foreach (string b in boxes) values[b] = "0";
            string update = boxes[0].Substring(0, boxes[0].LastIndexOf('$'));
            values[boxes[2]] = "1";
            values[boxes[3]] = "0.5";
            Assert.Contains("假期天数和超过1天。", Hr.ClickRow(site, page, id, "Update$", values).Alerts);
            values[boxes[3]] = "0";
            values[boxes[0]] = "1";
            Assert.Contains("假期天数为1整天，不应再有迟到或早退。", Hr.ClickRow(site, page, id, "Update$", values).Alerts);
            values[boxes[0]] = "0";
            Hr.ClickRow(site, page, id, "Update$", values);
            return Hr.Scalar("SELECT [摘要] FROM kq_attendancelist WHERE [人员编号]=@p0", id).ToString();
        }

        /// <summary>A department's attendance manager adjusts and approves a computed day on DeAttLisTCheck; a staff member without the rights cannot.</summary>
        [Fact]
        public void ManagerReviewsTheDepartmentsDays()
        {
            string id = Base.NewStaff(), manager = Base.NewStaff();
            Kq.AbsentDay(id, 20231003);
            Hr.Ok(new LSPermission().Ins(manager, "考勤", "办公室"));
            using (Site site = Base.Staff(id))
            {
                Assert.Contains("您没有管理权限。", Hr.Open(site, "/kq/show/DeAttLisTCheck.aspx").Alerts);
            }
            using (Site site = Base.Staff(manager))
            {
                Page page = Hr.Open(site, "/kq/show/DeAttLisTCheck.aspx");
                page = Hr.Fine(site.Click(page, "btnQuery", Hr.Values("tbStaff", id, "ddlCheck", "未审核", "date1", "2023-10-01", "date2", "2023-10-31")));
                Assert.Equal("已审核", Review(site, page, id));
            }
        }

        /// <summary>While network attendance is off the reviews are closed; while it is on the punch and statistics imports and the statistic items are closed.</summary>
        [Fact]
        public void EachStateClosesItsPages()
        {
            string manager = Base.NewStaff();
            Hr.Ok(new LSPermission().Ins(manager, "考勤", "办公室"));
            Kq.Net(false);
            using (Site site = Base.Admin())
            {
                Assert.Contains("系统未启用网络考勤功能，考勤审核功能关闭。", Hr.Open(site, "/kq/admin/LAttListCheck.aspx").Alerts);
            }
            using (Site site = Base.Staff(manager))
            {
                Assert.Contains("系统未启用网络考勤功能，考勤审核功能关闭。", Hr.Open(site, "/kq/show/DeAttLisTCheck.aspx").Alerts);
            }
            Kq.Net(true);
            using (Site site = Base.Admin())
            {
                Assert.Contains("系统已经启用网络考勤功能，数据自动导入。", Hr.Open(site, "/kq/admin/LoginAttendanceUpload.aspx").Alerts);
                Assert.Contains("系统已经启用网络考勤功能，考勤自动统计。", Hr.Open(site, "/kq/admin/LoginAttendanceListUpload.aspx").Alerts);
                Assert.Contains("系统已经启用网络考勤功能，考勤项目自动设置。", Hr.Open(site, "/kq/admin/LProjectB.aspx").Alerts);
            }
        }
    }
}
