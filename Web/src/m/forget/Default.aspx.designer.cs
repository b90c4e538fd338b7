namespace Web.m.forget
{
    public partial class Default
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.TextBox tbMobile;
        protected global::System.Web.UI.WebControls.LinkButton BtForget;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator14;
        protected global::System.Web.UI.WebControls.Panel Panel4;
        protected global::System.Web.UI.WebControls.TextBox tbEmail;
        protected global::System.Web.UI.WebControls.LinkButton BtForget_Email;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected global::System.Web.UI.WebControls.Panel Panel2;
        protected global::System.Web.UI.WebControls.TextBox tbYanzheng;
        protected global::System.Web.UI.WebControls.LinkButton BtYanzheng;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator7;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator16;
        protected global::System.Web.UI.WebControls.Panel Panel3;
        protected global::System.Web.UI.WebControls.Label lbUser;
        protected global::System.Web.UI.WebControls.TextBox tbPassword;
        protected global::System.Web.UI.WebControls.Label lbPsdL;
        protected global::System.Web.UI.WebControls.Label lbPsdErr;
        protected global::System.Web.UI.WebControls.TextBox tbPasswordRepeat;
        protected global::System.Web.UI.WebControls.LinkButton LbtSubmit;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divinfo;
        protected global::System.Web.UI.WebControls.HiddenField HfStaffId;
        protected global::System.Web.UI.WebControls.HiddenField HfPsdL;
    }
}
