namespace Web.share.login3
{
    public partial class _default
    {
        protected global::System.Web.UI.WebControls.Label biaoti;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl biaotiback;
        protected global::System.Web.UI.WebControls.TextBox tbUserName_lan;
        protected global::System.Web.UI.WebControls.TextBox tbPassword_lan;
        protected global::System.Web.UI.WebControls.LinkButton lbWechat;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton2;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::Web.css.foot foot1;
    }
}
