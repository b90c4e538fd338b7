namespace Web.navigation.other.wx
{
    public partial class Left
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl wx;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton1;
    }
}
