namespace Web.navigation.zb.show
{
    public partial class Main
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.WebControls.Literal lstitle;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Mainfram; // an HtmlIframe on .NET; Mono has no such type
        protected global::Web.share.Foot foot1;
    }
}
