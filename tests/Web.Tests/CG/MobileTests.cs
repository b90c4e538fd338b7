using System.Text.RegularExpressions;
using CG.BLL;
using Xunit;

namespace Web.Tests.CG
{
    /// <summary>The procurement pages on the phone (m/cg).</summary>
    [Collection("Site")]
    public class CgMobileTests
    {
        public CgMobileTests()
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

        /// <summary>The applicant writes an application with one line on the phone and submits it to the reviewer.</summary>
        [Fact]
        public void ApplicationIsWrittenAndSubmitted()
        {
            string title = Base.Unique("申请"), item = Base.Unique("电脑");
            string id;
            using (Site site = Cg.Mobile(Cg.Applicant))
            {
                Page page = site.Click(site.Get("/m/cg/application/Application.aspx"), "btAddTitle", Cg.Values("tbTitle", title));
                id = Regex.Match(page.Html, "<span id=\"lbIouid\">([^<]+)</span>").Groups[1].Value;
                Assert.StartsWith("cg-", id);
                page = site.Click(page, "btTijiao", Cg.Values("tbProject", item, "tbNumber", "2", "ddlUnit", "台", "tbPrice", "1500", "tbUser", "使用人"));
                Assert.Contains(item, page.Html);
                Assert.Contains("<span id=\"lbCount\">3000</span>", page.Html);
                page = site.Click(page, "btCheck");
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal("/m/cg/application/ApplicationSearch.aspx", page.Url.AbsolutePath);
            }
            Assert.Equal("待审核", new CGApplication().GetState(id));
            Assert.Equal(title, Cg.App(id)["title"].ToString());
            Assert.Equal(new[] { Cg.Reviewer + " 待审核" }, Cg.Checks(id, "申请"));
        }

        /// <summary>The rule: an application without lines (amount 0) is not submitted.</summary>
        [Fact]
        public void ApplicationWithoutAmountIsRefused()
        {
            using (Site site = Cg.Mobile(Cg.Applicant))
            {
                Page page = site.Click(site.Get("/m/cg/application/Application.aspx"), "btAddTitle", Cg.Values("tbTitle", Base.Unique("空")));
                string id = Regex.Match(page.Html, "<span id=\"lbIouid\">([^<]+)</span>").Groups[1].Value;
                page = site.Click(page, "btCheck");
                Assert.Contains("采购预估金额须大于0。", page.Alerts);
                Assert.Equal("编辑", new CGApplication().GetState(id));
            }
        }

