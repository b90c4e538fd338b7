using Xunit;

namespace Web.Tests
{
    /// <summary>DC on the phone: m/dc/Dc.aspx (DC-10).</summary>
    [Collection("Site")]
    public class DcMobileTests
    {
        public DcMobileTests()
        {
            Dc.Ready();
        }

        /// <summary>DC-10 (m/dc/Dc.aspx): staff logged in on the phone answer an open questionnaire; a required question left empty is refused and saves nothing.</summary>
        [Fact]
        public void StaffAnswersOnPhoneButNotLeavingRequiredEmpty()
        {
            string dcid = Dc.Open(Base.Unique("手机调查"), "您的意见");
            string answer = Base.Unique("多开班车");
            using (Site site = Sb.Mobile(Base.NewStaff()))
            {
                Page page = Mod.Open(site, "/m/dc/Dc.aspx");
                if (page.Field("ddlProject") != null && page.Field("ddlProject") != dcid) page = Mod.Fine(site.ClickLink(page, "ddlProject", Mod.Values("ddlProject", dcid)));
                Assert.Contains("您的意见为必须完成项。", Mod.Fine(site.Click(page, "btSave", Mod.Values("DataList1$ctl00$tbItem", ""))).Alerts);
                Assert.Equal("0:", Dc.Answers(dcid));
                Mod.Fine(site.Click(page, "btSave", Mod.Values("DataList1$ctl00$tbItem", answer)));
            }
            Assert.Equal("1:" + answer, Dc.Answers(dcid));
        }
    }
}
