namespace Web.m.ys
{
    public partial class Check
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Label lbbiaoti;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink2;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.DataList DataList1;
        protected global::System.Web.UI.WebControls.Panel PanelEdit;
        protected global::System.Web.UI.WebControls.Label lbId;
        protected global::System.Web.UI.WebControls.Label lbState;
        protected global::System.Web.UI.WebControls.Label lbStaffname;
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
        protected global::System.Web.UI.WebControls.DataList DataList2;
        protected global::System.Web.UI.WebControls.RadioButtonList rblState;
        protected global::System.Web.UI.WebControls.TextBox tbRemarks;
        protected global::System.Web.UI.WebControls.CheckBox cbEmail;
        protected global::System.Web.UI.WebControls.CheckBox cbSMS;
        protected global::System.Web.UI.WebControls.CheckBox cbChat;
        protected global::System.Web.UI.WebControls.Button btCheck;
        protected global::System.Web.UI.WebControls.Button btBack;
        protected global::System.Web.UI.WebControls.ImageButton imgBHome;
        protected global::System.Web.UI.WebControls.ImageButton imgBExit;
    }
}
