/*
 * Admin desk page made of image-button tiles. On first load it requires a session user, runs the
 * shared "资金指标" permission check with that user's login and rank, and sets four tiles' visibility
 * from the session's source-system value. Clicks are routed by the button's ID.
 */
using GARTATRO.Model;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.zb.admin
{
    /// <summary>
    /// 基础数据
    /// </summary>
    public partial class Desk : Page
    {
        private Mg mg = new Mg();
        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Redirect ends the request, so the cast below only runs when a user is in
                // session.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/admin/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                LsC.PermissionsAdmin(Page,"资金指标", mg.MgLogin, mg.MgRank);
                //其他系统页面
                if (Session["OA_projectA"] != null)
                {
                    // This is an exact ordinal match, so only "数据管理系统" hides the staff, notice,
                    // guestbook and backup tiles; when the session key is absent, their visibility
                    // stays as the markup sets it.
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
            }
        }

        /// <summary>
        /// 预算单位管理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ImageBtnYWClick(object sender, ImageClickEventArgs e)
        {
            // Tiles share this handler, so the sender's ID picks the target page; an ID not listed
            // here does nothing.
            string ifile = ((ImageButton)sender).ID;
            if (ifile == "imgSh")
            {
                Response.Redirect("PermissionsSh.aspx");
                return;
            }
            if (ifile == "imgDw")
            {
                Response.Redirect("LAgency.aspx");
            }
        }


        /// <summary>
        /// 跳转
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ImageBtnClick(object sender, ImageClickEventArgs e)
        {
            ImageButton ib = (ImageButton)sender;
            // The helper receives only the clicked button's ID to decide the destination.
            LsC.TiaozhuanLogin(ib.ID, Page);
        }
    }
}
