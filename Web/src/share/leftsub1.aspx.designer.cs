namespace Web.share
{
    public partial class leftsub1
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
