namespace Web.admin
{
    public partial class LManagerPassword
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label biaoti;
        protected global::System.Web.UI.WebControls.Label lbStaffinfo;
        protected global::System.Web.UI.WebControls.Label lbEditLoginId;
        protected global::System.Web.UI.WebControls.Label lbEditName;
        protected global::System.Web.UI.WebControls.TextBox tbPassword;
        protected global::System.Web.UI.WebControls.Label lbPsdL;
        protected global::System.Web.UI.WebControls.TextBox tbPasswordRepeat;
        protected global::System.Web.UI.WebControls.Label lbEditId;
        protected global::System.Web.UI.WebControls.Button btSubmit;
        protected global::System.Web.UI.WebControls.Label lbPsdErr;
        protected global::System.Web.UI.WebControls.HiddenField HfStaffId;
        protected global::System.Web.UI.WebControls.HiddenField HfPsdL;
        protected global::Web.share.Foot foot1;
    }
}
