using System;
using SB.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>Staff pre-lend, my history, dashboard, desks, loss searches.</summary>
    [Collection("Site")]
    public class SbStaffTests
    {
        public SbStaffTests()
        {
            Sb.Ready();
        }

        /// <summary>Staff 123 pre-lends a device on S PreLend (预借, stock held, return date planned) and cancels it (stock back).</summary>
        [Fact]
        public void StaffPreLendHoldsStockUntilCancelled()
        {
            string device = Sb.Stock("借用", 1);
            using (Site staff = Base.Staff("123", Base.AdminPassword))
            {
                Page page = Sb.Open(staff, "/sb/show/PreLend.aspx");
                page = staff.Click(page, "tbSub", Sb.Values("ddlCategories", device.Substring(0, 9)));
                page = Sb.ClickRow(staff, page, device, "lbtSelect");
                page = staff.Click(page, "btPreLend");
                Assert.Equal("预借", Sb.Scalar("SELECT devicestate FROM sb_lend WHERE devicenumber=@p0 AND lenderid='123'", device));
                Assert.NotNull(Sb.Scalar("SELECT plansreturndate FROM sb_lend WHERE devicenumber=@p0", device));
                Assert.Equal(0, Sb.Inventory(device));
                Sb.ClickRow(staff, page, device, "lbtDel");
            }
            Assert.Null(Sb.Scalar("SELECT id FROM sb_lend WHERE devicenumber=@p0", device));
            Assert.Equal(1, Sb.Inventory(device));
        }

        /// <summary>M PreLend, M PreGet: a pre-lend and a pre-get cancelled twice by device and staff give their stock back once.</summary>
        [Fact]
        public void RepeatedCancelGivesStockBackOnce()
        {
            string device = Sb.Stock("借用", 2), item = Sb.Stock("领用", 2);
            SBLendandreturn lend = new SBLendandreturn();
            Sb.Ok(lend.PreLendAdmin(device, 1, "123", "张飞", "", "预借", "管理员"));
            SBGet get = new SBGet();
            Sb.Ok(get.PreGetAdmin(item, 1, "123", "张飞", "", "预领", "管理员"));
            Assert.Equal(1, Sb.Inventory(device));
            Assert.Equal(1, Sb.Inventory(item));
            for (int i = 0; i < 2; i++)
            {
                Sb.Ok(lend.DelLend(device, 1, "123"));
                Sb.Ok(get.DelGet(item, 1, "123"));
            }
            Assert.Null(Sb.Scalar("SELECT id FROM sb_lend WHERE devicenumber=@p0", device));
            Assert.Null(Sb.Scalar("SELECT id FROM sb_get WHERE devicenumber=@p0", item));
            Assert.Equal(2, Sb.Inventory(device));
            Assert.Equal(2, Sb.Inventory(item));
        }

        /// <summary>Staff 123's own pages list a loan (SearchLend2), its return (ReturnSearch) and a consumable handed out (GetSearch).</summary>
        [Fact]
        public void MyHistoryListsLoansReturnsAndHandOuts()
        {
            string device = Sb.Stock("借用", 1), item = Sb.Stock("领用", 1);
            Sb.Ok(new SBLendandreturn().ReturnAdmin(Sb.Lent(device), "归还", "管理员"));
            SBGet get = new SBGet();
            Sb.Ok(get.PreGetAdmin(item, 1, "123", "张飞", "", "预领", "管理员"));
            Sb.Ok(get.Get("123", "管理员"));
            using (Site staff = Base.Staff("123", Base.AdminPassword))
            {
                Assert.Contains(device, Sb.Open(staff, "/sb/show/SearchLend2.aspx").Html);
                Assert.Contains(device, Sb.Open(staff, "/sb/show/ReturnSearch.aspx").Html);
                Assert.Contains(item, Sb.Open(staff, "/sb/show/GetSearch.aspx").Html);
            }
        }

        /// <summary>S ReturnSearch answers a date that does not exist with a message, not an error page.</summary>
        [Fact]
        public void ReturnSearchAnswersBadDateWithMessage()
        {
            using (Site staff = Base.Staff("123", Base.AdminPassword))
            {
                Page page = staff.Click(Sb.Open(staff, "/sb/show/ReturnSearch.aspx"), "tbSub", Sb.Values("tbStar", "2024-02-30"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains("输入日期格式不正确", page.Alerts);
            }
        }

        /// <summary>LOverView lists a fresh pre-lend and, once a day, deletes pre-lends held past the predate days, restoring their stock.</summary>
        [Fact]
        public void DashboardListsPreLendsAndPurgesExpiredOnes()
        {
            string fresh = Sb.Stock("借用", 1), old = Sb.Stock("借用", 1);
            SBLendandreturn lend = new SBLendandreturn();
            Sb.Ok(lend.PreLendAdmin(fresh, 1, "999", "刘备", "", "预借", "管理员"));
            Sb.Ok(lend.PreLendAdmin(old, 1, "999", "刘备", "", "预借", "管理员"));
            Sb.Scalar("UPDATE sb_lend SET lenddate=@p1 WHERE devicenumber=@p0", old, DateTime.Now.AddDays(-30));
            Sb.Scalar("UPDATE sb_system SET uppredate=@p0", DateTime.Now.AddDays(-1));
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LOverView.aspx");
                Assert.Contains(fresh, page.Html);
                Assert.DoesNotContain(old, page.Html);
            }
            Assert.Null(Sb.Scalar("SELECT id FROM sb_lend WHERE devicenumber=@p0", old));
            Assert.Equal(1, Sb.Inventory(old));
            Assert.Equal(0, Sb.Inventory(fresh));
        }

        /// <summary>The admin desk (LDesk) and the staff desk (S Desk) lead to the lending pages.</summary>
        [Fact]
        public void DesksLeadToLendingPages()
        {
            using (Site site = Base.Admin())
            {
                Page page = site.ClickImage(Sb.Open(site, "/sb/admin/LDesk.aspx"), "imgLend");
                Assert.Equal("/sb/admin/LLend.aspx", page.Url.AbsolutePath);
            }
            using (Site staff = Base.Staff("123", Base.AdminPassword))
            {
                Page page = staff.ClickImage(Sb.Open(staff, "/sb/show/Desk.aspx"), "ImageLend");
                Assert.Equal("/sb/show/PreLend.aspx", page.Url.AbsolutePath);
            }
        }

        /// <summary>
        /// Staff 123 sees a pending loss report of theirs on S LossSearch and cancels it; LLossSearch finds reports
        /// by device, and the 审批人 filter answers without error.
        /// </summary>
        [Fact]
        public void LossReportsSearchedAndOwnReportCancelled()
        {
            string device = Sb.Stock("借用", 1);
            string lendId = Sb.Lent(device);
            Sb.Ok(new SBLoss().InsLoss(device, "设备", device.Substring(0, 9), "", "", "台", 1, "正常损坏", "", "借用报损", "123", "张飞", "", "未审核", "", lendId, false));
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LLossSearch.aspx");
                page = site.ClickLink(page, "ddl", Sb.Values("ddl", "设备"));
                page = site.Click(page, "btCha", Sb.Values("tb", device));
                Assert.Contains(device, page.Html);
                page = site.ClickLink(page, "ddl", Sb.Values("ddl", "审批人"));
                page = site.Click(page, "btCha", Sb.Values("tb", "管理员"));
                Assert.DoesNotContain(page.Alerts, a => a.Contains("异常"));
            }
            using (Site staff = Base.Staff("123", Base.AdminPassword))
            {
                Page page = staff.Click(Sb.Open(staff, "/sb/show/LossSearch.aspx"), "tbSub", Sb.Values("RadioButtonList1", "待审核"));
                Sb.ClickRow(staff, page, device, "lbtDel");
            }
            Assert.Null(Sb.Scalar("SELECT id FROM sb_loss WHERE devicenumber=@p0", device));
        }
    }
}
