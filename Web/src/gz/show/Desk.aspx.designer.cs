namespace Web.gz.show
{
    public partial class Desk
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.ImageButton ImageGz;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divImgStaff;
        protected global::System.Web.UI.WebControls.ImageButton imageStaff;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divImgNotice;
        protected global::System.Web.UI.WebControls.ImageButton imageNotice;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divImgGuestbook;
        protected global::System.Web.UI.WebControls.ImageButton imageGuestbook;
    }
}
