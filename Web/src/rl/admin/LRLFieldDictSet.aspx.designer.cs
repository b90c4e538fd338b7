namespace Web.rl.admin {

    public partial class LRLFieldDictSet {

        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.ListBox lbList;

        protected global::System.Web.UI.WebControls.ListBox lbField;

        protected global::System.Web.UI.WebControls.Button btDel;

        protected global::System.Web.UI.WebControls.Button btEdit;

        protected global::System.Web.UI.WebControls.Button btAdd;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divEdit;

        protected global::System.Web.UI.WebControls.TextBox tbEdit;

        protected global::System.Web.UI.WebControls.Button btEditSub;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divAdd;

        protected global::System.Web.UI.WebControls.TextBox tbAdd;

        protected global::System.Web.UI.WebControls.Button btAddSub;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;

        protected global::System.Web.UI.HtmlControls.HtmlTableCell allowpage;
    }
}
