namespace Web.sy.show
{
    public partial class StPlanDetailsZy
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl zong;
        protected global::System.Web.UI.WebControls.Label lbCourse;
        protected global::System.Web.UI.WebControls.Label lbId;
        protected global::System.Web.UI.WebControls.Label lbSemestername;
        protected global::System.Web.UI.WebControls.Label lbCoursecode;
        protected global::System.Web.UI.WebControls.HyperLink hlYulan;
        protected global::System.Web.UI.WebControls.Label lbTitle;
        protected global::System.Web.UI.WebControls.HiddenField HiddenField1;
        protected global::System.Web.UI.WebControls.GridView GridView_bbs;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.Button btUpload;
        protected global::System.Web.UI.WebControls.Label lbClassid;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divclassid;
        protected global::System.Web.UI.WebControls.DropDownList ddlLab;
        protected global::System.Web.UI.WebControls.TextBox tbDate;
        protected global::System.Web.UI.WebControls.Button btCha;
        protected global::System.Web.UI.WebControls.RadioButtonList rblClaaid;
        protected global::System.Web.UI.WebControls.Button btTiaojiao;
        protected global::System.Web.UI.WebControls.Button btAddNotice;
    }
}
