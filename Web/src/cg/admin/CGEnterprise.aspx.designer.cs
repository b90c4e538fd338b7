namespace Web.cg.admin
{
    public partial class CGEnterprise
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.DropDownList DdlDepartment;
        protected global::System.Web.UI.WebControls.DataList DataList1;
    }
}
