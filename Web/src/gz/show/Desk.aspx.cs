/*
 * Landing page: when the session's current project is exactly "数据管理系统", it redirects to Wage.aspx.
 * Any other non-null value shows the staff, notice and guestbook image blocks. Image clicks pass
 * the button's ID to LsC.Tiaozhuan, and ImageGz goes to Wage.aspx.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.gz.show
{
    public partial class Desk : Page
    {
        private readonly LsClass LsC = new LsClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["OA_projectA"] != null)
            {

                if (string.Equals(Session["OA_projectA"].ToString(), "数据管理系统",StringComparison.Ordinal))
                {
                    Response.Redirect("Wage.aspx");
                }
                else
                {
                    divImgStaff.Visible = true;
                    divImgNotice.Visible = true;
                    divImgGuestbook.Visible = true;
                }
            }
        }

        protected void ImageBtnClick(object source, System.Web.UI.ImageClickEventArgs e)
        {
            System.Web.UI.WebControls.ImageButton ImageBtn = (System.Web.UI.WebControls.ImageButton)source;
            // The clicked button's ID and the page are passed on to LsC.Tiaozhuan.
            LsC.Tiaozhuan(ImageBtn.ID, Page);
        }

        protected void ImageBtnYWClick(object sender, ImageClickEventArgs e)
        {
            ImageButton btn = (ImageButton)sender;
            switch (btn.ID)
            {
                case "ImageGz":
                    Response.Redirect("Wage.aspx");
                    break;
                // Any other button wired to this handler does nothing.
                default:
                    break;
            }

        }

    }
}
