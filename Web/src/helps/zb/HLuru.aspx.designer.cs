namespace Web.helps.zb
{
    public partial class HLuru
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
