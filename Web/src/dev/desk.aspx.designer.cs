namespace Web.dev
{
    public partial class Desk
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
