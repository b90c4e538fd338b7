namespace Web.share
{
    public partial class imgcode2d
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
