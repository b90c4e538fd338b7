namespace Web.zb.show.quota
{
    public partial class QuotaContentPrintList
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.DataList DataList1;
    }
}
