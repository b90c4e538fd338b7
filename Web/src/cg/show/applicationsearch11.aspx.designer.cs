namespace Web.cg.show
{
    public partial class applicationsearch11
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Panel pnApp;
        protected global::System.Web.UI.WebControls.DropDownList ddlYears;
        protected global::System.Web.UI.WebControls.DropDownList ddlMonth;
        protected global::System.Web.UI.WebControls.DropDownList ddlBid;
        protected global::System.Web.UI.WebControls.DropDownList ddlContract;
        protected global::System.Web.UI.WebControls.DropDownList ddlMintenance;
        protected global::System.Web.UI.WebControls.DropDownList ddlInstallment;
        protected global::System.Web.UI.WebControls.DropDownList ddlPay;
        protected global::System.Web.UI.WebControls.DropDownList DdlDepartment;
        protected global::System.Web.UI.WebControls.DropDownList ddlManager;
        protected global::System.Web.UI.WebControls.TextBox tbStaffid;
        protected global::System.Web.UI.WebControls.TextBox tbName;
        protected global::System.Web.UI.WebControls.Button btQuery2;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlTable tbList;
        protected global::System.Web.UI.WebControls.HyperLink hlPrint;
        protected global::System.Web.UI.WebControls.Label lbTitle;
        protected global::System.Web.UI.WebControls.Label lbAppiouid;
        protected global::System.Web.UI.WebControls.Label lbBudget;
        protected global::System.Web.UI.WebControls.Label lbStaffid;
        protected global::System.Web.UI.WebControls.Label lbStaff;
        protected global::System.Web.UI.WebControls.Label lbApplicationdate;
        protected global::System.Web.UI.WebControls.Label lbBid;
        protected global::System.Web.UI.WebControls.Label lbContract;
        protected global::System.Web.UI.WebControls.Label lbMaintenance;
        protected global::System.Web.UI.WebControls.Label lbInstallment;
        protected global::System.Web.UI.WebControls.Label lbPay;
        protected global::System.Web.UI.WebControls.Label lbState;
        protected global::System.Web.UI.WebControls.Label lbFujian;
        protected global::System.Web.UI.WebControls.BulletedList BulletedList1;
        protected global::System.Web.UI.WebControls.Label lbCheckTitle;
        protected global::System.Web.UI.WebControls.Label lbCheckerCount;
        protected global::System.Web.UI.WebControls.DataList dlCheck;
        protected global::System.Web.UI.WebControls.Panel plAppList;
        protected global::System.Web.UI.WebControls.GridView gvAppList;
        protected global::System.Web.UI.WebControls.Panel plDirectprocurement;
        protected global::System.Web.UI.WebControls.GridView gvDirectprocurement;
        protected global::System.Web.UI.WebControls.Panel plPay;
        protected global::System.Web.UI.WebControls.GridView gvPay;
        protected global::System.Web.UI.WebControls.HyperLink hlbid;
        protected global::System.Web.UI.WebControls.HyperLink hlcontacts;
        protected global::System.Web.UI.WebControls.HyperLink hlpm;
        protected global::System.Web.UI.WebControls.HyperLink hlpmcheck;
        protected global::System.Web.UI.WebControls.HyperLink hlmaintenance;
        protected global::System.Web.UI.WebControls.Button btBack;
    }
}
