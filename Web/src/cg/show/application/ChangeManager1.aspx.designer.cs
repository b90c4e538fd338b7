namespace Web.cg.show.application
{
    public partial class ChangeManager1
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Panel pl;
        protected global::System.Web.UI.WebControls.DropDownList ddlSqgl;
        protected global::System.Web.UI.WebControls.Button btSqgl;
    }
}
