namespace Web.dc.admin {


    public partial class LRunTime {

        /// <summary>
        /// ddlYear 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlYear;

        /// <summary>
        /// ddlTitle 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlTitle;

        /// <summary>
        /// GridView1 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.GridView GridView1;

        /// <summary>
        /// lbTitle 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbTitle;

        /// <summary>
        /// lbId 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbId;

        /// <summary>
        /// ddlH1 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlH1;

        /// <summary>
        /// ddlM1 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlM1;

        /// <summary>
        /// ddlH2 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlH2;

        /// <summary>
        /// ddlM2 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlM2;

        /// <summary>
        /// btAddProject 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Button btAddProject;
    }
}
