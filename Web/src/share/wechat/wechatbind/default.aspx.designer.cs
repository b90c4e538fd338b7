namespace Web.share.wechat.wechatbind
{
    public partial class _default
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox tbUserName_lan;
        protected global::System.Web.UI.WebControls.TextBox tbPassword_lan;
        protected global::System.Web.UI.WebControls.LinkButton btForget;
        protected global::System.Web.UI.WebControls.Label lbOpenid;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
    }
}
