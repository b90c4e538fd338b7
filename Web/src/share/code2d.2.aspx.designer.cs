namespace Web.share
{
    public partial class code2d
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
