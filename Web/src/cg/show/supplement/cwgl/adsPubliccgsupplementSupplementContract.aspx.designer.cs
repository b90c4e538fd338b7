using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Web.cg.show.supplement.cwgl
{
    public partial class SupplementContract
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected HtmlGenericControl zong;
        protected Label lbAppiouid;
        protected Label lbManager;
        protected Label lbManagerName;
        protected Label lbDepartment;
        protected Label lbTitle;
        protected TextBox tbCompany;
        protected DropDownList ddlEnterprise;
        protected CheckBox CheckBox1;
        protected RegularExpressionValidator RegularExpressionValidator29;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected TextBox tbLiaison;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected TextBox tbAddress;
        protected RegularExpressionValidator RegularExpressionValidator30;
        protected TextBox tbTel;
        protected RegularExpressionValidator RegularExpressionValidator2;
        protected TextBox tbEmail;
        protected RegularExpressionValidator RegularExpressionValidator3;
        protected RegularExpressionValidator RegularExpressionValidator14;
        protected TextBox tbBusinesslicense;
        protected RegularExpressionValidator RegularExpressionValidator31;
        protected TextBox tbPrice;
        protected Label amountBig;
        protected RegularExpressionValidator RegularExpressionValidator20;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected RadioButtonList RblFixedPrice;
        protected RadioButtonList rblCheckstate;
        protected RadioButtonList RblAudit;
        protected FileUpload FileUpload1;
        protected Button btUpload;
        protected Label lbFileNameList;
        protected CheckBoxList cblFileList;
        protected Label LbPriceA;
        protected Label LbPriceB;
        protected Label LbPriceC;
        protected GridView GridView1;
        protected Panel Panel1;
        protected TextBox tbPayDate;
        protected RegularExpressionValidator RegularExpressionValidator35;
        protected TextBox TextBox1;
        protected Button btAddPay;
        protected TextBox tbConsigner;
        protected RegularExpressionValidator RegularExpressionValidator4;
        protected TextBox tbDepositbank;
        protected RegularExpressionValidator RegularExpressionValidator5;
        protected TextBox tbBankaccount;
        protected RegularExpressionValidator RegularExpressionValidator32;
        protected TextBox tbConotherid;
        protected RegularExpressionValidator RegularExpressionValidator33;
        protected TextBox tbSignname;
        protected RegularExpressionValidator RegularExpressionValidator34;
        protected TextBox tbSigndate;
        protected Label lb1;
        protected TextBox tbEnddate;
        protected RegularExpressionValidator RegularExpressionValidator19;
        protected RegularExpressionValidator RegularExpressionValidator6;
        protected RequiredFieldValidator RequiredFieldValidator3;
        protected Button btAddNotice;
    }
}
