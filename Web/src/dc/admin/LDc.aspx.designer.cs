namespace Web.dc.admin {


    public partial class LDc {

        /// <summary>
        /// GridView1 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.GridView GridView1;

        /// <summary>
        /// Panel1 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel Panel1;

        /// <summary>
        /// RadioButtonList1 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonList1;

        /// <summary>
        /// btExcel 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Button btExcel;

        /// <summary>
        /// date1 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox date1;

        /// <summary>
        /// date2 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox date2;

        /// <summary>
        /// ddlH1 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlH1;

        /// <summary>
        /// ddlH2 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlH2;

        /// <summary>
        /// ddlM1 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlM1;

        /// <summary>
        /// ddlM2 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlM2;

        /// <summary>
        /// ddlTitle 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlTitle;

        /// <summary>
        /// ddlYear 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlYear;

        /// <summary>
        /// divpic 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divpic;
    }
}
