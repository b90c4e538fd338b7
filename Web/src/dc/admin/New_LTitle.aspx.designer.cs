namespace Web.dc.admin {


    public partial class New_LTitle {

        /// <summary>
        /// ddlYear 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlYear;

        /// <summary>
        /// GridView1 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.GridView GridView1;

        /// <summary>
        /// btDelAll 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Button btDelAll;
    }
}
