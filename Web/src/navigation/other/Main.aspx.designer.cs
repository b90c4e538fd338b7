namespace Web.navigation.other
{
    public partial class Main
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
