namespace Web.rl.admin
{
    public partial class LUpload
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Button idUpdate_1;
        protected global::System.Web.UI.WebControls.Button idUpdate_2;
        protected global::System.Web.UI.WebControls.Button idUpdate_3;
    }
}
