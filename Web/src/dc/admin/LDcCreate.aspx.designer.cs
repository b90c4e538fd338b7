namespace Web.dc.admin {


    public partial class LDcCreate {

        /// <summary>
        /// tbTitle 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox tbTitle;

        /// <summary>
        /// TbRemarks 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox TbRemarks;

        /// <summary>
        /// date1 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox date1;

        /// <summary>
        /// ddlH1 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlH1;

        /// <summary>
        /// ddlM1 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlM1;

        /// <summary>
        /// date2 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox date2;

        /// <summary>
        /// ddlH2 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlH2;

        /// <summary>
        /// ddlM2 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlM2;

        /// <summary>
        /// lbRange 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.ListBox lbRange;
    }
}
