namespace Web.share
{
    public partial class imgcode2d_print
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Image Image1;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divimg;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton Button1;
    }
}
