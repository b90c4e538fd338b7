namespace Web.sb.admin
{
    public partial class login_testing_lend
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox tbNumber;
        protected global::System.Web.UI.WebControls.Button btSelect;
        protected global::System.Web.UI.WebControls.Label lbStaffnumber0;
        protected global::System.Web.UI.WebControls.Label lbStaffnumber;
        protected global::System.Web.UI.WebControls.Label lbStaffname0;
        protected global::System.Web.UI.WebControls.Label lbStaffname;
        protected global::System.Web.UI.WebControls.Label lbMessage;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Button btLend;
    }
}
