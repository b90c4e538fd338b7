using System.Text;
using RL.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>RL on the phone: m/rl/RLView.aspx.</summary>
    [Collection("Site")]
    public class RlMobileTests
    {
        public RlMobileTests()
        {
            Rl.Ready();
        }

        /// <summary>m/rl/RLView.aspx: staff logged in on the phone see their own file, appraisal and contract, and download the contract's PDF.</summary>
        [Fact]
        public void StaffSeesOwnFileAndDownloadsContractOnPhone()
        {
            string id = Rl.Person(), number = "HT" + id;
            Hr.Ok(new RLAssess().InsAssess(id, "2021", "合格"));
            using (Site admin = Base.Admin())
            {
                Page page = Hr.Fine(admin.Click(Hr.Open(admin, "/rl/admin/LContract.aspx"), "btChaStaff", Hr.Values("tbAddStaff", id)));
                page = admin.Upload(page, "btAddContract", "FileUpload1", "ht.pdf", Encoding.ASCII.GetBytes("%PDF-1.4\n%%EOF\n"), Hr.Values("rblStaff", id,
                    "tbAddContractid", number, "tbAddContractname", "单位" + id, "tbAddstar", "2024-01-01", "tbAddEnd", "2099-12-31"));
                Assert.Contains("员工" + id + "添加成功。", Hr.Fine(page).Html);
            }
            using (Site site = Sb.Mobile(id))
            {
                Page page = Hr.Open(site, "/m/rl/RLView.aspx");
                Assert.Contains(">" + id + "<", page.Html);
                Assert.Contains("<td>2021</td>", page.Html);
                Assert.Contains(number, page.Html);
                Assert.StartsWith("%PDF", Hr.ClickRow(site, page, number, "LinkButton1").Html);
            }
        }
    }
}
