using System.Collections.Generic;
using Xunit;

namespace Web.Tests
{
    /// <summary>The mobile pages: adminm/sb (desk lending, SB-18/44), m/sb (staff pre-lend, SB-19).</summary>
    [Collection("Site")]
    public class SbMobileTests
    {
        public SbMobileTests()
        {
            Sb.Ready();
        }

        /// <summary>
        /// adminm/sb: admin logs in on /adminm/Default.aspx, goes from the module menu (AM Main) to AM Lend, lends a device
        /// to staff 123 (voucher, stock down) and logs out from the menu.
        /// </summary>
        [Fact]
        public void MobileAdminLendsDevice()
        {
            string device = Sb.Stock("借用", 1);
            using (Site site = new Site())
            {
                site.ClickLink(site.Get("/adminm/Default.aspx"), "lbLogin", new Dictionary<string, string>
                {
                    { "tbUserName", "admin" }, { "tbPassword", Site.LoginPassword(Base.AdminPassword, "admin") }
                });
                Page menu = Sb.Open(site, "/adminm/sb/Main.aspx");
                Assert.Contains("/adminm/sb/Lend.aspx", menu.Html);
                Page page = Sb.Open(site, "/adminm/sb/Lend.aspx");
                page = site.Click(page, "tijiao", Sb.Values("tbStaff", "123"));
                page = site.Click(page, "tijiao", Sb.Values("tbStaff", device));
                page = site.Click(page, "btLend");
                string iouid = (string)Sb.Scalar("SELECT iouid FROM sb_lend WHERE devicenumber=@p0 AND devicestate=N'已借'", device);
                Assert.Contains(iouid, page.Html);
                Assert.Equal(0, Sb.Inventory(device));
                Assert.Equal("/adminm/Default.aspx", site.ClickLink(menu, "lbQuit").Url.AbsolutePath);
            }
        }

        /// <summary>m/sb: staff 123 finds a device on M PreLend and pre-lends it (预借, stock held).</summary>
        [Fact]
        public void MobileStaffPreLendsDevice()
        {
            string device = Sb.Stock("借用", 1);
            using (Site staff = Base.Staff("123", Base.AdminPassword))
            {
                Page page = Sb.Open(staff, "/m/sb/PreLend.aspx");
                page = staff.Click(page, "tbSub", Sb.Values("ddlCategories", device.Substring(0, 9)));
                page = Sb.ClickRow(staff, page, device, "LinkButton1");
                Assert.Contains(page.Alerts, a => a.StartsWith("预借成功"));
            }
            Assert.Equal("预借", Sb.Scalar("SELECT devicestate FROM sb_lend WHERE devicenumber=@p0 AND lenderid='123'", device));
            Assert.Equal(0, Sb.Inventory(device));
        }
    }
}
