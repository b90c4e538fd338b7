namespace Web.cg.show
{
    public partial class bidedit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl zong;
        protected global::System.Web.UI.WebControls.LinkButton linklist;
        protected global::System.Web.UI.WebControls.Label lbBidid;
        protected global::System.Web.UI.WebControls.TextBox tbTitle;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator9;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator8;
        protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
        protected global::System.Web.UI.WebControls.DropDownList ddlBidagent;
        protected global::System.Web.UI.WebControls.Button btAddBidAgent;
        protected global::System.Web.UI.WebControls.TextBox tbContacts;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator28;
        protected global::System.Web.UI.WebControls.TextBox tbBidagenttel;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected global::System.Web.UI.WebControls.TextBox tbBidagentemail;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator3;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator10;
        protected global::System.Web.UI.WebControls.TextBox tbBidnoticeid;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator27;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.Button btUpload;
        protected global::System.Web.UI.WebControls.Label lbFileNameList;
        protected global::System.Web.UI.WebControls.CheckBoxList cblFileList;
        protected global::System.Web.UI.WebControls.TextBox tbBidweb;
        protected global::System.Web.UI.WebControls.TextBox tbBiddatestar;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator5;
        protected global::System.Web.UI.WebControls.TextBox tbBidopendate;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator6;
        protected global::System.Web.UI.WebControls.TextBox tbWinbidnoticeid;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator29;
        protected global::System.Web.UI.WebControls.TextBox tbWinbider;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator11;
        protected global::System.Web.UI.WebControls.TextBox tbWinbidprice;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator17;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload2;
        protected global::System.Web.UI.WebControls.Button btUpload2;
        protected global::System.Web.UI.WebControls.Label lbFileNameList2;
        protected global::System.Web.UI.WebControls.CheckBoxList cblWinFilelist;
        protected global::System.Web.UI.WebControls.TextBox tbWinbiddateend;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator7;
        protected global::System.Web.UI.WebControls.DropDownList ddlState;
        protected global::System.Web.UI.WebControls.Button btAddNotice;
    }
}
