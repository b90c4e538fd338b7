namespace Web.yw
{
    public partial class main1
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
    }
}
