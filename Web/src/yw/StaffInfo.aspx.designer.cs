namespace Web.yw
{
    public partial class StaffInfo
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Label lbEditLoginId;
        protected global::System.Web.UI.WebControls.Label lbEditName;
        protected global::System.Web.UI.WebControls.Label lbDepartment;
        protected global::System.Web.UI.WebControls.HiddenField HfStaffId;
        protected global::System.Web.UI.WebControls.HiddenField HfPsdL;
        protected global::System.Web.UI.WebControls.TextBox tbEditLoginName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator8;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator5;
        protected global::System.Web.UI.WebControls.TextBox tbTel;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator17;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator15;
        protected global::System.Web.UI.WebControls.TextBox tbEditEmail;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator18;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator14;
        protected global::System.Web.UI.WebControls.Button btEdit;
        protected global::System.Web.UI.WebControls.Label lbEditId;
        protected global::System.Web.UI.WebControls.TextBox tbOldPassword;
        protected global::System.Web.UI.WebControls.TextBox tbPassword;
        protected global::System.Web.UI.WebControls.Label lbPsdL;
        protected global::System.Web.UI.WebControls.TextBox tbPasswordRepeat;
        protected global::System.Web.UI.WebControls.Button btSubmit;
        protected global::System.Web.UI.WebControls.Label lbPsdErr;
        protected global::System.Web.UI.HtmlControls.HtmlTable tableWechatbind;
        protected global::System.Web.UI.WebControls.Label lbWechatNote;
        protected global::System.Web.UI.HtmlControls.HtmlTable tableWechat;
        protected global::System.Web.UI.WebControls.Image Image2;
        protected global::System.Web.UI.WebControls.Image Image1;
        protected global::System.Web.UI.WebControls.Button btWechat;
        protected global::System.Web.UI.HtmlControls.HtmlTable tableWechatLogin;
        protected global::System.Web.UI.WebControls.Label lbWechatLogin;
    }
}
