namespace Web.wx.show {


    public partial class Receiving {

        /// <summary>
        /// DataList1 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DataList DataList1;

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
        /// lbMessage 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbMessage;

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
    }
}
