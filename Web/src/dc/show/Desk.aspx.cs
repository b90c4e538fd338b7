/*
 * Routes the desk page by the session's project value, redirecting one project to Dc.aspx and
 * showing the staff, notice and guestbook panels for any other; image clicks pass the button ID to
 * LsC.Tiaozhuan or redirect to Dc.aspx.
 */
using System;

namespace Web.dc.show
{
    public partial class Desk : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without the session value, nothing is redirected or made visible here.
            if (Session["OA_projectA"] != null)
            {
                if (Session["OA_projectA"].ToString() == "数据管理系统")
                {
                    Response.Redirect("Dc.aspx");
                }
                else
                {
                    divImgStaff.Visible = true;
                    divImgNotice.Visible = true;
                    divImgGuestbook.Visible = true;
                }
            }
        }
        //图片控件事件
        protected void ImageBtnClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            System.Web.UI.WebControls.ImageButton btn = (System.Web.UI.WebControls.ImageButton)sender;
            // The control ID is the key passed on, so renaming a button changes what is passed.
            LsC.Tiaozhuan(btn.ID, Page);
        }
        protected void ImageBtnYWClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            System.Web.UI.WebControls.ImageButton btn = (System.Web.UI.WebControls.ImageButton)sender;
            string ImgID = btn.ID;//图片ID
            // Other IDs do nothing.
            if (ImgID == "ImageDc") { Response.Redirect("Dc.aspx"); }
        }
    }
}
