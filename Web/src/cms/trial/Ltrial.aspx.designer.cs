namespace Web.cms.trial {


    public partial class Ltrial {

        /// <summary>
        /// DdlNum 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList DdlNum;

        /// <summary>
        /// GridView1 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.GridView GridView1;

        /// <summary>
        /// allowpage 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl allowpage;

        /// <summary>
        /// btDelAll 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Button btDelAll;

        /// <summary>
        /// Literal1 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal Literal1;

        /// <summary>
        /// LbId 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label LbId;

        /// <summary>
        /// LbType 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label LbType;

        /// <summary>
        /// LbContact 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label LbContact;

        /// <summary>
        /// LbCompany 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label LbCompany;

        /// <summary>
        /// LbContacts 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label LbContacts;

        /// <summary>
        /// LbSoftName 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label LbSoftName;

        /// <summary>
        /// DdlState 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList DdlState;

        /// <summary>
        /// TbDays 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox TbDays;

        /// <summary>
        /// TbTrialAdd 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox TbTrialAdd;

        /// <summary>
        /// TbTrialPsd 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox TbTrialPsd;

        /// <summary>
        /// lbSms 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbSms;
    }
}
