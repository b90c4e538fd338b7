namespace Web.sb.admin
{
    public partial class LStorageEditSearch
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.RadioButtonList rbl1;
        protected global::System.Web.UI.WebControls.DropDownList ddlManager;
        protected global::System.Web.UI.WebControls.DropDownList ddlChecder;
        protected global::System.Web.UI.WebControls.TextBox tbDevicenumber;
        protected global::System.Web.UI.WebControls.TextBox date1;
        protected global::System.Web.UI.WebControls.TextBox date2;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator5;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator6;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSearch;
        protected global::System.Web.UI.WebControls.TextBox tbSearch;
        protected global::System.Web.UI.WebControls.Button btSearch;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Button btExcel;
    }
}
