namespace Web.sb.show
{
    public partial class search_lend
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Panel Panel3;
        protected global::System.Web.UI.WebControls.Label lbId;
        protected global::System.Web.UI.WebControls.Label lbDevicenumber;
        protected global::System.Web.UI.WebControls.Label lbDevicename;
        protected global::System.Web.UI.WebControls.Label lbCategories;
        protected global::System.Web.UI.WebControls.Label lbType;
        protected global::System.Web.UI.WebControls.Label lbconfiguration;
        protected global::System.Web.UI.WebControls.Label lbNumber;
        protected global::System.Web.UI.WebControls.Label lbUnit1;
        protected global::System.Web.UI.WebControls.Label lbReturnNumber;
        protected global::System.Web.UI.WebControls.Label lbUnit2;
        protected global::System.Web.UI.WebControls.TextBox tbLossnumber;
        protected global::System.Web.UI.WebControls.Label lbUnit;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator13;
        protected global::System.Web.UI.WebControls.DropDownList ddlLosscause;
        protected global::System.Web.UI.WebControls.TextBox tbLossnote;
        protected global::System.Web.UI.WebControls.Button btTijiao;
        protected global::System.Web.UI.WebControls.Button btback;
    }
}
