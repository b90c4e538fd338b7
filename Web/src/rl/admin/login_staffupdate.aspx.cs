/*
 * Runs two A1 update calls, first on the list data and then on the other-information data, when
 * idUpdate is pressed by a session whose rank contains either administrator label. The session and
 * rank check runs on first load and again in the click handler, because Page_Load skips it on
 * postback. The calls stop at the first strException, and the success alert appears only when
 * neither call reports one.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
/// <summary>
/// 同步OA人员资料 20170926
/// </summary>


namespace Web.rl.admin
{
    public partial class login_staffupdate : System.Web.UI.Page
    {
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        RL.BLL.RL_List rl_listBLL = new RL.BLL.RL_List();
        RL.BLL.RL_Otherinfo rl_otherinfoBLL = new RL.BLL.RL_Otherinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/admin/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("人力资源管理员"))
                {
                    // A failed check only registers a script, and the page still renders its
                    // button, so the click handler repeats the same check.
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    return;
                }
            }
        }
        protected void idUpdate_Click(object sender, System.EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
                return;
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("人力资源管理员"))
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            // Neither call takes an argument, so the update covers whatever those methods select,
            // not a single record chosen on this page.
            trinfo = rl_listBLL.updateA1();
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // This runs only if the first call reported no exception; if it fails, the first
            // update has already run and nothing here undoes it.
            trinfo = rl_otherinfoBLL.updateA1();
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('同步成功。')</script>");



        }
    }
}
