using SB.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>Return search, hand-out search.</summary>
    [Collection("Site")]
    public class SbSearchTests
    {
        public SbSearchTests()
        {
            Sb.Ready();
        }

        /// <summary>LReturnSearch finds a device's return.</summary>
        [Fact]
        public void ReturnSearchFindsDeviceReturn()
        {
            string device = Sb.Stock("借用", 1);
            Sb.Ok(new SBLendandreturn().ReturnAdmin(Sb.Lent(device), "归还" + device, "管理员"));
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LReturnSearch.aspx");
                page = site.ClickLink(page, "ddl", Sb.Values("ddl", "设备"));
                page = site.Click(page, "btCha", Sb.Values("tb", device));
                Assert.Contains("归还" + device, page.Html);
            }
        }

        /// <summary>LGetSearch finds the hand-outs of a consumable.</summary>
        [Fact]
        public void HandOutSearchFindsConsumable()
        {
            string item = Sb.Stock("领用", 2);
            SBGet get = new SBGet();
            Sb.Ok(get.PreGetAdmin(item, 2, "123", "张飞", "", "预领", "管理员"));
            Sb.Ok(get.Get("123", "管理员"));
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LGetSearch.aspx");
                page = site.ClickLink(page, "ddl", Sb.Values("ddl", "设备"));
                page = site.Click(page, "btCha", Sb.Values("tb", item));
                Assert.Contains(item, page.Html);
                Assert.Contains("张飞", page.Html);
            }
        }
    }
}
