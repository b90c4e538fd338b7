namespace Web.sb.admin
{
    public partial class LKeepingSearch
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.LinkButton lbStaff;
        protected global::System.Web.UI.WebControls.LinkButton lbLocal;
        protected global::System.Web.UI.WebControls.TextBox tbStaffnumber;
        protected global::System.Web.UI.WebControls.Button btstaff;
        protected global::System.Web.UI.WebControls.RadioButtonList rblLocal;
        protected global::System.Web.UI.WebControls.Label lbMessage;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSearch;
        protected global::System.Web.UI.WebControls.TextBox tbSearch;
        protected global::System.Web.UI.WebControls.Button btSearch;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Button btReturn;
        protected global::System.Web.UI.WebControls.Button btPrintView0;
        protected global::System.Web.UI.WebControls.Button btExcel0;
    }
}
