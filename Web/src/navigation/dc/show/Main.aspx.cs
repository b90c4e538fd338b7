/*
 * Survey main frame for front-end users. It stores the header text in session; when the component
 * list lacks "dc", it clears the session and sends the parent window to /Default.aspx after an
 * alert. No session user is checked here.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Web.navigation.dc.show
{
    public partial class Main : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.WebControls.Literal lstitle;
        protected Web.share.Foot foot1;

        GARTATRO.BLL.LSOA01 lsoa01BLL = new GARTATRO.BLL.LSOA01();

        protected void Page_Load(object sender, EventArgs e)
        {
            Session["headtext"] = "——调查问卷管理";


            if (!lsoa01BLL.ComponentsBL().Contains("dc"))
            {
                Session.Clear();
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有调查问卷使用权限。');window.parent.location.href='/Default.aspx'</script>");
            }
        }
    }
}
