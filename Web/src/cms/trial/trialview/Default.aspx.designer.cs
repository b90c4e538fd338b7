namespace Web.cms.trial.trialview {


    public partial class Default {

        /// <summary>
        /// biaoti 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label biaoti;

        /// <summary>
        /// tbMobile 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox tbMobile;

        /// <summary>
        /// tbYanzheng 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox tbYanzheng;

        /// <summary>
        /// DataList1 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DataList DataList1;
    }
}
