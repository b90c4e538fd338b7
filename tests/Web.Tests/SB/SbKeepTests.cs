using System;
using System.Text.RegularExpressions;
using GARTATRO.Model;
using SB.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>Use-locations, custody, inspection.</summary>
    [Collection("Site")]
    public class SbKeepTests
    {
        public SbKeepTests()
        {
            Sb.Ready();
        }

        /// <summary>A use-location with staff 123 responsible, through the class behind LLocationUser; returns its locationid.</summary>
        private static string Place(string name)
        {
            SBLocationUsercs places = new SBLocationUsercs();
            Sb.Ok(places.InsLocation(name));
            string id = Sb.Scalar("SELECT id FROM sb_locationuser WHERE location=@p0", name).ToString();
            Sb.Ok(places.UpdateLocation(id, "123", "张飞", name));
            return (string)Sb.Scalar("SELECT locationid FROM sb_locationuser WHERE location=@p0", name);
        }

        /// <summary>LLocationUser adds a use-location and makes staff 123 responsible for it (edit row → 更新).</summary>
        [Fact]
        public void UseLocationAddedWithResponsibleStaff()
        {
            string name = "地点" + Sb.Code();
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LLocationUser.aspx");
                page = site.Click(page, "Button1", Sb.Values("tbAdduserlocation", name));
                Assert.Contains(name, page.Html);
                page = Sb.ClickRow(site, page, name, "Edit$");
                string box = Regex.Match(page.Html, "name=\"([^\"]*tbStaffnumber)\"").Groups[1].Value;
                Sb.ClickRow(site, page, "TbLocation", "Update$", Sb.Values(box, "123"));
                Assert.Equal("张飞", Sb.Scalar("SELECT manager FROM sb_locationuser WHERE location=@p0 AND managerid='123'", name));
            }
        }

        /// <summary>LKeeping hands one unit to a use-location (custody loan to 'system', stock down); more than the stock is refused.</summary>
        [Fact]
        public void CustodyHandsStockToUseLocation()
        {
            string device = Sb.Stock("借用", 2);
            string place = Place("地点" + Sb.Code());
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LKeeping.aspx");
                page = site.Click(page, "btPostselect", Sb.Values("lbPost1", place));
                page = site.Click(page, "btSelect", Sb.Values("tbNumber", device));
                page = site.Click(page, "btTiaojiao", Sb.Values("tbshuliang", "3"));
                Assert.Contains("库存数量无法满足此次分配需求。", page.Alerts);
                page = site.Click(page, "btTiaojiao", Sb.Values("tbshuliang", "1"));
                Assert.Contains("分配完成。", page.Alerts);
                Assert.Equal("已借", Sb.Scalar("SELECT devicestate FROM sb_lend WHERE devicenumber=@p0 AND lenderid='system' AND locationid=@p1", device, place));
                Assert.Equal(1, Sb.Inventory(device));
            }
        }

        /// <summary>LKeepingSearch lists the custody of the locations staff 123 is responsible for; taking it back returns the stock.</summary>
        [Fact]
        public void CustodyTakenBackRestoresStock()
        {
            string device = Sb.Stock("借用", 1);
            string place = Place("地点" + Sb.Code());
            SBLendandreturn lend = new SBLendandreturn();
            Sb.Ok(lend.LendKeeping(device, 1, "管理员", place, lend.Iouid()));
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LKeepingSearch.aspx");
                page = site.Click(page, "btstaff", Sb.Values("tbStaffnumber", "123"));
                page = site.ClickLink(page, "rblLocal$0", Sb.Values("rblLocal", place));
                page = site.Click(page, "btReturn", Sb.Values(page.BoxIn("GridView1", device), "on"));
                Assert.Equal("已还", Sb.Scalar("SELECT devicestate FROM sb_lend WHERE devicenumber=@p0", device));
                Assert.Equal("保管收回", Sb.Scalar("SELECT returnnote FROM sb_return WHERE devicenumber=@p0 AND returnstate=N'已还'", device));
                Assert.Equal(1, Sb.Inventory(device));
            }
        }

        /// <summary>
        /// A device past its inspection cycle is listed on LTestingSearch1, sent out on LTestingLend (送检中),
        /// listed on LTestingSearch2 and returned on LTestingReturn as passed (检测合格, back in stock).
        /// </summary>
        [Fact]
        public void InspectionLoopSendsOutAndReturnsPassed()
        {
            string category = Sb.Code();
            Sb.Ok(new SBSystem().InsCategories("类别" + category, category, "借用"));
            SBWarehousing warehousing = new SBWarehousing();
            string device = warehousing.GeDeviceNumber(category);
            Sb.Ok(warehousing.InsWarehousing(device, category, "量具" + category, "", "", 30, DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd"), 1, "台", device, 0, "", "", "", "", "",
                DateTime.Now.AddYears(1).ToString(new Mg().Cu()), "管理员", "L0", "", "正常"));
            Sb.Ok(warehousing.UpdateWarehousing(Sb.Scalar("SELECT id FROM sb_warehousing WHERE devicenumber=@p0", device).ToString(), "admin", "管理员", "通过"));
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LTestingSearch1.aspx");
                page = site.Click(page, "tbSub", Sb.Values("ddlCategories", category, "ddlDays", "0"));
                page = Sb.ClickRow(site, page, device, "Select$");
                Assert.Contains("之前送检", page.Html);
                page = site.Click(page, "btTesting");
                Assert.EndsWith("LTestingLend.aspx?devicenumber=" + device, page.Url.PathAndQuery);
                page = site.Click(page, "btSelect", Sb.Values("tbStaff", "123"));
                page = site.Click(page, "btSelect", Sb.Values("tbStaff", device));
                Assert.Equal("送检借出", Sb.Scalar("SELECT lendnote FROM sb_lend WHERE devicenumber=@p0 AND devicestate=N'预借'", device));
                page = site.Click(page, "btLend");
                Assert.Equal("送检中", Sb.Scalar("SELECT TOP 1 testresults FROM sb_testing WHERE devicenumber=@p0 ORDER BY id DESC", device));
                Assert.Equal(0, Sb.Inventory(device));

                page = Sb.Open(site, "/sb/admin/LTestingSearch2.aspx");
                page = Sb.ClickRow(site, page, device, "Select$");
                Assert.Contains(device, page.Html);
                page = site.Click(page, "btReturn");
                Assert.Equal("检测合格", Sb.Scalar("SELECT TOP 1 testresults FROM sb_testing WHERE devicenumber=@p0 ORDER BY id DESC", device));
                Assert.Equal("已还", Sb.Scalar("SELECT devicestate FROM sb_lend WHERE devicenumber=@p0", device));
                Assert.Equal(1, Sb.Inventory(device));
            }
        }

        /// <summary>On LTestingLend a 送检借出 pre-lend row is edited and its new return date is saved.</summary>
        [Fact]
        public void InspectionPreLendRowEdited()
        {
            string category = Sb.Code();
            Sb.Ok(new SBSystem().InsCategories("类别" + category, category, "借用"));
            SBWarehousing warehousing = new SBWarehousing();
            string device = warehousing.GeDeviceNumber(category);
            Sb.Ok(warehousing.InsWarehousing(device, category, "量具" + category, "", "", 30, DateTime.Now.ToString("yyyy-MM-dd"), 1, "台", device, 0, "", "", "", "", "",
                DateTime.Now.AddYears(1).ToString(new Mg().Cu()), "管理员", "L0", "", "正常"));
            Sb.Ok(warehousing.UpdateWarehousing(Sb.Scalar("SELECT id FROM sb_warehousing WHERE devicenumber=@p0", device).ToString(), "admin", "管理员", "通过"));
            string date = DateTime.Now.AddDays(20).ToString("yyyy-MM-dd");
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LTestingLend.aspx");
                page = site.Click(page, "btSelect", Sb.Values("tbStaff", "123"));
                page = Sb.ClickRow(site, site.Click(page, "btSelect", Sb.Values("tbStaff", device)), device, "Edit$");
                Sb.ClickRow(site, page, device, "Update$", Sb.Values(page.BoxIn("GridView1", device, "tbPlansreturndate"), date));
            }
            Assert.Equal(date, ((DateTime)Sb.Scalar("SELECT plansreturndate FROM sb_lend WHERE devicenumber=@p0", device)).ToString("yyyy-MM-dd"));
        }
    }
}
