namespace Web.cg.admin
{
    public partial class CGSystem
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lbMessageUnit;
        protected global::System.Web.UI.WebControls.Label lbUnit;
        protected global::System.Web.UI.WebControls.TextBox tbAddUnit;
        protected global::System.Web.UI.WebControls.Button btAddUnit;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator9;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator10;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivDelUnit;
        protected global::System.Web.UI.WebControls.DropDownList ddlDelUnit;
        protected global::System.Web.UI.WebControls.Button btDelUnit;
        protected global::System.Web.UI.WebControls.Label lbMessageYears;
        protected global::System.Web.UI.WebControls.Label lbYears;
        protected global::System.Web.UI.WebControls.TextBox tbAddYears;
        protected global::System.Web.UI.WebControls.Button btAddYears;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator20;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivDelYears;
        protected global::System.Web.UI.WebControls.DropDownList ddlYears;
        protected global::System.Web.UI.WebControls.Button btDelYears;
        protected global::System.Web.UI.WebControls.Label LbMessageFinance;
        protected global::System.Web.UI.WebControls.Label LbFinance;
        protected global::System.Web.UI.WebControls.TextBox TbFinance;
        protected global::System.Web.UI.WebControls.Button BtAddFinance;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivDelFinance;
        protected global::System.Web.UI.WebControls.DropDownList DdlFinance;
        protected global::System.Web.UI.WebControls.Button BtDelFinance;
        protected global::System.Web.UI.WebControls.Label lbShareCheck;
        protected global::System.Web.UI.WebControls.Button BtShareCheck;
    }
}
