namespace Web.cg.show.bid
{
    public partial class BidAgentAdd
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm fom;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl zong;

        protected global::System.Web.UI.WebControls.LinkButton linklist;

        protected global::System.Web.UI.WebControls.DataList DataList1;

        protected global::System.Web.UI.WebControls.DropDownList ddlPub;

        protected global::System.Web.UI.WebControls.TextBox tbCompany;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

        protected global::System.Web.UI.WebControls.TextBox tbCompanyid;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;

        protected global::System.Web.UI.WebControls.TextBox tbLegalrepresentative;

        protected global::System.Web.UI.WebControls.TextBox tbContacts;

        protected global::System.Web.UI.WebControls.TextBox tbAddress;

        protected global::System.Web.UI.WebControls.TextBox tbTel;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;

        protected global::System.Web.UI.WebControls.TextBox tbEmail;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator3;

        protected global::System.Web.UI.WebControls.TextBox tbBank;

        protected global::System.Web.UI.WebControls.TextBox tbBankid;

        protected global::System.Web.UI.WebControls.CheckBox cbShare;

        protected global::System.Web.UI.WebControls.Button btAddBidagent;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl thisBG;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl showMask;

        protected global::System.Web.UI.WebControls.TextBox tbCompanyEdit;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;

        protected global::System.Web.UI.WebControls.TextBox tbCompanyidEdit;

        protected global::System.Web.UI.WebControls.TextBox tbLegalrepresentativeEdit;

        protected global::System.Web.UI.WebControls.TextBox tbContactsEdit;

        protected global::System.Web.UI.WebControls.TextBox tbAddressEdit;

        protected global::System.Web.UI.WebControls.TextBox tbTelEdit;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator9;

        protected global::System.Web.UI.WebControls.TextBox tbEmailEdit;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator10;

        protected global::System.Web.UI.WebControls.TextBox tbBankEdit;

        protected global::System.Web.UI.WebControls.TextBox tbBankidEdit;

        protected global::System.Web.UI.WebControls.Button btEdit;

        protected global::System.Web.UI.WebControls.Label lbEditId;

        protected global::System.Web.UI.WebControls.Literal Literal1;
    }
}
