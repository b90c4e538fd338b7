namespace Web.wx.show {


    public partial class Repair {

        /// <summary>
        /// DataList1 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DataList DataList1;

        /// <summary>
        /// FileUpload1 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;

        /// <summary>
        /// GridView2 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.GridView GridView2;

        /// <summary>
        /// Imagetitle 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Image Imagetitle;

        /// <summary>
        /// Literal1 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal Literal1;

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
        /// lbChat 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbChat;

        /// <summary>
        /// lbDate 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbDate;

        /// <summary>
        /// lbEmail 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbEmail;

        /// <summary>
        /// lbId 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbId;

        /// <summary>
        /// lbManagerid 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbManagerid;

        /// <summary>
        /// lbMessage 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbMessage;

        /// <summary>
        /// lbRepairmanid 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbRepairmanid;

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
        /// lbTrouble 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbTrouble;

        /// <summary>
        /// rbl2 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.RadioButtonList rbl2;

        /// <summary>
        /// tb_Trouble 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox tb_Trouble;
    }
}
