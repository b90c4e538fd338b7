namespace Web.sb.admin
{
    public partial class login_inventorystar
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.DropDownList ddlCategories;
        protected global::System.Web.UI.WebControls.Button btShengcheng;
    }
}
