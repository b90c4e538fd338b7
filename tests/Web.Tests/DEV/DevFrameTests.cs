using DEV.BLL;
using Web.Tests.SY;
using Xunit;

namespace Web.Tests.DEV
{
    /// <summary>The DEV frame, menu and desk; the DEV install.</summary>
    [Collection("Site")]
    public class DevFrameTests
    {
        /// <summary>The menu offers only the way back, the desk opens, and the frame refuses without the licence's dev component and clears the session.</summary>
        [Fact]
        public void FrameRefusedWithoutLicence()
        {
            using (Site site = Base.Admin())
            {
                string left = site.Get("/navigation/dev/admin/Left.aspx").Html;
                Assert.Contains("/navigation/admin/Main.aspx", left);
                Assert.DoesNotContain("/dev/LProject.aspx", left);
                Page desk = site.Get("/dev/desk.aspx");
                Assert.False(desk.IsServerError, desk.Html);
                Assert.Contains("DEV管理", desk.Html);
                Assert.Contains("您没有DEV模块使用权限。", site.Get("/navigation/dev/admin/Main.aspx").Alerts);
                Assert.EndsWith("/Default.aspx", site.Get("/navigation/dev/admin/Left.aspx").Url.AbsolutePath);
            }
        }

        /// <summary>
        /// The install wizard does not offer DEV管理系统 without the licence; the class behind the item
        /// (run once per run by DevTests' fixture, as tables other tests use are not dropped again) makes
        /// the two tables with one root project at grade 0.
        /// </summary>
        [Fact]
        public void InstallMakesTablesWithRoot()
        {
            using (Site site = new Site())
            {
                Page page = site.Get("/install/Default.aspx");
                page = site.Click(site.Click(page, "btStarSetSQL"), "btNext1");
                Assert.Contains("btSetproject", page.Buttons.Keys);
                Assert.DoesNotContain("DEV管理系统", page.Html);
            }
            new DevTests();
            Assert.Equal("root  1", Sy.Value("SELECT projectname+' '+parentid+' '+CAST(xuhao AS nvarchar(5)) FROM dev_project WHERE grade=0"));
            Assert.Equal(1, Sy.Count("SELECT count(*) FROM dev_project WHERE grade=0"));
            Assert.Equal(0, Sy.Count("SELECT count(*) FROM dev_class WHERE projectid=@p0", new DEVProject().GetId("root")));
        }
    }
}
