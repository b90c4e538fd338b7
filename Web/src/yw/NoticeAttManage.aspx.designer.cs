namespace Web.yw
{
    public partial class NoticeAttManage
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink2;
        protected global::System.Web.UI.WebControls.Label LbTitle;
        protected global::System.Web.UI.WebControls.Label LbId;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload2;
        protected global::System.Web.UI.WebControls.Button BtUpload;
        protected global::System.Web.UI.WebControls.Repeater RPTAttachments;
        protected global::System.Web.UI.WebControls.Button BtAttAdd;
    }
}
