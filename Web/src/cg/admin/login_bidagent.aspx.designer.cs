namespace Web.cg.admin
{
    public partial class login_bidagent
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.GridView gvBidagent;
        protected global::System.Web.UI.WebControls.TextBox tbCompany;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator8;
        protected global::System.Web.UI.WebControls.TextBox tbCompanyid;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator13;
        protected global::System.Web.UI.WebControls.TextBox tbContacts;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator11;
        protected global::System.Web.UI.WebControls.TextBox tbAddress;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator12;
        protected global::System.Web.UI.WebControls.TextBox tbTel;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected global::System.Web.UI.WebControls.TextBox tbEmail;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator3;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator5;
        protected global::System.Web.UI.WebControls.Label lbId;
        protected global::System.Web.UI.WebControls.Button btAddBidagent;
    }
}
