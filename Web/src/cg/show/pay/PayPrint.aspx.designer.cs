namespace Web.cg.show.pay
{
    public partial class PayPrint
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lbDepartment;
        protected global::System.Web.UI.WebControls.Label lbIouid;
        protected global::System.Web.UI.WebControls.Label lbDate;
        protected global::System.Web.UI.WebControls.Label lbTitle;
        protected global::System.Web.UI.WebControls.Label LbCompany;
        protected global::System.Web.UI.WebControls.Label LbConPrice;
        protected global::System.Web.UI.WebControls.Label LbFinalPrice;
        protected global::System.Web.UI.WebControls.Label LbAuditPrice;
        protected global::System.Web.UI.WebControls.Label LbPayed;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Label lbThisPay;
        protected global::System.Web.UI.WebControls.Label LbConPriceType;
    }
}
