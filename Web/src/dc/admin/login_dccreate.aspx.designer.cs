namespace Web.dc.admin
{
    public partial class login_dccreate
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox tbTitle;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator8;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea content1;
        protected global::System.Web.UI.WebControls.TextBox date1;
        protected global::System.Web.UI.WebControls.DropDownList ddlH1;
        protected global::System.Web.UI.WebControls.DropDownList ddlM1;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator5;
        protected global::System.Web.UI.WebControls.TextBox date2;
        protected global::System.Web.UI.WebControls.DropDownList ddlH2;
        protected global::System.Web.UI.WebControls.DropDownList ddlM2;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator6;
        protected global::System.Web.UI.WebControls.ListBox lbRange;
        protected global::System.Web.UI.WebControls.Button btAddProject;
        protected global::System.Web.UI.WebControls.Label lbId;
    }
}
