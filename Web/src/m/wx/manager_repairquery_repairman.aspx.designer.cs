namespace Web.m.wx {

    public partial class manamger_repairquery_repairman {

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
        /// lbInfo control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbInfo;

        /// <summary>
        /// DataList1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.DataList DataList1;

        /// <summary>
        /// PanelEdit control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel PanelEdit;

        /// <summary>
        /// lbId control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbId;

        /// <summary>
        /// lbStaffname control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbStaffname;

        /// <summary>
        /// lbDate control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbDate;

        /// <summary>
        /// lbState control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbState;

        /// <summary>
        /// lbStaffid control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbStaffid;

        /// <summary>
        /// lbRepairmanid control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbRepairmanid;

        /// <summary>
        /// lbTrouble control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbTrouble;

        /// <summary>
        /// Imagetitle control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Image Imagetitle;

        /// <summary>
        /// DataList2 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.DataList DataList2;

        /// <summary>
        /// btBack control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button btBack;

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
