/*
 * Serves the wage desktop page. On the first request it sends visitors with no "mg" session entry
 * to the admin login page. Otherwise it passes that entry's login and rank to LsC.PermissionsAdmin
 * with the "工资" label, then shows or hides four shared tiles according to the OA_projectA session
 * value. The wage tiles redirect by button ID to the list, upload, clear and sum pages. Every
 * other tile hands its button ID to LsC.TiaozhuanLogin.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using GARTATRO.BLL;

namespace Web.gz.admin
{
    /// <summary>
    /// 桌面
    /// </summary>
    public partial class Desk : System.Web.UI.Page
    {
        
        private readonly LsClass LsC = new LsClass();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        protected void Page_Load(object sender, EventArgs e)
        {

            if (!Page.IsPostBack)
            {
                // Response.Redirect(string) ends the response, so the cast below only runs when a
                // session object is present.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/admin/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];

                // The permission check runs before any tile visibility is set, and it uses the
                // session object just cast.
                LsC.PermissionsAdmin(this.Page, "工资", mg.MgLogin, mg.MgRank);

                // When OA_projectA is absent, the four tiles keep whatever visibility the markup
                // gives them.
                if (Session["OA_projectA"] != null)
                {
                    if (string.Equals(Session["OA_projectA"].ToString(), "数据管理系统", System.StringComparison.Ordinal))
                    {

                        divImgStaff.Visible = false;
                        divImgNotice.Visible = false;
                        divImgGuestbook.Visible = false;
                        divImgBackup.Visible = false;
                    }
                    else
                    {
                        divImgStaff.Visible = true;
                        divImgNotice.Visible = true;
                        divImgGuestbook.Visible = true;
                        divImgBackup.Visible = true;
                    }
                }

            }
        }

        protected void ImageBtnYWClick(object sender, ImageClickEventArgs e)
        {
            // Any ID other than the four wage buttons falls through without a redirect.
            switch (((ImageButton)sender).ID)
            {
                case "imgWage":
                    Response.Redirect("LWage.aspx");
                    break;
                case "imgUpload":
                    Response.Redirect("LWageUpload.aspx");
                    break;
                case "imgClear":
                    Response.Redirect("LWageClear.aspx");
                    break;
                case "imgSum":
                    Response.Redirect("LWageSum.aspx");
                    break;

            }
        }

        protected void ImageBtnClick(object sender, ImageClickEventArgs e)
        {
            ImageButton btn = (ImageButton)sender;
            // The clicked button's ID is the only thing passed on, so the ID decides the
            // destination.
            LsC.TiaozhuanLogin(btn.ID, this.Page);
        }
    }

}
