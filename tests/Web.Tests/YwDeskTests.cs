using GARTATRO.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>The staff home desk under yw/.</summary>
    [Collection("Site")]
    public class YwDeskTests
    {
        /// <summary>
        /// A staff member holding a permission gets the management menu; with 微信 enabled and
        /// no binding the desk reminds them to bind it; no module tile shows without a licence.
        /// </summary>
        [Fact]
        public void DeskRemindsToBindWechatAndHidesUnlicensedModules()
        {
            string staff = Base.NewStaff();
            Assert.Null(new LSPermission().Ins(staff, "资金指标", "所有").StrException);
            Assert.Null(new LSWechat().InsWechat("wx" + staff, "secret" + staff, "", "", "").StrException);
            Assert.Null(new LSMessageType().UpdateMessageType("微信", 9).StrException);
            try
            {
                using (Site site = Base.Staff(staff))
                {
                    Page desk = Mod.Open(site, "/yw/Desk.aspx");
                    Assert.Contains("绑定微信，接收系统通知。", desk.Alerts);
                    Assert.DoesNotContain("divZhibiao", desk.Html);
                    Assert.Contains("/yw/NoticeManage.aspx", Mod.Open(site, "/navigation/yw/Left.aspx").Html);
                }
            }
            finally
            {
                new LSMessageType().DelMessage("微信");
            }
            Assert.Equal("", Base.StaffField(staff, "openid"));
        }
    }
}
