namespace Web.ys.admin
{
    public partial class LPlace
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lbMessageManager;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.TextBox tbPlace;
        protected global::System.Web.UI.WebControls.Button btPlace;
    }
}
