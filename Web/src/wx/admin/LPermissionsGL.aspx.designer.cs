namespace Web.wx.admin
{
    public partial class LPermissionsGL
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
        protected global::System.Web.UI.WebControls.TextBox tbAdd;
        protected global::System.Web.UI.WebControls.Button btsearchStaff;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spaninfo;
        protected global::System.Web.UI.WebControls.Label lbStaffnumbernote;
        protected global::System.Web.UI.WebControls.Label lbStaffnumber;
        protected global::System.Web.UI.WebControls.Label lbStaffnamenote;
        protected global::System.Web.UI.WebControls.Label lbStaffname;
        protected global::System.Web.UI.WebControls.Button btCheckergrade;
        protected global::System.Web.UI.WebControls.GridView gv;
    }
}
