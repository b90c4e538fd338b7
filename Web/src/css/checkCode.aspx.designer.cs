namespace Web.css
{
    public partial class checkCode
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
