namespace Web.cg.show.supplement.cw
{
    public partial class SupplementPay
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Panel plZong;
        protected global::System.Web.UI.WebControls.Label lbAppiouid;
        protected global::System.Web.UI.WebControls.Label lbTitle;
        protected global::System.Web.UI.WebControls.Label LbPrictType;
        protected global::System.Web.UI.WebControls.Label LbPrice;
        protected global::System.Web.UI.WebControls.Label LbPayed;
        protected global::System.Web.UI.WebControls.Label lbOtherPrice;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Label lbPayorder;
        protected global::System.Web.UI.HtmlControls.HtmlTable table_AddPay;
        protected global::System.Web.UI.WebControls.TextBox tbplanPlanpay;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator12;
        protected global::System.Web.UI.WebControls.TextBox tbplanMoney;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator10;
        protected global::System.Web.UI.WebControls.TextBox tbDocId;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator13;
        protected global::System.Web.UI.WebControls.TextBox tbPayNote;
        protected global::System.Web.UI.WebControls.Button btAddPay;
        protected global::System.Web.UI.WebControls.Button btAddNotice0;
    }
}
