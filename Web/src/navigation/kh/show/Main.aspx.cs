/*
 * Entry page of the assessment front end, with no login check. It sets the header text, and if
 * module code kh is missing from ComponentsBL, it empties the session and has the parent frame
 * alert and go to the root Default.aspx.
 */
using System;

using GARTATRO.BLL;

namespace Web.navigation.kh.show
{
    /// <summary>
    /// Main 的摘要说明。
    /// </summary>
    public partial class Main : System.Web.UI.Page
    {

        protected void Page_Load(object sender, System.EventArgs e)
        {
            Session["headtext"] = "——考核管理";

            string[] components = new LSOA01().ComponentsBL(); // 模块数组            
            if (!Array.Exists(components, item => item == "kh"))
            {
                Session.Clear();
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有考核管理使用权限。');window.parent.location.href='/Default.aspx'</script>");
            }
        }
    }
}
