using SB.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>Categories, intake, intake audit.</summary>
    [Collection("Site")]
    public class SbIntakeTests
    {
        public SbIntakeTests()
        {
            Sb.Ready();
        }

        /// <summary>A category is added on LCategories; one in use by an intake cannot be deleted, an unused one can.</summary>
        [Fact]
        public void CategoryAddedAndDeletedOnlyWhileUnused()
        {
            using (Site site = Base.Admin())
            {
                string used = Sb.Code(), unused = Sb.Code();
                Page page = Sb.Open(site, "/sb/admin/LCategories.aspx");
                foreach (string code in new[] { used, unused })
                {
                    page = site.Click(page, "btAddCategories", Sb.Values("tbAddCategories", "类别" + code, "tbCategoriesnumber", code, "ddlType", "借用"));
                    Assert.Contains(code, page.Html);
                }
                Assert.Equal("借用", Sb.Scalar("SELECT type FROM sb_categories WHERE number=@p0", used));
                SBWarehousing warehousing = new SBWarehousing();
                string device = warehousing.GeDeviceNumber(used);
                Sb.Ok(warehousing.InsWarehousing(device, used, "设备" + used, "", "", 0, "", 1, "台", device, 0, "", "", "", "", "", "", "管理员", "L0", "", "正常"));

                page = Sb.ClickRow(site, page, used, "lbtDel");
                page = Sb.ClickRow(site, page, unused, "lbtDel");
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal(1, (int)Sb.Scalar("SELECT COUNT(*) FROM sb_categories WHERE number=@p0", used));
                Assert.Equal(0, (int)Sb.Scalar("SELECT COUNT(*) FROM sb_categories WHERE number=@p0", unused));
            }
        }

        /// <summary>A device taken in on LWarehousingInto waits unaudited; approving it on LWarehousingAudit puts it in stock and records the auditor's login.</summary>
        [Fact]
        public void IntakeByHandThenAuditPutsItInStock()
        {
            string category = Sb.Code();
            Sb.Ok(new SBSystem().InsCategories("类别" + category, category, "借用"));
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LWarehousingInto.aspx");
                page = site.Click(page, "btGetDevicenumber", Sb.Values("ddlCategories", category));
                string device = page.Field("tbDevicenumber");
                Assert.StartsWith(category, device);
                page = site.Click(page, "btAddDevice", Sb.Values("tbDevicename", "投影仪" + category, "tbInitialinventory", "2", "tbTestingDays", "0"));
                Assert.Contains("编号为：" + device + " 的设备入库成功", page.Html);
                Assert.Equal("未审核", Sb.Scalar("SELECT audited FROM sb_warehousing WHERE devicenumber=@p0", device));
                Assert.Null(Sb.Inventory(device));

                page = Sb.Open(site, "/sb/admin/LWarehousingAudit.aspx");
                page = Sb.ClickRow(site, page, device, "Select$");
                page = site.Click(page, "btTijiao", Sb.Values("rblAudited", "通过"));
                Assert.Equal("通过", Sb.Scalar("SELECT audited FROM sb_warehousing WHERE devicenumber=@p0", device));
                Assert.Equal("admin", Sb.Scalar("SELECT auditernumber FROM sb_warehousing WHERE devicenumber=@p0", device));
                Assert.Equal(2, Sb.Inventory(device));
            }
        }

        /// <summary>On LWarehousingInto a serial already taken in fills the form with that intake's category (a new number in it) and storeroom.</summary>
        [Fact]
        public void IntakeBySerialTakesCategoryAndStoreroom()
        {
            string category = Sb.Code(), other = Sb.Code();
            Sb.Ok(new SBSystem().InsCategories("类别" + category, category, "借用"));
            Sb.Ok(new SBSystem().InsCategories("类别" + other, other, "借用"));
            Sb.Ok(new SBLocation().InsLocation("库" + category));
            string location = (string)Sb.Scalar("SELECT locationid FROM sb_location WHERE locationname=@p0", "库" + category);
            SBWarehousing warehousing = new SBWarehousing();
            Sb.Ok(warehousing.InsWarehousing(warehousing.GeDeviceNumber(category), category, "设备" + category, "", "", 0, "", 1, "台", "SN" + category, 0, "", "", "", "", "", "", "管理员", location, "", "正常"));
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LWarehousingInto.aspx");
                page = site.Click(page, "btSelectStorage", Sb.Values("ddlCategories", other, "tbSn", "SN" + category));
                Assert.Equal(category, page.Field("ddlCategories"));
                Assert.StartsWith(category, page.Field("tbDevicenumber"));
                Assert.Equal(location, page.Field("ddlLocation"));
            }
        }

        /// <summary>LWarehousingInto refuses a device with a testing cycle whose first testing time is no date, with an alert.</summary>
        [Fact]
        public void IntakeRefusesFirstTestingTimeThatIsNoDate()
        {
            string category = Sb.Code();
            Sb.Ok(new SBSystem().InsCategories("类别" + category, category, "借用"));
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LWarehousingInto.aspx");
                page = site.Click(page, "btGetDevicenumber", Sb.Values("ddlCategories", category));
                page = site.Click(page, "btAddDevice", Sb.Values("tbDevicename", "仪器" + category, "tbInitialinventory", "1", "tbTestingDays", "30", "tbFistTestingTime", "下月"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains("请在首次检测时间处输入正确的时间格式。", page.Alerts);
                Assert.Null(Sb.Scalar("SELECT id FROM sb_warehousing WHERE categories=@p0", category));
            }
        }

        /// <summary>A rejected intake is only recorded, it does not reach the stock.</summary>
        [Fact]
        public void RejectedIntakeStaysOutOfStock()
        {
            string device = Sb.Stock("借用", 1, approve: false);
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LWarehousingAudit.aspx");
                page = Sb.ClickRow(site, page, device, "Select$");
                site.Click(page, "btTijiao", Sb.Values("rblAudited", "审核未通过"));
                Assert.Equal("审核未通过", Sb.Scalar("SELECT audited FROM sb_warehousing WHERE devicenumber=@p0", device));
                Assert.Null(Sb.Inventory(device));
            }
        }
    }
}
