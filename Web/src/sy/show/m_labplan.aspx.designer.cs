namespace Web.sy.show
{
    public partial class m_labplan
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.CheckBoxList cblLab;
        protected global::System.Web.UI.WebControls.RadioButtonList rblDate;
        protected global::System.Web.UI.WebControls.TextBox tbDate;
        protected global::System.Web.UI.WebControls.Button btCha;
        protected global::System.Web.UI.WebControls.Label lbDay;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlTable tbdetails;
        protected global::System.Web.UI.WebControls.Label lbGrade;
        protected global::System.Web.UI.WebControls.Label lbClassid;
        protected global::System.Web.UI.WebControls.Label lbCourse;
        protected global::System.Web.UI.WebControls.Label lbCoursecode;
        protected global::System.Web.UI.WebControls.Label lbId;
        protected global::System.Web.UI.WebControls.Label lbPlanid;
        protected global::System.Web.UI.WebControls.Label lbPlanclassid;
        protected global::System.Web.UI.WebControls.Label lbLab;
        protected global::System.Web.UI.WebControls.Button btQuxiao;
        protected global::System.Web.UI.WebControls.Panel plQuxiao;
        protected global::System.Web.UI.WebControls.DropDownList ddlCourse;
        protected global::System.Web.UI.WebControls.TextBox tbQiaoxiaoCourse;
        protected global::System.Web.UI.WebControls.Button btQuerenquxiao;
        protected global::System.Web.UI.WebControls.Label lbPlanname;
        protected global::System.Web.UI.WebControls.Label lbTeachername;
        protected global::System.Web.UI.WebControls.Label lbSyzhunbei;
        protected global::System.Web.UI.HtmlControls.HtmlTable tbPingjia;
        protected global::System.Web.UI.WebControls.RadioButtonList rblZhun;
        protected global::System.Web.UI.WebControls.Button btpingjia;
        protected global::System.Web.UI.WebControls.RadioButtonList rblBei;
        protected global::System.Web.UI.WebControls.RadioButtonList rblHao;
        protected global::System.Web.UI.WebControls.TextBox tbAtt;
    }
}
