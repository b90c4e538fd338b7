using System;
using System.Linq;
using System.Text;
using CG.BLL;
using Xunit;

namespace Web.Tests.CG
{
    /// <summary>Bid result, suppliers, implementation and audit.</summary>
    [Collection("Site")]
    public class ImplementationTests
    {
        public ImplementationTests()
        {
            Cg.Ensure();
        }

        /// <summary>An approved bid gets its result; 完成 needs the award notice, then the bid waits for its contract.</summary>
        [Fact]
        public void BidResultIsRecorded()
        {
            string id = Cg.Processing("竞争性采购", "是");
            Assert.Null(new CGBidlist().InsBidList(id, "招标" + id, Cg.Buyer, "采购人", Cg.Dep, "审批通过").StrException);
            string winner = Base.Unique("中标");
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Get("/cg/show/bid/Bid.aspx");
                Assert.Contains("BidEdit2.aspx?iouid=" + id, page.Html);
                page = site.Get("/cg/show/bid/BidEdit2.aspx?iouid=" + id);
                var result = Cg.Values("tbBiddatestar", "2024-01-02", "tbBidopendate", "2024-01-20", "tbWinbider", winner, "tbWinbidprice", "2800", "ddlState", "完成");
                Page refused = site.Click(page, "btAddNotice", result);
                Assert.Contains("请上传成交（中标）通知书。", refused.Alerts);
                page = site.Upload(page, "btAddNotice", "FileUpload2", "award.pdf", Encoding.ASCII.GetBytes("%PDF-1.4 award"), result);
                Assert.False(page.IsServerError, page.Html);
                Assert.EndsWith("/cg/show/contract/Contract.aspx", page.Url.AbsolutePath);
                Assert.NotEqual(-1, page.RowOf("gvBid", id));
            }
            var bid = new CGBidlist().SelectBidList(id).Ds.Tables[0].Rows[0];
            Assert.Equal("完成", bid["state"].ToString());
            Assert.Equal(winner, bid["winbider"].ToString());
            Assert.Contains("award.pdf", bid["winattachment"].ToString());
        }

