namespace Web.dc.admin
{
    public partial class LDcSum
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.DropDownList ddlYear;
        protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.DropDownList ddlTitle;
        protected global::System.Web.UI.WebControls.TextBox date1;
        protected global::System.Web.UI.WebControls.DropDownList ddlH1;
        protected global::System.Web.UI.WebControls.DropDownList ddlM1;
        protected global::System.Web.UI.WebControls.TextBox date2;
        protected global::System.Web.UI.WebControls.DropDownList ddlH2;
        protected global::System.Web.UI.WebControls.DropDownList ddlM2;
        protected global::System.Web.UI.WebControls.Button btQuery;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator5;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator6;
        protected global::System.Web.UI.WebControls.DataList DataList2;
    }
}
