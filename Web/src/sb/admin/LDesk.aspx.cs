/*
 * Acts as the equipment desk menu. On first load it checks rights and, when Session["OA_projectA"]
 * is set, shows or hides four shortcut blocks depending on whether that value equals one fixed
 * system name. Image buttons either pass their own ID to LsC.TiaozhuanLogin or are mapped by ID to
 * one of six business pages.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Web.App_Code;
using GARTATRO.Model;

namespace Web.sb.admin
{
    /// <summary>
    /// 业务
    /// </summary>
    public partial class LDesk : System.Web.UI.Page
    {
        private Mg mg = new Mg();
        private readonly LsClass LsC = new LsClass();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                mg = (Mg)Session["mg"];
                // Rights are checked only on the first request; postbacks skip both the session
                // read and the check.
                LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);

                // When the session value is absent, the four blocks keep the visibility set in the
                // markup.
                if (null != Session["OA_projectA"])
                {

                    // Only an exact ordinal match hides the staff, notice, guestbook and backup
                    // blocks; any other value shows all four.
                    if (string.Equals(Session["OA_projectA"].ToString(), "数据管理系统", StringComparison.Ordinal))
                    {
                        divImgStaff.Visible = false;
                        divImgNotice.Visible = false;
                        divImgGuestbook.Visible = false;
                        divImgBackup.Visible = false;
                    }
                    else
                    {
                        divImgStaff.Visible = true;
                        divImgNotice.Visible = true;
                        divImgGuestbook.Visible = true;
                        divImgBackup.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// 跳转
        /// </summary>
        protected void ImageBtnClick(object sender, ImageClickEventArgs e)
        {
            var lb = (ImageButton)sender;
            // The button's ID alone decides the destination, so renaming a button in the markup
            // changes where it leads.
            LsC.TiaozhuanLogin(lb.ID, Page);
        }

        /// <summary>
        /// 跳转
        /// </summary>
        protected void ImageBtnYWClick(object sender, ImageClickEventArgs e)
        {
            var lb = ((ImageButton)sender).ID;

            // An ID not listed here leaves the handler without redirecting, and the page simply
            // renders again.
            switch (lb)
            {
                case "imgLend":
                    Response.Redirect("LLend.aspx");
                    break;
                case "imgGet":
                    Response.Redirect("LGet.aspx");
                    break;
                case "imgKeep":
                    Response.Redirect("LKeeping.aspx");
                    break;
                case "imgReturn":
                    Response.Redirect("LReturn.aspx");
                    break;
                case "imgWer":
                    Response.Redirect("LWarehousingInto.aspx");
                    break;
                case "imgSer":
                    Response.Redirect("LStorageSearch.aspx");
                    break;
            }
        }
    }
}
