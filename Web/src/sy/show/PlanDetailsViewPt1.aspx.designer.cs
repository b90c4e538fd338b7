namespace Web.sy.show
{
    public partial class PlanDetailsViewPt1
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divwancheng;
        protected global::System.Web.UI.WebControls.Label lbId;
        protected global::System.Web.UI.WebControls.DropDownList ddlDate;
        protected global::System.Web.UI.WebControls.DropDownList ddlClassid;
        protected global::System.Web.UI.WebControls.TextBox tbAtt;
        protected global::System.Web.UI.WebControls.Button tbWancheng;
        protected global::System.Web.UI.WebControls.Label lbBiaoti;
        protected global::System.Web.UI.WebControls.Label lbsemester;
        protected global::System.Web.UI.WebControls.Label lbCoursename;
        protected global::System.Web.UI.WebControls.Label lbGrade;
        protected global::System.Web.UI.WebControls.Label lbClassname;
        protected global::System.Web.UI.WebControls.Label lbTeachername;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl viewneirong;
        protected global::System.Web.UI.WebControls.Label lbzhunbei;
        protected global::System.Web.UI.WebControls.BulletedList BulletedList_bbs;
        protected global::System.Web.UI.WebControls.BulletedList BulletedList1;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.DataList DataList1;
        protected global::System.Web.UI.WebControls.TextBox tb_suibi;
        protected global::System.Web.UI.WebControls.Button bt_suibi;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator12;
    }
}
