using System;
using System.Linq;
using System.Text;
using CG.BLL;
using Xunit;

namespace Web.Tests.CG
{
    /// <summary>Maintenance (维保).</summary>
    [Collection("Site")]
    public class MaintenanceTests
    {
        public MaintenanceTests()
        {
            Cg.Ensure();
        }

        /// <summary>A finished project with maintenance goes to 维保中 (PmList), is kept up on MaintenanceList and closed (→ 完成).</summary>
        [Fact]
        public void MaintenanceIsOpenedAndClosed()
        {
            string id = Cg.Signed(maintenance: "是");
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Get("/cg/show/pm/PmList.aspx");
                site.Click(page, page.BoxIn("gvShow", id, "BtWancheng"));
                Assert.Equal("维保中", new CGApplication().GetState(id));
                page = site.Select(site.Get("/cg/show/maintenance/MaintenanceList.aspx"), "GridView1", id);
                Assert.Contains("合同" + id, page.Html);
                page = site.Click(page, "btUp", Cg.Values("tbupmaintenanceenddate", "2030-12-31", "tbupmaintenancecom", "维保公司", "ddlState", "完成"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal(-1, page.RowOf("GridView1", id));
            }
            Assert.Equal("完成", new CGApplication().GetState(id));
            Assert.Equal("维保公司", new CGMaintenance().Select(id).Rows[0]["maintenancecom"].ToString());
        }

        /// <summary>A direct purchase completed with maintenance is registered on MaintenanceAdd; the company is required.</summary>
        [Fact]
        public void CompletedPurchaseIsRegisteredForMaintenance()
        {
            string id = Cg.Submitted(3000);
            CGApplication app = new CGApplication();
            Assert.Null(app.UpdateApplicationIouid(id, "采购中", "货物", "否", "直采", "是", Cg.Buyer, "常规支付").StrException);
            Assert.Null(app.UpdateApplicationIouid(id, "采购完成").StrException);
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Get("/cg/show/maintenance/MaintenanceAdd.aspx");
                var values = Cg.Values("ddlApp", id, "tbMaintenanceCom", "", "tbMaintenanceEnddate", "2030-12-31");
                Assert.Contains("请填入维保机构名称", site.Click(page, "btAdd", values).Alerts);
                values["tbMaintenanceCom"] = "维保公司";
                page = site.Click(page, "btAdd", values);
                Assert.False(page.IsServerError, page.Html);
                Assert.NotEqual(-1, site.Get("/cg/show/maintenance/MaintenanceList.aspx").RowOf("GridView1", id));
            }
            Assert.Equal("维保中", app.GetState(id));
        }

        /// <summary>A service entry is logged with an attachment, edited, and read on MaintenanceView.</summary>
        [Fact]
        public void ServiceEntryIsLogged()
        {
            string id = Cg.Signed(maintenance: "是");
            Assert.Null(new CGMaintenance().Ins(id, "合同" + id, "维保中", Cg.Buyer, "采购人").StrException);
            string title = Base.Unique("巡检");
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.ClickLink(site.Get("/cg/show/maintenance/MaintenanceDetails.aspx?iouid=" + id), "LinkButton2");
                page = site.Click(page, "BtGoAtt", Cg.Values("tbTitle", title, "HiddenField1", "设备正常"));
                Assert.EndsWith("/MaintenanceDetailsAtt.aspx", page.Url.AbsolutePath);
                page = site.Upload(page, "BtUpload", "FileUpload2", "report.pdf", Encoding.ASCII.GetBytes("%PDF-1.4 report"));
                page = site.Click(page, "BtAttAdd");
                page = site.Select(page, "GridView1", title);
                Assert.Contains("report.pdf", page.Html);
                page = site.Click(page, "BtEdit");
                page = site.Click(page, "btAddNotice", Cg.Values("tbTitle", title + "改", "HiddenField1", "设备正常"));
                Assert.False(page.IsServerError, page.Html);
                page = site.Select(site.Get("/cg/show/maintenance/MaintenanceView.aspx?iouid=" + id), "GridView1", title + "改");
                Assert.Contains("设备正常", page.Html);
                Assert.Contains("report.pdf", page.Html);
            }
        }
    }
}