        /// <summary>The notice of an approved bid is saved (保存) while the winning price is still unknown.</summary>
        [Fact]
        public void BidNoticeIsSavedBeforePrice()
        {
            string id = Cg.Processing("竞争性采购", "是");
            Assert.Null(new CGBidlist().InsBidList(id, "招标" + id, Cg.Buyer, "采购人", Cg.Dep, "审批通过").StrException);
            string notice = Base.Unique("N");
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Get("/cg/show/bid/BidEdit2.aspx?iouid=" + id);
                page = site.Click(page, "btAddNotice", Cg.Values("tbBidnoticeid", notice, "ddlState", "审批通过"));
                Assert.DoesNotContain("成交金额不是数字", page.Alerts);
            }
            Assert.Equal(notice, new CGBidlist().SelectBidList(id).Ds.Tables[0].Rows[0]["bidnoticeid"].ToString());
        }

        /// <summary>The buyer registers a supplier for the department, a second one of the same name is refused, the first is edited.</summary>
        [Fact]
        public void SupplierIsRegisteredAndEdited()
        {
            string company = Base.Unique("供应商");
            var values = Cg.Values("tbCompany", company, "tbCompanyid", Base.Unique("C"), "tbContacts", "张三", "tbTel", "12345678");
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Click(site.Get("/cg/show/contract/enterprise.aspx"), "btAddBidagent", values);
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains(company, page.Html);
                values["tbCompanyid"] = Base.Unique("C");
                Assert.Contains("供应商名称或信用代码已经存在，不可添加。", site.Click(page, "btAddBidagent", values).Alerts);
                page = site.ClickLink(page, page.LinkIn("DataList1", company, "lbtSelect"));
                Assert.Equal(company, page.Field("tbCompanyEdit"));
                page = site.Click(page, "btEdit", Cg.Values("tbContactsEdit", "李四"));
                Assert.False(page.IsServerError, page.Html);
            }
            var rows = new CgEnterprise().Select(Cg.Dep).Ds.Tables[0].Select("company='" + company + "'");
            Assert.Equal("李四", Assert.Single(rows)["contacts"].ToString());
        }

        /// <summary>A project without maintenance is finished from PmList: project and application 完成.</summary>
        [Fact]
        public void ProjectIsFinished()
        {
            string id = Cg.Signed();
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Get("/cg/show/pm/PmList.aspx");
                page = site.Click(page, page.BoxIn("gvShow", id, "BtWancheng"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal(-1, site.Get("/cg/show/pm/PmList.aspx").RowOf("gvShow", id));
            }
            Assert.Equal("完成", new CGApplication().GetState(id));
        }

        /// <summary>A contract that needs acceptance (验收) cannot be finished from PmList.</summary>
        [Fact]
        public void ProjectNeedingAcceptanceHasNoFinish()
        {
            string id = Cg.Signed(checkstate: "是");
            using (Site site = Base.Staff(Cg.Buyer))
            {
                string row = site.Get("/cg/show/pm/PmList.aspx").Rows("gvShow").First(r => r.Contains(id));
                Assert.DoesNotContain("BtWancheng", row);
            }
        }

        /// <summary>The buyer adds an implementation entry (PmAdd), edits it with an attachment (PmEdit, PmAtt) and reads it on PmView.</summary>
        [Fact]
        public void ImplementationEntryIsLogged()
        {
            string id = Cg.Signed();
            string title = Base.Unique("到货");
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Get("/cg/show/pm/Pm.aspx?iouid=" + id);
                page = site.ClickLink(page, "LinkButton2");
                Assert.EndsWith("/cg/show/pm/PmAdd.aspx", page.Url.AbsolutePath);
                Assert.Contains("没有标题。", site.Click(page, "btAddNotice", Cg.Values("tbTitle", " ", "HiddenField1", "x")).Alerts);
                page = site.Click(page, "btAddNotice", Cg.Values("tbTitle", title, "HiddenField1", "已到货验收"));
                Assert.False(page.IsServerError, page.Html);
                page = site.Select(page, "GridView1", title);
                Assert.Contains("已到货验收", page.Html);
                page = site.Click(page, "BtEdit");
                page = site.Click(page, "BtGoAtt", Cg.Values("tbTitle", title + "改", "HiddenField1", "已到货验收"));
                Assert.EndsWith("/cg/show/pm/PmAtt.aspx", page.Url.AbsolutePath);
                page = site.Upload(page, "BtUpload", "FileUpload2", "arrival.pdf", Encoding.ASCII.GetBytes("%PDF-1.4 arrival"));
                page = site.Click(page, "BtAttAdd");
                page = site.Select(site.Get("/cg/show/pm/PmView.aspx?iouid=" + id), "GridView1", title + "改");
                Assert.Contains("已到货验收", page.Html);
                Assert.Contains("arrival.pdf", page.Html);
            }
        }

        /// <summary>
        /// A contract with audit, accepted (验收合格; acceptance is older only, so in-process, and shown on
        /// PmCheckView), gets its audit result; an audit amount below the payment plan is refused.
        /// </summary>
        [Fact]
        public void AuditResultIsRecorded()
        {
            string id = Cg.Signed(checkstate: "是", audit: "是");
            Assert.NotEqual("", new CGPmCheck().Ins(id, "合同" + id, "", "", 2900, DateTime.Today, "验收合格", DateTime.Today.AddYears(1), Cg.Buyer, "采购人"));
            Assert.Null(new CgPayPlan().Ins(id, "合同" + id, 1, 2800, "付至100%", DateTime.Today).StrException);
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Assert.Contains("验收合格", site.Get("/cg/show/pm/PmCheckView.aspx?iouid=" + id).Html);
                Page page = site.Select(site.Get("/cg/show/audit/AuditAdd.aspx"), "gvShow", id);
                Assert.Contains("2900", page.Html);
                var audit = Cg.Values("TbAuditprice", "2700", "TbAuditDate", DateTime.Today.ToString("yyyy-MM-dd"));
                Assert.Contains("付款计划金额大于审计金额，请先修改付款计划。", site.Click(page, "btAddNotice", audit).Alerts);
                audit["TbAuditprice"] = "2850";
                page = site.Upload(page, "btAddNotice", "FileUpload1", "audit.pdf", Encoding.ASCII.GetBytes("%PDF-1.4 audit"), audit);
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal(-1, page.RowOf("gvShow", id));
            }
            Assert.Equal(2850m, new CGAudit().GetAuditPrice(id));
            Assert.Contains("audit.pdf", new CGAudit().Select(id).Rows[0]["attachment"].ToString());
        }
    }
}
