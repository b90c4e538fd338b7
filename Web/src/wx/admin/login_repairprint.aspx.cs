namespace Web.wx.admin
{
    using System;
    using System.Linq;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;

    using System.Drawing.Imaging;
    using System.Data.SqlClient;
    public partial class login_repairprint : System.Web.UI.Page
    {
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        WX.BLL.WX_Repair repairBLL = new WX.BLL.WX_Repair();
        DateTime dtDateStar = DateTime.Now.AddDays(-1);
        DateTime dtDateEnd = DateTime.Now;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (mg.mgrank.Contains("超级管理员") == false && mg.mgrank.Contains("维修管理员") == false)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            string strState = Server.UrlDecode(Request.QueryString["state"]);
            string strRepairman = Server.UrlDecode(Request.QueryString["man"]);
            string strStaff = Server.UrlDecode(Request.QueryString["staff"]);
            string strDepartment = Server.UrlDecode(Request.QueryString["dep"]);
            string strDateStar = Request.QueryString["DateStar"];
            string strDateEnd = Request.QueryString["DateEnd"];
            string PageType = Request.QueryString["PageType"];

            try
            {
                dtDateStar = Convert.ToDateTime(strDateStar, mg.cu());
                dtDateEnd = Convert.ToDateTime(strDateEnd, mg.cu());
                TimeSpan ts = dtDateEnd - dtDateStar;
                //查询时间间隔不要超过1年
                if (ts.Days > 366)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询间隔不要超过一年。')</script>");
                    return;
                }
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            }


            switch (PageType)
            {
                case "repairlist":
                    dsinfo = repairBLL.selectRepair_out(strDepartment, strStaff, strState, strRepairman, dtDateStar, dtDateEnd);
                    if (dsinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    lbTitle.Text = Session["company"].ToString() + Server.HtmlEncode(strDateStar) + "至" + Server.HtmlEncode(strDateEnd) + "报修记录明细表";
                    break;
                case "evaluate":
                    dsinfo = repairBLL.selectEvaluate(strRepairman, dtDateStar, dtDateEnd);
                    if (dsinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    lbTitle.Text = Session["company"].ToString() + Server.HtmlEncode(strDateStar) + "至" + Server.HtmlEncode(strDateEnd) + "维修评价统计表";
                    break;
            }


            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }
    }
}
