using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using SB.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>Settings, spreadsheet intake, labels, loss of a lent item, immediate loss.</summary>
    [Collection("Site")]
    public class SbMoreTests
    {
        public SbMoreTests()
        {
            Sb.Ready();
        }

        /// <summary>Lsystem adds a unit, a storeroom and a loss cause, sets the lend days, and deletes the unit again.</summary>
        [Fact]
        public void SettingsAddMasterDataAndSetLendDays()
        {
            string code = Sb.Code();
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/Lsystem.aspx");
                page = site.Click(page, "btAddUnit", Sb.Values("tbAddUnit", "U" + code.Substring(1, 6)));
                page = site.Click(page, "btAddLocation", Sb.Values("tbAddLocation", "库" + code));
                page = site.Click(page, "btAddLosscause", Sb.Values("tbAddLosscause", "因" + code));
                page = site.Click(page, "btSetDefaultLendDays", Sb.Values("tbDefaultLenddays", "30"));
                Assert.Contains("设置缺省借出天数成功。", page.Html);
                Assert.Equal(1, (int)Sb.Scalar("SELECT COUNT(*) FROM sb_location WHERE locationname=@p0", "库" + code));
                Assert.Equal(1, (int)Sb.Scalar("SELECT COUNT(*) FROM sb_losscause WHERE losscause=@p0", "因" + code));
                Assert.Equal("lenddays", Sb.Scalar("SELECT returndateway FROM sb_system"));

                page = site.Click(page, "btDelUnit", Sb.Values("ddlDelUnit", "U" + code.Substring(1, 6)));
                Assert.Contains("删除成功", page.Html);
                Assert.Equal(0, (int)Sb.Scalar("SELECT COUNT(*) FROM sb_unit WHERE unit=@p0", "U" + code.Substring(1, 6)));
            }
        }

        /// <summary>LWarehousingUpload refuses a sheet with an unknown unit, then checks and imports a good one as an unaudited intake.</summary>
        [Fact]
        public void SpreadsheetIntakeImportsCheckedRows()
        {
            string category = Sb.Code();
            Sb.Ok(new SBSystem().InsCategories("类别" + category, category, "借用"));
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LWarehousingUpload.aspx");
                page = site.Upload(page, "btLoad1", "FileUpload1", "in.xlsx", Sheet(category, "斤"));
                Assert.Contains(page.Alerts, a => a.Contains("计量单位"));
                Assert.False(page.Buttons.ContainsKey("btLoad2"));

                page = site.Upload(page, "btLoad1", "FileUpload1", "in.xlsx", Sheet(category, "台"));
                Assert.Contains("EXCEL文件中共有 1 行数据。", page.Html);
                page = site.Click(page, "btLoad2");
                Assert.Contains("共成功导入 '+'1'+' 行。", page.Html);
                Assert.Equal("未审核", Sb.Scalar("SELECT audited FROM sb_warehousing WHERE devicenumber=@p0", category + "00001"));
                Assert.Equal(3, Sb.Scalar("SELECT initialinventory FROM sb_warehousing WHERE sn=@p0", category));
                Assert.Equal(Sb.Scalar("SELECT locationid FROM sb_location WHERE locationname=N'1号仓库'"),
                    Sb.Scalar("SELECT location FROM sb_warehousing WHERE sn=@p0", category));
            }
        }

        /// <summary>An .xlsx with the intake columns and one row of category <paramref name="category"/> (serial = the code).</summary>
        private static byte[] Sheet(string category, string unit)
        {
            string[] head = { "设备名称", "设备类别", "设备型号", "详细配置", "计量单位", "供货商名称", "经办人", "生产商", "保修时间", "发票编号",
                "凭证号", "存放地点", "入库数量", "库存状态", "购买单价", "检测周期", "首检时间", "设备序列号", "设备图片" };
            string[] row = { "表格设备", "类别" + category, "X1", "", unit, "", "", "", "", "", "", "1号仓库", "3", "正常", "", "0", "", category, "" };
            IWorkbook book = new XSSFWorkbook();
            ISheet sheet = book.CreateSheet("sheet1");
            IRow r0 = sheet.CreateRow(0), r1 = sheet.CreateRow(1);
            for (int i = 0; i < head.Length; i++)
            {
                r0.CreateCell(i).SetCellValue(head[i]);
                r1.CreateCell(i).SetCellValue(row[i]);
            }
            using (MemoryStream ms = new MemoryStream())
            {
                book.Write(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// LStorageSearch prints an information label for a checked device: the label page shows
        /// the number, its image is a PNG, and the URL it encodes opens the device's public page.
        /// </summary>
        [Fact]
        public void InformationLabelShowsDeviceAndLinksItsPage()
        {
            string device = Sb.Stock("借用", 1);
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LStorageSearch.aspx");
                page = site.Click(page, "tbSub", Sb.Values("ddlCategories", device.Substring(0, 9)));
                page = site.Click(page, "btCode", Sb.Values(page.BoxIn("GridView1", device), "on", "ddlCodeMod", "信息标签"));
                Page label = site.Get(Regex.Match(page.Html, @"window\.open\('([^']+)'").Groups[1].Value);
                Assert.Contains(">" + device + "<", label.Html);
                string img = WebUtility.HtmlDecode(Regex.Match(label.Html, "src=\"([^\"]*ImgCode2DN[^\"]*)\"").Groups[1].Value);
                Assert.Contains("/m/sb/2d/Default.aspx?did=" + device + "|3|", WebUtility.UrlDecode(img));
                Assert.StartsWith("\uFFFDPNG", site.Get("/share/" + img).Html);

                Page info = site.Get("/m/sb/2d/Default.aspx?did=" + device);
                Assert.Contains("设备编号：" + device, info.Html);
                Assert.Contains("设备" + device.Substring(0, 9), info.Html);
            }
        }

        /// <summary>
        /// Staff 123 reports the loss of a lent unit on S LendSearch (pending, so it cannot be reported twice);
        /// approved on LLossCheck, the loss counts as returned and closes the loan.
        /// </summary>
        [Fact]
        public void LentItemLossReportedThenApprovedClosesLoan()
        {
            string device = Sb.Stock("借用", 1);
            string lendId = Sb.Lent(device);
            using (Site staff = Base.Staff("123", Base.AdminPassword))
            {
                Page page = Sb.Open(staff, "/sb/show/LendSearch.aspx");
                page = Sb.ClickRow(staff, page, device, "lbtBaosun");
                page = staff.Click(page, "btTijiao", Sb.Values("tbLossnumber", "1"));
                Assert.Contains("报损操作成功。", page.Alerts);
                Assert.Equal("借用报损", Sb.Scalar("SELECT applicantkinds FROM sb_loss WHERE originaldataid=@p0 AND devicenumber=@p1", lendId, device));
                page = Sb.ClickRow(staff, page, device, "lbtBaosun");
                Assert.Contains("没有可报损的设备。", page.Alerts);
            }
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LLossCheck.aspx");
                page = Sb.ClickRow(site, page, device, "Select$");
                site.Click(page, "btTijiao", Sb.Values("ddlManagerdecided", "同意报损"));
                Assert.Equal("已还", Sb.Scalar("SELECT devicestate FROM sb_lend WHERE id=@p0", lendId));
                Assert.Equal(1, Sb.Scalar("SELECT returnnumber FROM sb_lend WHERE id=@p0", lendId));
                Assert.Equal(0, Sb.Inventory(device));
            }
        }

        /// <summary>Immediate loss: on LLoss2 the admin records a lent unit's loss with chbfinal ticked; it is approved at once and closes the loan.</summary>
        [Fact]
        public void ImmediateLossOfLentItemAppliesAtOnce()
        {
            string device = Sb.Stock("借用", 1);
            string lendId = Sb.Lent(device);
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LLoss2.aspx");
                page = site.Click(page, "serchStaff", Sb.Values("tbStaffnumber", "123"));
                page = site.Click(page, "btStaffname");
                page = site.Click(page, "btSerchdevicenumber", Sb.Values("tbDevicenumber", device));
                page = Sb.ClickRow(site, page, device, "Select$");
                page = site.Click(page, "btTijiao", Sb.Values("tbLossnumber", "1", "chbfinal", "on"));
                Assert.Contains("报损操作成功。", page.Alerts);
                Assert.Equal("同意报损", Sb.Scalar("SELECT checkdecided FROM sb_loss WHERE originaldataid=@p0 AND devicenumber=@p1", lendId, device));
                Assert.Equal("已还", Sb.Scalar("SELECT devicestate FROM sb_lend WHERE id=@p0", lendId));
            }
        }
    }
}
