namespace Web.gz.admin
{

    public partial class login_permission
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.GridView gvIndustry;
        protected global::System.Web.UI.WebControls.TextBox tbStaffnumber;
        protected global::System.Web.UI.WebControls.Button btsearchStaff;
        protected global::System.Web.UI.WebControls.DropDownList ddlViewIndustry;
        protected global::System.Web.UI.WebControls.DropDownList ddlProjectA;
        protected global::System.Web.UI.WebControls.DropDownList ddlPermission;
        protected global::System.Web.UI.WebControls.Button btPermission;
        protected global::System.Web.UI.WebControls.Label lbStaffnumbernote;
        protected global::System.Web.UI.WebControls.Label lbStaffnumber;
        protected global::System.Web.UI.WebControls.Label lbStaffnamenote;
        protected global::System.Web.UI.WebControls.Label lbStaffname;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
    }
}
