namespace Web.share.login2
{
    // Controls of Default.aspx (class Default). default.aspx.designer.cs belongs to the older class _default.
    public partial class Default
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl biaotiback;
        protected global::System.Web.UI.WebControls.TextBox tbUserName;
        protected global::System.Web.UI.WebControls.TextBox tbPassword;
        protected global::System.Web.UI.WebControls.LinkButton lbWechat;
    }
}
