namespace Web.cg.admin
{
    public partial class login_desk
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.ImageButton imgGl;
        protected global::System.Web.UI.WebControls.ImageButton imgAgent;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divImgStaff;
        protected global::System.Web.UI.WebControls.ImageButton ImageStaff;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divImgNotice;
        protected global::System.Web.UI.WebControls.ImageButton ImageNotice;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divImgGuestbook;
        protected global::System.Web.UI.WebControls.ImageButton ImageGuestbook;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divImgBackup;
        protected global::System.Web.UI.WebControls.ImageButton ImageBackup;
    }
}
