namespace Web.admin
{
    public partial class main1
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
