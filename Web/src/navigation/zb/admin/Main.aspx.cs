using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.navigation.zb.admin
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
            // Checks the "资金指标" admin permission before the licence check.
            LsC.PermissionsAdmin(this.Page, "资金指标", mg.MgLogin, mg.MgRank);
            Session["headtext"] = "——资金指标管理";

            //这里进行控制角色是否有权限操作系统
            if (!lsoa01BLL.ComponentsBL().Contains("zb"))
            {
                Session.Clear();
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有资金指标模块使用权限。');window.parent.location.href='/admin/Default.aspx'</script>");
            }
        }
    }
}
