namespace Web.ys.show
{
    public partial class Handle
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.GridView GridView2;
        protected global::System.Web.UI.WebControls.Panel PanelEdit;
        protected global::System.Web.UI.WebControls.Label lbId;
        protected global::System.Web.UI.WebControls.Label lbStaffname;
        protected global::System.Web.UI.WebControls.Label lbState;
        protected global::System.Web.UI.WebControls.Label lbStaffid;
        protected global::System.Web.UI.WebControls.Label lbEmail;
        protected global::System.Web.UI.WebControls.Label lbSMS;
        protected global::System.Web.UI.WebControls.Label lbChat;
        protected global::System.Web.UI.WebControls.Label lbName;
        protected global::System.Web.UI.WebControls.BulletedList BulletedList1;
        protected global::System.Web.UI.WebControls.Label lbPagetype;
        protected global::System.Web.UI.WebControls.Label lbPagedouble;
        protected global::System.Web.UI.WebControls.Label lbEachnumber;
        protected global::System.Web.UI.WebControls.Label lbCopyiesnumber;
        protected global::System.Web.UI.WebControls.Label lbPagenumber;
        protected global::System.Web.UI.WebControls.Button btEdit;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divEditPaper;
        protected global::System.Web.UI.WebControls.RadioButtonList rblPagetype;
        protected global::System.Web.UI.WebControls.RadioButtonList rblPagedouble;
        protected global::System.Web.UI.WebControls.TextBox tbCopyiesnumber;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator10;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected global::System.Web.UI.WebControls.TextBox tbEachnumber;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator11;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected global::System.Web.UI.WebControls.Button btEditpaper;
        protected global::System.Web.UI.WebControls.DataList DataList1;
        protected global::System.Web.UI.WebControls.RadioButtonList rblState;
        protected global::System.Web.UI.WebControls.DropDownList ddlPlace;
        protected global::System.Web.UI.WebControls.TextBox tbRemarks;
        protected global::System.Web.UI.WebControls.CheckBox cbEmail;
        protected global::System.Web.UI.WebControls.CheckBox cbSMS;
        protected global::System.Web.UI.WebControls.CheckBox cbChat;
        protected global::System.Web.UI.WebControls.Button btCheck;
        protected global::System.Web.UI.WebControls.Button btBack;
    }
}
