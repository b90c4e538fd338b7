/*
 * Builds a printable table of print applications for a date range taken from the query string. The
 * page first requires a session value under "mg" whose mgrank contains "超级管理员" or "文印管理员". The end
 * date is moved one day forward so the whole last day is covered, and spans over 366 days are
 * refused. Only PageType "applicationsearch" runs the query that fills dsinfo and the title;
 * GridView1 then binds whatever dsinfo holds.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;



namespace Web.ys.admin
{
    public partial class login_applicationprint : System.Web.UI.Page
    {

        YS.BLL.YS_Application ys_applicationBLL = new YS.BLL.YS_Application();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        WX.BLL.WX_Repair repairBLL = new WX.BLL.WX_Repair();
        DateTime dtDateStar = DateTime.Now.AddDays(-1);
        DateTime dtDateEnd = DateTime.Now;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect ends the response here, so the cast below runs only when the
            // session holds a value.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("文印管理员"))
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            string strState = Server.UrlDecode(Request.QueryString["state"]);
            string strCate = Server.UrlDecode(Request.QueryString["cate"]);
            string strStaff = Server.UrlDecode(Request.QueryString["staff"]);
            string strDep = Server.UrlDecode(Request.QueryString["dep"]);
            string strDateStar = Request.QueryString["DateStar"];
            string strDateEnd = Request.QueryString["DateEnd"];

            string strtype = Request.QueryString["PageType"];

           
            try
            {
                // Both dates parse with the format provider from mg.cu(), and any parse failure
                // goes to the catch and stops the page. Because the end gets one extra day, ends
                // 365 days apart give ts.Days 366 and pass, while ends 366 days apart give 367 and
                // are refused.
                dtDateStar = Convert.ToDateTime(Request.QueryString["DateStar"], mg.cu());
                dtDateEnd = Convert.ToDateTime(Request.QueryString["DateEnd"], mg.cu()).AddDays(1);
                TimeSpan ts = dtDateEnd - dtDateStar;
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
            // For any other PageType no query runs, and the grid binds the ds of the datasetinfo
            // created with the field.
            if (strtype == "applicationsearch")
            {
                dsinfo = ys_applicationBLL.selectapplication_out(strStaff, strDep, strCate, dtDateStar, dtDateEnd, strState);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // The title uses the raw query-string dates rather than the parsed ones, and is
                // HTML-encoded before it goes into the label.
                lbTitle.Text = Server.HtmlEncode(Session["company"].ToString() + strDateStar + "至" + strDateEnd + "文印明细表");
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
