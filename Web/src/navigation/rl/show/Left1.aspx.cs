/*
 * Prepares the front-end left frame for human resources on first load. A logged-in user is
 * required; back starts hidden, OA_projectA selects between the back link and the normal menu, and
 * ExistStaff with key 人力资源 can reveal ul03. Quitting empties the session and sends the parent
 * frame to the root login.
 */
using System;

using GARTATRO.BLL;
using GARTATRO.Model;
using Web.admin;

namespace Web.navigation.rl.show
{
	/// <summary>
	/// Left1 的摘要说明。
	/// </summary>
	public partial class Left1 : System.Web.UI.Page
	{
        private readonly LSPermission lsPBLL = new LSPermission();
        Mg mg = new Mg();

		protected void Page_Load(object sender, System.EventArgs e)
		{

			if(!this.Page.IsPostBack)
			{
				#region 是否为未登录返回
				if(Session["mg"]==null)
				{
                    Response.Redirect("/Default.aspx");
				}
				mg=(Mg)Session["mg"];
                #endregion

                // Hidden first so that only the 数据管理系统 branch can show it. With no OA_projectA
                // value, back stays hidden.
                back.Visible = false;

                if (Session["OA_projectA"] != null)
                {
                    if (Session["OA_projectA"].ToString() == "数据管理系统")
                    {
                        u102.Visible = false;
                        back.Visible = true;
                        ul03.Visible = false;
                    }
                    else
                    {
                        u102.Visible = true;
                        back.Visible = false;

                        // ul03 is only switched on here. A user without a 人力资源 staff entry keeps
                        // the markup's setting.
                        if (lsPBLL.ExistStaff(mg.MgId, "人力资源"))
                        {
                            ul03.Visible = true;
                        }
                    }
                }
            }
		}

        protected void LbQuitClick(object sender, EventArgs e)
        {
            Session.Clear();
            ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.parent.location.href='/Default.aspx'</script>");
        }
    }
}
