namespace Web.cg.show.supplement
{
    public partial class SupplementPmCheckApp
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl zong;
        protected global::System.Web.UI.WebControls.Label lbCheckappid;
        protected global::System.Web.UI.WebControls.Label lbState;
        protected global::System.Web.UI.WebControls.Label lbAppiouid;
        protected global::System.Web.UI.WebControls.Label lbTitle;
        protected global::System.Web.UI.WebControls.DropDownList ddlState;
        protected global::System.Web.UI.WebControls.TextBox tbFinalprice;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Button delPayPlan;
        protected global::System.Web.UI.HtmlControls.HtmlTable tablebAddPrice;
        protected global::System.Web.UI.WebControls.TextBox tbPayDate;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator35;
        protected global::System.Web.UI.WebControls.TextBox tbPlanPrice;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator7;
        protected global::System.Web.UI.WebControls.TextBox tbDocId;
        protected global::System.Web.UI.WebControls.TextBox tbPayNote;
        protected global::System.Web.UI.WebControls.Button btAddPay;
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
        protected global::System.Web.UI.WebControls.Button btAddNotice;
    }
}
