namespace Web.adminm
{
    public partial class Main
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl tdgz;
        protected global::System.Web.UI.WebControls.LinkButton lbQuit;
    }
}
