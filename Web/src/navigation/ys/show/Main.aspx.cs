/*
 * Runs on every load. It sets the 文印管理 header in Session["headtext"] and requires "ys" in
 * LSOA01.ComponentsBL(). Without it, the session is cleared and a script alerts the user and sends
 * the parent window to /Default.aspx.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GARTATRO.BLL;


namespace Web.navigation.ys.show
{
    public partial class Main : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Session["headtext"] = "——文印管理";
            //这里进行控制角色是否有权限操作系统
            GARTATRO.BLL.LSOA01 LSOA01BLL = new GARTATRO.BLL.LSOA01();
            if (!LSOA01BLL.ComponentsBL().Contains("ys"))
            {
                Session.Clear();
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有网络报修使用权限。');window.parent.location.href='/Default.aspx'</script>");
            }
        }
    }
}
