/*
 * Code-behind for a desk page of icon buttons. On load it shows three icon sections unless the
 * session project value equals one fixed project name. Some icon clicks pass the button's ID to
 * LsC.Tiaozhuan, and others redirect to a page chosen by that ID.
 */
using GARTATRO.Model;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.sy.show 
{
    public partial class Desk : Page
    {
        readonly LsClass LsC = new LsClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            // When the session value is absent, the visibility of the three sections is left
            // unchanged.
            if (Session["OA_projectA"] != null)
            {
                if (!string.Equals(Session["OA_projectA"].ToString(), "数据管理系统", StringComparison.Ordinal))
                {
                    divImgNotice.Visible = true;
                    divImgGuestbook.Visible = true;
                    divImgStaff.Visible = true;
                }
            }
        }

        /// <summary>
        /// 图标单击
        /// </summary>
        protected void ImageBtnClick(object sender, ImageClickEventArgs e)
        {
            // The cast assumes that only ImageButtons are wired to this handler, and the button ID
            // selects the target.
            ImageButton image = (ImageButton)sender;
            
            LsC.Tiaozhuan(image.ID, Page);
        }

        /// <summary>
        /// 该图标单击 业务处理
        /// </summary>
        protected void ImageBtnYWClick(object sender, ImageClickEventArgs e)
        {
            string strID = ((ImageButton)sender).ID;
            // An ID with no matching case does nothing, so the page simply posts back.
            switch (strID)
            {
                case "ImagePlan":
                    Response.Redirect("Plan.aspx");
                    break;
                case "ImageBbs":
                    Response.Redirect("PlanBbs.aspx");
                    break;
                case "ImageCheck":
                    Response.Redirect("TeacherCheck.aspx");
                    break;
            }
        }
    }
}
