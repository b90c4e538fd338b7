/*
 * On each load it sets the admin-centre header text and clears the log of the logged-in manager
 * when the session holds one. It calls DelException whether or not anyone is logged in.
 */
using System;

using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.navigation.admin
{
    /// <summary>
    /// Main 的摘要说明。
    /// </summary>
    public partial class Main : System.Web.UI.Page
    {
        readonly LSManager managerBLL = new LSManager();
        readonly LSSystem systemBLL = new LSSystem();
        Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            mg = (Mg)Session["mg"];

            Session["headtext"] = "——管理中心";

            if (mg != null)
                managerBLL.ClearManagerLog(mg.MgLogin);

            systemBLL.DelException();
        }
    }
}
