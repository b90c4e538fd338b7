namespace Web.admin
{
    public partial class login_staff_del
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Panel Panel3;

        protected global::System.Web.UI.WebControls.Label lbRowscountview;

        protected global::System.Web.UI.WebControls.GridView GridView1;

        protected global::System.Web.UI.WebControls.Button btDelAll;

        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
