namespace Web.navigation.wx.show {


    public partial class Left {

        /// <summary>
        /// wx 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl wx;

        /// <summary>
        /// yw 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl yw;

        /// <summary>
        /// back 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl back;

        /// <summary>
        /// u102 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl u102;

        /// <summary>
        /// ul03 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ul03;
    }
}
