namespace Web.dc.admin
{
    public partial class login_desk1
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.ImageButton imgDc;
        protected global::System.Web.UI.WebControls.ImageButton imgCreate;
        protected global::System.Web.UI.WebControls.ImageButton imgTitle;
        protected global::System.Web.UI.WebControls.ImageButton imgRuntime;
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
