using System;
using System.Text;
using CG.BLL;
using Xunit;

namespace Web.Tests.CG
{
    /// <summary>Competitive purchase and contract.</summary>
    [Collection("Site")]
    public class BidContractTests
    {
        public BidContractTests()
        {
            Cg.Ensure();
        }

        private static string BidState(string id)
        {
            return new CGBidlist().SelectBidList(id).Ds.Tables[0].Rows[0]["state"].ToString();
        }

        private static string ContractState(string id)
        {
            return new CGContract().Select(id).Rows[0]["state"].ToString();
        }

        /// <summary>
        /// The buyer opens a bid, registers an agency, submits the plan; the reviewer passes it
        /// (mobile BidCheck1, the desktop page runs the licence check) and the approver approves it.
        /// </summary>
        [Fact]
        public void BidIsOpenedReviewedAndApproved()
        {
            string id = Cg.Processing("竞争性采购", "是");
            string agency = Base.Unique("代理");
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Select(site.Get("/cg/show/bid/Bid.aspx"), "GridView2", id);
                Assert.Contains("/cg/show/bid/BidEdit1.aspx", page.Url.AbsolutePath);
                Assert.Equal("竞争性采购中", new CGApplication().GetState(id));
                Assert.Equal("编辑", BidState(id));
                page = site.Get("/cg/show/bid/BidAgentAdd.aspx?type=bid&iouid=" + id);
                page = site.Click(page, "btAddBidagent", Cg.Values("tbCompany", agency, "tbCompanyid", Base.Unique("C"), "tbContacts", "联系人", "tbTel", "12345678"));
                Assert.False(page.IsServerError, page.Html);
                page = site.Get("/cg/show/bid/BidEdit1.aspx?iouid=" + id);
                page = site.Click(page, "btAddNotice", Cg.Values("tbTitle", "招标" + id, "ddlBidagent", agency, "ddlState", "待审核"));
                Assert.False(page.IsServerError, page.Html);
            }
            Assert.Equal("待审核", BidState(id));
            Assert.Equal(agency, new CGBidlist().SelectBidList(id).Ds.Tables[0].Rows[0]["bidagent"].ToString());
            using (Site site = Base.Staff(Cg.Reviewer))
            {
                Page page = site.Get("/m/cg/bid/BidCheck1.aspx");
                page = site.ClickLink(page, page.LinkIn("dlShow", id, "lbtShow"));
                page = site.Click(page, "btTijiao", Cg.Values("rblAudited", "审核通过"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal("待审批", BidState(id));
                site.Decide("/cg/show/bid/BidCheck2.aspx", id, "审批通过");
            }
            Assert.Equal("审批通过", BidState(id));
            Assert.Equal(new[] { Cg.Reviewer + " 审核通过", Cg.Reviewer + " 审批通过" }, Cg.Checks(id, "竞争性采购"));
        }

        /// <summary>A bid link whose record is gone opens the form instead of failing.</summary>
        [Fact]
        public void BidEditOfUnknownBidOpens()
        {
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Get("/cg/show/bid/BidEdit1.aspx?iouid=" + Base.Unique("X"));
                Assert.False(page.IsServerError, page.Html);
            }
        }

        /// <summary>A contract for a direct purchase is written, submitted, reviewed and approved.</summary>
        [Fact]
        public void ContractIsWrittenReviewedAndApproved()
        {
            string id = Cg.Processing("直采", "是");
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Select(site.Get("/cg/show/contract/Contract.aspx"), "gvBidNot", id);
                Assert.Contains("/cg/show/contact/ContractEdit1.aspx", page.Url.AbsolutePath);
                Assert.Equal("编辑", ContractState(id));
                page = site.Click(page, "btAddNotice", Cg.Values("tbConname", "合同" + id, "tbCompany", Base.Unique("供应商"),
                    "tbPrice", "3000", "RblFixedPrice", "是", "rblCheckstate", "否", "RblAudit", "否", "ddlState", "待审核"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal("待审核", ContractState(id));
                Assert.Equal("3000", new CGContract().Select(id).Rows[0]["price"].ToString().Split('.')[0]);
            }
            using (Site site = Base.Staff(Cg.Reviewer))
            {
                site.Decide("/cg/show/contact/ContractCheck.aspx", id, "审核通过");
                Assert.Equal("待审批", ContractState(id));
                site.Decide("/cg/show/contract/ContractCheck2.aspx", id, "审批通过");
            }
            Assert.Equal("审批通过", ContractState(id));
            Assert.Equal(new[] { Cg.Reviewer + " 审核通过", Cg.Reviewer + " 审批通过" }, Cg.Checks(id, "合同"));
        }

        /// <summary>A payment date that is no date is refused with a message, and nothing is planned.</summary>
        [Fact]
        public void PaymentWithBadDateIsRefused()
        {
            string id = Cg.Processing("直采", "是");
            CGContract contract = new CGContract();
            Assert.Null(contract.InsContract(id, "合同" + id, 0, "", Cg.Buyer, "采购人", "编辑", Cg.Dep, "").StrException);
            Assert.Null(contract.Up("合同" + id, Base.Unique("供应商"), "", "", "", "", "", "", "否", "否", 3000, Cg.Buyer, "采购人", "编辑", id, Cg.Dep, "是").StrException);
            Assert.Null(contract.Up1(id, "审批通过").StrException);
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Get("/cg/show/contact/ContractEdit2.aspx?iouid=" + id);
                page = site.Click(page, "btAddPay", Cg.Values("tbPayDate", "2024-02-30", "tbPrice", "100%"));
                Assert.Contains("付款日期格式不正确。", page.Alerts);
            }
            Assert.Equal(0m, new CgPayPlan().GetSumPrice(id));
        }

        /// <summary>Signing needs the full payment plan and the signed file; then the contract goes to 项目实施.</summary>
        [Fact]
        public void ApprovedContractIsSigned()
        {
            string id = Cg.Processing("直采", "是");
            CGContract contract = new CGContract();
            Assert.Null(contract.InsContract(id, "合同" + id, 0, "", Cg.Buyer, "采购人", "编辑", Cg.Dep, "").StrException);
            Assert.Null(contract.Up("合同" + id, Base.Unique("供应商"), "", "", "", "", "", "", "否", "否", 3000, Cg.Buyer, "采购人", "编辑", id, Cg.Dep, "是").StrException);
            Assert.Null(contract.Up1(id, "审批通过").StrException);
            string today = DateTime.Today.ToString("yyyy-MM-dd");
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Get("/cg/show/contact/ContractEdit2.aspx?iouid=" + id);
                page = site.Click(page, "btAddPay", Cg.Values("tbPayDate", today, "tbPrice", "100%"));
                page = site.ClickLink(page, "ddlState", Cg.Values("ddlState", "完成"));
                var sign = Cg.Values("ddlState", "完成", "tbSigndate", today, "tbEnddate", DateTime.Today.AddYears(1).ToString("yyyy-MM-dd"), "tbSignname", "签约人");
                Page refused = site.Click(page, "btAddNotice", sign);
                Assert.Contains("请上传正式合同。", refused.Alerts);
                Assert.Equal("审批通过", ContractState(id));
                page = site.Upload(page, "btAddNotice", "FileUpload1", "signed.pdf", Encoding.ASCII.GetBytes("%PDF-1.4 signed"), sign);
                Assert.False(page.IsServerError, page.Html);
            }
            Assert.Equal("项目实施", ContractState(id));
            Assert.Equal("合同" + id, new CGPmlist().GetConName(id));
            Assert.Contains("signed.pdf", contract.Select(id).Rows[0]["attachment"].ToString());
        }
    }
}
