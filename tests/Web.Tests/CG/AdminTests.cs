using System;
using System.Linq;
using CG.BLL;
using Xunit;

namespace Web.Tests.CG
{
    /// <summary>Admin frames, mobile menu and help, registers of bid agencies and suppliers.</summary>
    [Collection("Site")]
    public class AdminTests
    {
        public AdminTests()
        {
            Cg.Ensure();
        }

        /// <summary>
        /// Without the licence's cg component the admin frame refuses and clears the session, and the
        /// mobile home shows a reviewer no procurement entries; the flow chart help is served.
        /// </summary>
        [Fact]
        public void ModuleEntriesFollowLicence()
        {
            using (Site site = Base.Admin())
            {
                Assert.Contains("您没有采购管理模块使用权限。", site.Get("/navigation/cg/admin/Main.aspx").Alerts);
                Assert.EndsWith("/Default.aspx", site.Get("/cg/admin/CgBidAgent.aspx").Url.AbsolutePath);
            }
            using (Site site = Base.Staff(Cg.Reviewer))
            {
                Page page = site.Get("/m/Main.aspx");
                Assert.Contains("\"Notice.aspx\"", page.Html);
                Assert.DoesNotContain("cg/application/ApplicationCheck.aspx", page.Html);
                Assert.Contains("采购管理流程", site.Get("/helps/cg/Lct.aspx").Html);
            }
        }

        /// <summary>The admin adds a bid agency (审核通过), a second with the same credit code is refused, the first is deleted.</summary>
        [Fact]
        public void BidAgencyIsRegisteredAndDeleted()
        {
            string company = Base.Unique("代理");
            string code = Base.Unique("C");
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/cg/admin/CgBidAgent.aspx");
                page = site.Click(page, "btAddBidagent", Cg.Values("tbCompany", company, "tbCompanyid", code, "tbContacts", "联系人"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains("审核通过", page.Rows("gvBidagent").Single(r => r.Contains(company)));
                Assert.Contains("单位名称或信用代码有重复。", site.Click(page, "btAddBidagent", Cg.Values("tbCompany", company + "乙", "tbCompanyid", code)).Alerts);
                page = site.ClickLink(page, page.LinkIn("gvBidagent", company, "lbDel"));
                Assert.Equal(-1, page.RowOf("gvBidagent", company));
            }
            Assert.DoesNotContain(new CGBidAgent().Select().Ds.Tables[0].Rows.Cast<System.Data.DataRow>(), r => r["company"].ToString() == company);
        }

        /// <summary>A procurement manager whose rights are taken away while CgBidAgent is open cannot add an agency with it.</summary>
        [Fact]
        public void BidAgencyIsNotAddedAfterRightsAreTaken()
        {
            string login = Base.NewManager(module: "采购"), company = Base.Unique("代理");
            using (Site site = new Site())
            {
                Base.LoginAdmin(site, login, Base.Strong);
                Page page = site.Get("/cg/admin/CgBidAgent.aspx");
                Assert.True(page.Buttons.ContainsKey("btAddBidagent"), page.Html);
                Assert.Null(new GARTATRO.BLL.LSManager().DelRank(login).StrException);
                page = site.Click(page, "btAddBidagent", Cg.Values("tbCompany", company, "tbCompanyid", Base.Unique("C"), "tbContacts", "联系人"));
                Assert.Contains("您没有管理权限。", page.Alerts);
            }
            Assert.DoesNotContain(new CGBidAgent().Select().Ds.Tables[0].Rows.Cast<System.Data.DataRow>(), r => r["company"].ToString() == company);
        }

        /// <summary>A department's bid agency shows in the admin's all-departments list and is deleted there.</summary>
        [Fact]
        public void DepartmentBidAgencyIsDeleted()
        {
            string company = Base.Unique("代理");
            Assert.Null(new CGBidAgent().InsDep(company, Base.Unique("C"), "联系人", "", "12345678", "", "", "", "", Cg.Dep, "").StrException);
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/cg/admin/CgBidAgentDep.aspx");
                page = site.ClickLink(page, page.LinkIn("DataList1", company, "lbDel"));
                Assert.False(page.IsServerError, page.Html);
                Assert.DoesNotContain(company, page.Html);
            }
            Assert.Equal(0, new CGBidAgent().SelectDep(Cg.Dep).Select("company='" + company + "'").Length);
        }

        /// <summary>A department's supplier shows in the admin's all-departments list and is deleted there.</summary>
        [Fact]
        public void SupplierIsDeletedByAdmin()
        {
            string company = Base.Unique("供应商");
            Assert.Null(new CgEnterprise().Ins(company, Base.Unique("C"), "联系人", "", "12345678", "", "", "", "", Cg.Dep).StrException);
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/cg/admin/CGEnterprise.aspx");
                page = site.ClickLink(page, page.LinkIn("DataList1", company, "lbDel"));
                Assert.False(page.IsServerError, page.Html);
                Assert.DoesNotContain(company, page.Html);
            }
            Assert.Equal(0, new CgEnterprise().Select(Cg.Dep).Ds.Tables[0].Select("company='" + company + "'").Length);
        }
    }
}
