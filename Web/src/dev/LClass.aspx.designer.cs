namespace Web.dev
{
    public partial class LClass
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TreeView TreeView2;
        protected global::System.Web.UI.WebControls.Label LbProjectId;
        protected global::System.Web.UI.WebControls.Label LbProjectName;
        protected global::System.Web.UI.WebControls.Label LbOrder;
        protected global::System.Web.UI.WebControls.LinkButton LbtAdd;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSearch;
        protected global::System.Web.UI.WebControls.TextBox tbSearch;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivList;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Label LbId;
        protected global::System.Web.UI.WebControls.TextBox TbClassName;
        protected global::System.Web.UI.WebControls.TextBox TbClassFunction;
        protected global::System.Web.UI.WebControls.TextBox TbClassInput;
        protected global::System.Web.UI.WebControls.DropDownList DdlClassOutputType;
        protected global::System.Web.UI.WebControls.TextBox TbClassOutput;
        protected global::System.Web.UI.WebControls.TextBox TbErr;
        protected global::System.Web.UI.WebControls.Literal Literal1;
    }
}
