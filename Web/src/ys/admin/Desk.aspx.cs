/*
 * Admin desk for the ys section: on the first request it requires a session, passes the login and
 * rank with the fixed role string to LsC.PermissionsAdmin, and toggles four optional tiles by
 * project name. Clicks are routed purely by ImageButton ID, through LsC.TiaozhuanLogin for the
 * shared tiles and a fixed switch for this section's own pages.
 */
using System;
using GARTATRO.Model;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.ys.admin
{
    public partial class Desk : System.Web.UI.Page
    {
        private readonly LsClass LsC = new LsClass();
        private Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks skip the session and permission checks and the tile toggling.
            if (Page.IsPostBack) return;
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg) Session["mg"];
            LsC.PermissionsAdmin(Page, "文印", mg.MgLogin, mg.MgRank);
            // Without a project name the tiles keep their markup visibility; the data management
            // name hides all four, any other name shows all four.
            if (Session["OA_projectA"] == null) return;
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

        protected void ImageBtnClick(object sender, ImageClickEventArgs e)
        {
            var ImgBtn = (ImageButton) sender;
            LsC.TiaozhuanLogin(ImgBtn.ID,Page);
        }

        protected void ImageBtnYWClick(object sender, ImageClickEventArgs e)
        {
            var ImgBtn = (ImageButton) sender;
            // IDs without a case here, such as imgDep, do nothing.
            switch (ImgBtn.ID)
            {
                case "imgApp":
                    Response.Redirect("LApplicationSearch.aspx");
                    break;
                case "imgPlace":
                    Response.Redirect("LPlace.aspx");
                    break;
                case "imgWorker":
                    Response.Redirect("LWorker.aspx");
                    break;
            }
        }
    }
}
