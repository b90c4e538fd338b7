namespace Web.kq.admin
{
    public partial class login_staffip
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.CheckBox cbStaffip;
        protected global::System.Web.UI.WebControls.Panel neirong;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.GridView GridView2;
    }
}
