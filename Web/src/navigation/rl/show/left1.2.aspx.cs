/*
 * Sets up the staff-side human resources navigation from Session["OA_projectA"] and a permission
 * lookup. With the exact value "网络办公系统" it shows back and hides u102 and ul03; with any other
 * value it does the reverse. g3 appears only when that session value exists and
 * SelectPermissionStaff returns "t" for mgid and "人力资源". Without the session value, g3 and back
 * stay hidden and u102 and ul03 keep their markup default.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
/// <summary>
/// 人力资源管理“人员版”左边导航
/// 20160415
/// </summary>

namespace Web.navigation.rl.show
{
    public partial class left1 : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Permission lsPBLL = new GARTATRO.BLL.LS_Permission();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // g3 starts hidden so that it stays hidden whenever the permission branch below is
            // skipped.
            g3.Visible = false;

            back.Visible = false;//学习:隐藏返回
            if (Session["OA_projectA"] != null)
            {
                if (Session["OA_projectA"].ToString()== "网络办公系统")
                {
                    u102.Visible = false;
                    back.Visible = true;
                    ul03.Visible = false;//学习:如果是自己系统返回自己系统://这个值跟srchead有关系无论怎么设置显示也是否
                }
                else
                {
                    u102.Visible = true;
                    back.Visible = false;
                    ul03.Visible = true;
                }
                // The lookup runs only inside the OA_projectA branch; any result other than the
                // exact string "t" hides g3.
                if (lsPBLL.SelectPermissionStaff(mg.mgid, "人力资源") == "t")
                {
                    g3.Visible = true;
                }
                else
                {
                    g3.Visible = false;
                }
            }
           

        }

        protected void lbQuit_Click(object sender, EventArgs e)
        {
            Session.Clear();
            // This targets window.parent rather than window.top, so only the immediate parent
            // frame navigates to /default.aspx.
            ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.parent.location.href='/default.aspx'</script>");
        }
    }
}
