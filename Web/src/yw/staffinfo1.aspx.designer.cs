namespace Web.yw
{
    public partial class staffinfo1
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Label lbEditLoginId;
        protected global::System.Web.UI.WebControls.TextBox tbEditLoginName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator8;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator5;
        protected global::System.Web.UI.WebControls.Button btEditPassword;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator15;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator16;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidator1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator6;
        protected global::System.Web.UI.WebControls.Panel pnPassword;
        protected global::System.Web.UI.WebControls.TextBox tbOldPassword;
        protected global::System.Web.UI.WebControls.TextBox tbEditPassword1;
        protected global::System.Web.UI.WebControls.TextBox tbEditPassword2;
        protected global::System.Web.UI.WebControls.Button btEditPasswordOK;
        protected global::System.Web.UI.WebControls.Label lbEditName;
        protected global::System.Web.UI.WebControls.Label lbEditIndustry;
        protected global::System.Web.UI.WebControls.Label lbDepartment;
        protected global::System.Web.UI.WebControls.TextBox tbTel;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator15;
        protected global::System.Web.UI.WebControls.TextBox tbEditEmail;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator14;
        protected global::System.Web.UI.WebControls.Label lbEditZhuangtai;
        protected global::System.Web.UI.WebControls.Label lbEditId;
        protected global::System.Web.UI.WebControls.Button btEdit;
    }
}
