using SB.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>Desk lending, return.</summary>
    [Collection("Site")]
    public class SbLendTests
    {
        public SbLendTests()
        {
            Sb.Ready();
        }

        /// <summary>LLend lends the scanned device to staff 123 (预借 → 已借, voucher, stock down); the last unit cannot be lent twice.</summary>
        [Fact]
        public void LendAtDeskThenNoStockLeftForASecondLoan()
        {
            string device = Sb.Stock("借用", 1);
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LLend.aspx");
                page = site.Click(page, "btSelect", Sb.Values("tbStaff", "123"));
                Assert.Contains("张飞", page.Html);
                page = site.Click(page, "btSelect", Sb.Values("tbStaff", device));
                Assert.Equal("预借", Sb.Scalar("SELECT devicestate FROM sb_lend WHERE devicenumber=@p0 AND lenderid='123'", device));
                Assert.Equal(0, Sb.Inventory(device));
                page = site.Click(page, "btLend");
                string iouid = (string)Sb.Scalar("SELECT iouid FROM sb_lend WHERE devicenumber=@p0 AND devicestate=N'已借'", device);
                Assert.False(string.IsNullOrEmpty(iouid));
                Assert.Contains(iouid, page.Html);

                page = site.Click(Sb.Open(site, "/sb/admin/LLend.aspx"), "btSelect", Sb.Values("tbStaff", "999"));
                page = site.Click(page, "btSelect", Sb.Values("tbStaff", device));
                Assert.Contains("此设备没有库存，无法借用。", page.Html);
                Assert.Equal(0, (int)Sb.Scalar("SELECT COUNT(*) FROM sb_lend WHERE devicenumber=@p0 AND lenderid='999'", device));
            }
        }

        /// <summary>LLend asks for the borrower when the box is empty, and refuses a consumable (领用) item.</summary>
        [Fact]
        public void LendRefusesEmptyStaffAndConsumables()
        {
            string item = Sb.Stock("领用", 1);
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LLend.aspx");
                page = site.Click(page, "btSelect", Sb.Values("tbStaff", ""));
                Assert.Contains("请输入人员信息，查询", page.Alerts);
                page = site.Click(page, "btSelect", Sb.Values("tbStaff", "123"));
                page = site.Click(page, "btSelect", Sb.Values("tbStaff", item));
                Assert.Contains("此设备不可借用。", page.Html);
                Assert.Null(Sb.Scalar("SELECT id FROM sb_lend WHERE devicenumber=@p0", item));
                Assert.Equal(1, Sb.Inventory(item));
            }
        }

        /// <summary>The category manager's desk (S JHLend) pre-lends a device two days short of its inspection date and shows the warning.</summary>
        [Fact]
        public void StaffDeskWarnsNearInspectionDate()
        {
            string category = Sb.Code();
            Sb.Ok(new SBSystem().InsCategories("类别" + category, category, "借用"));
            SBWarehousing warehousing = new SBWarehousing();
            string device = warehousing.GeDeviceNumber(category);
            Sb.Ok(warehousing.InsWarehousing(device, category, "量具" + category, "", "", 30, System.DateTime.Now.AddDays(-28).ToString("yyyy-MM-dd"), 1, "台", device, 0, "", "", "", "", "",
                System.DateTime.Now.AddYears(1).ToString("yyyy-MM-dd"), "管理员", "L0", "", "正常"));
            Sb.Ok(warehousing.UpdateWarehousing(Sb.Scalar("SELECT id FROM sb_warehousing WHERE devicenumber=@p0", device).ToString(), "admin", "管理员", "通过"));
            string managerId = Base.NewStaff();
            Sb.Ok(new SBPermission().InsCategories(category, managerId, "员工" + managerId));
            using (Site staff = Base.Staff(managerId))
            {
                Page page = staff.Click(Sb.Open(staff, "/sb/show/JHLend.aspx"), "btSelect", Sb.Values("tbStaff", "123"));
                page = staff.Click(page, "btSelect", Sb.Values("tbStaff", device));
                Assert.Equal("预借", Sb.Scalar("SELECT devicestate FROM sb_lend WHERE devicenumber=@p0 AND lenderid='123'", device));
                Assert.Contains("此设备距检测期不足3天", page.Html);
            }
        }

        /// <summary>LReturn takes a scanned lent device back (待还 → 已还, receipt, loan closed); a second scan of the same unit adds nothing.</summary>
        [Fact]
        public void ReturnScannedDeviceRestoresStockOnce()
        {
            string device = Sb.Stock("借用", 1);
            SBLendandreturn lend = new SBLendandreturn();
            Sb.Ok(lend.PreLendAdmin(device, 1, "123", "张飞", "", "预借", "管理员"));
            Sb.Ok(lend.Lend("123", "管理员"));
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LReturn.aspx");
                page = site.Click(page, "btSelect", Sb.Values("tbNumber", device));
                page = site.Click(page, "btSelect", Sb.Values("tbNumber", device));
                Assert.Equal(1, (int)Sb.Scalar("SELECT SUM(returnnumber) FROM sb_return WHERE devicenumber=@p0 AND returnstate=N'待还'", device));
                page = site.Click(page, "btReturn");
                string receipt = (string)Sb.Scalar("SELECT receiptid FROM sb_return WHERE devicenumber=@p0 AND returnstate=N'已还'", device);
                Assert.False(string.IsNullOrEmpty(receipt));
                Assert.Contains(receipt, page.Html);
                Assert.Equal("已还", Sb.Scalar("SELECT devicestate FROM sb_lend WHERE devicenumber=@p0", device));
                Assert.Equal(1, Sb.Inventory(device));
            }
        }

        /// <summary>LReturn keeps the borrower after a confirmed return; scanning the device again, with nothing left lent, answers without error.</summary>
        [Fact]
        public void ScanAfterConfirmedReturnAnswersWithoutError()
        {
            string device = Sb.Stock("借用", 1), staff = Base.NewStaff();
            SBLendandreturn lend = new SBLendandreturn();
            Sb.Ok(lend.PreLendAdmin(device, 1, staff, "员工" + staff, "", "预借", "管理员"));
            Sb.Ok(lend.Lend(staff, "管理员"));
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LReturn.aspx");
                page = site.Click(page, "btSelect", Sb.Values("tbNumber", device));
                page = site.Click(page, "btReturn");
                Assert.Equal("已还", Sb.Scalar("SELECT devicestate FROM sb_lend WHERE devicenumber=@p0", device));
                page = site.Click(page, "btSelect", Sb.Values("tbNumber", device));
                Assert.False(page.IsServerError, page.Html);
            }
        }
    }
}
