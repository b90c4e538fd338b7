namespace Web.sb.admin
{
    public partial class login_storageedit_seach
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox tbDevicenumber;
        protected global::System.Web.UI.WebControls.Button btQuery1;
        protected global::System.Web.UI.WebControls.Label lbRowscountview;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator4;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
