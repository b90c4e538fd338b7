namespace Web.cg.show.quota
{
    public partial class QuotaAllocation
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Label LbBalance;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divTitle;
        protected global::System.Web.UI.WebControls.DropDownList DdlDepartment;
        protected global::System.Web.UI.WebControls.DropDownList ddlDate;
        protected global::System.Web.UI.WebControls.TextBox tbApp;
        protected global::System.Web.UI.WebControls.TextBox tbCompany;
        protected global::System.Web.UI.WebControls.Button btCha;
        protected global::System.Web.UI.WebControls.Label lbMessage;
        protected global::System.Web.UI.WebControls.GridView gvPayList;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl thisBG;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl showMask;
        protected global::System.Web.UI.WebControls.Label lbDepartment;
        protected global::System.Web.UI.WebControls.Label lbConId;
        protected global::System.Web.UI.WebControls.Label lbTiTle;
        protected global::System.Web.UI.WebControls.Label LbId;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divPlan;
        protected global::System.Web.UI.WebControls.GridView gvPayPlan;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Label LbPrictType;
        protected global::System.Web.UI.WebControls.Label LbPrice;
        protected global::System.Web.UI.WebControls.Label LbPayed;
        protected global::System.Web.UI.WebControls.Label lbOtherPrice;
        protected global::System.Web.UI.WebControls.Label LbMoney;
        protected global::System.Web.UI.WebControls.Label LbPayNote;
        protected global::System.Web.UI.WebControls.TextBox TbMoney;
        protected global::System.Web.UI.WebControls.Label amountBig;
        protected global::System.Web.UI.WebControls.Button btUp;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator20;
        protected global::System.Web.UI.WebControls.Label lbEditId;
        protected global::System.Web.UI.WebControls.Literal Literal1;
    }
}
