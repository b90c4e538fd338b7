namespace Web.cg.show.pay
{
    public partial class PayPlan
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink2;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink3;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink4;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSearch1;
        protected global::System.Web.UI.WebControls.TextBox tbSearch1;
        protected global::System.Web.UI.WebControls.Button BtSearch1;
        protected global::System.Web.UI.WebControls.GridView Gv;
        protected global::System.Web.UI.WebControls.Button BtExcel1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl thisBG;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl showMask;
        protected global::System.Web.UI.WebControls.Button BtC;
        protected global::System.Web.UI.WebControls.Label lbIouid;
        protected global::System.Web.UI.WebControls.Label lbTitle;
        protected global::System.Web.UI.WebControls.Label LbContractPrice;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl SpanFinal;
        protected global::System.Web.UI.WebControls.Label LbFinalPrice;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl SpanAudit;
        protected global::System.Web.UI.WebControls.Label LbAuditPrice;
        protected global::System.Web.UI.WebControls.Label LbNote;
        protected global::System.Web.UI.WebControls.Label LbPrice;
        protected global::System.Web.UI.WebControls.Label LbPriceA;
        protected global::System.Web.UI.WebControls.Label LbPriceB;
        protected global::System.Web.UI.WebControls.Label LbPriceC;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.TextBox tbPayDate;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator35;
        protected global::System.Web.UI.WebControls.TextBox tbPrice;
        protected global::System.Web.UI.WebControls.TextBox TextBox1;
        protected global::System.Web.UI.WebControls.Button btAddPay;
        protected global::System.Web.UI.WebControls.Literal Literal1;
    }
}
