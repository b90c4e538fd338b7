namespace Web.kq.admin
{
    public partial class login_projectB
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Panel pl;
        protected global::System.Web.UI.WebControls.Panel plAdd;
        protected global::System.Web.UI.WebControls.TextBox tbAddField;
        protected global::System.Web.UI.WebControls.Button btAddProject;
        protected global::System.Web.UI.WebControls.Label lbAddMessage;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator8;
        protected global::System.Web.UI.WebControls.Panel plEdit;
        protected global::System.Web.UI.WebControls.Label lbEditFieldid;
        protected global::System.Web.UI.WebControls.Label lbEditOldField;
        protected global::System.Web.UI.WebControls.TextBox tbEditNewField;
        protected global::System.Web.UI.WebControls.Button btEditField;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Button btDelAll;
    }
}
