namespace Web.helps.zb
{
    public partial class HShiyong
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
