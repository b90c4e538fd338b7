namespace Web.share
{
    public partial class DefaultHead
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lbBiaoti;
        protected global::System.Web.UI.WebControls.Label lbStaffinfo;
    }
}
