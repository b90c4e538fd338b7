namespace Web.cg.show
{
    public partial class SupplementContract
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm fom;
        protected System.Web.UI.HtmlControls.HtmlGenericControl zong;
        protected System.Web.UI.WebControls.Label lbAppiouid;
        protected System.Web.UI.WebControls.Label lbManager;
        protected System.Web.UI.WebControls.Label lbManagerName;
        protected System.Web.UI.WebControls.Label lbDepartment;
        protected System.Web.UI.WebControls.TextBox tbConname;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator9;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator28;
        protected System.Web.UI.WebControls.TextBox tbCompany;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator29;
        protected System.Web.UI.WebControls.TextBox tbAddress;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator30;
        protected System.Web.UI.WebControls.TextBox tbTel;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected System.Web.UI.WebControls.TextBox tbEmail;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator3;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator14;
        protected System.Web.UI.WebControls.TextBox tbBusinesslicense;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator31;
        protected System.Web.UI.WebControls.FileUpload FileUpload1;
        protected System.Web.UI.WebControls.Button btUpload;
        protected System.Web.UI.WebControls.Label lbFileNameList;
        protected System.Web.UI.WebControls.CheckBoxList cblFileList;
        protected System.Web.UI.WebControls.TextBox tbPrice;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator20;
        protected System.Web.UI.WebControls.RadioButtonList rblCheckstate;
        protected System.Web.UI.WebControls.TextBox tbCorporate;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected System.Web.UI.WebControls.TextBox tbConsigner;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator4;
        protected System.Web.UI.WebControls.TextBox tbDepositbank;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator5;
        protected System.Web.UI.WebControls.TextBox tbBankaccount;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator32;
        protected System.Web.UI.WebControls.TextBox tbConotherid;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator33;
        protected System.Web.UI.WebControls.TextBox tbSignname;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator34;
        protected System.Web.UI.WebControls.TextBox tbSigndate;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator6;
        protected System.Web.UI.WebControls.TextBox tbEnddate;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator19;
        protected System.Web.UI.WebControls.Button btAddNotice;
    }
}
