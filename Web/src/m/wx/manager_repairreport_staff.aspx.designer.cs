namespace Web.m.wx {

    public partial class manager_repairreport_staff {

        /// <summary>
        /// Head1 control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        /// <summary>
        /// fom control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;

        /// <summary>
        /// lbbiaoti control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbbiaoti;

        /// <summary>
        /// HyperLink1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;

        /// <summary>
        /// HyperLink2 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.HyperLink HyperLink2;

        /// <summary>
        /// HyperLink3 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.HyperLink HyperLink3;

        /// <summary>
        /// Panelview control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel Panelview;

        /// <summary>
        /// tbStaff control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox tbStaff;

        /// <summary>
        /// btStaff control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button btStaff;

        /// <summary>
        /// RequiredFieldValidator9 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator9;

        /// <summary>
        /// lbMessage control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbMessage;

        /// <summary>
        /// DataList1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.DataList DataList1;

        /// <summary>
        /// PlEdit control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel PlEdit;

        /// <summary>
        /// lbDepartment control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbDepartment;

        /// <summary>
        /// lbZhengjian control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbZhengjian;

        /// <summary>
        /// lbName control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbName;

        /// <summary>
        /// TextBox1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox TextBox1;

        /// <summary>
        /// btAddGuestbook control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button btAddGuestbook;

        /// <summary>
        /// RequiredFieldValidator1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

        /// <summary>
        /// RegularExpressionValidator2 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;

        /// <summary>
        /// imgBHome control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ImageButton imgBHome;

        /// <summary>
        /// imgBExit control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ImageButton imgBExit;
    }
}
