namespace Web.zb.show.set
{
    public partial class AgencyUpdate
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm fom;

        protected global::System.Web.UI.WebControls.Image Image1;

        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;

        protected global::System.Web.UI.WebControls.Button btLoad1;

        protected global::System.Web.UI.WebControls.Label lbRowsNum1;

        protected global::System.Web.UI.WebControls.GridView GridView1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivErr;

        protected global::System.Web.UI.WebControls.Button btLoad2;
    }
}
