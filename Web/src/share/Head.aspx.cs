/*
 * Fills the header labels from the session. When both mg and company are set, the title joins
 * company with OA_projectA, and the three user labels come from the object stored under mg;
 * otherwise the browser is redirected to a static header page.
 */
using System;
using GARTATRO.Model;

namespace Web.share
{
    public class Head : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Label lbBiaoti;
        protected System.Web.UI.WebControls.Label lbManagersName;
        protected System.Web.UI.WebControls.Label lbManagersLoginName;
        protected System.Web.UI.WebControls.Label lbRank;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] != null && Session["company"] != null)
            {
                var em = (Mg) Session["mg"];
                if (Session["company"] != null &&
                    !string.IsNullOrWhiteSpace(Session["company"].ToString()))
                {
                    // OA_projectA is read with ToString, so it must also be in the session
                    // whenever company is non-blank.
                    lbBiaoti.Text = Session["company"] + Session["OA_projectA"].ToString();
                    lbManagersLoginName.Text = em.MgLogin;
                    lbManagersName.Text = em.MgName;
                    lbRank.Text = em.MgRank;
                }
            }
            else
            {
                Response.Redirect("/share/Head0.html");
            }
        }
    }
}
