namespace Web.sb.admin
{
    public partial class login_Categories
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.GridView gvCategories;
        protected global::System.Web.UI.WebControls.TextBox tbAddCategories;
        protected global::System.Web.UI.WebControls.TextBox tbCategoriesnumber;
        protected global::System.Web.UI.WebControls.DropDownList ddlType;
        protected global::System.Web.UI.WebControls.Button btAddCategories;
        protected global::System.Web.UI.WebControls.Label lbMessageCategories;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator3;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator7;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator12;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator15;
    }
}
