namespace Web.share
{
    public partial class imgcode2dallprint
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.DataList DataList1;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton Button1;
    }
}
