/*
 * Builds the left menu of the front-end management centre on the first request. After the login
 * check it shows g3 when ls_permission has rows for the user. It then writes an HTML list into
 * tdgz with one link per enabled module code from ComponentsBL, in a fixed order. The procurement
 * and fund-quota links also need the user to match in the general permission table or in that
 * module's own staff table. LbQuitClick clears the session and sends the top window to the front
 * login page.
 */
using System;
using System.Linq;
using System.Text;
using System.Web.UI;
using GARTATRO.Model;
using GARTATRO.BLL;
using CG.BLL;
using ZB.BLL;
namespace Web.navigation.yw
{
    /// <summary>
    /// 【作用】 综合管理导航左侧 前台模块
    /// 【功能】  管理和选择功能模块
    /// </summary>
    public partial class Left : System.Web.UI.Page
    {
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly LSPermission LSPermissionBLL = new LSPermission();
        private readonly CGPermissioncCategories CGPermissioncCategoriesBLL = new CGPermissioncCategories();
        private readonly ZBAgency ZBAgencyBLL = new ZBAgency();
        private readonly LSPublic LSPublicBLL = new LSPublic();
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                #region 登录验证
                if (Session["mg"] == null)
                {
                    // Redirect ends the request here, so mg is never read from an empty session.
                    Response.Redirect("/admin/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                #endregion
                // Counts rows of table ls_permission whose staffid equals the user id; any count
                // above zero shows g3.
                if (LSPublicBLL.Rows("ls_permission", "staffid", mg.MgId) > 0)
                {
                    g3.Visible = true;
                }
                else
                {
                    g3.Visible = false;
                }
                //显示导航菜单
                StringBuilder Menu = new StringBuilder();
                // The menu is raw markup. Each link uses target _parent so the chosen module opens
                // in the parent frame instead of inside this left frame.
                Menu.Append("<ul class=\"ul01a\"> ");
                // Fetched once and reused for every check below. Contains is the LINQ extension
                // and needs an exact code match.
                string[] Comp = new GARTATRO.BLL.LSOA01().ComponentsBL();
                // For example, components {"gz","cg"} give the 工资查询 link, plus the 采购 link only if
                // the user passes one of the procurement staff checks.
                if (Comp.Contains("gz"))
                {
                    Menu.Append("<li class=\"li04\"><a href =\"/navigation/gz/show/Main.aspx\" target =\"_parent\" >工资查询 </a></li>");
                }
                if (Comp.Contains("sb"))
                {
                    Menu.Append("<li class=\"li04\"><a href =\"/navigation/sb/show/Main.aspx\" target =\"_parent\" >设备借还</a></li>");
                }
                if (Comp.Contains("wx"))
                {
                    Menu.Append("<li class=\"li04\"><a href =\"/navigation/wx/show/Main.aspx\" target =\"_parent\" >报修 </a></li>");
                }
                if (Comp.Contains("kq"))
                {
                    Menu.Append("<li class=\"li04\"><a href =\"/navigation/kq/show/Main.aspx\" target =\"_parent\" >考勤 </a></li>");
                }
                if (Comp.Contains("rl"))
                {
                    Menu.Append("<li class=\"li04\"><a href =\"/navigation/rl/show/Main.aspx\" target =\"_parent\" >档案信息 </a></li>");
                }
                if (Comp.Contains("kh"))
                {
                    Menu.Append("<li class=\"li04\"><a href =\"/navigation/kh/show/Main.aspx\" target =\"_parent\" >考核 </a></li>");
                }
                if (Comp.Contains("dc"))
                {
                    Menu.Append("<li class=\"li04\"><a href =\"/navigation/dc/show/Main.aspx\" target =\"_parent\" >问卷 </a></li>");
                }
                if (Comp.Contains("sy"))
                {
                    Menu.Append("<li class=\"li04\"><a href =\"/navigation/sy/show/Main.aspx\" target =\"_parent\" >授课 </a></li>");
                }
                if (Comp.Contains("ys"))
                {
                     Menu.Append("<li class=\"li04\"><a href =\"/navigation/ys/show/Main.aspx\" target =\"_parent\" >文印 </a></li>");
                }
                if (Comp.Contains("cg"))
                {
                    //是采购权限里的人或采购人员
                    if (LSPermissionBLL.ExistStaff(mg.MgId, "采购") || CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, string.Empty))
                    {
                        // The || short-circuits, so the category table is queried only when the
                        // general 采购 permission is absent.
                        Menu.Append("<li class=\"li04\"><a href =\"/navigation/cg/show/Main.aspx\" target =\"_parent\" >采购 </a></li>");
                    }
                }
                if (Comp.Contains("zb"))
                {
                    //是资金指标权限里的人或部局
                    if (LSPermissionBLL.ExistStaff(mg.MgId, "资金指标") || ZBAgencyBLL.ExistStaff(mg.MgId, string.Empty))
                    { 
                        // As with procurement, the agency table is queried only when the general
                        // 资金指标 permission is absent.
                        Menu.Append("<li class=\"li04\"><a href =\"/navigation/zb/show/Main.aspx\" target =\"_parent\" >资金指标 </a></li>");
                    }
                }
                Menu.Append("</ul>");
                // InnerHtml replaces whatever tdgz held in the markup. With no enabled modules it
                // receives an empty ul.
                tdgz.InnerHtml = Menu.ToString();
            }
        }
        /// <summary>
        /// 注销事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void LbQuitClick(object sender, EventArgs e)
        {
            Session.Clear();
            // window.top navigates the outermost window, not just this frame.
            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/Default.aspx'</script>");
        }
    }
}
