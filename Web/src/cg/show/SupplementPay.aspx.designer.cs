namespace Web.cg.show
{
    public partial class SupplementPay
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm fom;
        protected System.Web.UI.WebControls.Panel plZong;
        protected System.Web.UI.WebControls.Label lbAppiouid;
        protected System.Web.UI.WebControls.Label lbTitle;
        protected System.Web.UI.WebControls.Label lbPrice;
        protected System.Web.UI.WebControls.Label lbOtherPrice;
        protected System.Web.UI.WebControls.Label lbPayorder;
        protected System.Web.UI.WebControls.Label lbState;
        protected System.Web.UI.WebControls.GridView GridView1;
        protected System.Web.UI.HtmlControls.HtmlTable table_AddPay;
        protected System.Web.UI.WebControls.TextBox tbplanMoney;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator10;
        protected System.Web.UI.WebControls.TextBox tbplanCumulativescale;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator11;
        protected System.Web.UI.WebControls.TextBox tbplanPlanpay;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator12;
        protected System.Web.UI.WebControls.Button btAddNotice;
        protected System.Web.UI.WebControls.Button btAddNotice0;
    }
}
