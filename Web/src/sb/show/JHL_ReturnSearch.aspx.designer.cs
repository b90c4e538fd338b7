namespace Web.sb.show
{
    public partial class JHReturnSearch
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.DropDownList ddl;
        protected global::System.Web.UI.WebControls.DropDownList ddlCategories;
        protected global::System.Web.UI.WebControls.TextBox tb;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spanDate;
        protected global::System.Web.UI.WebControls.TextBox tbGettime_Star;
        protected global::System.Web.UI.WebControls.TextBox tbGettime_End;
        protected global::System.Web.UI.WebControls.Button btCha;
        protected global::System.Web.UI.WebControls.Label lbMessage;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSearch;
        protected global::System.Web.UI.WebControls.TextBox tbSearch;
        protected global::System.Web.UI.WebControls.Button btSearch;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Button btPrintView;
        protected global::System.Web.UI.WebControls.Button btExcel;
    }
}
