namespace Web.gz.admin
{
    public partial class Desk
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.ImageButton imgWage;
        protected global::System.Web.UI.WebControls.ImageButton imgSum;
        protected global::System.Web.UI.WebControls.ImageButton imgUpload;
        protected global::System.Web.UI.WebControls.ImageButton imgClear;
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
