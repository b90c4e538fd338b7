namespace Web.rl.admin
{
    public partial class login_projectB
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Panel plAdd;
        protected global::System.Web.UI.WebControls.TextBox tbAddField;
        protected global::System.Web.UI.WebControls.Button btAddProject;
        protected global::System.Web.UI.WebControls.Label lbAddMessage;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Button btDelAll;
    }
}
