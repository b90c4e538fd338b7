namespace Web.zb.show.quota
{
    public partial class QuotaUpdate
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.LinkButton linklist;
        protected global::System.Web.UI.WebControls.Label LbIouId;
        protected global::System.Web.UI.WebControls.Label LbTitle;
        protected global::System.Web.UI.WebControls.Label LbSum;
        protected global::System.Web.UI.WebControls.Label LbUsed;
        protected global::System.Web.UI.WebControls.Label LbRemain;
        protected global::System.Web.UI.WebControls.Label LbYears;
        protected global::System.Web.UI.WebControls.Image Image1;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.Button btLoad1;
        protected global::System.Web.UI.WebControls.Label lbRowsNum1;
        protected global::System.Web.UI.WebControls.Label lbFailMessage;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivErr;
        protected global::System.Web.UI.WebControls.Button btLoad2;
    }
}
