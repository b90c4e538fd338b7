using System.Collections.Generic;
using System.IO;
using GARTATRO.BLL;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace Web.Tests
{
    /// <summary>Staff, departments and permissions in the admin pages.</summary>
    [Collection("Site")]
    public class StaffTests
    {
        private static string NewDepartment()
        {
            string dep = Base.Unique("部");
            Assert.Equal(1, new LSDepartment().Ins(dep).SuccessRows);
            return dep;
        }

        /// <summary>LStaff searched for <paramref name="key"/> (number, login name or part of the name).</summary>
        private static Page Search(Site site, string key)
        {
            Page page = site.Get("/admin/LStaff.aspx");
            Assert.False(page.IsServerError, page.Html);
            return site.Click(page, "Button3", new Dictionary<string, string> { { "tbStaff", key } });
        }

        /// <summary>Filtering by department lists that department's staff only.</summary>
        [Fact]
        public void ListFiltersByDepartment()
        {
            string dep = NewDepartment();
            string a = Base.NewStaff(department: dep), b = Base.NewStaff(department: dep), other = Base.NewStaff();
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/admin/LStaff.aspx");
                page = site.Click(page, "tijiao", new Dictionary<string, string> { { "ddlDepartment", dep } });
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal(2, page.Rows("GridView1").Count);
                Assert.True(page.RowOf("GridView1", a) >= 0 && page.RowOf("GridView1", b) >= 0);
                Assert.Equal(-1, page.RowOf("GridView1", other));
            }
        }

        /// <summary>Add a staff member; the initial password is L@yyyyMMdd and must be changed.</summary>
        [Fact]
        public void AddStaff()
        {
            string dep = NewDepartment();
            string id = Base.Unique("A");
            using (Site site = Base.Admin())
            {
                Page page = site.ClickLink(site.Get("/admin/LStaff.aspx"), "LbAdd");
                page = site.Click(page, "btAdd", new Dictionary<string, string>
                {
                    { "tbAddStaffId", id }, { "tbAddStaffName", "新人" + id }, { "ddlAddDepartment", dep }, { "tbAddTel", "010-1234" }
                });
                Assert.False(page.IsServerError, page.Html);
                Assert.Empty(page.Alerts);
            }
            Assert.Equal("新人" + id, Base.StaffField(id, "姓名"));
            Assert.Equal(dep, Base.StaffField(id, "所属机构"));
            Assert.Equal(new Password().Psd(id, Site.Md5(Base.AdminPassword)), Base.StaffField(id, "密码"));
            Assert.Equal("0", Base.StaffField(id, "密码标记"));
        }

        /// <summary>Edit a staff member's details through the grid's 编辑.</summary>
        [Fact]
        public void EditStaff()
        {
            string dep = NewDepartment();
            string id = Base.NewStaff();
            string login = Base.Unique("e");
            using (Site site = Base.Admin())
            {
                Page page = Search(site, id);
                page = site.ClickLink(page, "GridView1", argument: "Select$" + page.RowOf("GridView1", id));
                Assert.Equal(id, page.Field("tbEditStaffId"));
                page = site.Click(page, "Button2", new Dictionary<string, string>
                {
                    { "tbEditStaffName", "改名" + id }, { "tbEditLoginName", login }, { "ddlEditDepartment", dep },
                    { "tbEditEmail", login + "@example.com" }, { "ddlEditLoginSelect", "退休" }
                });
                Assert.False(page.IsServerError, page.Html);
                Assert.Empty(page.Alerts);
            }
            Assert.Equal("改名" + id, Base.StaffField(id, "姓名"));
            Assert.Equal(login, Base.StaffField(id, "登录名"));
            Assert.Equal(dep, Base.StaffField(id, "所属机构"));
            Assert.Equal("退休", Base.StaffField(id, "在职状态"));
        }

        /// <summary>Set the account state of the ticked staff in one go.</summary>
        [Fact]
        public void BatchAccountState()
        {
            string tag = Base.Unique("批");
            string a = Base.NewStaff(name: tag), b = Base.NewStaff(name: tag);
            using (Site site = Base.Admin())
            {
                Page page = Search(site, tag);
                Assert.Equal(2, page.Rows("GridView1").Count);
                page = site.Post(page, new Dictionary<string, string> { { "ddlXiangmu", "账号状态" } },
                    new Dictionary<string, string> { { "__EVENTTARGET", "ddlXiangmu" } });
                page = site.Click(page, "btEditAll", new Dictionary<string, string>
                {
                    { page.BoxIn("GridView1", a), "on" }, { page.BoxIn("GridView1", b), "on" }, { "ddlXiangmuneirong", "禁用" }
                });
                Assert.False(page.IsServerError, page.Html);
            }
            Assert.Equal("禁用", Base.StaffField(a, "帐号状态"));
            Assert.Equal("禁用", Base.StaffField(b, "帐号状态"));
        }

        /// <summary>Reset a ticked staff member's password to L@yyyyMMdd (to be changed at next login).</summary>
        [Fact]
        public void ResetPassword()
        {
            string id = Base.NewStaff();
            using (Site site = Base.Admin())
            {
                Page page = Search(site, id);
                page = site.Click(page, "btReSetPsd", new Dictionary<string, string> { { page.BoxIn("GridView1", id), "on" } });
                Assert.Contains("修改密码成功。", page.Alerts);
            }
            Assert.Equal(new Password().Psd(id, Site.Md5(Base.AdminPassword)), Base.StaffField(id, "密码"));
            Assert.Equal("0", Base.StaffField(id, "密码标记"));
        }

        /// <summary>Delete a ticked staff member (super administrator).</summary>
        [Fact]
        public void DeleteStaff()
        {
            string id = Base.NewStaff(), keep = Base.NewStaff();
            using (Site site = Base.Admin())
            {
                Page page = Search(site, id);
                page = site.Click(page, "btDelAll", new Dictionary<string, string> { { page.BoxIn("GridView1", id), "on" } });
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal(-1, page.RowOf("GridView1", id));
            }
            Assert.Equal(0, Base.StaffRow(id).Ds.Tables[0].Rows.Count);
            Assert.Equal(1, Base.StaffRow(keep).Ds.Tables[0].Rows.Count);
        }

        /// <summary>
        /// Import a small .xlsx (plain passwords hashed, its new department created); a number
        /// already there is reported as a duplicate.
        /// </summary>
        [Fact]
        public void ImportSpreadsheet()
        {
            string dep = Base.Unique("导");
            string a = Base.Unique("X"), b = Base.Unique("X"), old = Base.NewStaff();
            byte[] xlsx;
            using (XSSFWorkbook book = new XSSFWorkbook())
            using (MemoryStream ms = new MemoryStream())
            {
                ISheet sheet = book.CreateSheet("sheet1");
                string[][] rows =
                {
                    new[] { "人员编号", "登录名", "密码", "智能卡", "姓名", "所属机构", "电话", "邮箱" },
                    new[] { a, "", Base.Strong, "", "导入甲", dep, "", "" },
                    new[] { b, "", Base.Strong, "", "导入乙", dep, "", "" },
                    new[] { old, "", Base.Strong, "", "重复", dep, "", "" }
                };
                for (int r = 0; r < rows.Length; r++)
                {
                    IRow row = sheet.CreateRow(r);
                    for (int c = 0; c < rows[r].Length; c++) row.CreateCell(c).SetCellValue(rows[r][c]);
                }
                book.Write(ms);
                xlsx = ms.ToArray();
            }
            System.DateTime started = System.DateTime.Now.AddSeconds(-1);
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/admin/LStaffUpload.aspx");
                page = site.Upload(page, "btLoad1", "FileUpload1", "staff.xlsx", xlsx);
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains("btLoad2", page.Buttons.Keys);
                Assert.Contains("导入甲", page.Html);
                page = site.Click(page, "btLoad2", new Dictionary<string, string> { { "cbPassword", "on" }, { "cbDepartment", "on" } });
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains("重复人员数据 1 行", page.Html);
            }
            // The page keeps the uploaded file in upload/temp: remove this test's.
            foreach (string f in Directory.GetFiles(Path.Combine(Base.RepoRoot, "Web", "src", "upload", "temp"), "*.xlsx"))
            {
                if (File.GetLastWriteTime(f) >= started) File.Delete(f);
            }
            Assert.Equal("导入甲", Base.StaffField(a, "姓名"));
            Assert.Equal(new Password().Psd(b, Site.Md5(Base.Strong)), Base.StaffField(b, "密码"));
            Assert.Equal("员工" + old, Base.StaffField(old, "姓名"));
            Assert.True(new LSPublic().ExistValue("ls_department", "department", dep));
            Base.Staff(a).Dispose();
        }

        /// <summary>A staff login shows in the staff login log.</summary>
        [Fact]
        public void StaffLoginLog()
        {
            string id = Base.NewStaff();
            Base.Staff(id).Dispose();
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/admin/LStaffLog.aspx");
                Assert.False(page.IsServerError, page.Html);
                Assert.True(page.RowOf("GridView1", id) >= 0);
            }
        }

        /// <summary>A logged-in staff member who opens the staff login log is refused and sees no rows.</summary>
        [Fact]
        public void StaffLoginLogRefusedToStaff()
        {
            string id = Base.NewStaff();
            using (Site site = Base.Staff(id))
            {
                Page page = site.Get("/admin/LStaffLog.aspx");
                Assert.Contains("您没有管理权限。", page.Alerts);
                Assert.Equal(-1, page.RowOf("GridView1", id));
            }
        }

        /// <summary>Add a department, rename it, delete it.</summary>
        [Fact]
        public void DepartmentAddRenameDelete()
        {
            string dep = Base.Unique("机"), renamed = Base.Unique("机");
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/admin/ls_DepartmentAndPost.aspx");
                page = site.Click(page, "btAddDepartment", new Dictionary<string, string> { { "tbAddDepartment", dep } });
                Assert.True(page.RowOf("GridView1", dep) >= 0);

                page = site.ClickLink(page, "GridView1", argument: "Edit$" + page.RowOf("GridView1", dep));
                string box = page.BoxIn("GridView1", dep, "tbEdep");
                page = site.ClickLink(page, "GridView1", new Dictionary<string, string> { { box, renamed } },
                    "Update$" + page.RowOf("GridView1", dep));
                Assert.Equal(-1, page.RowOf("GridView1", dep));
                Assert.True(page.RowOf("GridView1", renamed) >= 0);

                page = site.ClickLink(page, page.LinkIn("GridView1", renamed, "lbDel"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal(-1, page.RowOf("GridView1", renamed));
            }
            Assert.False(new LSPublic().ExistValue("ls_department", "department", renamed));
        }

        /// <summary>Give a staff member a module role over a department, then take it away.</summary>
        [Fact]
        public void PermissionAddDelete()
        {
            string dep = NewDepartment();
            string id = Base.NewStaff();
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/admin/LPermissions.aspx?role=cg");
                Assert.Contains("采购", page.Html);
                page = site.Click(page, "btAdd", new Dictionary<string, string> { { "ddlDepartment", dep }, { "tbAdd", id } });
                Assert.False(page.IsServerError, page.Html);
                Assert.True(new LSPermission().ExistStaff(id, "采购", dep));
                Assert.True(page.RowOf("gv", id) >= 0);

                page = site.ClickLink(page, page.LinkIn("gv", id, "lbDel"));
                Assert.Equal(-1, page.RowOf("gv", id));
            }
            Assert.False(new LSPermission().ExistStaff(id, "采购", dep));
        }

        /// <summary>On the mobile profile a staff member changes their details and their password.</summary>
        [Fact]
        public void MobileProfile()
        {
            string id = Base.NewStaff();
            string login = Base.Unique("p");
            const string newPassword = "Pf#8vLq3";
            using (Site site = Base.Staff(id))
            {
                Page page = site.Get("/m/StaffInfo.aspx");
                Assert.False(page.IsServerError, page.Html);
                page = site.Click(page, "btEdit", new Dictionary<string, string>
                {
                    { "tbEditLoginName", login }, { "tbTel", "13900000002" }, { "tbEditEmail", login + "@example.com" }
                });
                Assert.DoesNotContain(page.Alerts, a => a.Contains("失败") || a.Contains("存在"));
                Assert.Equal(login, page.Field("tbEditLoginName"));

                page = site.Click(page, "btEditPassword");
                page = site.Click(page, "btSubmit", new Dictionary<string, string>
                {
                    { "tbOldPassword", Site.Md5(Base.Strong) }, { "tbPassword", Site.Md5(newPassword) }, { "tbPasswordRepeat", Site.Md5(newPassword) }
                });
                Assert.Contains("密码修改成功。", page.Alerts);
            }
            Assert.Equal("13900000002", Base.StaffField(id, "电话"));
            Base.Staff(login, newPassword).Dispose();
        }
    }
}
