namespace Web.admin
{
    public partial class LNotice
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink2;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlTable TbOut;
        protected global::System.Web.UI.WebControls.DropDownList DdlNum;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell allowpage;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl thisBG;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl showMask;
        protected global::System.Web.UI.WebControls.Button BtDel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl viewbiaoti;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl viewneirong;
        protected global::System.Web.UI.WebControls.Label lbFujian;
        protected global::System.Web.UI.WebControls.BulletedList BulletedList1;
        protected global::System.Web.UI.WebControls.Label lbNoticemanages;
        protected global::System.Web.UI.WebControls.Label LbNoticemanageId;
        protected global::System.Web.UI.WebControls.Label lbNoticedate;
        protected global::System.Web.UI.WebControls.Label lbDepartment;
        protected global::System.Web.UI.WebControls.Button BtEdit;
        protected global::System.Web.UI.WebControls.Label LbId;
        protected global::System.Web.UI.WebControls.Literal Literal1;
    }
}
