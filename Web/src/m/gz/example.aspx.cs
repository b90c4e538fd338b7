using System;
using System.Web.UI;

namespace Web.m.gz
{
    /// <summary>
    /// 文件说明
    /// </summary>
    public partial class Example : Page
    {
        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// 主页按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ImgBHomeClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Root-relative path, so it resolves from any folder.
            Response.Redirect("/m/Main.aspx");
        }
        /// <summary>
        /// 退出按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ImgBExitClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Clears all session values to log the user out. This must run before Redirect, which
            // ends the response, so later lines never run.
            Session.RemoveAll();
            Response.Redirect("/m/Default.aspx");
        }
    }
}
