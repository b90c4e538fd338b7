namespace Web.m
{
    public partial class Notice
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Label lbbiaoti;
        protected global::System.Web.UI.WebControls.DataList DataList1;
        protected global::System.Web.UI.HtmlControls.HtmlTable view;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl viewbiaoti;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl viewneirong;
        protected global::System.Web.UI.WebControls.Label lbFujian;
        protected global::System.Web.UI.WebControls.BulletedList BulletedList1;
        protected global::System.Web.UI.WebControls.Label lbNoticemanages;
        protected global::System.Web.UI.WebControls.Label lbNoticedate;
        protected global::System.Web.UI.WebControls.Button btBack;
        protected global::System.Web.UI.WebControls.ImageButton imgBHome;
        protected global::System.Web.UI.WebControls.ImageButton imgBExit;
    }
}
