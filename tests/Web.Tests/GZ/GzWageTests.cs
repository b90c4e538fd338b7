using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace Web.Tests
{
    /// <summary>Salary import, salary records, sums and averages, clearing.</summary>
    [Collection("Site")]
    public class GzWageTests
    {
        public GzWageTests()
        {
            Gz.Ready();
        }

        /// <summary>
        /// LWageUpload imports a sheet for a category, department and day (values stored
        /// encrypted, read back plain); a staff number not on the roster is held back until ignored.
        /// </summary>
        [Fact]
        public void SheetImportedUnknownStaffIgnored()
        {
            string id = Base.NewStaff(), category = Gz.Category("基本", "岗位");
            byte[] sheet = Hr.Xlsx(Hr.Row("人员编号", "基本", "岗位"), Hr.Row(id, 3000, 1200), Hr.Row("X" + id, 1, 1));
            using (Site site = Base.Admin())
            {
                Page page = Hr.Open(site, "/gz/admin/LWageUpload.aspx");
                page = Hr.Fine(site.Upload(page, "btLoad1", "FileUpload1", "w.xlsx", sheet, Hr.Values("rblProjectA", category, "ddlDepartment", "办公室", "date1", "2024-05-31")));
                Assert.Contains("btNoStaff", page.Buttons.Keys);
                page = Hr.Fine(site.Click(page, "btNoStaff"));
                page = Hr.Fine(site.Click(page, "btLoadt"));
                Assert.Contains("共成功导入 1 行。", Hr.Said(page));
            }
            System.Data.DataTable wages = Gz.Wages(category, id);
            Assert.Equal("3000", wages.Rows[0]["基本"].ToString());
            Assert.Equal("20240531", wages.Rows[0]["日期"].ToString());
            Assert.NotEqual("3000", Hr.Scalar("SELECT TOP 1 A" + Hr.Scalar("SELECT [序号] FROM gz_project_b WHERE [所属模块]=@p0 AND [字段名称]='基本'", category) + " FROM " + Gz.Table(category)));
        }

        /// <summary>LWageUpload with a salary day that is no date says so and imports nothing.</summary>
        [Fact]
        public void SheetWithBadDateRefused()
        {
            string id = Base.NewStaff(), category = Gz.Category("基本");
            byte[] sheet = Hr.Xlsx(Hr.Row("人员编号", "基本"), Hr.Row(id, 3000));
            using (Site site = Base.Admin())
            {
                Page page = Hr.Open(site, "/gz/admin/LWageUpload.aspx");
                page = Hr.Fine(site.Upload(page, "btLoad1", "FileUpload1", "w.xlsx", sheet, Hr.Values("rblProjectA", category, "ddlDepartment", "办公室", "date1", "2024-02-30")));
                Assert.Contains("导入工资日期不正确。", page.Alerts);
            }
            Assert.Equal(0, Gz.Wages(category, id).Rows.Count);
        }

        /// <summary>A sheet with a column the category lacks is imported by 按表中的列修改工资项目并导入, which adds the field for the department.</summary>
        [Fact]
        public void SheetWithNewColumnAddsTheField()
        {
            string id = Base.NewStaff(), category = Gz.Category("基本");
            byte[] sheet = Hr.Xlsx(Hr.Row("人员编号", "基本", "奖励"), Hr.Row(id, 3000, 500));
            using (Site site = Base.Admin())
            {
                Page page = Hr.Open(site, "/gz/admin/LWageUpload.aspx");
                page = Hr.Fine(site.Upload(page, "btLoad1", "FileUpload1", "w.xlsx", sheet, Hr.Values("rblProjectA", category, "ddlDepartment", "办公室", "date1", "2024-06-30")));
                Assert.DoesNotContain("btLoadt", page.Buttons.Keys);
                page = Hr.Fine(site.Click(page, "btLoadf1", Hr.Values("cbDepartment", "")));
                Assert.Contains("共成功导入 1 行。", Hr.Said(page));
            }
            Assert.Equal("500", Gz.Wages(category, id).Rows[0]["奖励"].ToString());
        }

        /// <summary>LWage lists a staff member's salaries in a category, prints and exports them, and deletes a ticked one.</summary>
        [Fact]
        public void SalariesQueriedPrintedExportedDeleted()
        {
            string id = Base.NewStaff(), category = Gz.Category("基本");
            Gz.Wage(category, id, 20240731, 3100);
            Gz.Wage(category, id, 20240831, 3200);
            using (Site site = Base.Admin())
            {
                Page page = Hr.Fine(site.ClickLink(Hr.Open(site, "/gz/admin/LWage.aspx"), "rblProjectA", Hr.Values("rblProjectA", category)));
                page = Hr.Fine(site.Click(page, "btQuery1", Hr.Values("tbStaff", id, "date1", "2024-07-01", "date2", "2024-08-31")));
                Assert.Contains(page.Rows("GridView1"), r => r.Contains("3100"));
                Assert.Contains(page.Rows("GridView1"), r => r.Contains("3200"));
                string print = Regex.Match(Hr.Fine(site.Click(page, "btPrintView")).Html, "window.open\\('([^']*)'").Groups[1].Value;
                Assert.Contains("3200", Hr.Fine(site.Get("/gz/admin/" + print)).Html);
                Page sheet = site.Click(page, "btExcel");
                Assert.True(Hr.IsSheet(sheet));
                Assert.Contains(id, sheet.Html);
                Hr.Fine(site.Click(page, "btDelAll", Hr.Values(Hr.Box(page, "3100"), "on")));
            }
            Assert.Equal(1, Hr.Count("SELECT COUNT(*) FROM " + Gz.Table(category) + " WHERE [人员编号]=@p0", id));
        }

        /// <summary>LWageSum adds up a staff member's salaries over the range, or averages them by month.</summary>
        [Fact]
        public void SumsAndMonthlyAverages()
        {
            string id = Base.NewStaff(), category = Gz.Category("基本");
            Gz.Wage(category, id, 20240930, 3000);
            Gz.Wage(category, id, 20241031, 4000);
            using (Site site = Base.Admin())
            {
                Page page = Hr.Fine(site.ClickLink(Hr.Open(site, "/gz/admin/LWageSum.aspx"), "rblProjectA", Hr.Values("rblProjectA", category)));
                var range = Hr.Values("tbStaff", id, "date1", "2024-09-01", "date2", "2024-10-31", "rbWageType", "汇总查询");
                Assert.Contains("7000", Hr.Fine(site.Click(page, "btQuery1", range)).Rows("GridView1").Find(r => r.Contains(id)));
                range["rbWageType"] = "月平均查询";
                Assert.Contains("3500", Hr.Fine(site.Click(page, "btQuery1", range)).Rows("GridView1").Find(r => r.Contains(id)));
            }
        }

        /// <summary>LWageSum's 月平均查询 over a range without salaries says nothing was found.</summary>
        [Fact]
        public void MonthlyAverageOfEmptyRange()
        {
            string id = Base.NewStaff(), category = Gz.Category("基本");
            using (Site site = Base.Admin())
            {
                Page page = Hr.Fine(site.ClickLink(Hr.Open(site, "/gz/admin/LWageSum.aspx"), "rblProjectA", Hr.Values("rblProjectA", category)));
                var range = Hr.Values("tbStaff", id, "date1", "2024-09-01", "date2", "2024-10-31", "rbWageType", "月平均查询");
                Assert.Contains("没有查到数据。", Hr.Fine(site.Click(page, "btQuery1", range)).Html);
            }
        }

        /// <summary>A field saved on LProjectB (修改, then 确定 with the 统计 offered) still counts in LWageSum's 汇总.</summary>
        [Fact]
        public void EditedFieldStillSummed()
        {
            string id = Base.NewStaff(), category = Gz.Category("基本");
            Gz.Wage(category, id, 20240930, 24500);
            using (Site site = Base.Admin())
            {
                Page page = Hr.Fine(site.ClickLink(Hr.Open(site, "/gz/admin/LProjectB.aspx"), "rblProjectA", Hr.Values("rblProjectA", category)));
                Hr.ClickRow(site, Hr.ClickRow(site, page, "基本", "Edit$"), "基本", "Update$");
                page = Hr.Fine(site.ClickLink(Hr.Open(site, "/gz/admin/LWageSum.aspx"), "rblProjectA", Hr.Values("rblProjectA", category)));
                var range = Hr.Values("tbStaff", id, "date1", "2024-09-01", "date2", "2024-09-30", "rbWageType", "汇总查询");
                Assert.Contains("24500", Hr.Fine(site.Click(page, "btQuery1", range)).Rows("GridView1").Find(r => r.Contains(id)));
            }
        }

        /// <summary>LWageClear deletes a category's salaries of one day, then all up to a day.</summary>
        [Fact]
        public void SalariesClearedByDayAndUpToADay()
        {
            string id = Base.NewStaff(), category = Gz.Category("基本");
            Gz.Wage(category, id, 20240115, 1);
            Gz.Wage(category, id, 20240215, 2);
            Gz.Wage(category, id, 20240315, 3);
            using (Site site = Base.Admin())
            {
                Page page = Hr.Open(site, "/gz/admin/LWageClear.aspx");
                page = Hr.Fine(site.Click(page, "btDel2", Hr.Values("ddlProjectA", category, "Date2", "2024-02-15")));
                Assert.Contains("共删除1条数据。", page.Html);
                Assert.Equal(2, Hr.Count("SELECT COUNT(*) FROM " + Gz.Table(category) + " WHERE [人员编号]=@p0", id));
                page = Hr.Fine(site.Click(page, "btDel", Hr.Values("ddlProjectA", category, "date1", "2024-03-15")));
                Assert.Contains("共删除2条数据。", page.Html);
            }
            Assert.Equal(0, Hr.Count("SELECT COUNT(*) FROM " + Gz.Table(category) + " WHERE [人员编号]=@p0", id));
        }

        /// <summary>
        /// With two admins at once: one adds and deletes departments (LProjectB adds and drops their
        /// gz_project_b columns with the default 0) while the other imports sheets that each add a field; each gets what it gets alone.
        /// </summary>
        [Fact]
        public void DepartmentsChangedWhileSheetsAddFields()
        {
            string id = Base.NewStaff(), category = Gz.Category("基本");
            using (Site admin = Base.Admin(), other = Base.Admin())
            {
                Page upload = Hr.Open(other, "/gz/admin/LWageUpload.aspx");
                Task departments = Task.Run(() =>
                {
                    for (int i = 0; i < 4; i++)
                    {
                        string dep = Base.Unique("机");
                        Page page = Hr.Fine(admin.Click(admin.Get("/admin/ls_DepartmentAndPost.aspx"), "btAddDepartment", Hr.Values("tbAddDepartment", dep)));
                        Hr.Open(admin, "/gz/admin/LProjectB.aspx");
                        Assert.Equal(1, Hr.Count("SELECT COUNT(*) FROM syscolumns WHERE id=OBJECT_ID('gz_project_b') AND name=@p0 AND cdefault<>0", dep));
                        Hr.Fine(admin.ClickLink(page, page.LinkIn("GridView1", dep, "lbDel")));
                        Hr.Open(admin, "/gz/admin/LProjectB.aspx");
                        Assert.Equal(0, Hr.Count("SELECT COUNT(*) FROM syscolumns WHERE id=OBJECT_ID('gz_project_b') AND name=@p0", dep));
                    }
                });
                Task sheets = Task.Run(() =>
                {
                    for (int i = 1; i <= 4; i++)
                    {
                        string field = "奖" + i;
                        byte[] sheet = Hr.Xlsx(Hr.Row("人员编号", "基本", field), Hr.Row(id, 3000, 100 * i));
                        upload = Hr.Fine(other.Upload(upload, "btLoad1", "FileUpload1", "w.xlsx", sheet, Hr.Values("rblProjectA", category, "ddlDepartment", "办公室", "date1", "2024-07-0" + i)));
                        upload = Hr.Fine(other.Click(upload, "btLoadf1", Hr.Values("cbDepartment", "")));
                        Assert.Contains("共成功导入 1 行。", Hr.Said(upload));
                        Assert.Contains(Gz.Wages(category, id).Rows.Cast<System.Data.DataRow>(), r => r[field].ToString() == (100 * i).ToString());
                    }
                });
                Task.WaitAll(departments, sheets);
            }
        }
    }
}
