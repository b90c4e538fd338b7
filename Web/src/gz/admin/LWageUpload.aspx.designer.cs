namespace Web.gz.admin
{
    public partial class LWageUpload
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.RadioButtonList rblProjectA;
        protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
        protected global::System.Web.UI.WebControls.TextBox date1;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.Button btLoad1;
        protected global::System.Web.UI.WebControls.ImageButton ImageButton1;
        protected global::System.Web.UI.HtmlControls.HtmlTable tableview;
        protected global::System.Web.UI.WebControls.Label lbRowsNum1;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divViewStaff1;
        protected global::System.Web.UI.WebControls.Button btNoStaff;
        protected global::System.Web.UI.WebControls.Button btStaffNext;
        protected global::System.Web.UI.WebControls.Label lbNote;
        protected global::System.Web.UI.WebControls.GridView GridView3;
        protected global::System.Web.UI.WebControls.Button btExcel;
        protected global::System.Web.UI.WebControls.Label lbsql;
        protected global::System.Web.UI.WebControls.Label lbexcel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divloadt;
        protected global::System.Web.UI.WebControls.Button btLoadt;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divloadf;
        protected global::System.Web.UI.WebControls.Button btLoadf1;
        protected global::System.Web.UI.WebControls.CheckBox cbDepartment;
        protected global::System.Web.UI.WebControls.GridView GridView2;
        protected global::System.Web.UI.WebControls.Button btLoadf2;
    }
}
