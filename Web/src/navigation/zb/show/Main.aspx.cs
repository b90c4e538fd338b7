/*
 * Main frame for 资金指标管理, run on every load. It requires Session["mg"], redirecting to
 * /admin/Default.aspx otherwise, then sets the header and checks "zb" in LSOA01.ComponentsBL().
 * Finally it points the Mainfram element's src at the start page of the user's highest-priority
 * role. The roles come from ZBAgency (使用, 审核, 复审, 查询) and the 资金指标 permission in LSPermission.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using ZB.BLL;


namespace Web.navigation.zb.show
{
    public partial class Main : Page
    {
        GARTATRO.Model.Mg mg = new Mg();
        readonly GARTATRO.BLL.LSPermission LSPermissionBLL = new GARTATRO.BLL.LSPermission();
        readonly ZBAgency ZBAgencyBLL = new ZBAgency();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                // The one-argument redirect ends the request, so mg is only read from a present
                // session value.
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            Session["headtext"] = "——资金指标管理";
            //这里进行控制角色是否有权限操作系统
            GARTATRO.BLL.LSOA01 LSOA01BLL = new GARTATRO.BLL.LSOA01();
            // When this check fails, the role routing below still runs, because mg was read before
            // the clear.
            if (!LSOA01BLL.ComponentsBL().Contains("zb"))
            {
                Session.Clear();
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有资金指标管理使用权限。');window.parent.location.href='/Default.aspx'</script>");
            }


            //判断用户拥有哪些角色,跳转到具体的角色页面
            if (ZBAgencyBLL.ExistStaff(mg.MgId, "使用"))
            {
                // The else-if order sets priority: 使用, then the 资金指标 permission, then 审核, 复审 and
                // 查询. For example, a user with both 审核 and 复审 gets QuotaUse.aspx.
                Mainfram.Attributes["src"] = "/zb/show/use/SearchA.aspx";
            }
            else if (LSPermissionBLL.ExistStaff(mg.MgId, "资金指标"))
            {
                Mainfram.Attributes["src"] = "/zb/show/quota/Quota.aspx";
            }
            else if (ZBAgencyBLL.ExistStaff(mg.MgId, "审核"))
            {
                Mainfram.Attributes["src"] = "/zb/show/usecheck1/QuotaUse.aspx";
            }
            else if (ZBAgencyBLL.ExistStaff(mg.MgId, "复审"))
            {
                Mainfram.Attributes["src"] = "/zb/show/usecheck2/QuotaUseCheck.aspx";
            }
            else if (ZBAgencyBLL.ExistStaff(mg.MgId, "查询"))
            {
                // With none of these roles, src is not set by this method.
                Mainfram.Attributes["src"] = "/zb/show/search/SearchQuotaProject.aspx";
            }
        }
    }
}
