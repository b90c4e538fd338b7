/*
 * Shows three extra image panels unless the session value OA_projectA equals "数据管理系统", and routes
 * image-button clicks. Generic buttons hand their ID to LsC.Tiaozhuan, while the four business
 * buttons each redirect to a fixed page chosen by their control ID.
 */
using System;

namespace Web.rl.show
{
    public partial class Desk : System.Web.UI.Page
    {
        LsClass LsC = new LsClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            // With no OA_projectA in the session, or with the value "数据管理系统", the three panels
            // keep the visibility set in markup.
            if (Session["OA_projectA"] != null)
            {
                if (Session["OA_projectA"].ToString() != "数据管理系统")
                {
                    this.divImgStaff.Visible = true;
                    this.divImgNotice.Visible = true;
                    this.divImgGuestbook.Visible = true;
                }
            }
        }

        protected void ImageBtnClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Only the clicked button's ID is passed on, together with this page, so the ID alone
            // must identify the target for LsC.Tiaozhuan.
            System.Web.UI.WebControls.ImageButton IB = (System.Web.UI.WebControls.ImageButton)sender;
            LsC.Tiaozhuan(IB.ID, this.Page);
        }

        protected void ImageBtnYWClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            string _name = ((System.Web.UI.WebControls.ImageButton)sender).ID;
            // The switch keys on control IDs, so renaming ImageView, ImageEdit, ImageAssess or
            // ImageWork in markup stops its redirect, and any other ID does nothing.
            switch (_name)
            {
                case "ImageView":
                    Response.Redirect("RLView.aspx");
                    break;
                case "ImageEdit":
                    Response.Redirect("Edit.aspx");
                    break;
                case "ImageAssess":
                    Response.Redirect("EditAssess.aspx");
                    break;
                case "ImageWork":
                    Response.Redirect("EditWorkExperience.aspx");
                    break;
            }
        }
    }
}
