namespace Web.share
{
    public partial class default_login2
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label biaoti;
        protected global::System.Web.UI.WebControls.TextBox tbUserName_lan;
        protected global::System.Web.UI.WebControls.TextBox tbPassword_lan;
        protected global::System.Web.UI.WebControls.TextBox tbValidate_lan;
        protected global::System.Web.UI.HtmlControls.HtmlImage Img2;
        protected global::System.Web.UI.WebControls.ImageButton ImageButton1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl table_NoticeList;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator3;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.TextBox tbNum;
        protected global::System.Web.UI.WebControls.Button btnQuery;
        protected global::System.Web.UI.WebControls.Label lbMessage;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell allowpage;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl table_NoticeView;
        protected global::System.Web.UI.WebControls.Label lbNoticemanages;
        protected global::System.Web.UI.WebControls.Label lbNoticedateview;
        protected global::System.Web.UI.WebControls.Label lbDepartment;
        protected global::System.Web.UI.WebControls.Label lbNoticetitle;
        protected global::System.Web.UI.WebControls.Label lbNoticecontent;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdattachment;
        protected global::System.Web.UI.WebControls.Button btBack;
    }
}
