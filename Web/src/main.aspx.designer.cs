public partial class admin_main
{
    protected global::System.Web.UI.WebControls.Literal lstitle;
    protected global::Web.share.Foot foot1;
}
