namespace Web.cg.admin
{
    public partial class login_permissions_cw
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.LinkButton lbtGL;
        protected global::System.Web.UI.WebControls.LinkButton lbtSQ;
        protected global::System.Web.UI.WebControls.LinkButton lbtHT;
        protected global::System.Web.UI.WebControls.LinkButton lbtCG;
        protected global::System.Web.UI.WebControls.LinkButton lbtCW;
        protected global::System.Web.UI.WebControls.LinkButton lbtCWGL;
        protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
        protected global::System.Web.UI.WebControls.TextBox tbAdd;
        protected global::System.Web.UI.WebControls.Button btAdd;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected global::System.Web.UI.WebControls.GridView gv;
    }
}
