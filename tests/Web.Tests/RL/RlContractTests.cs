using System;
using System.Text;
using RL.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>Labour contracts.</summary>
    [Collection("Site")]
    public class RlContractTests
    {
        private static readonly byte[] Pdf = Encoding.ASCII.GetBytes("%PDF-1.4\n1 0 obj<<>>endobj\ntrailer<<>>\n%%EOF\n");

        public RlContractTests()
        {
            Rl.Ready();
        }

        private static Page Found(Site site, string id)
        {
            Page page = Hr.Open(site, "/rl/admin/LContract.aspx");
            return Hr.Fine(site.Click(page, "btChaStaff", Hr.Values("tbAddStaff", id)));
        }

        /// <summary>
        /// A contract with its PDF is added for a staff member found on LContract; the 有效 query
        /// lists it and not an expired one; its file downloads; print preview shows it; it is deleted.
        /// </summary>
        [Fact]
        public void ContractAddedWithPdfQueriedDownloadedPrintedDeleted()
        {
            string id = Rl.Person(), number = "HT" + id, old = "OLD" + id;
            Hr.Ok(new RLContract().InsContract(id, "员工" + id, "单位", old, new DateTime(2015, 1, 1), new DateTime(2018, 1, 1), "", "2015", ""));
            using (Site site = Base.Admin())
            {
                Page page = site.Upload(Found(site, id), "btAddContract", "FileUpload1", "ht.pdf", Pdf, Hr.Values("rblStaff", id,
                    "tbAddContractid", number, "tbAddContractname", "单位" + id, "tbAddstar", "2024-01-01", "tbAddEnd", "2099-12-31", "strAddNote", "三年"));
                Assert.Contains("员工" + id + "添加成功。", Hr.Fine(page).Html);
                Assert.Equal("单位" + id, Hr.Scalar("SELECT contractname FROM rl_contract WHERE contractid=@p0", number));

                page = Hr.Fine(site.Click(page, "btSelect0", Hr.Values("tbStaff", id, "rblState", "有效")));
                Assert.Contains(number, page.Html);
                Assert.DoesNotContain(old, page.Html);
                Assert.StartsWith("%PDF", Hr.ClickRow(site, page, number, "LinkButton1").Html);
                Assert.Contains(number, Hr.Fine(site.Click(page, "btPrintView")).Html);

                page = Hr.Fine(site.Click(page, "btDelAll", Hr.Values(Hr.Box(page, number), "on")));
                Assert.DoesNotContain(number, page.Html);
            }
            Assert.Equal(0, Hr.Count("SELECT COUNT(*) FROM rl_contract WHERE contractid=@p0", number));
        }

        /// <summary>全选 ticks every listed contract, so 删除选中 then deletes them all.</summary>
        [Fact]
        public void SelectAllThenDeleteTakesEveryContract()
        {
            string id = Rl.Person();
            Hr.Ok(new RLContract().InsContract(id, "员工" + id, "单位", "HT" + id, new DateTime(2020, 1, 1), new DateTime(2090, 1, 1), "", "2020", ""));
            using (Site site = Base.Admin())
            {
                Page page = Hr.Fine(site.Click(Hr.Open(site, "/rl/admin/LContract.aspx"), "btSelect0", Hr.Values("tbStaff", id, "rblState", "有效")));
                string all = Hr.Box(page, "全选", "CheckBox2");
                page = Hr.Fine(site.ClickLink(page, all, Hr.Values(all, "on")));
                Hr.Fine(site.Click(page, "btDelAll"));
            }
            Assert.Equal(0, Hr.Count("SELECT COUNT(*) FROM rl_contract WHERE staffid=@p0", id));
        }

        /// <summary>A contract needs a staff member found first, a number, and a number not used before.</summary>
        [Fact]
        public void ContractNeedsStaffAndNewNumber()
        {
            string id = Rl.Person(), number = "HT" + id;
            Hr.Ok(new RLContract().InsContract(id, "员工" + id, "单位", number, new DateTime(2020, 1, 1), new DateTime(2030, 1, 1), "", "2020", ""));
            using (Site site = Base.Admin())
            {
                var values = Hr.Values("tbAddContractname", "单位", "tbAddstar", "2024-01-01", "tbAddEnd", "2026-12-31");
                Assert.Contains("请先查询员工。", Hr.Fine(site.Click(Hr.Open(site, "/rl/admin/LContract.aspx"), "btAddContract", values)).Alerts);
                Page page = Found(site, id);
                values["tbAddContractid"] = "";
                Assert.Contains("请输入合同号。", Hr.Fine(site.Click(page, "btAddContract", values)).Alerts);
                values["tbAddContractid"] = number;
                Assert.Contains("合同编号已存在，请重新编号。", Hr.Fine(site.Click(page, "btAddContract", values)).Alerts);
            }
            Assert.Equal(1, Hr.Count("SELECT COUNT(*) FROM rl_contract WHERE staffid=@p0", id));
        }
    }
}
