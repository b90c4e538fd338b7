namespace Web.navigation.sb.show
{
    public partial class Left
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl gl;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl jh;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lij0;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lij1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lil0;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lij2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lij3;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lij4;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lil1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ul03;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl u102;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl back;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton1;
    }
}
