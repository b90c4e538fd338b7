using System;
using GARTATRO.BLL;
using GARTATRO.DAL_SQL;
using Xunit;

namespace Web.Tests
{
    /// <summary>Install, periods, grades and query ranges, items, dept-manager rights, menus.</summary>
    [Collection("Site")]
    public class KhSetupTests
    {
        public KhSetupTests()
        {
            Kh.Ready();
        }

        /// <summary>KHInstall creates the tables and its example: four items weighted for 办公室, four grades, an open period.</summary>
        [Fact]
        public void InstallCreatesTablesAndExample()
        {
            Hr.Ok(Kh.Created);
            Hr.Ok(Kh.Example);
            Assert.Equal(4, Kh.Items().Rows.Count);
            Assert.Equal(4, Hr.Count("SELECT COUNT(*) FROM kh_level WHERE levelname IN ('优秀','良好','合格','不合格')"));
        }

        /// <summary>
        /// On LKhSetdate a period must be six digits with a ratio of 0-100 and not repeat; an open
        /// period lists the departments yet to submit; it is locked, then deleted.
        /// </summary>
        [Fact]
        public void PeriodAddedCheckedLockedDeleted()
        {
            string period = "19" + new Random().Next(1000, 9999);
            using (Site site = Base.Admin())
            {
                Page page = Hr.Open(site, "/kh/admin/LKhSetdate.aspx");
                var values = Hr.Values("tbAddDate", "二〇二四", "tbAddRatio", "50", "rblScope", "所有");
                Assert.Contains("请输入六位数字。", Hr.Fine(site.Click(page, "btAddDate", values)).Alerts);
                values["tbAddDate"] = period;
                values["tbAddRatio"] = "150";
                Assert.Contains("评价比例为0-100之间的整数", Hr.Fine(site.Click(page, "btAddDate", values)).Alerts);
                values["tbAddRatio"] = "40";
                page = Hr.Fine(site.Click(page, "btAddDate", values));
                Assert.Equal("未锁", Hr.Scalar("SELECT lock FROM kh_evaluationset WHERE evaluationdate=@p0", period));
                Assert.Contains("考核周期重复。", Hr.Fine(site.Click(page, "btAddDate", values)).Alerts);

                Assert.Contains("办公室", Hr.ClickRow(site, page, period, "lbtSelect").Html);
                page = Hr.ClickRow(site, page, period, "lbtLock");
                Assert.Equal("锁", Hr.Scalar("SELECT lock FROM kh_evaluationset WHERE evaluationdate=@p0", period));
                Hr.Fine(site.Click(page, "btDelAll", Hr.Values(Hr.Box(page, period), "on")));
            }
            Assert.Equal(0, Hr.Count("SELECT COUNT(*) FROM kh_evaluationset WHERE evaluationdate=@p0", period));
        }

        /// <summary>Grades can be added and deleted only while every period is locked; the query ranges are kept as whole numbers.</summary>
        [Fact]
        public void GradesOnlyWhileAllLockedAndRangesKept()
        {
            string grade = "等" + Guid.NewGuid().ToString("N").Substring(0, 5), period = Kh.Period();
            using (Site site = Base.Admin())
            {
                Page page = Hr.Open(site, "/kh/admin/LKhSetdate.aspx");
                var level = Hr.Values("tbLevelName", grade, "tbLevelNum", "95");
                Assert.Contains("尚有未锁定的考核周期，无法编辑考核等第。", Hr.Fine(site.Click(page, "btAddLevel", level)).Alerts);
                Kh.LockAll();
                page = Hr.Fine(site.Click(page, "btAddLevel", level));
                Assert.Equal(95, Hr.Count("SELECT levelnum FROM kh_level WHERE levelname=@p0", grade));
                Hr.ClickRow(site, page, grade, "lbtDel");
                Assert.Equal(0, Hr.Count("SELECT COUNT(*) FROM kh_level WHERE levelname=@p0", grade));

                Assert.Contains("数据格式有误。", Hr.Fine(site.Click(page, "btnEdit", Hr.Values("tbDaterangestaff", "三", "tbDaterangeadmin", "1"))).Alerts);
                Hr.Fine(site.Click(page, "btnEdit", Hr.Values("tbDaterangestaff", "4", "tbDaterangeadmin", "2")));
            }
            Assert.Equal(4, Hr.Count("SELECT daterangestaff FROM kh_info"));
            Assert.Equal(2, Hr.Count("SELECT daterangeadmin FROM kh_info"));
        }

