using System;
using System.Globalization;
using GARTATRO.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>Issue 2: the program starts and serves its install and login pages.</summary>
    public class StartTests
    {
        /// <summary>
        /// Creates the base tables behind the licence (as install/Default.aspx's 开始安装 would:
        /// LSInstall.CreateTableLS with the admin password L@yyyyMMdd), then opens the install
        /// wizard and the staff login over HTTP.
        /// </summary>
        [Fact]
        public void InstallTablesThenInstallAndLoginPagesAnswer()
        {
            string md5 = Site.Md5("L@" + DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
            GARTATRO.Model.TransitInfo trinfo = new LSInstall().CreateTableLS(new Password().PasswordM("admin", md5));
            Assert.Null(trinfo.StrException);
            Assert.True(new LSPublic().Tables("ls_information"));

            using (Site site = new Site())
            {
                Page install = site.Get("/install/Default.aspx");
                Assert.Equal(200, (int)install.Status);
                Assert.False(install.IsServerError, install.Html);
                Assert.NotNull(install.Field("__VIEWSTATE"));

                Page login = site.Get("/Default.aspx");
                Assert.Equal(200, (int)login.Status);
                Assert.False(login.IsServerError, login.Html);
                Assert.Contains("tbUserName", login.Fields.Keys);
                Assert.Contains("btSubmit", login.ImageButtons);
            }
        }
    }
}
