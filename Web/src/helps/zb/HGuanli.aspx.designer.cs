namespace Web.helps.zb
{
    public partial class HGuanli
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
