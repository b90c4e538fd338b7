/*
 * Admin frame for 文印管理, run on every load. It requires Session["mg"] and calls
 * LsClass.PermissionsAdmin for 文印 with this page, login and rank. It then sets the header and
 * requires "ys" in LSOA01.ComponentsBL(). Failing that check clears the session and sends the
 * parent window to /admin/Default.aspx.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using YS.BLL;


namespace Web.navigation.ys.admin
{
    public partial class Main : Page
    {
        GARTATRO.Model.Mg mg = new Mg();

        readonly LsClass LsC=new LsClass();
        readonly LSOA01 lsoa01BLL = new LSOA01();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // The permission call comes before the header and component check.
            LsC.PermissionsAdmin(this.Page, "文印", mg.MgLogin, mg.MgRank);
            Session["headtext"] = "——文印管理";

            //这里进行控制角色是否有权限操作系统
            if (!lsoa01BLL.ComponentsBL().Contains("ys"))
            {
                // The clear removes the headtext set above as well.
                Session.Clear();
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有设备管理模块使用权限。');window.parent.location.href='/admin/Default.aspx'</script>");
            }
        }
    }
}
