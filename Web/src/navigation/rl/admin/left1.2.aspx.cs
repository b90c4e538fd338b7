/*
 * Decides which navigation block shows, based on Session["OA_projectA"], and signs out through the
 * top window. Both blocks start hidden. An exact match of "网络办公系统" shows back only, any other
 * value shows divset only, and a missing value leaves both hidden.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
/// <summary>
/// 人力资源管理“管理员版”左边导航
/// 20160415
/// </summary>

namespace Web.navigation.rl.admin
{
    public partial class left1 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            divset.Visible = false;//学习:隐藏
            back.Visible = false;//学习:隐藏返回
            if (Session["OA_projectA"] != null)
            {
                if (Session["OA_projectA"].ToString() == "网络办公系统")
                {
                    divset.Visible = false;
                    back.Visible = true;
                    return;
                }
                else
                {
                    divset.Visible = true;
                    back.Visible = false;
                }
            }
            
        }

        protected void lbQuit_Click(object sender, EventArgs e)
        {
            Session.Clear();
            // window.top replaces the outermost frame, so the whole frameset goes to the admin
            // sign-in page, not just this frame.
            ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/admin/default.aspx'</script>");
        }
    }
}
