namespace Web.cg.show.supplement.cw
{
    public partial class SupplementPmCheckApp
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl zong;
        protected global::System.Web.UI.WebControls.Label lbAppiouid;
        protected global::System.Web.UI.WebControls.Label lbCheckappid;
        protected global::System.Web.UI.WebControls.Label lbTitle;
        protected global::System.Web.UI.WebControls.DropDownList ddlState;
        protected global::System.Web.UI.WebControls.TextBox tbFinalprice;
        protected global::System.Web.UI.WebControls.TextBox tbCheckdate;
        protected global::System.Web.UI.WebControls.TextBox tbContractEndDate;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.Button btUpload;
        protected global::System.Web.UI.WebControls.Label lbFileNameList;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton1;
        protected global::System.Web.UI.WebControls.Button btDel;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload2;
        protected global::System.Web.UI.WebControls.Button btUpload2;
        protected global::System.Web.UI.WebControls.Label lbFileNameList2;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton2;
        protected global::System.Web.UI.WebControls.Button btDel2;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.TextBox TbAuditDate;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected global::System.Web.UI.WebControls.TextBox TbAuditprice;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload3;
        protected global::System.Web.UI.WebControls.Button Button3;
        protected global::System.Web.UI.WebControls.Label lbFileNameList3;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton3;
        protected global::System.Web.UI.WebControls.Button BtDel3;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivPrice;
        protected global::System.Web.UI.WebControls.Label LbPriceA;
        protected global::System.Web.UI.WebControls.Label LbPriceB;
        protected global::System.Web.UI.WebControls.Label LbPriceC;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Panel PlPlanPay;
        protected global::System.Web.UI.WebControls.TextBox tbPayDate;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator35;
        protected global::System.Web.UI.WebControls.TextBox tbPrice;
        protected global::System.Web.UI.WebControls.Button btAddPay;
        protected global::System.Web.UI.WebControls.Button btAddNotice;
    }
}
