/*
 * Entry page of the human-resources front end, with no login check. It sets the header text, and
 * when rl is missing from ComponentsBL, it empties the session and sends the parent frame, after
 * an alert, to the root Default.aspx.
 */
using System;

using GARTATRO.BLL;
using Web.admin;

namespace Web.navigation.rl.show
{
	/// <summary>
	/// Main1 的摘要说明。
	/// </summary>
	public partial class Main1 : System.Web.UI.Page
	{

		protected void Page_Load(object sender, System.EventArgs e)
		{
            Session["headtext"] = "——人力资源管理";

            string[] components = new LSOA01().ComponentsBL(); // 模块数组            
            if (!Array.Exists(components, item => item == "rl"))
            {
                Session.Clear();
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有人力资源管理使用权限。');window.parent.location.href='/Default.aspx'</script>");
            }
		}
	}
}
