using System.Collections.Generic;
using SB.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>The mobile pages: adminm/sb (desk lending, hand-out, returns, searches, inventory), m/sb (pre-lend, pre-get, overview and extension).</summary>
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

        /// <summary>adminm/sb/Get: admin on the phone hands a consumable to staff 123 (voucher, stock down); a lend-only device is refused.</summary>
        [Fact]
        public void MobileAdminHandsOutConsumableButNotLendDevice()
        {
            string device = Sb.Stock("领用", 2), lendOnly = Sb.Stock("借用", 1);
            using (Site site = Sb.MobileAdmin())
            {
                Page page = site.Click(Sb.Open(site, "/adminm/sb/Get.aspx"), "tijiao", Sb.Values("tbStaff", "123"));
                Assert.Contains("此物品不可领用。", site.Click(page, "tijiao", Sb.Values("tbStaff", lendOnly)).Alerts);
                page = site.Click(page, "tijiao", Sb.Values("tbStaff", device));
                page = site.Click(page, "btLend");
                Assert.Contains((string)Sb.Scalar("SELECT iouid FROM sb_get WHERE devicenumber=@p0 AND geterid='123'", device), page.Html);
            }
            Assert.Equal(1, Sb.Inventory(device));
            Assert.Equal(1, Sb.Inventory(lendOnly));
        }

        /// <summary>adminm/sb/Return: admin on the phone finds staff 123's loans, returns one unit (待还) and confirms it: receipt, loan 已还, stock back.</summary>
        [Fact]
        public void MobileAdminTakesBackByStaff()
        {
            string device = Sb.Stock("借用", 1);
            string lendId = Sb.Lent(device);
            using (Site site = Sb.MobileAdmin())
            {
                Page page = site.Click(Sb.Open(site, "/adminm/sb/Return.aspx"), "tijiao", Sb.Values("tbStaff", "123"));
                page = Sb.ClickRow(site, page, device, "lbtReturn");
                page = site.Click(site.ClickLink(page, "lbnPreReturn"), "btRetrun");
                Assert.Contains("归还成功。", page.Alerts);
                Assert.Contains((string)Sb.Scalar("SELECT receiptid FROM sb_return WHERE lendid=@p0", int.Parse(lendId)), page.Html);
            }
            Assert.Equal("已还", Sb.Scalar("SELECT devicestate FROM sb_lend WHERE id=@p0", int.Parse(lendId)));
            Assert.Equal(1, Sb.Inventory(device));
        }

        /// <summary>adminm/sb/ReturnDevice: admin on the phone scans a lent device, which finds its lender; the unit returned and confirmed closes the loan.</summary>
        [Fact]
        public void MobileAdminTakesBackByDevice()
        {
            string device = Sb.Stock("借用", 1);
            string lendId = Sb.Lent(device);
            using (Site site = Sb.MobileAdmin())
            {
                Page page = site.Click(Sb.Open(site, "/adminm/sb/ReturnDevice.aspx"), "tijiao", Sb.Values("tbStaff", device));
                Assert.Contains("张飞", page.Html);
                page = Sb.ClickRow(site, page, device, "lbtReturn");
                Assert.Contains("归还成功。", site.Click(site.ClickLink(page, "lbnPreReturn"), "btRetrun").Alerts);
            }
            Assert.Equal("已还", Sb.Scalar("SELECT devicestate FROM sb_lend WHERE id=@p0", int.Parse(lendId)));
            Assert.Equal(1, Sb.Inventory(device));
        }

        /// <summary>adminm/sb/Inventory: admin on the phone counts a device of a started inventory (完成 at its stock); a count that is not a whole number is refused.</summary>
        [Fact]
        public void MobileAdminCountsInventoryButNotNonNumber()
        {
            string device = Sb.Stock("借用", 1);
            Sb.Ok(new SBInventory().Inventory(device.Substring(0, 9)));
            using (Site site = Sb.MobileAdmin())
            {
                Page page = Sb.Open(site, "/adminm/sb/Inventory.aspx");
                Assert.Contains("设备数量请填写整数。", site.Click(page, "tijiao", Sb.Values("tbDevice", device, "tbNumber", "一")).Alerts);
                page = site.Click(page, "tijiao", Sb.Values("tbDevice", device, "tbNumber", "1"));
                Assert.Contains("编号为：" + device + "的设备盘点完成。", page.Html);
            }
            Assert.Equal("完成", Sb.Scalar("SELECT inventorystate FROM sb_inventory WHERE devicenumber=@p0", device));
        }

        /// <summary>adminm/sb/SearchLend: the loans of a scanned device, with their lender.</summary>
        [Fact]
        public void MobileSearchLendShowsLoanOfDevice()
        {
            string device = Sb.Stock("借用", 1);
            Sb.Lent(device);
            using (Site site = Sb.MobileAdmin())
            {
                Page page = site.Click(Sb.Open(site, "/adminm/sb/SearchLend.aspx"), "tijiao", Sb.Values("tbStaff", device));
                Assert.Contains(device, page.Html);
                Assert.Contains("借用人：123 张飞", page.Html);
            }
        }

        /// <summary>adminm/sb/SearchStorage: stock of a category found by name, with its quantity.</summary>
        [Fact]
        public void MobileSearchStorageShowsStock()
        {
            string device = Sb.Stock("借用", 3);
            using (Site site = Sb.MobileAdmin())
            {
                Page page = site.Click(Sb.Open(site, "/adminm/sb/SearchStorage.aspx"), "tijiao",
                    Sb.Values("DropDownList1", device.Substring(0, 9), "tbStaff", "设备" + device.Substring(0, 9)));
                Assert.Contains(device, page.Html);
                Assert.Contains("库存：3", page.Html);
            }
        }

        /// <summary>m/sb/PreGet: staff 123 finds a consumable and pre-gets one unit (预领, stock held).</summary>
        [Fact]
        public void MobileStaffPreGetsConsumable()
        {
            string device = Sb.Stock("领用", 2);
            using (Site staff = Sb.Mobile("123", Base.AdminPassword))
            {
                Page page = staff.Click(Sb.Open(staff, "/m/sb/PreGet.aspx"), "tbSub", Sb.Values("ddlCategories", device.Substring(0, 9)));
                page = Sb.ClickRow(staff, page, device, "LinkButton1");
                Assert.Contains(page.Alerts, a => a.StartsWith("预领成功"));
            }
            Assert.Equal("预领", Sb.Scalar("SELECT devicestate FROM sb_get WHERE devicenumber=@p0 AND geterid='123'", device));
            Assert.Equal(1, Sb.Inventory(device));
        }

        /// <summary>m/sb/OverView: staff 123 sees their loan and asks for an extension of it.</summary>
        [Fact]
        public void MobileStaffAsksExtensionOfLoan()
        {
            string device = Sb.Stock("借用", 1);
            string lendId = Sb.Lent(device);
            using (Site staff = Sb.Mobile("123", Base.AdminPassword))
            {
                Page page = Sb.ClickRow(staff, Sb.Open(staff, "/m/sb/OverView.aspx"), device, "LinkButton1");
                Assert.Contains(page.Alerts, a => a.StartsWith("提交成功"));
            }
            Assert.Equal("123", Sb.Scalar("SELECT claimerid FROM sb_lenddatechange WHERE lendid=@p0", int.Parse(lendId)));
        }
    }
}
