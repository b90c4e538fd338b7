namespace Web.share
{
    public partial class leftsub
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
