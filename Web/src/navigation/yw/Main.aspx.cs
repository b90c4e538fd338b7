/*
 * Management-centre entry page. On every request it sets the header text, requires a logged-in
 * user and calls ClearStaffLog with that user's id.
 */
using System;
using GARTATRO.BLL;
using GARTATRO.Model;
namespace Web.navigation.yw
{
    /// <summary>
    /// 【名称】管理中心
    /// </summary>
    public partial class Main : System.Web.UI.Page
    {
        private readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// 初始化页面
        /// </summary>
        /// <param name="sender">参数1</param>
        /// <param name="e">参数2</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Set before the login check, so the header text is written even for a request that is
            // then redirected.
            Session["headtext"] = "——管理中心";
            //登录验证
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // There is no IsPostBack guard, so this runs on every load, postbacks included.
            staffBLL.ClearStaffLog(mg.MgId);
        }
    }
}
