/*
 * Procurement main frame for front-end users. It stores the header text in session; when the
 * component list lacks "cg", it clears the session and sends the parent window to /Default.aspx
 * after an alert. No session user is checked here.
 */
using GARTATRO.BLL;
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Web.navigation.cg.show
{
    public partial class Main : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.WebControls.Literal lstitle;
        protected Web.share.Foot foot1;
        protected void Page_Load(object sender, EventArgs e)
        {
            Session["headtext"] = "——采购管理";


            if (!new LSOA01().ComponentsBL().Contains("cg"))
            {
                Session.Clear();
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有采购管理权限。');window.parent.location.href='/Default.aspx'</script>");
            }
        }
    }
}
