namespace Web.sb.admin
{
    public partial class login_permissions_lb
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.LinkButton lbtGL;
        protected global::System.Web.UI.WebControls.LinkButton lbtLB;
        protected global::System.Web.UI.WebControls.LinkButton lbtSH;
        protected global::System.Web.UI.WebControls.Label lbMessageManager;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.TextBox tbStaffnumber;
        protected global::System.Web.UI.WebControls.Button btsearchStaff;
        protected global::System.Web.UI.WebControls.DropDownList ddlCategories;
        protected global::System.Web.UI.WebControls.Button btCheckergrade;
        protected global::System.Web.UI.WebControls.Label lbStaffnumbernote;
        protected global::System.Web.UI.WebControls.Label lbStaffnumber;
        protected global::System.Web.UI.WebControls.Label lbStaffnamenote;
        protected global::System.Web.UI.WebControls.Label lbStaffname;
    }
}
