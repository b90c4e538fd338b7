namespace Web.wx.admin
{
    public partial class LSystem
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lbMessageManager;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.TextBox tbStaff;
        protected global::System.Web.UI.WebControls.Button btsearchStaff;
        protected global::System.Web.UI.WebControls.DropDownList ddlStaffcategory;
        protected global::System.Web.UI.WebControls.Button btCheckergrade;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divstaff;
        protected global::System.Web.UI.WebControls.Label lbStaffid;
        protected global::System.Web.UI.WebControls.Label lbStaff;
        protected global::System.Web.UI.WebControls.TextBox tbDaysgood;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox tbNote;
        protected global::System.Web.UI.WebControls.Button btnEdit;
    }
}
