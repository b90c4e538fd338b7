namespace Web.cg.show
{
    public partial class maintenanceview
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlTable table_NoticeView;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl viewbiaoti;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl viewneirong;
        protected global::System.Web.UI.WebControls.Label lbFujian;
        protected global::System.Web.UI.WebControls.BulletedList BulletedList1;
        protected global::System.Web.UI.WebControls.Button btBack;
    }
}
