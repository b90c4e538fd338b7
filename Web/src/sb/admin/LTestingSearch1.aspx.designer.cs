namespace Web.sb.admin
{
    public partial class LTestingSearch1
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.LinkButton lb;
        protected global::System.Web.UI.WebControls.DropDownList ddlCategories;
        protected global::System.Web.UI.WebControls.DropDownList ddlDays;
        protected global::System.Web.UI.WebControls.TextBox tbDevicenumber;
        protected global::System.Web.UI.WebControls.Button tbSub;
        protected global::System.Web.UI.HtmlControls.HtmlTable table_devicelist;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Button btPrintView_PreTest;
        protected global::System.Web.UI.WebControls.Button btExcel_Pretest;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl thisBG;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl showMask;
        protected global::System.Web.UI.WebControls.Label lbDevice;
        protected global::System.Web.UI.WebControls.Button btTesting;
        protected global::System.Web.UI.WebControls.GridView GridView2;
        protected global::System.Web.UI.WebControls.Button btPrintView_TestList;
        protected global::System.Web.UI.WebControls.Button btExcel_TestList;
        protected global::System.Web.UI.WebControls.Literal Literal1;
    }
}
