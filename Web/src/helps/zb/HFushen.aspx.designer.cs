namespace Web.helps.zb
{
    public partial class HFushen
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
