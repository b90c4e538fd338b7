namespace Web.yw
{
    public partial class staffpassword
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label biaoti;
        protected global::System.Web.UI.WebControls.Label lbStaffinfo;
        protected global::System.Web.UI.WebControls.Label lbEditLoginId;
        protected global::System.Web.UI.WebControls.Label lbEditName;
        protected global::System.Web.UI.WebControls.TextBox tbEditPassword1;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected global::System.Web.UI.WebControls.Label lbPsdL;
        protected global::System.Web.UI.WebControls.TextBox tbEditPassword2;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator6;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidator1;
        protected global::System.Web.UI.WebControls.Label lbEditId;
        protected global::System.Web.UI.WebControls.Button btEditPasswordOK;
        protected global::System.Web.UI.WebControls.Label lbPsdErr;
        protected global::Web.css.foot foot2;
    }
}
