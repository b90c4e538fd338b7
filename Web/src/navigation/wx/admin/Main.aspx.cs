/*
 * Admin frame for 维修管理, run on every load. It requires Session["mg"], calls
 * LsClass.PermissionsAdmin for the 维修 area with this page, login and rank, and sets the header. It
 * then requires "wx" in LSOA01.ComponentsBL(), or else clears the session and sends the parent
 * window to /admin/Default.aspx.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;


namespace Web.navigation.wx.admin
{
    public partial class Main : Page
    {
        readonly LsClass LsC=new LsClass();
        GARTATRO.Model.Mg mg = new Mg();
        readonly LSOA01 lsoa01BLL = new LSOA01();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // PermissionsAdmin runs before the header and component check.
            LsC.PermissionsAdmin(this.Page, "维修", mg.MgLogin, mg.MgRank);
            Session["headtext"] = "——维修管理";

            //这里进行控制角色是否有权限操作系统
            if (!lsoa01BLL.ComponentsBL().Contains("wx"))
            {
                // The clear also drops the headtext set above.
                Session.Clear();
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有设备管理模块使用权限。');window.parent.location.href='/admin/Default.aspx'</script>");
            }
        }
    }
}
