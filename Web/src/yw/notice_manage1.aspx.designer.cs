namespace Web.yw
{
    public partial class notice_manage1
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Panel Panel3;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl table_List;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Button btDelAll;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell allowpage;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl table1;
        protected global::System.Web.UI.WebControls.TextBox tbNoticetitle;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator9;
        protected global::System.Web.UI.WebControls.TextBox tbNoticecontent;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator8;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator6;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.Button btUpload;
        protected global::System.Web.UI.WebControls.Label lbFileNameList;
        protected global::System.Web.UI.WebControls.CheckBoxList cblFileList;
        protected global::System.Web.UI.WebControls.CheckBox cbChoose_Department;
        protected global::System.Web.UI.WebControls.CheckBoxList cblAddDepartment;
        protected global::System.Web.UI.WebControls.RadioButtonList rblView;
        protected global::System.Web.UI.WebControls.Button btAddNotice;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl table_Edit;
        protected global::System.Web.UI.WebControls.TextBox tbEditNoticetitle;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator10;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.TextBox tbEditNeirong;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator4;
        protected global::System.Web.UI.WebControls.FileUpload FileUploadEdit;
        protected global::System.Web.UI.WebControls.Button btUploadEdit;
        protected global::System.Web.UI.WebControls.Label lbFileNameListEdit;
        protected global::System.Web.UI.WebControls.CheckBoxList cblFileNameListEdit;
        protected global::System.Web.UI.WebControls.DropDownList ddlEditDepartment;
        protected global::System.Web.UI.WebControls.RadioButtonList rblEditView;
        protected global::System.Web.UI.WebControls.Label lbEditId;
        protected global::System.Web.UI.WebControls.Button btEditNotice;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl table_ViewNotice;
        protected global::System.Web.UI.WebControls.Label lbNoticemanages;
        protected global::System.Web.UI.WebControls.Label lbNoticedate;
        protected global::System.Web.UI.WebControls.Label lbIndustry;
        protected global::System.Web.UI.WebControls.Label lbDepartment;
        protected global::System.Web.UI.WebControls.Label lbNoticetitle;
        protected global::System.Web.UI.WebControls.Label lbNoticecontent;
        protected global::System.Web.UI.WebControls.BulletedList BulletedList1;
        protected global::System.Web.UI.WebControls.Button btBack;
    }
}
