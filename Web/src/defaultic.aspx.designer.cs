namespace Web
{
    public partial class defaultic
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl userlogin_body;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Label biaoti;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.UpdatePanel UpdatePanel1;

        protected global::System.Web.UI.Timer t;

        protected global::System.Web.UI.WebControls.TextBox TextBox1;

        protected global::Web.share.Foot foot1;
    }
}
