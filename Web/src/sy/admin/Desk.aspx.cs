/*
 * Serves an admin landing page of image buttons. On the first request it sends visitors with no
 * Session["mg"] entry to the admin login address. It then passes that entry's MgLogin and MgRank
 * to LsClass.PermissionsAdmin with the literal "教务", and shows or hides four button groups based
 * on Session["OA_projectA"]. Clicks go either to LsClass.TiaozhuanLogin, keyed by the button ID,
 * or to a fixed switch from button ID to page.
 */
using Web.App_Code;
using GARTATRO.Model;
using System;

namespace Web.sy.admin
{
    public class Desk : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.ImageButton imgOver;
        protected System.Web.UI.WebControls.ImageButton imgSt;
        protected System.Web.UI.WebControls.ImageButton imgLabplan;
        protected System.Web.UI.WebControls.ImageButton imgLab;
        protected System.Web.UI.WebControls.ImageButton imgCl;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divImgStaff;
        protected System.Web.UI.WebControls.ImageButton ImageStaff;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divImgNotice;
        protected System.Web.UI.WebControls.ImageButton ImageNotice;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divImgGuestbook;
        protected System.Web.UI.WebControls.ImageButton ImageGuestbook;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divImgBackup;
        protected System.Web.UI.WebControls.ImageButton ImageBackup;

        /// <summary>
        /// Used by Page_Load for the permission check and by ImageBtnClick for navigation.
        /// </summary>
        private readonly LsClass LsC = new LsClass();
        private Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // All the checks below run only on the first GET; postbacks reach the click handlers
            // without repeating them.
            if (!this.Page.IsPostBack)
            {
                if (this.Session["mg"] == null)
                {
                    // Response.Redirect(string) ends the response, so the cast below never sees a
                    // null session entry.
                    this.Response.Redirect("/admin/Default.aspx");
                }

                this.mg = (GARTATRO.Model.Mg)this.Session["mg"];

                this.LsC.PermissionsAdmin(this.Page, "教务", this.mg.MgLogin, this.mg.MgRank);

                // When the session key is absent neither branch runs, and the four divs keep the
                // visibility set in the markup.
                if (this.Session["OA_projectA"] != null)
                {
                    // An ordinal, case-sensitive match on this exact literal hides the staff,
                    // notice, guestbook and backup groups; any other value shows them.
                    if (this.Session["OA_projectA"].ToString().Equals("数据管理系统", StringComparison.Ordinal))
                    {
                        this.divImgStaff.Visible = false;
                        this.divImgNotice.Visible = false;
                        this.divImgGuestbook.Visible = false;
                        this.divImgBackup.Visible = false;

                    }
                    else
                    {
                        this.divImgStaff.Visible = true;
                        this.divImgNotice.Visible = true;
                        this.divImgGuestbook.Visible = true;
                        this.divImgBackup.Visible = true;
                    }
                }

            }
        }

        protected void ImageBtnClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            System.Web.UI.WebControls.ImageButton imageButtonA = (System.Web.UI.WebControls.ImageButton)sender;

            // The button's server ID is the only value passed, so the ID in the markup decides
            // where LsClass sends the user.
            this.LsC.TiaozhuanLogin(imageButtonA.ID, this.Page);
        }
        protected void ImageBtnYWClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            System.Web.UI.WebControls.ImageButton imageButtonB = (System.Web.UI.WebControls.ImageButton)sender;

            // These relative URLs resolve against this page's folder. An ID not listed here falls
            // through, and the postback ends with no redirect.
            switch (imageButtonB.ID)
            {
                case "imgOver":
                    this.Response.Redirect("LOverView.aspx");
                    break;
                case "imgCl":
                    this.Response.Redirect("LClear.aspx");
                    break;
                case "imgLab":
                    this.Response.Redirect("LLabPlanSearchZy.aspx");
                    break;
                case "imgSt":
                    this.Response.Redirect("LStOverView.aspx");
                    break;
                case "imgLabplan":
                    this.Response.Redirect("LLabPlanSearch.aspx");
                    break;
            }
        }
    }
}
