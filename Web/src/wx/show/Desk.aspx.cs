/*
 * Entry desk for the wx section: it requires a logged-in session, shows the staff, notice and
 * guestbook tiles for projects other than the data management one, then looks up the user's staff
 * category. Page_Load runs on every request, postbacks included, so its session check and category
 * redirect come before any click handler. The two click handlers route only by the clicked
 * ImageButton's ID, one through LsC.Tiaozhuan and one through a fixed switch.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using WX.BLL;

namespace Web.wx.show
{
    public partial class Desk : System.Web.UI.Page
    {
        private readonly WXSystem wx_systemBLL = new WXSystem();
        private readonly LsClass LsC = new LsClass();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with only a URL ends the response, so the cast below never runs on
            // a missing session entry.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg) Session["mg"];
            if (Session["OA_projectA"] != null)
            {
                // Tiles are only switched on here, never off; when the name matches or the entry
                // is absent, the markup's visibility stands.
                if (!string.Equals(Session["OA_projectA"].ToString(), "数据管理系统", StringComparison.Ordinal))
                {
                    divImgStaff.Visible = true;
                    divImgNotice.Visible = true;
                    divImgGuestbook.Visible = true;
                }
            }
            dsinfo = wx_systemBLL.SelectRepairMan(mg.MgId);
            if (dsinfo.StrException != null)
            {
                return;
            }
            // The first row's staffcategory decides: one value goes to Processing.aspx, another to
            // Repair.aspx, and any other value, an empty table or a lookup error keeps the user on
            // this desk. Users in those two categories are redirected before any button handler
            // runs.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                switch (dsinfo.Ds.Tables[0].Rows[0]["staffcategory"].ToString())
                {
                    case "业务人员":
                        Response.Redirect("Processing.aspx");
                        break;
                    case "维修人员":
                        Response.Redirect("Repair.aspx");
                        break;
                    default:
                        return;
                }
            }
        }

        protected void ImageBtnClick(object sender, ImageClickEventArgs e)
        {
            var ImgBtn = (ImageButton) sender;
            // The button's ID alone selects the destination inside LsC.Tiaozhuan.
            LsC.Tiaozhuan(ImgBtn.ID, Page);
        }

        protected void ImageBtnYWClick(object sender, ImageClickEventArgs e)
        {
            var ImgBtn = (ImageButton) sender;
            // IDs other than these two fall through and leave the page as is.
            switch (ImgBtn.ID)
            {
                case "ImageReport":
                    Response.Redirect("RepairReport.aspx?m=0");
                    break;
                case "ImageQuery":
                    Response.Redirect("RepairReportQuery.aspx");
                    break;
            }
        }
    }
}
