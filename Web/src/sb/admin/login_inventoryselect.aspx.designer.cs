namespace Web.sb.admin
{
    public partial class login_inventoryselect
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.DropDownList ddlInventorystate;
        protected global::System.Web.UI.WebControls.DropDownList ddlCategories;
        protected global::System.Web.UI.WebControls.TextBox tbStar;
        protected global::System.Web.UI.WebControls.TextBox tbEnd;
        protected global::System.Web.UI.WebControls.TextBox tbDevicenumber;
        protected global::System.Web.UI.WebControls.Button btTijiao;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
