namespace Web.rl.admin
{
    public partial class login_checkassess
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.LinkButton lbtjiben;
        protected global::System.Web.UI.WebControls.LinkButton lbtkaohe;
        protected global::System.Web.UI.WebControls.LinkButton linkjianli;
        protected global::System.Web.UI.WebControls.DropDownList ddlAssessyears;
        protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
        protected global::System.Web.UI.WebControls.TextBox tbStaff;
        protected global::System.Web.UI.WebControls.Button btQuery1;
        protected global::System.Web.UI.WebControls.Label lbRowscountview;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator4;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divstaff;
        protected global::System.Web.UI.WebControls.Label lbStaffnumber;
        protected global::System.Web.UI.WebControls.Label lbStaffName;
        protected global::System.Web.UI.WebControls.Label lbDepartment;
        protected global::System.Web.UI.WebControls.Label lbProject;
        protected global::System.Web.UI.WebControls.Label lbprojectcontent;
        protected global::System.Web.UI.WebControls.Label lbId;
        protected global::System.Web.UI.WebControls.Button btChecked;
        protected global::System.Web.UI.WebControls.TextBox tbNotChecked;
        protected global::System.Web.UI.WebControls.Button btNotChecked;
        protected global::System.Web.UI.HtmlControls.HtmlTable table1;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Button btChecded;
        protected global::System.Web.UI.WebControls.Button btDel;
        protected global::System.Web.UI.WebControls.DropDownList ddlDepartment2;
        protected global::System.Web.UI.WebControls.TextBox tbStaff2;
        protected global::System.Web.UI.WebControls.RadioButtonList rbl1;
        protected global::System.Web.UI.WebControls.Button btQuery2;
        protected global::System.Web.UI.WebControls.Label lbRowscountview2;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator3;
        protected global::System.Web.UI.WebControls.GridView GridView2;
        protected global::System.Web.UI.WebControls.Button btDel2;
    }
}
