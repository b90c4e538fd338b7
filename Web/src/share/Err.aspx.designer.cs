namespace Web.share
{
    public partial class Err
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
