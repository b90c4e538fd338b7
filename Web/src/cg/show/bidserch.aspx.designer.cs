namespace Web.cg.show
{
    public partial class bidserch
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.DropDownList ddlYears;
        protected global::System.Web.UI.WebControls.DropDownList DdlDepartment;
        protected global::System.Web.UI.WebControls.DropDownList ddlManager;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
