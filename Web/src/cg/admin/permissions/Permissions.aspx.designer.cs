namespace Web.cg.admin.permissions
{
    public partial class Permissions
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink2;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink3;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink4;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink5;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink6;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink11;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink10;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink7;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink9;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink8;
        protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
        protected global::System.Web.UI.WebControls.TextBox TbGl;
        protected global::System.Web.UI.WebControls.Button BtGlSearch;
        protected global::System.Web.UI.WebControls.GridView gv;
        protected global::System.Web.UI.WebControls.DropDownList DdlDepartmentYw;
        protected global::System.Web.UI.WebControls.DropDownList DdlRoleYw;
        protected global::System.Web.UI.WebControls.TextBox TbStaffYw;
        protected global::System.Web.UI.WebControls.Button BtYwSearch;
        protected global::System.Web.UI.WebControls.GridView GvYw;
        protected global::System.Web.UI.WebControls.DropDownList DdlRoleGl;
        protected global::System.Web.UI.WebControls.TextBox tbStaffGl;
        protected global::System.Web.UI.WebControls.Button BtYWGlSearch;
        protected global::System.Web.UI.WebControls.GridView GvGl;
    }
}
