/*
 * A page with an empty Page_Load; its behaviour comes only from its markup.
 */
using System;

using Web.admin;

namespace Web.navigation.admin
{
    /// <summary>
    /// Main1 的摘要说明。
    /// </summary>
    public partial class Main1 : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
