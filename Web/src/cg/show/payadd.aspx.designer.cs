namespace Web.cg.show
{
    public partial class payadd
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Panel plZong;
        protected global::System.Web.UI.WebControls.Panel plList;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divTitle;
        protected global::System.Web.UI.WebControls.DropDownList ddlFunds;
        protected global::System.Web.UI.WebControls.DropDownList ddlDate;
        protected global::System.Web.UI.WebControls.TextBox tbDate;
        protected global::System.Web.UI.WebControls.Button btCha;
        protected global::System.Web.UI.WebControls.Label lbMessage;
        protected global::System.Web.UI.WebControls.GridView gvPayList;
        protected global::System.Web.UI.WebControls.Panel plPay;
        protected global::System.Web.UI.WebControls.DropDownList ddlContract;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlTable table_AddPay;
        protected global::System.Web.UI.WebControls.Label lbPrice;
        protected global::System.Web.UI.WebControls.Label lbOtherPrice;
        protected global::System.Web.UI.WebControls.Label lbPayorder;
        protected global::System.Web.UI.WebControls.TextBox tbplanMoney;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator10;
        protected global::System.Web.UI.WebControls.TextBox tbplanCumulativescale;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator11;
        protected global::System.Web.UI.WebControls.TextBox tbplanPlanpay;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator12;
        protected global::System.Web.UI.WebControls.Button btAddNotice;
    }
}
