namespace Web.m.ys
{
    public partial class Application
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Label lbbiaoti;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink2;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink3;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.Button btUpload;
        protected global::System.Web.UI.WebControls.Label lbFileNameList;
        protected global::System.Web.UI.WebControls.Label lbfilename;
        protected global::System.Web.UI.WebControls.Label lbfolder;
        protected global::System.Web.UI.WebControls.TextBox tbName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator9;
        protected global::System.Web.UI.WebControls.RadioButtonList rblPagetype;
        protected global::System.Web.UI.WebControls.RadioButtonList rblPagedouble;
        protected global::System.Web.UI.WebControls.TextBox tbCopyiesnumber;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator10;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected global::System.Web.UI.WebControls.TextBox tbEachnumber;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator11;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
        protected global::System.Web.UI.WebControls.DropDownList ddlCategories;
        protected global::System.Web.UI.WebControls.TextBox tbRemarks;
        protected global::System.Web.UI.WebControls.Button btApp;
        protected global::System.Web.UI.WebControls.ImageButton imgBHome;
        protected global::System.Web.UI.WebControls.ImageButton imgBExit;
    }
}
