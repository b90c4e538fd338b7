namespace Web.yw
{
    public partial class LoginLog
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
