using System;
using Xunit;

namespace Web.Tests
{
    /// <summary>Install, statistic items, staff IPs, dept-manager rights, desks and menus.</summary>
    [Collection("Site")]
    public class KqSetupTests
    {
        public KqSetupTests()
        {
            Kq.Ready();
        }

        /// <summary>KQInstall creates the tables and seeds the one settings row.</summary>
        [Fact]
        public void InstallCreatesTablesAndSettingsRow()
        {
            Hr.Ok(Kq.Created);
            Assert.Equal(1, Hr.Count("SELECT COUNT(*) FROM kq_info"));
        }

        /// <summary>On LProjectB an item is added (its own kq_attendancelist column), a duplicate refused, the item renamed, then deleted.</summary>
        [Fact]
        public void StatisticItemAddedRenamedDeleted()
        {
            Kq.Net(false);
            string item = "项" + Guid.NewGuid().ToString("N").Substring(0, 6), renamed = item + "改";
            using (Site site = Base.Admin())
            {
                Page page = Hr.Open(site, "/kq/admin/LProjectB.aspx");
                page = Hr.Fine(site.Click(page, "btAddProject", Hr.Values("tbAddField", item)));
                Assert.Contains("字段：" + item + " 添加成功！", page.Html);
                Assert.True(new GARTATRO.DAL_SQL.LSPublicClassDAO().ExistProject("kq_attendancelist", item));
                Assert.Contains("字段名重复，请重填。", Hr.Fine(site.Click(page, "btAddProject", Hr.Values("tbAddField", item))).Alerts);

                page = Hr.ClickRow(site, page, item, "lbtSelect");
                page = Hr.Fine(site.Click(page, "btEditField", Hr.Values("tbEditNewField", renamed)));
                Assert.Contains("修改成功。", page.Alerts);
                Assert.Equal(1, Hr.Count("SELECT COUNT(*) FROM kq_project_b WHERE [字段名称]=@p0", renamed));
                Assert.True(new GARTATRO.DAL_SQL.LSPublicClassDAO().ExistProject("kq_attendancelist", renamed));

                Hr.Fine(site.Click(page, "btDelAll", Hr.Values(Hr.Box(page, renamed), "on")));
            }
            Assert.Equal(0, Hr.Count("SELECT COUNT(*) FROM kq_project_b WHERE [字段名称]=@p0", renamed));
            Assert.False(new GARTATRO.DAL_SQL.LSPublicClassDAO().ExistProject("kq_attendancelist", renamed));
        }

        /// <summary>An item named with brackets, as LProjectB takes it (加班(时)), is totalled with the periods like any other item.</summary>
        [Fact]
        public void ItemNamedWithBracketsIsTotalled()
        {
            Kq.Net(false);
            string id = Base.NewStaff(), item = "加班(" + Guid.NewGuid().ToString("N").Substring(0, 4) + ")";
            using (Site site = Base.Admin())
            {
                Hr.Fine(site.Click(Hr.Open(site, "/kq/admin/LProjectB.aspx"), "btAddProject", Hr.Values("tbAddField", item)));
                Kq.Period(id, 20230501, 20230531, item, 7.5m);
                Page page = Hr.Fine(site.Click(Hr.Open(site, "/kq/admin/LoginAttendanceListSum.aspx"), "btnQuery", Hr.Values("tbStaff", id, "date1", "2023-05-01", "date2", "2023-05-31")));
                Assert.Contains("7.5", page.Rows("GridView1").Find(r => r.Contains(id)));
            }
        }

        /// <summary>With IP binding switched on LStaffIp lists unbound staff; a staff member is bound to an IP (an IP is required), then unbound.</summary>
        [Fact]
        public void StaffBoundToAnIpAndUnbound()
        {
            string id = Base.NewStaff();
            Hr.Ok(new KQ.BLL.KQSystem().UpIP("F"));
            using (Site site = Base.Admin())
            {
                Page page = Hr.Open(site, "/kq/admin/LStaffIp.aspx");
                Hr.Fine(site.ClickLink(page, "cbStaffip", Hr.Values("cbStaffip", "on")));
                Assert.Equal("T", Hr.Scalar("SELECT ip FROM kq_info"));
                page = Hr.Open(site, "/kq/admin/LStaffIp.aspx");
                string box = Hr.Box(page, id, "tbIP");
                Assert.Contains("请填写IP。", Hr.ClickRow(site, page, id, "lbtSelect", Hr.Values(box, "")).Alerts);
                page = Hr.ClickRow(site, page, id, "lbtSelect", Hr.Values(box, "10.1.2.3"));
                Assert.Equal("10.1.2.3", Hr.Scalar("SELECT ip FROM kq_staffip WHERE staffid=@p0", id));

                Hr.ClickRow(site, page, "10.1.2.3", "lbtDel");
            }
            Assert.Equal(0, Hr.Count("SELECT COUNT(*) FROM kq_staffip WHERE staffid=@p0", id));
        }

        /// <summary>Switching IP binding on lists the unbound staff at once, on the page it returns.</summary>
        [Fact]
        public void SwitchingIpBindingOnListsStaffAtOnce()
        {
            string id = Base.NewStaff();
            Hr.Ok(new KQ.BLL.KQSystem().UpIP("F"));
            using (Site site = Base.Admin())
            {
                Page page = Hr.Fine(site.ClickLink(Hr.Open(site, "/kq/admin/LStaffIp.aspx"), "cbStaffip", Hr.Values("cbStaffip", "on")));
                Assert.NotEqual("", Hr.Box(page, id, "tbIP"));
            }
        }

        /// <summary>Attendance dept-manager rights granted and taken away on LPermissionsGL.</summary>
        [Fact]
        public void DeptManagerRightsGrantedAndRemoved()
        {
            Hr.GrantDeptManager("/kq/admin/LPermissionsGL.aspx", "考勤");
        }

        /// <summary>
        /// The admin desk and menu answer; the module frame checks the licence and clears the
        /// session; the staff menu shows the department pages only to an attendance dept manager; the staff desk opens the punch list.
        /// </summary>
        [Fact]
        public void DesksAndMenusAnswerBehindTheLicence()
        {
            string manager = Base.NewStaff();
            Hr.Ok(new GARTATRO.BLL.LSPermission().Ins(manager, "考勤", "办公室"));
            using (Site site = Base.Admin())
            {
                Assert.Equal("/kq/admin/LoginAttendanceList.aspx", Hr.Fine(site.ClickImage(Hr.Open(site, "/kq/admin/Desk.aspx"), "imgList")).Url.AbsolutePath);
                Assert.Contains("/navigation/admin/Main.aspx", Hr.Open(site, "/navigation/kq/admin/Left.aspx").Html);
                site.Get("/navigation/kq/admin/Main.aspx");
                Assert.True(Hr.AdminSessionGone(site));
            }
            using (Site site = Base.Staff(Base.NewStaff()))
            {
                Assert.DoesNotContain("DepartmentAttendance.aspx", Hr.Open(site, "/navigation/kq/show/Left.aspx").Html);
            }
            using (Site site = Base.Staff(manager))
            {
                Assert.Contains("/kq/show/DepartmentAttendance.aspx", Hr.Open(site, "/navigation/kq/show/Left.aspx").Html);
                Hr.Open(site, "/kq/show/Desk.aspx");
            }
        }
    }
}
