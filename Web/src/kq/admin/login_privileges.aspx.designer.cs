namespace Web.kq.admin
{
    public partial class login_privileges
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.CheckBoxList cbPost;
        protected global::System.Web.UI.WebControls.CheckBox cbChoose;
        protected global::System.Web.UI.WebControls.CheckBoxList cblColumns;
        protected global::System.Web.UI.WebControls.Button btTijiao;
    }
}
