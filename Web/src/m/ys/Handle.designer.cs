namespace Web.m.ys {


    public partial class Handle {

        /// <summary>
        /// BulletedList1 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.BulletedList BulletedList1;

        /// <summary>
        /// DataList1 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DataList DataList1;

        /// <summary>
        /// DataList2 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DataList DataList2;

        /// <summary>
        /// PanelEdit 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel PanelEdit;

        /// <summary>
        /// cbChat 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBox cbChat;

        /// <summary>
        /// cbEmail 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBox cbEmail;

        /// <summary>
        /// cbSMS 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBox cbSMS;

        /// <summary>
        /// ddlPlace 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlPlace;

        /// <summary>
        /// divEditPaper 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divEditPaper;

        /// <summary>
        /// lbChat 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbChat;

        /// <summary>
        /// lbCopyiesnumber 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbCopyiesnumber;

        /// <summary>
        /// lbEachnumber 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbEachnumber;

        /// <summary>
        /// lbEmail 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbEmail;

        /// <summary>
        /// lbId 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbId;

        /// <summary>
        /// lbName 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbName;

        /// <summary>
        /// lbPagedouble 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbPagedouble;

        /// <summary>
        /// lbPagenumber 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbPagenumber;

        /// <summary>
        /// lbPagetype 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbPagetype;

        /// <summary>
        /// lbSMS 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbSMS;

        /// <summary>
        /// lbStaffid 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbStaffid;

        /// <summary>
        /// lbStaffname 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbStaffname;

        /// <summary>
        /// lbState 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbState;

        /// <summary>
        /// lbbiaoti 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbbiaoti;

        /// <summary>
        /// rblPagedouble 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.RadioButtonList rblPagedouble;

        /// <summary>
        /// rblPagetype 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.RadioButtonList rblPagetype;

        /// <summary>
        /// rblState 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.RadioButtonList rblState;

        /// <summary>
        /// tbCopyiesnumber 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox tbCopyiesnumber;

        /// <summary>
        /// tbEachnumber 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox tbEachnumber;

        /// <summary>
        /// tbRemarks 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox tbRemarks;
    }
}
