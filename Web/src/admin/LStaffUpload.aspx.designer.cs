namespace Web.admin
{
    public partial class LStaffUpload
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.Button btLoad1;
        protected global::System.Web.UI.WebControls.Label lbRowsNum1;
        protected global::System.Web.UI.WebControls.Button btEXCEL_Staffup;
        protected global::System.Web.UI.WebControls.Image Image1;
        protected global::System.Web.UI.WebControls.Label lbFailMessage;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Button btLoad2;
        protected global::System.Web.UI.WebControls.CheckBox cbDepartment;
        protected global::System.Web.UI.WebControls.CheckBox cbPassword;
        protected global::System.Web.UI.WebControls.Button btExcel;
    }
}
