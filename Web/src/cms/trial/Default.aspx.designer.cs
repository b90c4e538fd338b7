namespace Web.cms.trial {


    public partial class Default {

        /// <summary>
        /// biaoti 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label biaoti;

        /// <summary>
        /// RadioButtonList1 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonList1;

        /// <summary>
        /// Panel1 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel Panel1;

        /// <summary>
        /// tbMobile 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox tbMobile;

        /// <summary>
        /// Panel4 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel Panel4;

        /// <summary>
        /// tbEmail 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox tbEmail;

        /// <summary>
        /// Panel2 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel Panel2;

        /// <summary>
        /// LbId 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label LbId;

        /// <summary>
        /// tbYanzheng 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox tbYanzheng;

        /// <summary>
        /// Panel3 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel Panel3;

        /// <summary>
        /// CblSoftList 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBoxList CblSoftList;

        /// <summary>
        /// TbCom 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox TbCom;

        /// <summary>
        /// TbContacts 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox TbContacts;

        /// <summary>
        /// TbDays 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox TbDays;

        /// <summary>
        /// TbRemarks 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox TbRemarks;
    }
}
