namespace Web.admin
{
    public partial class LNoticeEdit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink2;
        protected global::System.Web.UI.HtmlControls.HtmlTable NoticeAdd;
        protected global::System.Web.UI.WebControls.TextBox tbNoticetitle;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator9;
        protected global::System.Web.UI.WebControls.Label LbId;
        protected global::System.Web.UI.UpdatePanel UpDep;
        protected global::System.Web.UI.WebControls.CheckBox cbChoose_Department;
        protected global::System.Web.UI.WebControls.CheckBoxList cblAddDepartment;
        protected global::System.Web.UI.WebControls.RadioButtonList rblView;
        protected global::System.Web.UI.WebControls.HiddenField HiddenField1;
        protected global::System.Web.UI.WebControls.Button BtGoAtt;
        protected global::System.Web.UI.WebControls.Button btAddNotice;
    }
}
