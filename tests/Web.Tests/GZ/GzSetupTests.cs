using System;
using GARTATRO.BLL;
using GARTATRO.DAL_SQL;
using GZ.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>Install, categories, fields, payslip layout, dept-manager rights, desks and menus.</summary>
    [Collection("Site")]
    public class GzSetupTests
    {
        public GzSetupTests()
        {
            Gz.Ready();
        }

        /// <summary>A manager of rank 工资管理员 (not a super administrator), password Base.Strong.</summary>
        private static string SalaryManager()
        {
            string login = Base.Unique("g");
            Hr.Ok(new LSManager().InsManager(login, new Password().PasswordM(login, Site.Md5(Base.Strong)), "工资" + login, "110", "工资管理员", "正常"));
            Hr.Ok(new LSManager().InsRank(login, new[] { "工资管理员" }));
            return login;
        }

        /// <summary>GZInstall creates the tables and its example: categories 工资 and 奖金, 工资's fields for 办公室 and a payslip for staff 123.</summary>
        [Fact]
        public void InstallCreatesTablesAndExample()
        {
            Hr.Ok(Gz.Created);
            Hr.Ok(Gz.Example);
            Assert.Equal(2, Hr.Count("SELECT COUNT(*) FROM gz_project_a WHERE project IN ('工资','奖金')"));
            Assert.Equal("5000", Gz.Wages("工资", "123").Rows[0]["级别工资"].ToString());
        }

        /// <summary>On LProjectA a category gets its own table; a second of the same name is refused; it is renamed, then deleted with its table.</summary>
        [Fact]
        public void CategoryAddedRenamedDeletedWithItsTable()
        {
            string name = "类" + Guid.NewGuid().ToString("N").Substring(0, 6), renamed = name + "改";
            using (Site site = Base.Admin())
            {
                Page page = Hr.Open(site, "/gz/admin/LProjectA.aspx");
                page = Hr.Fine(site.Click(page, "btAddProject", Hr.Values("tbProject", name)));
                string table = Gz.Table(name);
                Assert.True(new LSPublicClassDAO().ExistTable(table));
                Assert.NotEmpty(Hr.Fine(site.Click(page, "btAddProject", Hr.Values("tbProject", name))).Alerts);
                Assert.Equal(1, Hr.Count("SELECT COUNT(*) FROM gz_project_a WHERE project=@p0", name));

                page = Hr.ClickRow(site, page, name, "lbtSelect");
                page = Hr.Fine(site.Click(page, "btEditProject", Hr.Values("tbProject", renamed)));
                Assert.Contains("修改成功。", page.Alerts);
                Assert.Equal(table, Gz.Table(renamed));

                page = Hr.ClickRow(site, page, renamed, "lbtDel");
                Assert.Contains("删除成功。", Hr.Fine(site.Click(page, "btDelProject")).Alerts);
                Assert.False(new LSPublicClassDAO().ExistTable(table));
            }
            Assert.Equal(0, Hr.Count("SELECT COUNT(*) FROM gz_project_a WHERE project=@p0", renamed));
        }

        /// <summary>On LProjectA a category chosen after one with a salary manager keeps only its own managers when saved.</summary>
        [Fact]
        public void CategoryEditedAfterAnotherKeepsItsManagers()
        {
            string login = SalaryManager(), managed = "类" + Guid.NewGuid().ToString("N").Substring(0, 6), other = "类" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Hr.Ok(new GZProject().AddProject(managed, "否", login));
            Hr.Ok(new GZProject().AddProject(other, "否", ""));
            using (Site site = Base.Admin())
            {
                Page page = Hr.ClickRow(site, Hr.Open(site, "/gz/admin/LProjectA.aspx"), managed, "lbtSelect");
                page = Hr.ClickRow(site, page, other, "lbtSelect");
                Assert.Contains("修改成功。", Hr.Fine(site.Click(page, "btEditProject")).Alerts);
            }
            Assert.Equal("", Hr.Scalar("SELECT managers FROM gz_project_a WHERE project=@p0", other).ToString());
        }

        /// <summary>Only a super administrator manages categories and rights; a salary manager sees only the categories naming them.</summary>
        [Fact]
        public void SalaryManagerSeesOnlyOwnCategories()
        {
            string login = SalaryManager(), own = "类" + Guid.NewGuid().ToString("N").Substring(0, 6), other = Gz.Category("基本");
            Hr.Ok(new GZProject().AddProject(own, "否", login));
            using (Site site = new Site())
            {
                Base.LoginAdmin(site, login, Base.Strong);
                Assert.Contains("您没有管理权限。", Hr.Open(site, "/gz/admin/LProjectA.aspx").Alerts);
                Assert.Contains("您没有管理权限。", Hr.Open(site, "/gz/admin/LPermissionsGL.aspx").Alerts);
                Page wage = Hr.Open(site, "/gz/admin/LWage.aspx");
                Assert.Contains(own, wage.Html);
                Assert.DoesNotContain(other, wage.Html);
            }
        }

        /// <summary>A salary manager's print (LWagePrint, as LWage opens it) shows an own category's salaries, and none of a category not naming them.</summary>
        [Fact]
        public void SalaryManagerPrintsOnlyOwnCategories()
        {
            string login = SalaryManager(), id = Base.NewStaff(), own = Gz.Category("基本"), other = Gz.Category("基本");
            Hr.Scalar("UPDATE gz_project_a SET managers=@p0 WHERE project=@p1", login, own);
            Gz.Wage(own, id, 20240331, 6100);
            Gz.Wage(other, id, 20240331, 6200);
            using (Site site = new Site())
            {
                Base.LoginAdmin(site, login, Base.Strong);
                string print = "/gz/admin/LWagePrint.aspx?S=" + id + "&D=" + Uri.EscapeDataString("所有") + "&Dt1=20240301&Dt2=20240331&P=";
                Assert.Contains("6100", Hr.Fine(site.Get(print + Uri.EscapeDataString(own))).Html);
                Assert.DoesNotContain("6200", Hr.Fine(site.Get(print + Uri.EscapeDataString(other))).Html);
            }
        }

        /// <summary>On LProjectB a field is added to a category (its table column made), shown to 办公室 in order, marked not counted, then deleted.</summary>
        [Fact]
        public void FieldAddedShownOrderedMarkedDeleted()
        {
            string category = Gz.Category("基本"), field = "补贴" + Guid.NewGuid().ToString("N").Substring(0, 4);
            using (Site site = Base.Admin())
            {
                var cat = Hr.Values("rblProjectA", category);
                Page page = Hr.Fine(site.ClickLink(Hr.Open(site, "/gz/admin/LProjectB.aspx"), "rblProjectA", cat));
                page = Hr.Fine(site.Click(page, "btAddProject", Hr.Values("tbAddField", field)));
                string column = "A" + Hr.Scalar("SELECT [序号] FROM gz_project_b WHERE [所属模块]=@p0 AND [字段名称]=@p1", category, field);
                Assert.True(new LSPublicClassDAO().ExistProject(Gz.Table(category), column));

                var dep = Hr.Values("rblDepartment", "办公室").Tick(page, "cblField", "基本").Tick(page, "cblField", field);
                page = Hr.Fine(site.Click(page, "btSetFieldList", dep));
                Assert.Equal(2, Hr.Count("SELECT [办公室] FROM gz_project_b WHERE [所属模块]=@p0 AND [字段名称]=@p1", category, field));
                page = Hr.Fine(site.Click(page, "btMove", Hr.Values(Hr.Box(page, field, "tbOrder"), "9")));
                Assert.Equal(9, Hr.Count("SELECT [办公室] FROM gz_project_b WHERE [所属模块]=@p0 AND [字段名称]=@p1", category, field));

                page = Hr.ClickRow(site, page, field, "Edit$");
                page = Hr.ClickRow(site, page, field, "Update$", Hr.Values("GridView1$ctl03$DropDownList1", "不允许"));
                Assert.Equal("不允许", Hr.Scalar("SELECT [统计] FROM gz_project_b WHERE [所属模块]=@p0 AND [字段名称]=@p1", category, field));

                Hr.Fine(site.Click(page, "btDelAll", Hr.Values(Hr.Box(page, field), "on")));
            }
            Assert.Equal(0, Hr.Count("SELECT COUNT(*) FROM gz_project_b WHERE [所属模块]=@p0 AND [字段名称]=@p1", category, field));
        }

        /// <summary>LWageColumnNum keeps the staff and admin query ranges as whole numbers.</summary>
        [Fact]
        public void QueryRangesSaved()
        {
            using (Site site = Base.Admin())
            {
                Page page = Hr.Open(site, "/gz/admin/LWageColumnNum.aspx");
                Assert.Contains("数据格式有误。", Hr.Fine(site.Click(page, "btnEdit", Hr.Values("tbDaterangestaff", "两", "tbDaterangeadmin", "1"))).Alerts);
                Assert.Contains("修改成功。", Hr.Fine(site.Click(page, "btnEdit", Hr.Values("tbDaterangestaff", "4", "tbDaterangeadmin", "3"))).Alerts);
            }
            Assert.Equal(4, new GZSystem().SelectDateRangeStaff());
            Assert.Equal(3, new GZSystem().SelectDateRangeAdmin());
        }

        /// <summary>Salary dept-manager rights granted and taken away on LPermissionsGL.</summary>
        [Fact]
        public void DeptManagerRightsGrantedAndRemoved()
        {
            Hr.GrantDeptManager("/gz/admin/LPermissionsGL.aspx", "工资");
        }

        /// <summary>
        /// The admin desk and menu answer and the admin frame opens; the staff menu shows the
        /// department pages only to a salary dept manager; behind the licence the staff desk goes to the payslip.
        /// </summary>
        [Fact]
        public void DesksAndMenusAnswerBehindTheLicence()
        {
            string manager = Base.NewStaff();
            Hr.Ok(new LSPermission().Ins(manager, "工资", "办公室"));
            using (Site site = Base.Admin())
            {
                Hr.Open(site, "/gz/admin/Desk.aspx");
                Assert.Contains("/navigation/admin/Main.aspx", Hr.Open(site, "/navigation/gz/admin/Left.aspx").Html);
            }
            using (Site site = Base.Staff(Base.NewStaff()))
            {
                Assert.DoesNotContain("DepartmentWage.aspx", Hr.Open(site, "/navigation/gz/show/Left.aspx").Html);
            }
            using (Site site = Base.Staff(manager))
            {
                Assert.Contains("/gz/show/DepartmentWage.aspx", Hr.Open(site, "/navigation/gz/show/Left.aspx").Html);
                Assert.Equal("/gz/show/Wage.aspx", site.Get("/gz/show/Desk.aspx").Url.AbsolutePath);
            }
        }
    }
}
