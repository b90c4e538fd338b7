namespace Web.share
{
    public partial class leftsub_com
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
