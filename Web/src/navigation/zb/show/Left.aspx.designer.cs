namespace Web.navigation.zb.show
{
    public partial class Left
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Use;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ZBGL;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ZBSH;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ZBFS;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ZBCX;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ul03;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl u102;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl back;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton1;
    }
}
