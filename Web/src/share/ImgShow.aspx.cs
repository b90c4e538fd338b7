/*
 * Points Image1 at Img.aspx and passes the imgurl query value on unchanged, so Img.aspx decides
 * which file or placeholder is streamed.
 */
using System;

namespace Web.share
{
    public class ImgShow : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Image Image1;

        protected void Page_Load(object sender, EventArgs e)
        {
            var imgurl = Request.QueryString["imgurl"];
            Image1.ImageUrl = "Img.aspx?imgurl=" + imgurl;
        }
    }
}
