namespace Web.yw
{
    public partial class StaffManage
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.LinkButton LbAdd;
        protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
        protected global::System.Web.UI.WebControls.TextBox tbStaff;
        protected global::System.Web.UI.WebControls.Button tijiao;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.DropDownList DdlNum;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell allowpage;
        protected global::System.Web.UI.WebControls.Panel plOutput;
        protected global::System.Web.UI.WebControls.Button btPrintView;
        protected global::System.Web.UI.WebControls.Button btExcel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl thisBG;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl showMask;
        protected global::System.Web.UI.HtmlControls.HtmlTable TbAdd;
        protected global::System.Web.UI.WebControls.TextBox tbAddStaffId;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator11;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator4;
        protected global::System.Web.UI.WebControls.Label lbAddPsd;
        protected global::System.Web.UI.WebControls.TextBox tbAddStaffName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator14;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator7;
        protected global::System.Web.UI.WebControls.DropDownList ddlAddDepartment;
        protected global::System.Web.UI.WebControls.TextBox tbAddCardid;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator16;
        protected global::System.Web.UI.WebControls.TextBox tbAddTel;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator15;
        protected global::System.Web.UI.WebControls.TextBox tbAddEmail;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator14;
        protected global::System.Web.UI.WebControls.Button btAdd;
        protected global::System.Web.UI.HtmlControls.HtmlTable TbEdit;
        protected global::System.Web.UI.WebControls.Label lbEditStaffId;
        protected global::System.Web.UI.WebControls.Label lbPsd;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.TextBox tbEditStaffName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator10;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator11;
        protected global::System.Web.UI.WebControls.DropDownList ddlEditDepartment;
        protected global::System.Web.UI.WebControls.Label lbEditDepartment;
        protected global::System.Web.UI.WebControls.TextBox tbEditLoginName;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator9;
        protected global::System.Web.UI.WebControls.TextBox tbEditCardid;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator17;
        protected global::System.Web.UI.WebControls.TextBox TbEditUnionid;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected global::System.Web.UI.WebControls.TextBox TbEditOpenid;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected global::System.Web.UI.WebControls.TextBox TbEditWxOpenid;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator3;
        protected global::System.Web.UI.WebControls.TextBox tbEditTel;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator12;
        protected global::System.Web.UI.WebControls.TextBox tbEditEmail;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator13;
        protected global::System.Web.UI.WebControls.DropDownList ddlEditZhuangtai;
        protected global::System.Web.UI.WebControls.Label lbEditZhuangtai;
        protected global::System.Web.UI.WebControls.DropDownList ddlEditLoginSelect;
        protected global::System.Web.UI.WebControls.Label lbEditLoginSelect;
        protected global::System.Web.UI.WebControls.Label lbEditId;
        protected global::System.Web.UI.WebControls.Button Button2;
        protected global::System.Web.UI.WebControls.Button BtC;
        protected global::System.Web.UI.WebControls.Literal Literal1;
    }
}
