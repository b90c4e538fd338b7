/*
 * Runs on every load. It sets the 实验管理 header in Session["headtext"] and requires "sy" in
 * LSOA01.ComponentsBL(). Otherwise the session is cleared and a script alerts the user and sends
 * the parent window to /Default.aspx.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;

namespace Web.navigation.sy.show
{
    public partial class Main : Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            Session["headtext"] = "——实验管理";
            //这里进行控制角色是否有权限操作系统
            LSOA01 LSOA01BLL = new LSOA01();
            if (!LSOA01BLL.ComponentsBL().Contains("sy"))
            {
                Session.Clear();
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有实验管理权限。');window.parent.location.href='/Default.aspx'</script>");
            }
        }
    }
}