        /// <summary>My applications: one opens with its lines and check trail.</summary>
        [Fact]
        public void MyApplicationShowsTrail()
        {
            string id = Cg.Submitted(3000);
            using (Site site = Cg.Mobile(Cg.Applicant))
            {
                Page page = site.Get("/m/cg/application/ApplicationSearch.aspx");
                page = site.ClickLink(page, page.LinkIn("dlShow", id, "lbtShow"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains(Cg.App(id)["title"].ToString(), page.Html);
                Assert.Contains("等待" + new CGCheck().Select(id, "申请").Rows[0]["checkername"] + "审核", page.Html);
            }
        }

        /// <summary>A draft (编辑) can be deleted from my applications.</summary>
        [Fact]
        public void DraftIsDeleted()
        {
            CGApplication app = new CGApplication();
            string id = app.GetCgId();
            Assert.Null(app.InsApplication(id, Cg.Applicant, "申请人", Cg.Dep, Base.Unique("草稿"), System.DateTime.Now).StrException);
            using (Site site = Cg.Mobile(Cg.Applicant))
            {
                Page page = site.Get("/m/cg/application/ApplicationSearch.aspx");
                page = site.ClickLink(page, page.LinkIn("dlShow", id, "lbtShow"));
                page = site.Click(page, "btDel");
                Assert.False(page.IsServerError, page.Html);
                Assert.DoesNotContain(id, page.Html);
            }
            Assert.Equal(0, app.SelectApplicationAppIouid(id).Ds.Tables[0].Rows.Count);
        }

        /// <summary>The reviewer passes an application at or above the quota on the phone: it goes on to the approver.</summary>
        [Fact]
        public void ReviewPassesToApprover()
        {
            string id = Cg.Submitted(8000);
            using (Site site = Cg.Mobile(Cg.Reviewer))
            {
                site.DecideMobile("/m/cg/application/ApplicationCheck.aspx", id, "审核通过");
            }
            Assert.Equal("待审批", new CGApplication().GetState(id));
            Assert.Equal(new[] { Cg.Reviewer + " 审核通过", Cg.Reviewer + " 待审批" }, Cg.Checks(id, "申请"));
        }

        /// <summary>The approver approves an application waiting for them.</summary>
        [Fact]
        public void ApproverApproves()
        {
            string id = Cg.Waiting("申请", Cg.Reviewer);
            using (Site site = Cg.Mobile(Cg.Reviewer))
            {
                site.DecideMobile("/m/cg/application/ApplicationCheck2.aspx", id, "审批通过");
            }
            Assert.Equal("审批通过", new CGApplication().GetState(id));
            Assert.Equal(new[] { Cg.Reviewer + " 审批通过" }, Cg.Checks(id, "申请"));
        }

        /// <summary>Shared approval: another approver takes over an application waiting for someone else (转审) and approves it.</summary>
        [Fact]
        public void SharedApprovalTakesOverApplication()
        {
            Cg.Share("是");
            string other = Base.Unique("X");
            string id = Cg.Waiting("申请", other);
            using (Site site = Cg.Mobile(Cg.Reviewer))
            {
                site.DecideMobile("/m/cg/application/ApplicationCheck2All.aspx", id, "审批通过");
            }
            Assert.Equal("审批通过", new CGApplication().GetState(id));
            Assert.Equal(new[] { other + " 转审", Cg.Reviewer + " 审批通过" }, Cg.Checks(id, "申请"));
        }

        /// <summary>Another approver takes over a bid waiting for someone else and approves it.</summary>
        [Fact]
        public void SharedApprovalTakesOverBid()
        {
            Cg.Share("是");
            string other = Base.Unique("X");
            string id = Cg.Waiting("竞争性采购", other);
            using (Site site = Cg.Mobile(Cg.Reviewer))
            {
                site.DecideMobile("/m/cg/bid/BidCheck2all.aspx", id, "审批通过");
            }
            Assert.Equal("审批通过", BidState(id));
            Assert.Equal(new[] { other + " 转审", Cg.Reviewer + " 审批通过" }, Cg.Checks(id, "竞争性采购"));
        }

        /// <summary>Another approver takes over a contract waiting for someone else and approves it.</summary>
        [Fact]
        public void SharedApprovalTakesOverContract()
        {
            Cg.Share("是");
            string other = Base.Unique("X");
            string id = Cg.Waiting("合同", other);
            using (Site site = Cg.Mobile(Cg.Reviewer))
            {
                site.DecideMobile("/m/cg/contract/ContractCheck2all.aspx", id, "审批通过");
            }
            Assert.Equal("审批通过", ContractState(id));
            Assert.Equal(new[] { other + " 转审", Cg.Reviewer + " 审批通过" }, Cg.Checks(id, "合同"));
        }

        /// <summary>The rule of the shared pages: with shared approval off they refuse (您没有查看权限。).</summary>
        [Fact]
        public void SharedPagesRefuseWhenNotShared()
        {
            Cg.Share("否");
            using (Site site = Cg.Mobile(Cg.Reviewer))
            {
                foreach (string url in new[] { "/m/cg/application/ApplicationCheck2All.aspx", "/m/cg/bid/BidCheck2all.aspx", "/m/cg/contract/ContractCheck2all.aspx" })
                {
                    Assert.Contains("您没有查看权限。", site.Get(url).Alerts);
                }
            }
        }

        /// <summary>The same rule: with shared approval off the shared bid and contract pages list no waiting item.</summary>
        [Fact]
        public void SharedPagesListNothingWhenNotShared()
        {
            Cg.Share("否");
            string bid = Cg.Waiting("竞争性采购", Base.Unique("X")), contract = Cg.Waiting("合同", Base.Unique("X"));
            using (Site site = Cg.Mobile(Cg.Reviewer))
            {
                Assert.DoesNotContain(bid, site.Get("/m/cg/bid/BidCheck2all.aspx").Html);
                Assert.DoesNotContain(contract, site.Get("/m/cg/contract/ContractCheck2all.aspx").Html);
            }
        }

        /// <summary>The role gate: staff without the page's role are refused and shown no list.</summary>
        [Fact]
        public void CheckPagesRefuseStaffWithoutRole()
        {
            string id = Cg.Submitted(3000);
            using (Site site = Cg.Mobile(Cg.Applicant))
            {
                foreach (string url in new[] { "/m/cg/application/ApplicationCheck.aspx", "/m/cg/application/ApplicationCheck2.aspx",
                    "/m/cg/bid/BidCheck2.aspx", "/m/cg/contract/ContractCheck.aspx", "/m/cg/contract/ContractCheck2.aspx" })
                {
                    Page page = site.Get(url);
                    Assert.Contains(page.Alerts, a => a == "您没有审核权限。" || a == "您没有审批权限。");
                    Assert.Empty(page.Rows("dlShow"));
                }
            }
            Assert.Equal("待审核", new CGApplication().GetState(id));
        }

        /// <summary>The reviewer's record lists an application they were asked to check, with its trail.</summary>
        [Fact]
        public void ReviewerRecordListsApplication()
        {
            string id = Cg.Submitted(3000);
            using (Site site = Cg.Mobile(Cg.Reviewer))
            {
                Page page = site.Get("/m/cg/application/ApplicationCheckSearch.aspx?t=1");
                page = site.ClickLink(page, page.LinkIn("dlShow", id, "lbtShow"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains("<span id=\"lbAppiouid\">" + id + "</span>", page.Html);
                Assert.Contains("<span id=\"lbState\">待审核</span>", page.Html);
            }
        }

        /// <summary>The bid approver approves a bid waiting for them.</summary>
        [Fact]
        public void BidApproverApproves()
        {
            string id = Cg.Waiting("竞争性采购", Cg.Reviewer);
            using (Site site = Cg.Mobile(Cg.Reviewer))
            {
                site.DecideMobile("/m/cg/bid/BidCheck2.aspx", id, "审批通过");
            }
            Assert.Equal("审批通过", BidState(id));
            Assert.Equal(new[] { Cg.Reviewer + " 审批通过" }, Cg.Checks(id, "竞争性采购"));
        }

        /// <summary>The reviewer's bid record lists a bid they checked.</summary>
        [Fact]
        public void BidRecordListsBid()
        {
            string id = Cg.Waiting("竞争性采购", Cg.Reviewer, "待审核");
            using (Site site = Cg.Mobile(Cg.Reviewer))
            {
                Page page = site.Get("/m/cg/bid/BidCheckSearch.aspx?t=1");
                page = site.ClickLink(page, page.LinkIn("dlShow", id, "lbtShow"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains("<span id=\"lbTitle\">招标" + id + "</span>", page.Html);
            }
        }

        /// <summary>The contract reviewer passes a contract: it goes on to the contract approver.</summary>
        [Fact]
        public void ContractReviewPassesToApprover()
        {
            string id = Cg.Waiting("合同", Cg.Reviewer, "待审核");
            using (Site site = Cg.Mobile(Cg.Reviewer))
            {
                site.DecideMobile("/m/cg/contract/ContractCheck.aspx", id, "审核通过");
            }
            Assert.Equal("待审批", ContractState(id));
            Assert.Equal(new[] { Cg.Reviewer + " 审核通过", Cg.Reviewer + " 待审批" }, Cg.Checks(id, "合同"));
        }

        /// <summary>The contract approver approves a contract waiting for them.</summary>
        [Fact]
        public void ContractApproverApproves()
        {
            string id = Cg.Waiting("合同", Cg.Reviewer);
            using (Site site = Cg.Mobile(Cg.Reviewer))
            {
                site.DecideMobile("/m/cg/contract/ContractCheck2.aspx", id, "审批通过");
            }
            Assert.Equal("审批通过", ContractState(id));
            Assert.Equal(new[] { Cg.Reviewer + " 审批通过" }, Cg.Checks(id, "合同"));
        }

        /// <summary>The reviewer's contract record lists a contract they were asked to check.</summary>
        [Fact]
        public void ContractRecordListsContract()
        {
            string id = Cg.Waiting("合同", Cg.Reviewer, "待审核");
            using (Site site = Cg.Mobile(Cg.Reviewer))
            {
                Page page = site.Get("/m/cg/contract/ContractCheckSearch.aspx?t=1");
                page = site.ClickLink(page, page.LinkIn("dlShow", id, "lbtShow"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains("<span id=\"lbTitle\">合同" + id + "</span>", page.Html);
            }
        }
    }
}
