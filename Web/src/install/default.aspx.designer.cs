namespace Web.install
{
    public partial class _default1
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Panel pnStar;
        protected global::System.Web.UI.WebControls.Panel pnConnSQL;
        protected global::System.Web.UI.WebControls.TextBox tbdizhi;
        protected global::System.Web.UI.WebControls.TextBox tbshujuming;
        protected global::System.Web.UI.WebControls.TextBox tbuserid;
        protected global::System.Web.UI.WebControls.TextBox tbpd;
        protected global::System.Web.UI.WebControls.Label lbMessage1;
        protected global::System.Web.UI.WebControls.Button btconnSQL;
        protected global::System.Web.UI.WebControls.Button btStar;
        protected global::System.Web.UI.WebControls.Panel pnSetTable;
        protected global::System.Web.UI.WebControls.Label lbCreatePublicTable;
        protected global::System.Web.UI.WebControls.Label lbCreateWageTable;
        protected global::System.Web.UI.WebControls.Label lbMessage2;
        protected global::System.Web.UI.WebControls.Label lbMessage3;
        protected global::System.Web.UI.WebControls.Button btLogin;
        protected global::System.Web.UI.WebControls.Button btLogin2;
    }
}
