/*
 * Renders a printable grid for the four query pages, choosing the BLL call by the view
 * query-string value. Views 0 and 3 rebuild a condition text and column list, view 1 takes staff,
 * department and year, and view 2 takes staff and department. Views 1 to 3 also pass zaizhi. The
 * title joins Session["company"] with a caption for each view, and the grid binds whatever DataSet
 * the chosen call returned.
 */
using System;
using System.Data.OleDb;
namespace Web.rl.admin
{
    public partial class login_inquireprint : System.Web.UI.Page
    {
		protected void Page_Load(object sender, EventArgs e)
		{
            //是否登陆
            if (Session["mg"] == null)
                Response.Redirect("/admin/default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];
            // There is no postback branch here: an unauthorised user gets the alert, and nothing
            // is queried.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("人力资源管理员"))
            {
                //没有管理权限
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            string strZaizhi = Request.QueryString["zaizhi"];
            // If view matches no case, dsinfo stays the instance created with the page.
            switch (Request.QueryString["view"])
            {
                case "0"://基本信息查询
                    lbTitle.Text = Session["company"].ToString() + "员工信息表";
                    strTiaojian = Request.QueryString["Tiaojian"];
                    strTiaojian = Server.UrlDecode(Request.QueryString["Tiaojian"]);
                    strXiangmu = Server.UrlDecode(Request.QueryString["Xiangmu"]);
                    dsinfo = rl_listBLL.selectList_tiaojian(strTiaojian,strXiangmu);
                    break;
                case "1": //考核汇总查询
                    string strYears = Request.QueryString["Years"];
                    // The year is HTML-encoded before it is placed in the title label.
                    lbTitle.Text = Session["company"].ToString() + Server.HtmlEncode(strYears) + "年度考核汇总表";
                    string strStaff = Server.UrlDecode(Request.QueryString["Staff"]);
                    string strDepartment = Server.UrlDecode(Request.QueryString["Department"]);
                    dsinfo = rl_assessBLL.selectList_tiaojian(strStaff,strDepartment,strYears,strZaizhi);
                    break;
                case "2"://工作简历查询
                    lbTitle.Text = Session["company"].ToString() + "员工工作简历汇总表";
                    // strStaff and strDepartment were declared in case 1; a switch block shares
                    // one scope, so case 2 can assign and use them.
                    strStaff = Server.UrlDecode(Request.QueryString["Staff"]);
                    strDepartment = Server.UrlDecode(Request.QueryString["Department"]);
                    dsinfo = workexperienceBLL.selectList_tiaojian(strStaff, strDepartment,strZaizhi);
                    break;
                case "3"://其他信息查询
                    lbTitle.Text = Session["company"].ToString() + "员工其他信息表";
                    strTiaojian = Server.UrlDecode(Request.QueryString["Tiaojian"]);
                    strXiangmu = Server.UrlDecode(Request.QueryString["Xiangmu"]);
                    dsinfo = rl_otherinfoBLL.selectList_tiaojian(strTiaojian,strXiangmu,strZaizhi);
                    break;
            }
            // Any error reported by the chosen call is shown in an alert, and the grid is left
            // unbound.
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
		}

        //全局变量
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        string strTiaojian = "";
        string strXiangmu = "";
        RL.BLL.RL_List rl_listBLL = new RL.BLL.RL_List();
        RL.BLL.RL_Assess rl_assessBLL = new RL.BLL.RL_Assess();
        RL.BLL.RL_Workexperience workexperienceBLL = new RL.BLL.RL_Workexperience();
        RL.BLL.RL_Otherinfo rl_otherinfoBLL = new RL.BLL.RL_Otherinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
    }
}
