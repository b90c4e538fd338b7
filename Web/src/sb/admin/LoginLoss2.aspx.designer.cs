namespace Web.sb.admin
{
    public partial class LoginLoss2
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.RadioButtonList rblApp;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divStaff;
        protected global::System.Web.UI.WebControls.TextBox tbStaffnumber;
        protected global::System.Web.UI.WebControls.Button serchStaff;
        protected global::System.Web.UI.WebControls.Label lbStaffnumber;
        protected global::System.Web.UI.WebControls.Label lbStaff;
        protected global::System.Web.UI.WebControls.TextBox tbDevicenumber;
        protected global::System.Web.UI.WebControls.Button btSerchdevicenumber;
        protected global::System.Web.UI.WebControls.Label lbId;
        protected global::System.Web.UI.WebControls.Label lbDevicenumber;
        protected global::System.Web.UI.WebControls.Label lbDevicename;
        protected global::System.Web.UI.WebControls.Label lbCategories;
        protected global::System.Web.UI.WebControls.Label lbType;
        protected global::System.Web.UI.WebControls.Label lbConfiguration;
        protected global::System.Web.UI.WebControls.Label lbNumber;
        protected global::System.Web.UI.WebControls.Label lbUnit1;
        protected global::System.Web.UI.WebControls.DropDownList ddlLosscause;
        protected global::System.Web.UI.WebControls.TextBox tbLossnumber;
        protected global::System.Web.UI.WebControls.Label lbUnit;
        protected global::System.Web.UI.WebControls.TextBox tbLossnote;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator13;
        protected global::System.Web.UI.WebControls.DropDownList ddlManagerdecided;
        protected global::System.Web.UI.WebControls.TextBox tbManagernote;
        protected global::System.Web.UI.WebControls.CheckBox chbfinal;
        protected global::System.Web.UI.WebControls.Button btTijiao;
        protected global::System.Web.UI.WebControls.Button btReset;
    }
}
