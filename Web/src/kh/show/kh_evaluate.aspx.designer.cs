namespace Web.kh.show
{
    public partial class kh_evaluate
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.DropDownList ddlDate;
        protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
        protected global::System.Web.UI.WebControls.DropDownList ddlStaff;
        protected global::System.Web.UI.WebControls.Label lbEvaluationdate;
        protected global::System.Web.UI.WebControls.Label lbSummarydate;
        protected global::System.Web.UI.WebControls.Label lbContent;
        protected global::System.Web.UI.WebControls.BulletedList BulletedList1;
        protected global::System.Web.UI.WebControls.Button btAdd;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divStaff;
        protected global::System.Web.UI.WebControls.CheckBoxList cblField;
        protected global::System.Web.UI.WebControls.CheckBox cbChoose;
        protected global::System.Web.UI.WebControls.GridView GridView2;
        protected global::System.Web.UI.WebControls.Label lbCount;
        protected global::System.Web.UI.WebControls.Label lbLevel;
        protected global::System.Web.UI.WebControls.Button btCount;
        protected global::System.Web.UI.WebControls.Button btTiaojiao;
    }
}
