/*
 * A page class whose Page_Load is empty, so loading the page runs no server-side logic from this
 * class.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using GARTATRO.Model;
using GARTATRO.BLL;

namespace Web.share
{
    public partial class leftsub1 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
