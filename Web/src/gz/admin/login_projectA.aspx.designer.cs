namespace Web.gz.admin
{
    public partial class login_projectA
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Label lbProject;
        protected global::System.Web.UI.WebControls.TextBox tbProject;
        protected global::System.Web.UI.WebControls.Label lbOldproject;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator8;
        protected global::System.Web.UI.WebControls.CheckBox cbView0;
        protected global::System.Web.UI.WebControls.CheckBoxList cblManagers;
        protected global::System.Web.UI.WebControls.Label lbWu;
        protected global::System.Web.UI.WebControls.Button btAddProject;
        protected global::System.Web.UI.WebControls.Button btDelProject;
        protected global::System.Web.UI.WebControls.Button btEditProject;
    }
}
