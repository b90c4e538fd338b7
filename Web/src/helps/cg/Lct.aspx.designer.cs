namespace Web.helps.cg
{
    public partial class Lct
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.ImageMap ImageMap1;
    }
}
