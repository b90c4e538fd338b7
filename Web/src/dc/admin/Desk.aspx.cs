/*
 * Shows the admin desk for the 问卷 area. On first load it sends a request without the session "mg"
 * to the admin login page, checks rights through LsClass.PermissionsAdmin, and shows or hides four
 * image panels by the "OA_projectA" session value. Image-button clicks are handled in one of two
 * ways: LsC.TiaozhuanLogin routes them by button ID, or the survey buttons go to a fixed page per
 * ID.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.dc.admin
{
    public partial class Desk : Page
    {
        readonly LsClass LsC = new LsClass();
        GARTATRO.Model.Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {

                if (Session["mg"] == null)
                {
                    Response.Redirect("/admin/Default.aspx");
                }
                // Response.Redirect with a single argument ends the response, so this cast runs
                // only when a session user exists.
                mg = (Mg) Session["mg"];
                LsC.PermissionsAdmin(Page, "问卷", mg.MgLogin, mg.MgRank);

                // When OA_projectA is absent, the four panels keep the visibility set in the
                // markup.
                if (Session["OA_projectA"] != null)
                {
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

        protected void ImageBtnClick(object sender, ImageClickEventArgs e)
        {
            ImageButton imgbtn = (ImageButton)sender;
            LsC.TiaozhuanLogin(imgbtn.ID, this.Page);
        }

        protected void ImageBtnYWClick(object sender, ImageClickEventArgs e)
        {
            string ImgId = ((ImageButton) sender).ID;
            // An ID that is not listed matches no case, so the click only posts back to this page.
            switch (ImgId)
            {
                case "imgDc":
                    Response.Redirect("LDc.aspx");
                    break;
                case "imgTitle":
                    Response.Redirect("LTitle.aspx");
                    break;
                case "imgRuntime":
                    Response.Redirect("LRunTime.aspx");
                    break;
                case "imgCreate":
                    Response.Redirect("LDcCreate.aspx");
                    break;
            }
        }

    }
}
