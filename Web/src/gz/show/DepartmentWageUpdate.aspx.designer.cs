namespace Web.gz.show
{
    public partial class DepartmentWageUpdate
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Label lbMessage;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.RadioButtonList rblProjectA;
        protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
        protected global::System.Web.UI.WebControls.TextBox date1;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.Button btLoad1;
        protected global::System.Web.UI.WebControls.ImageButton ImageButton1;
        protected global::System.Web.UI.WebControls.Label lbRowsNum1;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Button btExcel;
        protected global::System.Web.UI.WebControls.Label lbsql;
        protected global::System.Web.UI.WebControls.Label lbexcel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divloadt;
        protected global::System.Web.UI.WebControls.Button btLoadt;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divloadf;
        protected global::System.Web.UI.WebControls.Button btLoadf1;
        protected global::System.Web.UI.WebControls.GridView GridView2;
        protected global::System.Web.UI.WebControls.Button btLoadf2;
    }
}
