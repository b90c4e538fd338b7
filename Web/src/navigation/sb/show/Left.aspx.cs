/*
 * Front-end left navigation for the equipment module. On the first request it loads the session
 * user and counts that user's settings rows and 借用 and 领用 permissions through SB.BLL, then shows
 * the matching menu groups. The OA_projectA session value chooses between a back link and the
 * normal menus. LbQuitClick clears the session and points the parent frame to the front login
 * page.
 */
using System;
using GARTATRO.Model;
using GARTATRO.BLL;
using SB.BLL;
namespace Web.navigation.sb.show
{
    /// <summary>
    /// 【作用】 导航左侧 模块
    /// 【功能】 功能导航
    /// </summary>
    public partial class Left : System.Web.UI.Page
    {
        private readonly LSPermission lsPBLL = new LSPermission();
        private readonly SB.BLL.SBSystem systemBLL = new SB.BLL.SBSystem();
        private readonly SB.BLL.SBPermission PermissionBLL = new SB.BLL.SBPermission();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                //登录验证
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                //设置
                gl.Visible = false;
                // Any count above zero shows the settings group gl; zero keeps it hidden.
                int W = systemBLL.SelectRows(mg.MgId);
                if (W > 0)
                {
                    gl.Visible = true;
                }
                //借还维护
                jh.Visible = false;
                // The lij items are only ever set visible here, never hidden by this code.
                if (PermissionBLL.TypeRows(mg.MgId, "借用") > 0)
                {
                    jh.Visible = true;
                    lij0.Visible = true;
                    lij1.Visible = true;
                    lij2.Visible = true;
                    lij3.Visible = true;
                    lij4.Visible = true;
                }
                //设备维护
                if (PermissionBLL.TypeRows(mg.MgId, "领用") > 0)
                {
                    // Either permission type reveals the shared jh group, so a user holding both
                    // gets both item sets under it.
                    jh.Visible = true;
                    lil0.Visible = true;
                    lil1.Visible = true;
                }
                back.Visible = false;
                // 数据管理系统 shows only back and hides u102 and ul03. Any other value shows u102, and
                // shows ul03 only when ExistStaff finds the user under 设备. With no key, back stays
                // hidden and u102 and ul03 keep their markup state.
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
                        if (lsPBLL.ExistStaff(mg.MgId, "设备"))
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
            // window.parent moves one frame level up, whereas the admin left page uses window.top.
            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.parent.location.href='/Default.aspx'</script>");
        }
    }
}
