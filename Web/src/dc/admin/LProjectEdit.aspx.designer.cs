namespace Web.dc.admin
{
    public partial class LProjectEdit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lbTitle;
        protected global::System.Web.UI.WebControls.Label lbTitleid;
        protected global::System.Web.UI.WebControls.Label lbProjectid;
        protected global::System.Web.UI.WebControls.TextBox tbAddField;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.RadioButtonList rblNecessary;
        protected global::System.Web.UI.WebControls.RadioButtonList rblRepeat;
        protected global::System.Web.UI.WebControls.TextBox tbRemarks;
        protected global::System.Web.UI.WebControls.Label lbType;
        protected global::System.Web.UI.WebControls.Button btAddProject;
        protected global::System.Web.UI.WebControls.Label lbAddMessage;
        protected global::System.Web.UI.WebControls.Panel PlItems;
        protected global::System.Web.UI.WebControls.DataList DataList1;
        protected global::System.Web.UI.WebControls.Button btAddItem;
        protected global::System.Web.UI.WebControls.Panel plMatrix;
        protected global::System.Web.UI.WebControls.DataList DataListRows;
        protected global::System.Web.UI.WebControls.Button btMatrixRows;
        protected global::System.Web.UI.WebControls.DataList DataListColumns;
        protected global::System.Web.UI.WebControls.Button btMatrixColumns;
        protected global::System.Web.UI.WebControls.Panel plPic;
        protected global::System.Web.UI.WebControls.DataList DataList2;
        protected global::System.Web.UI.WebControls.Button btAddItemPic;
        protected global::System.Web.UI.WebControls.Button back;
    }
}
