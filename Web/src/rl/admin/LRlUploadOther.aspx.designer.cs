namespace Web.rl.admin
{
    public partial class LRlUploadOther
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;

        protected global::System.Web.UI.WebControls.Button btLoad1;

        protected global::System.Web.UI.WebControls.Label lbRowsNum1;

        protected global::System.Web.UI.WebControls.ImageButton ImageButton1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divview;

        protected global::System.Web.UI.WebControls.GridView GridView1;

        protected global::System.Web.UI.WebControls.DataList DataList1;

        protected global::System.Web.UI.WebControls.Button btLoad2;
    }
}