        /// <summary>
        /// LKhXiangmu is closed while a period is open; with all locked an item is added (its
        /// kh_evaluation column made), given to 办公室 and weighted, then deleted.
        /// </summary>
        [Fact]
        public void ItemAddedAssignedWeightedDeleted()
        {
            string item = "项" + Guid.NewGuid().ToString("N").Substring(0, 5);
            Kh.Period();
            using (Site site = Base.Admin())
            {
                Assert.Contains("尚有未锁定的考核周期，无法编辑考核项目。", Hr.Open(site, "/kh/admin/LKhXiangmu.aspx").Html);
                Kh.LockAll();
                Page page = Hr.Open(site, "/kh/admin/LKhXiangmu.aspx");
                page = Hr.Fine(site.Click(page, "btAddProject", Hr.Values("tbAddField", item)));
                Assert.Contains("字段：" + item + " 添加成功！", page.Html);
                string column = "A" + Hr.Scalar("SELECT [序号] FROM kh_project_b WHERE [字段名称]=@p0", item);
                Assert.True(new LSPublicClassDAO().ExistProject("kh_evaluation", column));

                page = Hr.Fine(site.Click(page, "btSetFieldList", Hr.Values("rblDepartment", "办公室").Tick(page, "cblField", item)));
                Assert.Equal(1, Hr.Count("SELECT [办公室] FROM kh_project_b WHERE [字段名称]=@p0", item));
                page = Hr.Fine(site.Click(page, "btMove", Hr.Values(Hr.Box(page, item, "tbWeight"), "3")));
                Assert.Equal(3, Hr.Count("SELECT [办公室] FROM kh_project_b WHERE [字段名称]=@p0", item));

                Hr.Fine(site.Click(page, "btDelAll", Hr.Values(Hr.Box(page, item), "on")));
            }
            Assert.Equal(0, Hr.Count("SELECT COUNT(*) FROM kh_project_b WHERE [字段名称]=@p0", item));
            Assert.Equal(4, Kh.Items().Rows.Count);
        }

        /// <summary>A 考核 manager opens LKhXiangmu; the admin then takes the right away, and their add click is refused and adds nothing.</summary>
        [Fact]
        public void RevokedManagerCannotAddItem()
        {
            string item = "项" + Guid.NewGuid().ToString("N").Substring(0, 5), login = Base.NewManager(module: "考核");
            LSManager managers = new LSManager();
            Kh.LockAll();
            using (Site site = new Site())
            {
                Base.LoginAdmin(site, login, Base.Strong);
                Page page = Hr.Open(site, "/kh/admin/LKhXiangmu.aspx");
                Hr.Ok(managers.UpRank(login, new[] { "设备管理员" }));
                Assert.Contains("您没有管理权限。", site.Click(page, "btAddProject", Hr.Values("tbAddField", item)).Alerts);
            }
            Assert.Equal(0, Hr.Count("SELECT COUNT(*) FROM kh_project_b WHERE [字段名称]=@p0", item));
        }

        /// <summary>Appraisal dept-manager rights granted and taken away on LPermissionsGL.</summary>
        [Fact]
        public void DeptManagerRightsGrantedAndRemoved()
        {
            Hr.GrantDeptManager("/kh/admin/LPermissionsGL.aspx", "考核");
        }

        /// <summary>
        /// The admin menu answers and the module frame checks the licence; the staff menu shows the
        /// department pages only to an appraisal dept manager; the staff desk opens the results page.
        /// </summary>
        [Fact]
        public void MenusAndDeskAnswerBehindTheLicence()
        {
            string manager = Base.NewStaff();
            Hr.Ok(new GARTATRO.BLL.LSPermission().Ins(manager, "考核", "办公室"));
            using (Site site = Base.Admin())
            {
                Assert.Contains("/navigation/admin/Main.aspx", Hr.Open(site, "/navigation/kh/admin/Left.aspx").Html);
                site.Get("/navigation/kh/admin/Main.aspx");
                Assert.True(Hr.AdminSessionGone(site));
            }
            using (Site site = Base.Staff(Base.NewStaff()))
            {
                Assert.DoesNotContain("DepartmentKh.aspx", Hr.Open(site, "/navigation/kh/show/Left.aspx").Html);
            }
            using (Site site = Base.Staff(manager))
            {
                Assert.Contains("/kh/show/DepartmentKh.aspx", Hr.Open(site, "/navigation/kh/show/Left.aspx").Html);
                Page desk = Hr.Open(site, "/kh/show/Desk.aspx");
                Assert.Equal("/kh/show/Kh.aspx", Hr.Fine(site.ClickImage(desk, "ImageKh")).Url.AbsolutePath);
            }
        }
    }
}
