namespace Web.dc.admin
{
    public partial class LProjectView
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lbTitle;
        protected global::System.Web.UI.WebControls.Label lbTitleid;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Image Image1;
        protected global::System.Web.UI.WebControls.Label lbUrl;
    }
}
