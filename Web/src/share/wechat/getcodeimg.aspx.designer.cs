namespace Web.share.wechat
{
    public partial class getcodeimg
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
