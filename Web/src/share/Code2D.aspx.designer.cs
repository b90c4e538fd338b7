namespace Web.share
{
    public partial class Code2D
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
