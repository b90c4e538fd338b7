/*
 * Front-end entry page of the equipment module. On every request it sets the header text. If the
 * enabled components lack "sb", it clears the session, shows an alert and sends the parent frame
 * to the front login page.
 */
using System;
using System.Linq;
using GARTATRO.BLL;
namespace Web.navigation.sb.show
{
    /// <summary>
    /// 【作用】 设备管理
    /// 【功能】 设备管理
    /// </summary>
    public partial class Main : System.Web.UI.Page
    {
        private readonly LSOA01 lsoa01BLL = new LSOA01();
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            Session["headtext"] = "——设备管理";
            //权限判断
            if (!lsoa01BLL.ComponentsBL().Contains("sb"))
            {
                // The header text set above is removed again with the rest of the session.
                Session.Clear();
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有设备管理模块使用权限。');window.parent.location.href='/Default.aspx'</script>");
            }
        }

    }
}
