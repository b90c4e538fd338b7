namespace Web.zb.admin
{
    public partial class PermissionsSh
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.LinkButton linklist;
        protected global::System.Web.UI.WebControls.DropDownList DdlStaff;
        protected global::System.Web.UI.WebControls.DropDownList DdlRoleSearch;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl thisBG;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl showMask;
        protected global::System.Web.UI.WebControls.Panel PlStaffSerch;
        protected global::System.Web.UI.WebControls.TextBox TbStaff;
        protected global::System.Web.UI.WebControls.Button BtSearch;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected global::System.Web.UI.WebControls.Panel PlStaff;
        protected global::System.Web.UI.WebControls.Label LbStaff;
        protected global::System.Web.UI.WebControls.CheckBoxList CblAgency;
        protected global::System.Web.UI.WebControls.DropDownList DdlRole;
        protected global::System.Web.UI.WebControls.Button BtAdd;
        protected global::System.Web.UI.WebControls.GridView gv;
        protected global::System.Web.UI.WebControls.Button BtC;
        protected global::System.Web.UI.WebControls.Literal Literal1;
    }
}
