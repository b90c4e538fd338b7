namespace Web.cms {


    public partial class Desk {

        /// <summary>
        /// divImgStaff 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divImgStaff;

        /// <summary>
        /// divImgNotice 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divImgNotice;

        /// <summary>
        /// divImgGuestbook 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divImgGuestbook;

        /// <summary>
        /// divImgBackup 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divImgBackup;
    }
}
