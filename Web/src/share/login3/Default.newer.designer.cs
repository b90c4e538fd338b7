namespace Web.share.login3
{
    // Controls of Default.aspx (class Default). default.aspx.designer.cs belongs to the older class _default.
    public partial class Default
    {
        protected global::System.Web.UI.WebControls.Label biaoti;
        protected global::System.Web.UI.WebControls.TextBox tbUserName;
        protected global::System.Web.UI.WebControls.TextBox tbPassword;
        protected global::System.Web.UI.WebControls.LinkButton lbWechat;
    }
}
