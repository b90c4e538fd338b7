namespace Web.sb.admin
{
    public partial class Lsystem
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
        protected global::System.Web.UI.WebControls.Label lbMessageLocation;
        protected global::System.Web.UI.WebControls.Label lbLocation;
        protected global::System.Web.UI.WebControls.TextBox tbAddLocation;
        protected global::System.Web.UI.WebControls.Button btAddLocation;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator3;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivDelLocation;
        protected global::System.Web.UI.WebControls.DropDownList ddlDelLocation;
        protected global::System.Web.UI.WebControls.Button btDelLocation;
        protected global::System.Web.UI.WebControls.Label lbMessageLosscause;
        protected global::System.Web.UI.WebControls.Label lbLosscause;
        protected global::System.Web.UI.WebControls.TextBox tbAddLosscause;
        protected global::System.Web.UI.WebControls.Button btAddLosscause;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivDelLosscause;
        protected global::System.Web.UI.WebControls.DropDownList ddlDelLosscause;
        protected global::System.Web.UI.WebControls.Button btDelLosscause;
        protected global::System.Web.UI.WebControls.Label lbMessageOther;
        protected global::System.Web.UI.WebControls.TextBox tbDevicecharnumber;
        protected global::System.Web.UI.WebControls.Button btDevicecharnumber;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator16;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator13;
        protected global::System.Web.UI.WebControls.TextBox tbSetPreLendTime;
        protected global::System.Web.UI.WebControls.Button btSetPreLendTime;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator13;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator7;
        protected global::System.Web.UI.WebControls.Label lbLendTime;
        protected global::System.Web.UI.WebControls.TextBox tbDefaultLenddays;
        protected global::System.Web.UI.WebControls.Button btSetDefaultLendDays;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator14;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator8;
        protected global::System.Web.UI.WebControls.TextBox tbDefaultReturnDate;
        protected global::System.Web.UI.WebControls.Button btSetDefaultReturnDate;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator9;
    }
}
