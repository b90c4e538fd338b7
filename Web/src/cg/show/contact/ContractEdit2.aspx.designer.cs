namespace Web.cg.show.contact
{
    public partial class ContractEdit2
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl zong;
        protected global::System.Web.UI.WebControls.LinkButton linklist;
        protected global::System.Web.UI.WebControls.Label lbConid;
        protected global::System.Web.UI.WebControls.Label lbConname;
        protected global::System.Web.UI.WebControls.BulletedList blContractPlan;
        protected global::System.Web.UI.WebControls.Label lbPrice;
        protected global::System.Web.UI.WebControls.Label lbNumChinese;
        protected global::System.Web.UI.WebControls.Label LbFixedPrice;
        protected global::System.Web.UI.WebControls.Label lbCheckState;
        protected global::System.Web.UI.WebControls.Label LbAudit;
        protected global::System.Web.UI.WebControls.Label lbCompany;
        protected global::System.Web.UI.WebControls.Label lbBusinesslicense;
        protected global::System.Web.UI.WebControls.Label lbLiaison;
        protected global::System.Web.UI.WebControls.Label lbTel;
        protected global::System.Web.UI.WebControls.Label lbEmail;
        protected global::System.Web.UI.WebControls.Label lbAddress;
        protected global::System.Web.UI.WebControls.TextBox tbConsigner;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator30;
        protected global::System.Web.UI.WebControls.TextBox tbDepositbank;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator31;
        protected global::System.Web.UI.WebControls.TextBox tbBankaccount;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator32;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.Button btUpload;
        protected global::System.Web.UI.WebControls.Label lbFileNameList;
        protected global::System.Web.UI.WebControls.CheckBoxList cblFileList;
        protected global::System.Web.UI.WebControls.Label LbPriceA;
        protected global::System.Web.UI.WebControls.Label LbPriceB;
        protected global::System.Web.UI.WebControls.Label LbPriceC;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.TextBox tbPayDate;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator35;
        protected global::System.Web.UI.WebControls.TextBox tbPrice;
        protected global::System.Web.UI.WebControls.Button btAddPay;
        protected global::System.Web.UI.WebControls.TextBox tbConotherid;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator33;
        protected global::System.Web.UI.WebControls.TextBox tbSignname;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator34;
        protected global::System.Web.UI.WebControls.TextBox tbSigndate;
        protected global::System.Web.UI.WebControls.Label lb1;
        protected global::System.Web.UI.WebControls.TextBox tbEnddate;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator19;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator5;
        protected global::System.Web.UI.WebControls.DropDownList ddlState;
        protected global::System.Web.UI.WebControls.CheckBox CheckBox1;
        protected global::System.Web.UI.WebControls.Button btAddNotice;
    }
}
