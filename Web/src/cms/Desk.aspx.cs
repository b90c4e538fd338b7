/*
 * Serves a desk page of image buttons for a session user. The first request sends a session
 * without a user back to the admin login page. Otherwise it passes the page, the key "CMS" and the
 * user's login and rank to LsC.PermissionsAdmin, then shows or hides four image panels by the
 * session's project value. One click handler hands the clicked button's ID to LsC.TiaozhuanLogin,
 * and the other redirects to a fixed page for two known button IDs.
 */
using GARTATRO.Model;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.cms
{
    public partial class Desk : Page
    {
        private readonly LsClass LsC = new LsClass();
        private Mg mg = new Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/admin/Default.aspx");
                }
                else
                {
                    mg = (Mg)Session["mg"];
                    LsC.PermissionsAdmin(Page, "CMS", mg.MgLogin, mg.MgRank);
                    // When the session has no project value, the four panels keep the visibility
                    // set in the markup.
                    if (Session["OA_projectA"] != null)
                    {
                        // The comparison is ordinal, so only an exact match with this fixed name
                        // hides the four panels; any other value shows them.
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
        }

        protected void ImageBtnClick(object sender, ImageClickEventArgs e)
        {
            ImageButton imgbtn = (ImageButton)sender;
            LsC.TiaozhuanLogin(imgbtn.ID, Page);
        }

        protected void ImageBtnYWClick(object sender, ImageClickEventArgs e)
        {
            string ImgId = ((ImageButton)sender).ID;
            // Any other button ID falls through both checks, and the click does nothing.
            if (string.Equals(ImgId, "imgContent", System.StringComparison.Ordinal))
            {
                Response.Redirect("LContent.aspx");
            }
            else if (string.Equals(ImgId, "imgGenerateFile", System.StringComparison.Ordinal))
            {
                Response.Redirect("LGenerateFileAll.aspx");
            }
        }
    }
}
