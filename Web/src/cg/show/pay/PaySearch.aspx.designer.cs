namespace Web.cg.show.pay
{
    public partial class PaySearch
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Panel pnApp;
        protected global::System.Web.UI.WebControls.DropDownList DdlType;
        protected global::System.Web.UI.WebControls.DropDownList ddlFunds;
        protected global::System.Web.UI.WebControls.DropDownList DdlDepartment;
        protected global::System.Web.UI.WebControls.DropDownList ddlDate;
        protected global::System.Web.UI.WebControls.TextBox tbApp;
        protected global::System.Web.UI.WebControls.TextBox tbCompany;
        protected global::System.Web.UI.WebControls.Button btQuery2;
        protected global::System.Web.UI.WebControls.Label lbbiaoti;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSearch;
        protected global::System.Web.UI.WebControls.TextBox tbSearch;
        protected global::System.Web.UI.WebControls.Button btSearch;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Button BtExcel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl thisBG;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl showMask;
        protected global::System.Web.UI.WebControls.Label lbConId;
        protected global::System.Web.UI.WebControls.Label lbTiTle;
        protected global::System.Web.UI.WebControls.Label lbFundsview;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divPlan;
        protected global::System.Web.UI.WebControls.GridView gvPayPlan;
        protected global::System.Web.UI.WebControls.GridView GridView2;
        protected global::System.Web.UI.WebControls.Literal Literal1;
    }
}
