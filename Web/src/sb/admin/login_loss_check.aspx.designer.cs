namespace Web.sb.admin
{
    public partial class login_loss_check
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lbMessage;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell allowpage;
        protected global::System.Web.UI.WebControls.Panel plLossCheck;
        protected global::System.Web.UI.WebControls.Label lbId;
        protected global::System.Web.UI.WebControls.Label lbDevicenumber;
        protected global::System.Web.UI.WebControls.Label lbDevicename;
        protected global::System.Web.UI.WebControls.Label lbCategories;
        protected global::System.Web.UI.WebControls.Label lbType;
        protected global::System.Web.UI.WebControls.Label lbConfiguration;
        protected global::System.Web.UI.WebControls.Label lbLossnumber;
        protected global::System.Web.UI.WebControls.Label lbUnit;
        protected global::System.Web.UI.WebControls.Label lbLosscause;
        protected global::System.Web.UI.WebControls.Label lbLossnote;
        protected global::System.Web.UI.WebControls.Label lbApplicantkinds;
        protected global::System.Web.UI.WebControls.Label lbStaffnumber;
        protected global::System.Web.UI.WebControls.Label lbStaff;
        protected global::System.Web.UI.WebControls.Label lbApplicanttime;
        protected global::System.Web.UI.WebControls.DropDownList ddlManagerdecided;
        protected global::System.Web.UI.WebControls.TextBox tbManagernote;
        protected global::System.Web.UI.WebControls.CheckBox chbfinal;
        protected global::System.Web.UI.WebControls.Button btTijiao;
    }
}
