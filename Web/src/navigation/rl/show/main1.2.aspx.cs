/*
 * Sets the header text for the staff human resources frame. When "rl" is not an element of the
 * enabled component list, it clears the whole session and sends the parent window to /default.aspx
 * with an alert. Session["mg"] is not checked here.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
/// <summary>
/// 人力资源管理“人员版”右边导航
/// 20160415
/// </summary>
namespace Web.navigation.rl.show
{
    public partial class main1 : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Session["headtext"] = "——人力资源管理";

            GARTATRO.BLL.LS_OA01 oa01 = new GARTATRO.BLL.LS_OA01();
            string[] str1 = oa01.componentsBL();
            //---如果没有使用权限 退出
            if (!str1.Contains("rl")) //人力资源
            {
                Session.Clear();
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有人力资源管理使用权限。');window.parent.location.href='/default.aspx'</script>");
            }
            //---如果没有使用权限 退出

        }
    }
}
