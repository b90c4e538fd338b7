using System.IO;
using System.Linq;
using NPOI.SS.UserModel;
using SB.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>Intake edit, intake search + print, stock changes, export.</summary>
    [Collection("Site")]
    public class SbRecordTests
    {
        public SbRecordTests()
        {
            Sb.Ready();
        }

        private static string IntakeId(string device)
        {
            return Sb.Scalar("SELECT id FROM sb_warehousing WHERE devicenumber=@p0", device).ToString();
        }

        /// <summary>LWarehousingEdit resubmits a rejected intake with a new name (未审核 again), then deletes it.</summary>
        [Fact]
        public void RejectedIntakeEditedThenDeleted()
        {
            string device = Sb.Stock("借用", 1, approve: false);
            Sb.Ok(new SBWarehousing().UpdateWarehousing(IntakeId(device), "admin", "管理员", "审核未通过"));
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LWarehousingEdit.aspx");
                page = site.ClickLink(page, "rbl$2", Sb.Values("rbl", "审核未通过"));
                page = Sb.ClickRow(site, page, device, "Select$");
                page = site.Click(page, "btAddDevice", Sb.Values("tbDevicename", "改名" + device));
                Assert.Equal("未审核", Sb.Scalar("SELECT audited FROM sb_warehousing WHERE devicenumber=@p0", device));
                Assert.Equal("改名" + device, Sb.Scalar("SELECT devicename FROM sb_warehousing WHERE devicenumber=@p0", device));

                page = site.ClickLink(page, "rbl$1", Sb.Values("rbl", "未审核"));
                page = Sb.ClickRow(site, page, device, "Select$");
                site.Click(page, "btDel");
                Assert.Null(Sb.Scalar("SELECT id FROM sb_warehousing WHERE devicenumber=@p0", device));
            }
        }

        /// <summary>LWarehousingSerch lists a category's intakes; its print preview shows them on LPrint.</summary>
        [Fact]
        public void IntakeSearchListsAndPrintsCategory()
        {
            string device = Sb.Stock("借用", 1);
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LWarehousingSerch.aspx");
                page = site.Click(page, "btCha", Sb.Values("ddlCategories", device.Substring(0, 9)));
                Assert.Contains(device, page.Html);
                page = site.Click(page, "btPrintView");
                Assert.Equal("/sb/admin/LPrint.aspx", page.Url.AbsolutePath);
                Assert.Contains("设备入库明细表", page.Html);
                Assert.Contains(device, page.Html);
            }
        }

        /// <summary>LStorageSearch exports the listed stock as a spreadsheet holding the device.</summary>
        [Fact]
        public void StockListExportedAsSpreadsheet()
        {
            string device = Sb.Stock("借用", 1);
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LStorageSearch.aspx");
                page = site.Click(page, "tbSub", Sb.Values("ddlCategories", device.Substring(0, 9)));
                ISheet sheet = WorkbookFactory.Create(new MemoryStream(Sb.Download(site, page, "btExcel"))).GetSheetAt(0);
                Assert.Contains(Enumerable.Range(0, sheet.LastRowNum + 1).Select(sheet.GetRow).Where(r => r != null).SelectMany(r => r.Cells),
                    c => c.ToString() == device);
            }
        }

        /// <summary>LStorageEdit, 直接生效 unticked, files a name change for approval (stock unchanged); submitting no change is refused.</summary>
        [Fact]
        public void StockChangeRequestedForApproval()
        {
            string device = Sb.Stock("借用", 1);
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LStorageEdit.aspx");
                page = site.Click(page, "tbSub", Sb.Values("ddlCategories", device.Substring(0, 9)));
                page = Sb.ClickRow(site, page, device, "LinkButton1");
                Assert.Contains("未作任何修改。", site.Click(page, "btEdit").Alerts);
                page.Fields.Remove("cbEdit");
                page = site.Click(page, "btEdit", Sb.Values("tbDevicenameEdit", "新名" + device));
                Assert.Contains(page.Alerts, a => a.Contains("已提交修改申请"));
                Assert.Equal("未审核", Sb.Scalar("SELECT checked FROM sb_storageedit WHERE devicenumber=@p0 AND project=N'设备名称'", device));
                Assert.Equal("设备" + device.Substring(0, 9), Sb.Scalar("SELECT devicename FROM sb_storage WHERE devicenumber=@p0", device));
            }
        }

        /// <summary>LStorageEdit shows each selected device's own stock state, so saving a 仓库 device and then a 正常 one unchanged files no change.</summary>
        [Fact]
        public void StockStateShownPerSelectedDevice()
        {
            string stored = Sb.Stock("借用", 1), normal = Sb.Stock("借用", 1);
            Sb.Scalar("UPDATE sb_storage SET state=N'仓库' WHERE devicenumber=@p0", stored);
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LStorageEdit.aspx");
                page = site.Click(page, "tbSub", Sb.Values("tbDevicename", stored, "rdlState", "仓库"));
                page = Sb.ClickRow(site, page, stored, "LinkButton1");
                page = site.Click(page, "btEdit");
                Assert.Contains("未作任何修改。", page.Alerts);
                page = site.Click(page, "tbSub", Sb.Values("tbDevicename", normal, "rdlState", "正常"));
                page = Sb.ClickRow(site, page, normal, "LinkButton1");
                Assert.Contains("未作任何修改。", site.Click(page, "btEdit").Alerts);
                Assert.Equal("仓库", Sb.Scalar("SELECT state FROM sb_storage WHERE devicenumber=@p0", stored));
                Assert.Equal("正常", Sb.Scalar("SELECT state FROM sb_storage WHERE devicenumber=@p0", normal));
            }
        }

        /// <summary>LStorageEditCheck approves a pending quantity change, which is applied to the stock.</summary>
        [Fact]
        public void StockChangeApprovedIsApplied()
        {
            string device = Sb.Stock("借用", 1);
            Sb.Ok(new SBStorage().InsStorageEdit(device, "设备数量", "1", "4", "管理员", "未审核", "", ""));
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LStorageEditCheck.aspx");
                site.Click(page, "btCheck", Sb.Values(page.BoxIn("GridView1", device), "on", "rblAudited_more", "通过"));
                Assert.Equal("审核通过", Sb.Scalar("SELECT checked FROM sb_storageedit WHERE devicenumber=@p0", device));
                Assert.Equal(4, Sb.Inventory(device));
            }
        }

        /// <summary>LStorageEditSearch finds a device's approved change with its old and new value.</summary>
        [Fact]
        public void StockChangeHistoryShowsApprovedChange()
        {
            string device = Sb.Stock("借用", 1);
            Sb.Ok(new SBStorage().InsStorageEdit(device, "设备型号", "M1", "M9" + device, "管理员", "审核通过", "admin", "管理员"));
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LStorageEditSearch.aspx");
                page = site.Click(page, "Button1", Sb.Values("tbDevicenumber", device));
                Assert.Contains("M9" + device, page.Html);
            }
        }

        /// <summary>S StorageEditSearch finds a change by its submitter when the submitter is a 设备管理员 (the filter holds the stored name).</summary>
        [Fact]
        public void StaffChangeHistoryFiltersByDeviceManager()
        {
            string device = Sb.Stock("借用", 1);
            string name = Base.Unique("设管");
            Sb.Ok(new GARTATRO.BLL.LSManager().InsManager(Base.Unique("m"), "x", name, "110", "设备管理员", "正常"));
            Sb.Ok(new SBStorage().InsStorageEdit(device, "设备型号", "M1", "M9" + device, name, "审核通过", "admin", "管理员"));
            using (Site staff = Base.Staff("123", Base.AdminPassword))
            {
                Page page = Sb.Open(staff, "/sb/show/StorageEditSearch.aspx");
                Assert.Contains("value=\"" + name + "\"", page.Html);
                page = staff.Click(page, "Button1", Sb.Values("ddlManager", name, "tbDevicenumber", device));
                Assert.Contains("M9" + device, page.Html);
            }
        }
    }
}
