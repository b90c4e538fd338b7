/*
 * Upload menu page. Page_Load does nothing, and each of the three button handlers redirects to
 * LRlUpload, LRlUploadAssess or LRlUploadOther. Each is a relative URL, so it resolves against
 * this page's folder.
 */
using System;
namespace Web.rl.admin
{
    /// <summary>
    /// 【作用】 上传导航
    /// </summary>
    public partial class LUpload : System.Web.UI.Page
    {
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        { 
        }
        protected void IdUpdate1Click(object sender, EventArgs e)
        {
            // Redirect ends the request, so nothing after it runs.
            Response.Redirect("LRlUpload.aspx");
        }
        protected void IdUpdate2Click(object sender, EventArgs e)
        {
            Response.Redirect("LRlUploadAssess.aspx");
        }
        protected void IdUpdate3Click(object sender, EventArgs e)
        {
            Response.Redirect("LRlUploadOther.aspx");
        }
    }
}
