namespace Web.navigation.zb.admin
{
    public partial class Left
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divset1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divset2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divset3;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divset4;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divset5;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl back;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton1;
    }
}
