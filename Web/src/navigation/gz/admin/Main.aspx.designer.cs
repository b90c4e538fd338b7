namespace Web.navigation.gz.admin
{
    public partial class Main
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.WebControls.Literal lstitle;
        protected global::Web.share.Foot foot1;
    }
}
