using Xunit;

namespace Web.Tests
{
    /// <summary>Consumables, stock loss, inventory count.</summary>
    [Collection("Site")]
    public class SbStockTests
    {
        public SbStockTests()
        {
            Sb.Ready();
        }

        /// <summary>Staff 123 pre-gets a consumable on S PreGet (预领, stock down); the desk hands it out on LGet (已领, voucher).</summary>
        [Fact]
        public void StaffPreGetThenDeskHandsOut()
        {
            string item = Sb.Stock("领用", 3);
            string category = item.Substring(0, 9);
            using (Site staff = Base.Staff("123", Base.AdminPassword))
            {
                Page page = Sb.Open(staff, "/sb/show/PreGet.aspx");
                page = staff.Click(page, "tbSub", Sb.Values("ddlCategories", category));
                page = Sb.ClickRow(staff, page, item, "Select$");
                page = staff.Click(page, "btPreLend");
                Assert.False(page.IsServerError, page.Html);
            }
            Assert.Equal("预领", Sb.Scalar("SELECT devicestate FROM sb_get WHERE devicenumber=@p0 AND geterid='123'", item));
            Assert.Equal(2, Sb.Inventory(item));

            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LGet.aspx");
                page = site.Click(page, "btSelect", Sb.Values("tbStaff", "123"));
                Assert.Contains(item, page.Html);
                page = site.Click(page, "btGet");
                string iouid = (string)Sb.Scalar("SELECT iouid FROM sb_get WHERE devicenumber=@p0 AND devicestate=N'已领'", item);
                Assert.False(string.IsNullOrEmpty(iouid));
                Assert.Contains(iouid, page.Html);
                Assert.Equal(2, Sb.Inventory(item));
            }
        }

        /// <summary>
        /// A stock loss reported on LLoss1 waits (stock kept, its quantity held back from
        /// further reports); approved on LLossCheck it leaves the stock.
        /// </summary>
        [Fact]
        public void StockLossReportedThenApproved()
        {
            string device = Sb.Stock("借用", 2);
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LLoss1.aspx");
                page = site.Click(page, "btSerchdevicenumber", Sb.Values("tbDevicenumber", device));
                page = site.Click(page, "btTijiao", Sb.Values("tbLossnumber", "1"));
                Assert.Contains("报损操作成功。", page.Alerts);
                Assert.Equal("未审核", Sb.Scalar("SELECT checkdecided FROM sb_loss WHERE devicenumber=@p0", device));
                Assert.Equal(2, Sb.Inventory(device));

                page = site.Click(page, "btSerchdevicenumber", Sb.Values("tbDevicenumber", device));
                page = site.Click(page, "btTijiao", Sb.Values("tbLossnumber", "2"));
                Assert.Contains("报损数量不能大于1台", page.Alerts);
                Assert.Equal(1, (int)Sb.Scalar("SELECT COUNT(*) FROM sb_loss WHERE devicenumber=@p0", device));

                page = Sb.Open(site, "/sb/admin/LLossCheck.aspx");
                page = Sb.ClickRow(site, page, device, "Select$");
                page = site.Click(page, "btTijiao", Sb.Values("ddlManagerdecided", "同意报损"));
                Assert.Contains("报损审核成功。", page.Alerts);
                Assert.Equal("同意报损", Sb.Scalar("SELECT checkdecided FROM sb_loss WHERE devicenumber=@p0", device));
                Assert.Equal(1, Sb.Inventory(device));
            }
        }

        /// <summary>LInventoryStar lists the category's stock to count; scans on LInventory add up until the count reaches the stock (盘点中 → 完成).</summary>
        [Fact]
        public void InventoryCountCompletesAtStock()
        {
            string device = Sb.Stock("借用", 2);
            string category = device.Substring(0, 9);
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LInventoryStar.aspx");
                page = site.Click(page, "btShengcheng", Sb.Values("ddlCategories", category));
                Assert.Contains("生成成功。", page.Alerts);
                Assert.Equal("未开始", Sb.Scalar("SELECT inventorystate FROM sb_inventory WHERE devicenumber=@p0", device));

                page = Sb.Open(site, "/sb/admin/LInventory.aspx");
                page = site.Click(page, "btTijiao", Sb.Values("tbDevicenumber", device, "tbNumber", "1"));
                Assert.Contains("编号为：" + device + "的设备盘点完成。", page.Html);
                Assert.Equal("盘点中", Sb.Scalar("SELECT inventorystate FROM sb_inventory WHERE devicenumber=@p0", device));
                site.Click(page, "btTijiao", Sb.Values("tbDevicenumber", device, "tbNumber", "1"));
                Assert.Equal("完成", Sb.Scalar("SELECT inventorystate FROM sb_inventory WHERE devicenumber=@p0", device));
            }
        }
    }
}
