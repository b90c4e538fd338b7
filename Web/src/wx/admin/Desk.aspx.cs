/*
 * Serves an admin desk page. On first load it requires a logged-in session user and runs a
 * permission check for the 维修 area through LsClass. It then shows or hides four image-button
 * groups according to a project name held in session. Image-button clicks are either handed to
 * LsClass by button ID or redirected to one of three pages.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.wx.admin
{
    public partial class Desk : Page
    {
        Mg mg = new Mg();
        private readonly LsClass LsC = new LsClass();
        protected void Page_Load(object sender, EventArgs e)
        {
            // The session check, the permission check and the visibility setting run only on the
            // first GET; postbacks skip all of them.
            if (!IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Redirect with a single argument ends the response, so the cast below is not
                    // reached when there is no session user.
                    Response.Redirect("/admin/Default.aspx");
                }

                mg = (Mg)Session["mg"];
                LsC.PermissionsAdmin(this.Page, "维修", mg.MgLogin, mg.MgRank);
                // With no project name in session, the four groups keep whatever visibility the
                // markup gives them; only the exact literal 数据管理系统 hides them.
                if (Session["OA_projectA"] != null)
                {
                    if (!string.IsNullOrEmpty(Session["OA_projectA"].ToString()) && Session["OA_projectA"].ToString() == "数据管理系统")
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

        protected void ImageBtnClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            ImageButton imgB = (ImageButton)sender;
            // Only the clicked button's ID and the page are passed on, so what happens next is
            // decided inside LsClass.
            LsC.TiaozhuanLogin(imgB.ID, Page);
        }

        protected void ImageBtnYWClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            ImageButton imgB = (ImageButton)sender;
            // Only these three IDs navigate; any other sender ID falls through, and the postback
            // simply re-renders the page.
            switch (imgB.ID)
            {
                case "imgRepair":
                    Response.Redirect("LRepairQuery.aspx");
                    break;
                case "imgEva":
                    Response.Redirect("LEvaluate.aspx");
                    break;
                case "imgSys":
                    Response.Redirect("System.aspx");
                    break;
            }
        }
    }
}
