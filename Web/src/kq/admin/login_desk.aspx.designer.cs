namespace Web.kq.admin
{
    public partial class login_desk
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.ImageButton imgAtt;

        protected global::System.Web.UI.WebControls.ImageButton imgList;

        protected global::System.Web.UI.WebControls.ImageButton imgUpdate;

        protected global::System.Web.UI.WebControls.ImageButton imgCheck;

        protected global::System.Web.UI.WebControls.ImageButton imgSys;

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
