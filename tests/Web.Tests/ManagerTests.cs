using System.Collections.Generic;
using GARTATRO.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>Manager accounts.</summary>
    [Collection("Site")]
    public class ManagerTests
    {
        private static string ManagerField(string login, string column)
        {
            GARTATRO.Model.DataSetInfo d = new LSManager().SelectManagerLoginName(login);
            Assert.Null(d.StrException);
            return d.Ds.Tables[0].Rows.Count == 0 ? null : d.Ds.Tables[0].Rows[0][column].ToString();
        }

        /// <summary>Add a manager (who can then log in), edit them, delete them.</summary>
        [Fact]
        public void ManagerAddEditDelete()
        {
            string login = Base.Unique("n");
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/admin/LManager.aspx");
                Assert.False(page.IsServerError, page.Html);
                page = site.Click(page, "btAdd", new Dictionary<string, string>
                {
                    { "tbAddLoginName", login }, { "tbAddPassword", Site.Md5(Base.Strong) }, { "tbAddManagerName", "新管理员" },
                    { "tbAddManagerId", "ID1" }, { "cblAddRank$0", "超级管理员" }, { "ddlAddZhuangtai", "正常" }
                });
                Assert.False(page.IsServerError, page.Html);
                Assert.True(page.RowOf("GridView1", login) >= 0);
                using (Site other = new Site())
                {
                    Assert.Contains("LStaffDel.aspx", Base.LoginAdmin(other, login, Base.Strong).Html);
                }

                page = site.ClickLink(page, "GridView1", argument: "Select$" + page.RowOf("GridView1", login));
                page = site.Click(page, "Button2", new Dictionary<string, string>
                {
                    { "tbEditManagerName", "改名管理员" }, { "tbEditManagerId", "ID2" }, { "ddlEditZhuangtai", "禁用" }
                });
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal("改名管理员", ManagerField(login, "managersname"));
                Assert.Equal("禁用", ManagerField(login, "zhuangtai"));

                page = site.ClickLink(page, page.LinkIn("GridView1", login, "lbDel"));
                Assert.Contains("删除成功。", page.Alerts);
                Assert.Equal(-1, page.RowOf("GridView1", login));
            }
            Assert.Null(ManagerField(login, "id"));
        }

        /// <summary>A manager changes their own password; the new one logs in, the old one no longer does.</summary>
        [Fact]
        public void OwnPassword()
        {
            string login = Base.NewManager();
            const string newPassword = "Mn#4tRw8";
            using (Site site = new Site())
            {
                Base.LoginAdmin(site, login, Base.Strong);
                Page page = site.Get("/admin/LManagerPassword.aspx");
                Assert.Contains(login, page.Html);
                page = site.Click(page, "btSubmit", new Dictionary<string, string>
                {
                    { "tbPassword", Site.Md5(newPassword) }, { "tbPasswordRepeat", Site.Md5(newPassword) }
                });
                Assert.Contains("密码修改成功，请使用新密码登录系统。", page.Alerts);
            }
            using (Site site = new Site())
            {
                Assert.Contains("登录名或密码错误", Base.LoginAdmin(site, login, Base.Strong).Html);
                Assert.Contains("LStaffDel.aspx", Base.LoginAdmin(site, login, newPassword).Html);
            }
        }

        /// <summary>
        /// Admin's password recovery. The page deletes its own folder when clicked, so the test
        /// opens it and then calls what its button calls (LSInstall.ManagerSet with L@yyyyMMdd).
        /// </summary>
        [Fact]
        public void RecoverAdminPassword()
        {
            LSManager managers = new LSManager();
            Password psd = new Password();
            using (Site site = new Site())
            {
                Page page = site.Get("/managerset/Default.aspx");
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains(Base.AdminPassword, page.Html);
            }
            try
            {
                Assert.Equal(1, managers.UpdateManager(managers.GetId("admin"), psd.PasswordM("admin", Site.Md5("Lost#9876"))).SuccessRows);
                using (Site site = new Site())
                {
                    Assert.Contains("登录名或密码错误", Base.LoginAdmin(site, "admin", Base.AdminPassword).Html);
                }
            }
            finally
            {
                Assert.Null(new LSInstall().ManagerSet(psd.PasswordM("admin", Site.Md5(Base.AdminPassword))).StrException);
            }
            Base.Admin().Dispose();
        }
    }
}
