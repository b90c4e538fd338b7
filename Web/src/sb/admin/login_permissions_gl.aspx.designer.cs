namespace Web.sb.admin
{
    public partial class login_permissions_gl
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.LinkButton lbtGL;
        protected global::System.Web.UI.WebControls.LinkButton lbtLB;
        protected global::System.Web.UI.WebControls.LinkButton lbtSH;
        protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
        protected global::System.Web.UI.WebControls.TextBox tbAdd;
        protected global::System.Web.UI.WebControls.Button btAdd;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected global::System.Web.UI.WebControls.GridView gv;
    }
}
