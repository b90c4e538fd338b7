namespace Web.sb.show
{
    public partial class search_get
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.TextBox tbStar;
        protected global::System.Web.UI.WebControls.TextBox tbEnd;
        protected global::System.Web.UI.WebControls.Button tbSub;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
