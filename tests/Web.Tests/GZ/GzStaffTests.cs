using System.Data;
using System.Text.RegularExpressions;
using GARTATRO.BLL;
using GZ.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>Payslips, salary history, a department's salary manager.</summary>
    [Collection("Site")]
    public class GzStaffTests
    {
        public GzStaffTests()
        {
            Gz.Ready();
        }

        private static bool StaffSessionGone(Site site)
        {
            return site.Get("/gz/show/WageMore.aspx").Url.AbsolutePath != "/gz/show/WageMore.aspx";
        }

        /// <summary>
        /// The payslip pages (desktop, mobile, IC-card kiosk) end on the licence check and
        /// clear the session, so the latest payslip and the one before it are read through the classes behind them.
        /// </summary>
        [Fact]
        public void PayslipsReadBehindTheLicence()
        {
            string id = Base.NewStaff(), category = Gz.Category("基本");
            Gz.Wage(category, id, 20240430, 4100);
            Gz.Wage(category, id, 20240531, 4200);
            foreach (string path in new[] { "/gz/show/Wage.aspx", "/m/gz/wage.aspx", "/gz/show/WageIc.aspx" })
            {
                using (Site site = Base.Staff(id))
                {
                    site.Get(path);
                    Assert.True(StaffSessionGone(site));
                }
            }
            GZWage wages = new GZWage();
            DataTable latest = wages.SelectWageId(category, Gz.Table(category), id);
            Assert.Equal("4200", latest.Rows[0]["基本"].ToString());
            string previous = wages.GetUpId(Gz.Table(category), id, int.Parse(latest.Rows[0]["序号"].ToString()), 20240531);
            Assert.Equal("4100", wages.SelectWageId(category, previous).Rows[0]["基本"].ToString());
        }

        /// <summary>On WageMore a staff member lists the own salaries of a period, prints them (WagePrint) and exports them.</summary>
        [Fact]
        public void OwnHistoryQueriedPrintedExported()
        {
            string id = Base.NewStaff(), category = Gz.Category("基本");
            Gz.Wage(category, id, 20240131, 5100);
            Gz.Wage(category, id, 20240229, 5200);
            using (Site site = Base.Staff(id))
            {
                Page page = Hr.Open(site, "/gz/show/WageMore.aspx");
                page = Hr.Fine(site.Click(page, "tijiao", Hr.Values("rblProjectA", Gz.Table(category), "date1", "2024-01-01", "date2", "2024-02-29")));
                Assert.Contains("5100", page.Html);
                Assert.Contains("5200", page.Html);
                string print = Regex.Match(Hr.Fine(site.Click(page, "btPrintViewAll")).Html, "window.open\\('([^']*)'").Groups[1].Value;
                Assert.Contains("5200", Hr.Fine(site.Get("/gz/show/" + print)).Html);
                Page sheet = site.Click(page, "btexcel");
                Assert.True(Hr.IsSheet(sheet));
                Assert.Contains(id, sheet.Html);
            }
        }

        /// <summary>WageMore totals a period whose salaries were paid in two departments.</summary>
        [Fact]
        public void HistoryOverTwoDepartmentsTotalled()
        {
            string id = Base.NewStaff(), category = Gz.Category("基本");
            Gz.Wage(category, id, 20240131, 4100);
            Gz.Wage(category, id, 20240229, 5200);
            Hr.Scalar("UPDATE " + Gz.Table(category) + " SET [所属机构]=@p0 WHERE [人员编号]=@p1 AND [日期]=@p2", Base.Unique("机"), id, "20240229");
            using (Site site = Base.Staff(id))
            {
                Page page = Hr.Open(site, "/gz/show/WageMore.aspx");
                page = Hr.Fine(site.Click(page, "tijiao", Hr.Values("rblProjectA", Gz.Table(category), "date1", "2024-01-01", "date2", "2024-02-29")));
                Assert.Contains("9300", page.Rows("GridView2").Find(r => r.Contains("合计")));
            }
        }

        /// <summary>A salary dept manager lists the department's salaries, sums them and prints them; a staff member without the rights is told so.</summary>
        [Fact]
        public void ManagerSeesTheDepartmentsSalaries()
        {
            string id = Base.NewStaff(), manager = Base.NewStaff(), category = Gz.Category("基本");
            Gz.Wage(category, id, 20240331, 6100);
            Gz.Wage(category, id, 20240430, 6200);
            Hr.Ok(new LSPermission().Ins(manager, "工资", "办公室"));
            using (Site site = Base.Staff(id))
            {
                Assert.Contains("您没有查询的权限。", Hr.Open(site, "/gz/show/DepartmentWage.aspx").Alerts);
            }
            using (Site site = Base.Staff(manager))
            {
                var cat = Hr.Values("rblProjectA", category);
                var range = Hr.Values("tbStaff", id, "date1", "2024-03-01", "date2", "2024-04-30");
                Page page = Hr.Fine(site.ClickLink(Hr.Open(site, "/gz/show/DepartmentWage.aspx"), "rblProjectA", cat));
                page = Hr.Fine(site.Click(page, "btQuery1", range));
                Assert.Contains(page.Rows("GridView1"), r => r.Contains("6100"));
                string print = Regex.Match(Hr.Fine(site.Click(page, "btPrintView")).Html, "window.open\\('([^']*)'").Groups[1].Value;
                Assert.Contains("6200", Hr.Fine(site.Get(print)).Html);
                page = Hr.Fine(site.ClickLink(Hr.Open(site, "/gz/show/DepartmentWageSum.aspx"), "rblProjectA", cat));
                page = Hr.Fine(site.Click(page, "btQuery1", range));
                Assert.Contains("12300", page.Rows("GridView1").Find(r => r.Contains(id)));
            }
        }

        /// <summary>DepartmentWagePrint (as DepartmentWageSum opens it) sums 办公室 for its salary dept manager, and nothing for a manager of another department.</summary>
        [Fact]
        public void DepartmentPrintOnlyForItsManager()
        {
            string id = Base.NewStaff(), manager = Base.NewStaff(), outsider = Base.NewStaff(), category = Gz.Category("基本");
            Gz.Wage(category, id, 20240331, 6100);
            Hr.Ok(new LSPermission().Ins(manager, "工资", "办公室"));
            Hr.Ok(new LSPermission().Ins(outsider, "工资", Base.Unique("机")));
            string print = "/gz/show/DepartmentWagePrint.aspx?staff=" + id + "&dep=" + System.Uri.EscapeDataString("办公室") + "&pro=" + System.Uri.EscapeDataString(category) + "&Dt1=20240301&Dt2=20240331&PageType=sum";
            using (Site site = Base.Staff(manager))
            {
                Assert.Contains("6100", Hr.Fine(site.Get(print)).Html);
            }
            using (Site site = Base.Staff(outsider))
            {
                Assert.DoesNotContain("6100", Hr.Fine(site.Get(print)).Html);
            }
        }

        /// <summary>A salary dept manager imports the department's salaries on DepartmentWageUpdate.</summary>
        [Fact]
        public void ManagerImportsTheDepartmentsSalaries()
        {
            string id = Base.NewStaff(), manager = Base.NewStaff(), category = Gz.Category("基本");
            Hr.Ok(new LSPermission().Ins(manager, "工资", "办公室"));
            using (Site site = Base.Staff(manager))
            {
                Page page = Hr.Fine(site.ClickLink(Hr.Open(site, "/gz/show/DepartmentWageUpdate.aspx"), "rblProjectA", Hr.Values("rblProjectA", category)));
                page = Hr.Fine(site.Upload(page, "btLoad1", "FileUpload1", "w.xlsx", Hr.Xlsx(Hr.Row("人员编号", "基本"), Hr.Row(id, 7100)), Hr.Values("ddlDepartment", "办公室", "date1", "2024-07-31")));
                page = Hr.Fine(site.Click(page, "btLoadt"));
                Assert.Contains("共成功导入 1 行。", Hr.Said(page));
            }
            Assert.Equal("7100", Gz.Wages(category, id).Rows[0]["基本"].ToString());
        }

        /// <summary>A salary dept manager adds a field on ProjectB and shows it to the own department.</summary>
        [Fact]
        public void ManagerSetsTheDepartmentsFields()
        {
            string manager = Base.NewStaff(), category = Gz.Category("基本"), field = "餐补" + Base.Unique("F");
            Hr.Ok(new LSPermission().Ins(manager, "工资", "办公室"));
            using (Site site = Base.Staff(manager))
            {
                Page page = Hr.Fine(site.ClickLink(Hr.Open(site, "/gz/show/ProjectB.aspx"), "rblProjectA", Hr.Values("rblProjectA", category)));
                page = Hr.Fine(site.Click(page, "btAddProject", Hr.Values("tbAddField", field)));
                page = Hr.Fine(site.Click(page, "btSetFieldList", Hr.Values("rblDepartment", "办公室").Tick(page, "cblField", "基本").Tick(page, "cblField", field)));
                Assert.Contains(field, page.Rows("GridView2").Find(r => r.Contains(field)));
            }
            Assert.True(Hr.Count("SELECT [办公室] FROM gz_project_b WHERE [所属模块]=@p0 AND [字段名称]=@p1", category, field) > 0);
        }
    }
}
