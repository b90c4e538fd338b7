namespace Web.gz.admin
{
    public partial class LProjectB
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.RadioButtonList rblProjectA;

        protected global::System.Web.UI.WebControls.TextBox tbAddField;

        protected global::System.Web.UI.WebControls.Button btAddProject;

        protected global::System.Web.UI.WebControls.Label lbAddMessage;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

        protected global::System.Web.UI.WebControls.GridView GridView1;

        protected global::System.Web.UI.WebControls.Button btDelAll;

        protected global::System.Web.UI.WebControls.RadioButtonList rblDepartment;

        protected global::System.Web.UI.WebControls.CheckBox cbChoose;

        protected global::System.Web.UI.WebControls.CheckBoxList cblField;

        protected global::System.Web.UI.WebControls.Button btSetFieldList;

        protected global::System.Web.UI.WebControls.GridView GridView2;

        protected global::System.Web.UI.WebControls.Button btMove;

        protected global::System.Web.UI.WebControls.Button btUpField;
    }
}
