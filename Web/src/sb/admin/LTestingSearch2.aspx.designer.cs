namespace Web.sb.admin
{
    public partial class LTestingSearch2
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.LinkButton lb;
        protected global::System.Web.UI.WebControls.Label lbMessage;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivOut;
        protected global::System.Web.UI.WebControls.GridView GridView3;
        protected global::System.Web.UI.WebControls.Button btPrintView_Testing;
        protected global::System.Web.UI.WebControls.Button btExcel_Testing;
    }
}
