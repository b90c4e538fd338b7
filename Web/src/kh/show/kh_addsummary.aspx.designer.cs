namespace Web.kh.show
{
    public partial class kh_addsummary
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.DropDownList ddlDate;
        protected global::System.Web.UI.WebControls.TextBox tbAddContent;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator8;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator6;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.Button btUpload;
        protected global::System.Web.UI.WebControls.Label lbFileNameList;
        protected global::System.Web.UI.WebControls.CheckBoxList cblFileList;
        protected global::System.Web.UI.WebControls.Button btAdd;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl tableViewNotice;
        protected global::System.Web.UI.WebControls.Label lbEvaluationdate;
        protected global::System.Web.UI.WebControls.Label lbSummarydate;
        protected global::System.Web.UI.WebControls.Label lbContent;
        protected global::System.Web.UI.WebControls.BulletedList BulletedList1;
        protected global::System.Web.UI.WebControls.Button btViewEdit;
    }
}
