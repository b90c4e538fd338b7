namespace Web.share
{
    public partial class imgcode2dn
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
