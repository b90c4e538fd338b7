using GARTATRO.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>The program starts and serves its install and login pages.</summary>
    [Collection("Site")]
    public class StartTests
    {
        private readonly Schema schema;

        public StartTests(Schema schema)
        {
            this.schema = schema;
        }

        /// <summary>
        /// The base tables were created behind the licence (the Schema fixture: LSInstall.CreateTableLS
        /// and InsExample, as install/Default.aspx's 开始安装 would); the install wizard and the staff
        /// login answer over HTTP.
        /// </summary>
        [Fact]
        public void InstallTablesThenInstallAndLoginPagesAnswer()
        {
            Assert.Null(schema.Created.StrException);
            Assert.Null(schema.Example.StrException);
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
