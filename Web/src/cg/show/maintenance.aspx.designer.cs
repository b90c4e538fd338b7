namespace Web.cg.show
{
    public partial class maintenance
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Panel plZong;
        protected global::System.Web.UI.WebControls.LinkButton linkmaintenanceadd;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlTable tableView;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl viewbiaoti;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl viewneirong;
        protected global::System.Web.UI.WebControls.Label lbFujian;
        protected global::System.Web.UI.WebControls.BulletedList BulletedList1;
        protected global::System.Web.UI.WebControls.Button btBack;
        protected global::System.Web.UI.HtmlControls.HtmlTable tableAdd;
        protected global::System.Web.UI.WebControls.Label lbConid;
        protected global::System.Web.UI.WebControls.Label lbConname;
        protected global::System.Web.UI.WebControls.TextBox tbTitle;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator9;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea content1;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.Button btUpload;
        protected global::System.Web.UI.WebControls.Label lbFileNameList;
        protected global::System.Web.UI.WebControls.CheckBoxList cblFileList;
        protected global::System.Web.UI.WebControls.Button btAddNotice;
    }
}
