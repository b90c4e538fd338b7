namespace Web.cg.show.pay
{
    public partial class PayAdd
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink2;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink3;
        protected global::System.Web.UI.WebControls.DropDownList ddlFunds;
        protected global::System.Web.UI.WebControls.DropDownList ddlDate;
        protected global::System.Web.UI.WebControls.TextBox tbApp;
        protected global::System.Web.UI.WebControls.TextBox tbCompany;
        protected global::System.Web.UI.WebControls.Button btCha;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSearch1;
        protected global::System.Web.UI.WebControls.TextBox tbSearch1;
        protected global::System.Web.UI.WebControls.Button BtSearch1;
        protected global::System.Web.UI.WebControls.GridView gvPayList;
        protected global::System.Web.UI.WebControls.Button BtExcel1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSearch;
        protected global::System.Web.UI.WebControls.TextBox tbSearch;
        protected global::System.Web.UI.WebControls.Button btSearch;
        protected global::System.Web.UI.WebControls.GridView gv1;
        protected global::System.Web.UI.WebControls.Button BtExcel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl thisBG;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl showMask;
        protected global::System.Web.UI.WebControls.Label lbIouid;
        protected global::System.Web.UI.WebControls.Label lbTitle;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Button btPayPrint;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divPlan;
        protected global::System.Web.UI.WebControls.GridView gvPayPlan;
        protected global::System.Web.UI.WebControls.Panel pnAddPay;
        protected global::System.Web.UI.WebControls.Label LbPrictType;
        protected global::System.Web.UI.WebControls.Label LbPrice;
        protected global::System.Web.UI.WebControls.Label LbPayed;
        protected global::System.Web.UI.WebControls.Label lbOtherPrice;
        protected global::System.Web.UI.WebControls.Label lbPayorder;
        protected global::System.Web.UI.WebControls.TextBox tbplanPlanpay;
        protected global::System.Web.UI.WebControls.Button BtSub;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator12;
        protected global::System.Web.UI.WebControls.Label amountBig;
        protected global::System.Web.UI.WebControls.TextBox tbplanMoney;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator10;
        protected global::System.Web.UI.WebControls.Label lbPayNote;
        protected global::System.Web.UI.WebControls.TextBox tbPayNote;
        protected global::System.Web.UI.WebControls.Button btAddNotice;
        protected global::System.Web.UI.WebControls.Button BtC;
        protected global::System.Web.UI.WebControls.Literal Literal1;
    }
}
