/*
 * Drives the HR admin desk page. On first load it sends anyone without an "mg" session entry to
 * the admin login page, then checks that admin's permission for the "人力资源" module using the stored
 * login and rank. The four tile groups are hidden when the "OA_projectA" session value is "数据管理系统"
 * and shown for any other value. Image-button clicks either pass the clicked button's ID to
 * LsClass or redirect to a page chosen by ID.
 */
using GARTATRO.Model;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.rl.admin
{
    public partial class Desk : System.Web.UI.Page
    {
        Mg mg = new Mg();
        readonly LsClass LsC = new LsClass();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect(string) ends the response, so the cast below only runs
                    // when a session value exists.
                    Response.Redirect("/admin/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                LsC.PermissionsAdmin(this.Page, "人力资源", mg.MgLogin, mg.MgRank);
                // With no project value in session, the tiles keep the visibility set in the
                // markup.
                if(Session["OA_projectA"]!=null)
                {
                    if (string.Equals(Session["OA_projectA"].ToString(),"数据管理系统"))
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
            ImageButton ibtn = (ImageButton)sender;
            // Buttons wired to this handler rely on their control ID to pick the destination.
            LsC.TiaozhuanLogin(ibtn.ID, this.Page);
        }

        protected void ImageBtnYWClick(object sender, ImageClickEventArgs e)
        {
            string strID = ((ImageButton)sender).ID;
            switch (strID)
            {
                case "imgRledit":
                    Response.Redirect("LRLEdit.aspx");
                    break;
                case "imgUpload":
                    Response.Redirect("LUpload.aspx");
                    break;
                case "imgCheckarc":
                    Response.Redirect("LCheckArchivalData.aspx");
                    break;
                case "imgInq":
                    Response.Redirect("LInquire.aspx");
                    break;
                // Unrecognised IDs just return, so the page re-renders with no navigation.
                default:
                    return;
            }
        }
    }
}
