namespace Web.sy.show
{
    public partial class MStTeacherCheck
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Label lbSemester;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
        protected global::System.Web.UI.WebControls.RadioButtonList rblCourse;
        protected global::System.Web.UI.WebControls.DropDownList ddlTeacher;
        protected global::System.Web.UI.WebControls.LinkButton lbtJiaoan;
        protected global::System.Web.UI.WebControls.Panel plJiaoan;
        protected global::System.Web.UI.WebControls.GridView GridView4;
        protected global::System.Web.UI.WebControls.GridView gvJiaoanview;
        protected global::System.Web.UI.WebControls.TextBox tbJiaoanScore;
        protected global::System.Web.UI.WebControls.TextBox tbJiaoanNote;
        protected global::System.Web.UI.WebControls.Button btAddjiaoan;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator9;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator17;
        protected global::System.Web.UI.WebControls.LinkButton lbtJiaoan_c;
        protected global::System.Web.UI.WebControls.LinkButton lbtSuibi;
        protected global::System.Web.UI.WebControls.Panel plSuibi;
        protected global::System.Web.UI.WebControls.DataList DataList1;
        protected global::System.Web.UI.WebControls.GridView gvSuibiScore;
        protected global::System.Web.UI.WebControls.TextBox tbSuibi;
        protected global::System.Web.UI.WebControls.TextBox tbSuibiNote;
        protected global::System.Web.UI.WebControls.Button btAddSuibi;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator10;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator18;
        protected global::System.Web.UI.WebControls.LinkButton lbtSuibi_c;
        protected global::System.Web.UI.WebControls.LinkButton lbtJihua;
        protected global::System.Web.UI.WebControls.Panel plJihua;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divJihuaScore_view;
        protected global::System.Web.UI.WebControls.Label lbJihuaScore;
        protected global::System.Web.UI.WebControls.Label lbJihuaNote;
        protected global::System.Web.UI.WebControls.Label lbJihuaDate;
        protected global::System.Web.UI.WebControls.Label lbJihuaid;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divJihuaScore;
        protected global::System.Web.UI.WebControls.TextBox tbJihuaScore;
        protected global::System.Web.UI.WebControls.TextBox tbJihuaNote;
        protected global::System.Web.UI.WebControls.Button btAddjihua;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator11;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator19;
        protected global::System.Web.UI.WebControls.LinkButton lbtJihua_c;
        protected global::System.Web.UI.WebControls.LinkButton lbtZongji;
        protected global::System.Web.UI.WebControls.Panel plZongjie;
        protected global::System.Web.UI.WebControls.GridView GridView2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divZongjie_view;
        protected global::System.Web.UI.WebControls.Label lbZongjieScore;
        protected global::System.Web.UI.WebControls.Label lbZongjieNote;
        protected global::System.Web.UI.WebControls.Label lbZongjieDate;
        protected global::System.Web.UI.WebControls.Label lbZongjieid;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divZongjie;
        protected global::System.Web.UI.WebControls.TextBox tbZongjieScore;
        protected global::System.Web.UI.WebControls.TextBox tbZongjieNote;
        protected global::System.Web.UI.WebControls.Button btAddzongfen;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator12;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator20;
        protected global::System.Web.UI.WebControls.LinkButton lbtZongjie_c;
    }
}
