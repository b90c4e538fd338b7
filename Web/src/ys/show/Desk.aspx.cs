/*
 * Start page of the module. It reveals three optional icon blocks depending on the session's
 * OA_projectA value and routes image-button clicks. Generic buttons pass their own ID to
 * LsC.Tiaozhuan, while ImageBtnYWClick maps two known IDs to local pages.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.ys.show
{
    public partial class Desk : System.Web.UI.Page
    {
        private readonly LsClass LsC = new LsClass();


        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["OA_projectA"] != null)
            {
                // The comparison is ordinal. Any other value reveals the blocks; a missing session
                // entry leaves them as declared in markup.
                if (!string.Equals(Session["OA_projectA"].ToString(), "数据管理系统", StringComparison.Ordinal))
                {
                    divImgStaff.Visible = true;
                    divImgNotice.Visible = true;
                    divImgGuestbook.Visible = true;
                }
            }
        }

        #region 跳转指定地址
        protected void ImageBtnClick(object sender, ImageClickEventArgs e)
        {
            ImageButton ImgBtn = (ImageButton)sender;
            LsC.Tiaozhuan(ImgBtn.ID, Page);
        }
        #endregion

        #region 跳转指定地址
        protected void ImageBtnYWClick(object sender, ImageClickEventArgs e)
        {
            // IDs other than the two cases below do nothing.
            string id = ((ImageButton)sender).ID;
            //跳转指定地址
            switch (id)
            {
                case "ImageApp":
                    Response.Redirect("Application.aspx");
                    break;
                case "ImageSer":
                    Response.Redirect("ApplicationSearch.aspx");
                    break;
            }
        }
        #endregion
    }
}
