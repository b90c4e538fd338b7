namespace Web.kq.admin
{
    public partial class LAttendanceUpload
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Panel pl;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.Button btLoad1;
        protected global::System.Web.UI.WebControls.Label lbRowsNum1;
        protected global::System.Web.UI.WebControls.Button btEXCEL_up;
        protected global::System.Web.UI.WebControls.Image Image1;
        protected global::System.Web.UI.WebControls.Label lbFailMessage;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Button btLoad2;
        protected global::System.Web.UI.WebControls.Button btExcel;
    }
}
