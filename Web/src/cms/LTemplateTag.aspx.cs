/*
 * On first request only, sends visitors without a session "mg" to default.aspx, checks their CMS
 * permission, then fills GridView1 with the tag list.
 */
using System;
using CMS.BLL;
using GARTATRO.Model;

namespace Web.cms
{
    public partial class LTemplateTag : System.Web.UI.Page
    {
        readonly CMSClass CmsC = new CMSClass();
        readonly LsClass LsC = new LsClass();
        private Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks rebind nothing; the grid then shows rows restored from view state.
            if (Page.IsPostBack) return;
            if (Session["mg"] == null)
            {
                // Redirect ends the response, so the cast below never runs on a null session.
                Response.Redirect("default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "CMS", mg.MgLogin, mg.MgRank);
            GridView1.DataSource = CmsC.TagList();
            GridView1.DataBind();
        }
    }
}
