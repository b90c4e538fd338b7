namespace Web.sb.admin
{
    public partial class LDesk
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.ImageButton imgLend;
        protected global::System.Web.UI.WebControls.ImageButton imgReturn;
        protected global::System.Web.UI.WebControls.ImageButton imgGet;
        protected global::System.Web.UI.WebControls.ImageButton imgKeep;
        protected global::System.Web.UI.WebControls.ImageButton imgWer;
        protected global::System.Web.UI.WebControls.ImageButton imgSer;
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
