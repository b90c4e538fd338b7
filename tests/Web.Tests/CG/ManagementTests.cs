using System;
using System.Linq;
using CG.BLL;
using GARTATRO.BLL;
using Xunit;

namespace Web.Tests.CG
{
    /// <summary>Re-assigning, payables, the desk and the admin overview.</summary>
    [Collection("Site")]
    public class ManagementTests
    {
        public ManagementTests()
        {
            Cg.Ensure();
        }

        /// <summary>The buyer hands a bid in progress to another buyer of the department: application and bid follow.</summary>
        [Fact]
        public void ProcurementIsHandedOver()
        {
            string other = Base.NewStaff(department: Cg.Dep);
            Assert.Null(new CGPermissioncCategories().Ins(other, "采购", Cg.Dep).StrException);
            string id = Cg.Processing("竞争性采购", "是");
            Assert.Null(new CGBidlist().InsBidList(id, "招标" + id, Cg.Buyer, "采购人", Cg.Dep, "编辑").StrException);
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Get("/cg/show/application/ChangeManager1.aspx");
                page = site.Click(page, "btSqgl", Cg.Values(page.BoxIn("GridView1", id), "on", "ddlSqgl", other));
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal(-1, page.RowOf("GridView1", id));
            }
            Assert.Equal(other, Cg.App(id)["manager"].ToString());
            Assert.Equal(other, new CGBidlist().SelectBidList(id).Ds.Tables[0].Rows[0]["manager"].ToString());
        }

        /// <summary>A signed contract with a plan due today shows on PaySearch as owed in full.</summary>
        [Fact]
        public void PayablesAreListed()
        {
            string id = Cg.Signed();
            Assert.Null(new CgPayPlan().Ins(id, "合同" + id, 1, 3000, "付至100%", DateTime.Today).StrException);
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Click(site.Get("/cg/show/pay/PaySearch.aspx"), "btQuery2", Cg.Values("tbApp", Cg.App(id)["title"].ToString()));
                Assert.False(page.IsServerError, page.Html);
                string row = page.Rows("GridView1").Single(r => r.Contains(id));
                Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(row, ">3000(\\.0+)?<").Count);
            }
        }

        /// <summary>A new buyer's desk counts an approved application of the department and a bid being edited.</summary>
        [Fact]
        public void DeskCountsPendingWork()
        {
            string dep = Base.Unique("部门");
            Assert.Null(new LSDepartment().Ins(dep).StrException);
            string buyer = Base.NewStaff(department: dep);
            Assert.Null(new CGPermissioncCategories().Ins(buyer, "采购", dep).StrException);
            Assert.Null(new LSPermission().Ins(buyer, "采购", dep).StrException);
            CGApplication app = new CGApplication();
            string id = app.GetCgId();
            Assert.Null(app.InsApplication(id, Cg.Applicant, "申请人", dep, Base.Unique("项目"), DateTime.Now).StrException);
            Assert.Null(app.UpdateApplicationIouid(id, "审批通过").StrException);
            Assert.Null(new CGBidlist().InsBidList(Base.Unique("B"), "招标", buyer, "采购人", dep, "编辑").StrException);
            using (Site site = Base.Staff(buyer))
            {
                Page page = site.Get("/cg/show/Desk.aspx");
                Assert.Contains("<span id=\"lbAppprocessingnumber\">1</span>", page.Html);
                Assert.Contains("<span id=\"lbBid\">1</span>", page.Html);
            }
        }

        /// <summary>The admin finds a procurement on CgList and deletes it with its contract; one with payments cannot be deleted.</summary>
        [Fact]
        public void AdminDeletesProcurement()
        {
            string paid = Cg.Signed();
            Assert.Null(new CGPay().Ins(paid, "合同" + paid, Cg.Dep, "常规支付", 1, DateTime.Today, 3000, "计划", Cg.Buyer, "采购人", "").StrException);
            string id = Cg.Signed();
            Assert.Null(new CGSystem().InsYears(DateTime.Today.Year.ToString()).StrException);
            using (Site site = Base.Admin())
            {
                Page page = site.Click(site.Get("/cg/admin/CgList/CgList.aspx"), "btQuery2", Cg.Values("ddlYears", DateTime.Today.Year.ToString()));
                Page refused = site.Click(site.Select(page, "GridView1", paid), "btDel");
                Assert.Contains("已经存在支付记录，项目不可删除", refused.Alerts);
                page = site.Click(site.Select(page, "GridView1", id), "btDel");
                Assert.False(page.IsServerError, page.Html);
            }
            Assert.Equal(0, new CGApplication().SelectApplicationAppIouid(id).Ds.Tables[0].Rows.Count);
            Assert.Equal(0, new CGContract().Select(id).Rows.Count);
            Assert.Equal(1, new CGApplication().SelectApplicationAppIouid(paid).Ds.Tables[0].Rows.Count);
        }

        /// <summary>The module menu follows the roles: buying for the buyer, paying and quotas for finance, neither for the applicant.</summary>
        [Fact]
        public void MenuFollowsRoles()
        {
            Func<string, string> menu = staff =>
            {
                using (Site site = Base.Staff(staff)) return site.Get("/navigation/cg/show/Left.aspx").Html;
            };
            string buyer = menu(Cg.Buyer), finance = menu(Cg.Finance()), applicant = menu(Cg.Applicant);
            Assert.Contains("/cg/show/pay/PayAdd.aspx", buyer);
            Assert.DoesNotContain("/cg/show/pay/Pay.aspx", buyer);
            Assert.Contains("/cg/show/pay/Pay.aspx", finance);
            Assert.Contains("/cg/show/quota/QuotaAllocation.aspx", finance);
            Assert.DoesNotContain("/cg/show/pay/", applicant);
        }
    }
}
