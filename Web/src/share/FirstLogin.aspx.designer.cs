namespace Web.share
{
    public partial class FirstLogin
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label biaoti;
        protected global::System.Web.UI.WebControls.Label lbStaffinfo;
        protected global::System.Web.UI.WebControls.Label lbEditLoginId;
        protected global::System.Web.UI.WebControls.Label lbEditName;
        protected global::System.Web.UI.WebControls.Label lbDepartment;
        protected global::System.Web.UI.WebControls.TextBox tbEditLoginName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator8;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator5;
        protected global::System.Web.UI.WebControls.TextBox tbPassword;
        protected global::System.Web.UI.WebControls.Label lbPsdL;
        protected global::System.Web.UI.WebControls.TextBox tbPasswordRepeat;
        protected global::System.Web.UI.WebControls.TextBox tbTel;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator15;
        protected global::System.Web.UI.WebControls.TextBox tbEditEmail;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator14;
        protected global::System.Web.UI.WebControls.Label lbEditId;
        protected global::System.Web.UI.WebControls.Button btSubmit;
        protected global::System.Web.UI.WebControls.HiddenField HfStaffId;
        protected global::System.Web.UI.WebControls.HiddenField HfPsdL;
        protected Foot foot1;
    }
}
