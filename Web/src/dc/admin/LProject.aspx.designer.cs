namespace Web.dc.admin {


    public partial class LProject {

        /// <summary>
        /// Button1 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Button Button1;

        /// <summary>
        /// DataList1 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DataList DataList1;

        /// <summary>
        /// DataList2 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DataList DataList2;

        /// <summary>
        /// DataListColumns 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DataList DataListColumns;

        /// <summary>
        /// DataListRows 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DataList DataListRows;

        /// <summary>
        /// GridView1 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.GridView GridView1;

        /// <summary>
        /// PlItems 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel PlItems;

        /// <summary>
        /// btNext 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Button btNext;

        /// <summary>
        /// btPaixu 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Button btPaixu;

        /// <summary>
        /// divOrdernote 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divOrdernote;

        /// <summary>
        /// lbTitle 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbTitle;

        /// <summary>
        /// lbTitleid 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lbTitleid;

        /// <summary>
        /// plMatrix 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel plMatrix;

        /// <summary>
        /// plPic 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel plPic;

        /// <summary>
        /// rblColumntype 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.RadioButtonList rblColumntype;

        /// <summary>
        /// rblNecessary 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.RadioButtonList rblNecessary;

        /// <summary>
        /// rblRepeat 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.RadioButtonList rblRepeat;

        /// <summary>
        /// tbAddField 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox tbAddField;

        /// <summary>
        /// tbRemarks 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox tbRemarks;
    }
}
