namespace Web.cg.show.application
{
    public partial class ApplicationSerch
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.DropDownList ddlYears;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSearch;
        protected global::System.Web.UI.WebControls.TextBox tbSearch;
        protected global::System.Web.UI.WebControls.Button btSearch;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Button BtExcel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl thisBG;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl showMask;
        protected global::System.Web.UI.WebControls.HyperLink hlPrint;
        protected global::System.Web.UI.WebControls.Label lbTitle;
        protected global::System.Web.UI.WebControls.Label lbAppiouid;
        protected global::System.Web.UI.WebControls.Button btDel;
        protected global::System.Web.UI.WebControls.Label LbDepartment;
        protected global::System.Web.UI.WebControls.Label lbBudget;
        protected global::System.Web.UI.WebControls.Label lbNumChinese;
        protected global::System.Web.UI.WebControls.Label lbStaffid;
        protected global::System.Web.UI.WebControls.Label lbStaff;
        protected global::System.Web.UI.WebControls.Label lbApplicationdate;
        protected global::System.Web.UI.WebControls.Label lbState;
        protected global::System.Web.UI.WebControls.Label lbFujian;
        protected global::System.Web.UI.WebControls.BulletedList BulletedList1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divUp;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.Button btUpload;
        protected global::System.Web.UI.WebControls.GridView gvAppList;
        protected global::System.Web.UI.WebControls.Label lbCheckTitle;
        protected global::System.Web.UI.WebControls.Label lbCheckerCount;
        protected global::System.Web.UI.WebControls.DataList dlCheck;
        protected global::System.Web.UI.WebControls.Button btEdit;
        protected global::System.Web.UI.WebControls.Button BtC;
        protected global::System.Web.UI.WebControls.Literal Literal1;
    }
}
