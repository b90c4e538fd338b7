namespace Web.cg.show.pay
{
    public partial class Pay
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divTitle;
        protected global::System.Web.UI.WebControls.DropDownList ddlFunds;
        protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
        protected global::System.Web.UI.WebControls.DropDownList ddlDate;
        protected global::System.Web.UI.WebControls.TextBox tbApp;
        protected global::System.Web.UI.WebControls.TextBox tbCompany;
        protected global::System.Web.UI.WebControls.Button btCha;
        protected global::System.Web.UI.WebControls.Label lbMessage;
        protected global::System.Web.UI.WebControls.GridView gvPayList;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl thisBG;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl showMask;
        protected global::System.Web.UI.WebControls.Label lbConId;
        protected global::System.Web.UI.WebControls.Label lbTiTle;
        protected global::System.Web.UI.WebControls.Label lbFundsview;
        protected global::System.Web.UI.WebControls.Label LbDep;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivM1;
        protected global::System.Web.UI.WebControls.Label LbM10;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivM2;
        protected global::System.Web.UI.WebControls.Label LbM21;
        protected global::System.Web.UI.WebControls.Label LbM22;
        protected global::System.Web.UI.WebControls.Label LbM23;
        protected global::System.Web.UI.WebControls.Label LbM24;
        protected global::System.Web.UI.WebControls.Label LbM25;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divPlan;
        protected global::System.Web.UI.WebControls.GridView gvPayPlan;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Panel plUp;
        protected global::System.Web.UI.WebControls.Label LbPrictType;
        protected global::System.Web.UI.WebControls.Label LbPrice;
        protected global::System.Web.UI.WebControls.Label LbPayed;
        protected global::System.Web.UI.WebControls.Label lbOtherPrice;
        protected global::System.Web.UI.WebControls.Label lbPayorderFinish;
        protected global::System.Web.UI.WebControls.Label lbFunds;
        protected global::System.Web.UI.WebControls.Label lbPayState;
        protected global::System.Web.UI.WebControls.Button btDel;
        protected global::System.Web.UI.WebControls.Label lbId;
        protected global::System.Web.UI.WebControls.Label lbRowIndex;
        protected global::System.Web.UI.WebControls.Label lbplanPlanpayDate;
        protected global::System.Web.UI.WebControls.Label lbplanMoney;
        protected global::System.Web.UI.WebControls.Button btMoling;
        protected global::System.Web.UI.WebControls.Label amountBig;
        protected global::System.Web.UI.WebControls.TextBox tbMoney;
        protected global::System.Web.UI.WebControls.Label LbQuota;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox tbPayDate;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.TextBox tbDocId;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton1;
        protected global::System.Web.UI.WebControls.Button BtDelFile;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.Button btUpload;
        protected global::System.Web.UI.WebControls.TextBox tbPayNote;
        protected global::System.Web.UI.WebControls.Button btUp;
        protected global::System.Web.UI.WebControls.Label lbEditId;
        protected global::System.Web.UI.WebControls.Button BtC;
        protected global::System.Web.UI.WebControls.Literal Literal1;
    }
}
