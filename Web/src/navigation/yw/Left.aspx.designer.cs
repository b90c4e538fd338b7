namespace Web.navigation.yw
{
    public partial class Left
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl g3;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl tdgz;
        protected global::System.Web.UI.WebControls.LinkButton lbQuit;
    }
}
