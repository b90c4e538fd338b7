namespace Web.navigation.admin
{
    public partial class Left
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivM;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Manager;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl LiUp;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl tdgz1;
        protected global::System.Web.UI.WebControls.LinkButton lbQuit;
    }
}
