namespace Web.navigation.ys.show
{
    public partial class Main
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.WebControls.Literal lstitle;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell diviframe;
        protected global::Web.share.Foot foot1;
    }
}
