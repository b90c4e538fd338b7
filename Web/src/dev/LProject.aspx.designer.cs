namespace Web.dev
{
    public partial class LProject
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TreeView TreeView2;
        protected global::System.Web.UI.WebControls.Label LbProjectId;
        protected global::System.Web.UI.WebControls.Label LbProjectName;
        protected global::System.Web.UI.WebControls.Label LbProjectNameManager;
        protected global::System.Web.UI.WebControls.Label LbOrder;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivAdd;
        protected global::System.Web.UI.WebControls.TextBox TbName;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSearch;
        protected global::System.Web.UI.WebControls.TextBox tbSearch;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivList;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
