/*
 * Admin desk page that checks the session and permission on its first load and shows or hides four
 * icon panels based on the session's "OA_projectA" value. It also routes image-button clicks: two
 * buttons redirect to fixed pages chosen by their control IDs, and the others pass their ID to
 * LsC.TiaozhuanLogin.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;

namespace Web.cg.admin
{
    public partial class Desk : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();
        Mg mg = new Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // The session and permission checks run only on the first request; postbacks from the
            // image buttons skip them and go straight to the click handlers.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/admin/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                LsC.PermissionsAdmin(Page, "采购", mg.MgLogin, mg.MgRank);

                // Without an "OA_projectA" value, the panels keep the visibility set in markup.
                // "数据管理系统" hides all four panels, and any other value shows them.
                if (Session["OA_projectA"] != null)
                {
                    if (Session["OA_projectA"].ToString() == "数据管理系统")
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

        protected void ImageBtnYWClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            String id = ((ImageButton)sender).ID;
            // Branches on the clicking button's ID; an ID that is not listed falls to the default
            // case and does nothing.
            switch (id)
            {
                case "imgGl":
                    Response.Redirect("/cg/admin/permissions/Permissions.aspx");
                    break;
                case "imgAgent":
                    Response.Redirect("/cg/admin/CgBidAgent.aspx");
                    break;
                default:
                    break;
            }
        }

        protected void ImageBtnClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            ImageButton btn = (ImageButton)sender;
            // Every button wired to this handler is routed by its ID alone.
            LsC.TiaozhuanLogin(btn.ID, Page);
        }
    }
}
