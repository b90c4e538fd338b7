namespace Web.wx.show
{
    public partial class Processing
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
        protected global::System.Web.UI.WebControls.TextBox tbStaff;
        protected global::System.Web.UI.WebControls.RadioButtonList rbl1;
        protected global::System.Web.UI.WebControls.Label lbManagerlist;
        protected global::System.Web.UI.WebControls.DropDownList ddlManagerlist;
        protected global::System.Web.UI.WebControls.Button btQuery2;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator3;
        protected global::System.Web.UI.WebControls.Label lbMessage;
        protected global::System.Web.UI.WebControls.GridView GridView2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl thisBG;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl showMask;
        protected global::System.Web.UI.WebControls.Label lbId;
        protected global::System.Web.UI.WebControls.Label lbStaffname;
        protected global::System.Web.UI.WebControls.Label lbDate;
        protected global::System.Web.UI.WebControls.Label lbState;
        protected global::System.Web.UI.WebControls.Label lbStaffid;
        protected global::System.Web.UI.WebControls.Label lbRepairmanid;
        protected global::System.Web.UI.WebControls.Label lbManagerid;
        protected global::System.Web.UI.WebControls.Label lbTrouble;
        protected global::System.Web.UI.WebControls.Image Imagetitle;
        protected global::System.Web.UI.WebControls.DataList DataList1;
        protected global::System.Web.UI.WebControls.RadioButtonList rbl2;
        protected global::System.Web.UI.WebControls.Label lbManagerlist_add;
        protected global::System.Web.UI.WebControls.CheckBoxList cblManagerlist_add;
        protected global::System.Web.UI.WebControls.RadioButtonList rblManagerlist_add;
        protected global::System.Web.UI.WebControls.Panel plEdit;
        protected global::System.Web.UI.WebControls.TextBox tb_Trouble;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.CheckBox cbEmail;
        protected global::System.Web.UI.WebControls.CheckBox cbSMS;
        protected global::System.Web.UI.WebControls.CheckBox cbChat;
        protected global::System.Web.UI.WebControls.Button btNext;
        protected global::System.Web.UI.WebControls.Label lbEmail;
        protected global::System.Web.UI.WebControls.Label lbSMS;
        protected global::System.Web.UI.WebControls.Label lbChat;
        protected global::System.Web.UI.WebControls.Button BtC;
        protected global::System.Web.UI.WebControls.Literal Literal1;
    }
}
