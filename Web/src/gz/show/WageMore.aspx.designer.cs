namespace Web.gz.show
{
    public partial class WageMore
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Button btjinqi;
        protected global::System.Web.UI.WebControls.RadioButtonList rblProjectA;
        protected global::System.Web.UI.WebControls.Panel pnSearch;
        protected global::System.Web.UI.WebControls.TextBox date1;
        protected global::System.Web.UI.WebControls.TextBox date2;
        protected global::System.Web.UI.WebControls.Button tijiao;
        protected global::System.Web.UI.WebControls.Label lbMessage;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected global::System.Web.UI.WebControls.Panel pnBefore;
        protected global::System.Web.UI.WebControls.Label lbbiaoti;
        protected global::System.Web.UI.WebControls.GridView GridView2;
        protected global::System.Web.UI.WebControls.Button btPrintViewAll;
        protected global::System.Web.UI.WebControls.Button btexcel;
    }
}
