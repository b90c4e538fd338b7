namespace Web.cg.show.supplement
{
    public partial class SupplementContract
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl zong;
        protected global::System.Web.UI.WebControls.Label lbAppiouid;
        protected global::System.Web.UI.WebControls.Label lbManager;
        protected global::System.Web.UI.WebControls.Label lbManagerName;
        protected global::System.Web.UI.WebControls.Label lbState;
        protected global::System.Web.UI.WebControls.Label lbDepartment;
        protected global::System.Web.UI.WebControls.Label lbTitle;
        protected global::System.Web.UI.WebControls.TextBox tbCompany;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator29;
        protected global::System.Web.UI.WebControls.TextBox tbLiaison;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected global::System.Web.UI.WebControls.TextBox tbAddress;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator30;
        protected global::System.Web.UI.WebControls.TextBox tbTel;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected global::System.Web.UI.WebControls.TextBox tbEmail;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator3;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator14;
        protected global::System.Web.UI.WebControls.TextBox tbBusinesslicense;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator31;
        protected global::System.Web.UI.WebControls.TextBox tbPrice;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator20;
        protected global::System.Web.UI.WebControls.RadioButtonList rblCheckstate;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.Button btUpload;
        protected global::System.Web.UI.WebControls.Label lbFileNameList;
        protected global::System.Web.UI.WebControls.CheckBoxList cblFileList;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Button delPayPlan;
        protected global::System.Web.UI.HtmlControls.HtmlTable tablebAddPrice;
        protected global::System.Web.UI.WebControls.TextBox tbPayDate;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator35;
        protected global::System.Web.UI.WebControls.TextBox tbPlanPrice;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator7;
        protected global::System.Web.UI.WebControls.TextBox tbDocId;
        protected global::System.Web.UI.WebControls.TextBox tbPayNote;
        protected global::System.Web.UI.WebControls.Button btAddPay;
        protected global::System.Web.UI.WebControls.TextBox tbConsigner;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator4;
        protected global::System.Web.UI.WebControls.TextBox tbDepositbank;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator5;
        protected global::System.Web.UI.WebControls.TextBox tbBankaccount;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator32;
        protected global::System.Web.UI.WebControls.TextBox tbConotherid;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator33;
        protected global::System.Web.UI.WebControls.TextBox tbSignname;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator34;
        protected global::System.Web.UI.WebControls.TextBox tbSigndate;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator6;
        protected global::System.Web.UI.WebControls.TextBox tbEnddate;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator19;
        protected global::System.Web.UI.WebControls.Button btAddNotice;
    }
}
