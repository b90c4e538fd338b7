/*
 * Entry page of the repair front end, with no login check. It sets the header text, and if module
 * code wx is absent, it empties the session and has the parent frame alert and go to the root
 * Default.aspx.
 */
using System;

using GARTATRO.BLL;

namespace Web.navigation.wx.show
{
    /// <summary>
    /// Main 的摘要说明。
    /// </summary>
    public partial class Main : System.Web.UI.Page
    {
        readonly LSOA01 lsoa01BLL = new LSOA01();

        protected void Page_Load(object sender, EventArgs e)
        {
            Session["headtext"] = "——报修管理";

            string[] components = lsoa01BLL.ComponentsBL(); // 模块数组            
            if (!Array.Exists(components, item => item == "wx"))
            {
                Session.Clear();
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有网络报修使用权限。');window.parent.location.href='/Default.aspx'</script>");
            }
        }
    }
}
