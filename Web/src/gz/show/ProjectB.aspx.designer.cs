namespace Web.gz.show{
    public partial class ProjectB{
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm fom;
        protected System.Web.UI.WebControls.Label lbMessage;
        protected System.Web.UI.WebControls.Panel Panel1;
        protected System.Web.UI.WebControls.RadioButtonList rblProjectA;
        protected System.Web.UI.WebControls.Panel plAdd;
        protected System.Web.UI.WebControls.TextBox tbAddField;
        protected System.Web.UI.WebControls.Button btAddProject;
        protected System.Web.UI.WebControls.Label lbAddMessage;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected System.Web.UI.WebControls.RadioButtonList rblDepartment;
        protected System.Web.UI.WebControls.CheckBox cbChoose;
        protected System.Web.UI.WebControls.CheckBoxList cblField;
        protected System.Web.UI.WebControls.Button btSetFieldList;
        protected System.Web.UI.WebControls.GridView GridView2;
        protected System.Web.UI.WebControls.Button btMove;
        protected System.Web.UI.WebControls.Button btUpField;
    }
}
