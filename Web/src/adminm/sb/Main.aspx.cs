/*
 * Device-management main menu whose only action clears the session and returns to the admin login
 * page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.adminm.sb
{
    /// <summary>
    /// 设备管理主菜单
    /// </summary>
    public partial class Main : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        #region 安全退出
        protected void LbQuitClick(object sender, EventArgs e)
        {
            Session.Clear();
            Response.Redirect("/adminm/Default.aspx");
        }
        #endregion
    }
}
