namespace Web.navigation.rl.show
{
    public partial class Left1
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl u102;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ul03;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl back;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton1;
    }
}
