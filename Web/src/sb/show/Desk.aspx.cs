/*
 * Serves a desk page of image buttons. On load it shows three extra image panels when the
 * session's project name is set and is not the literal "数据管理系统". Its click handlers either hand
 * the button's ID and this page to LsClass.Tiaozhuan, or redirect the lend and get buttons to
 * their pre-pages.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using GARTATRO.BLL;

namespace Web.sb.show
{
    public class Desk : Page
    { 
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected ImageButton ImageLend;
        protected ImageButton ImageGet;
        protected HtmlGenericControl divImgStaff;
        protected ImageButton imageStaff;
        protected HtmlGenericControl divImgNotice;
        protected ImageButton imageNotice;
        protected HtmlGenericControl divImgGuestbook;
        protected ImageButton imageGuestbook;

        readonly LsClass LsC = new LsClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Both conditions must hold, so with no project name in session the three panels keep
            // their default visibility.
            if (Session["OA_projectA"] != null && Session["OA_projectA"].ToString() != "数据管理系统")
            {
                divImgStaff.Visible = true;
                divImgNotice.Visible = true;
                divImgGuestbook.Visible = true;
            }
        }

        protected void ImageBtnClick(object sender, ImageClickEventArgs e)
        {
            ImageButton button = (ImageButton)sender;
            LsC.Tiaozhuan(button.ID, Page);      
        }

        protected void ImageBtnYWClick(object sender, ImageClickEventArgs e)
        {
            var button = (ImageButton)sender;
            switch (button.ID)
            {
                case "ImageLend":
                    Response.Redirect("PreLend.aspx");
                    break;
                case "ImageGet":
                    Response.Redirect("PreGet.aspx");
                    break;
                // Any ID other than the two buttons is ignored, so wiring another button to this
                // handler does nothing.
                default:
                    break;
            }
        }
    }
}
