namespace Web.m.ys {


    public partial class HandleSearch {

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
        /// Panelview 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel Panelview;

        /// <summary>
        /// lbCopyiesnumber 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbCopyiesnumber;

        /// <summary>
        /// lbEachnumber 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbEachnumber;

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
        /// lbState 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbState;

        /// <summary>
        /// lbbiaoti 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbbiaoti;
    }
}
