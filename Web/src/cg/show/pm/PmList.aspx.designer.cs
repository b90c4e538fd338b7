namespace Web.cg.show.pm
{
    public partial class PmList
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.GridView gvShow;
    }
}
