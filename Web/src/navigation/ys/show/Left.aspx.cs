/*
 * Builds the print-service user menu on the first request. YSSystem row counts for the session
 * user's MgId reveal check (RowsCheckerid) and worker (RowsWorker). Session["OA_projectA"] then
 * picks back or u102, and ul03 also needs the 文印 permission from LSPermission. Quit clears the
 * session and moves the parent window to /Default.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using YS.BLL;

namespace Web.navigation.ys.show
{
    public partial class Left : Page
    {
        GARTATRO.Model.Mg mg = new Mg();
        readonly YSSystem ySSystemBLL = new YSSystem();

        readonly GARTATRO.BLL.LSPermission lsPBLL = new GARTATRO.BLL.LSPermission();


        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // The one-argument redirect ends the request, so the cast only runs with a
                    // session value.
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];

                //这里判断是否是审核员
                if (ySSystemBLL.RowsCheckerid(mg.MgId) > 0)
                {
                    // check and worker are only made visible, never hidden here, so a count of
                    // zero leaves them unchanged. The two tests are independent, so a user can get
                    // both.
                    check.Visible = true;
                }

                //这里判断是否是打印员
                if (ySSystemBLL.RowsWorker(mg.MgId) > 0)
                {
                    worker.Visible = true;
                }




                // back is hidden first; u102 and ul03 are only touched when OA_projectA is set.
                back.Visible = false;
                if (Session["OA_projectA"] != null)
                {
                    if (Session["OA_projectA"].ToString() == "数据管理系统")
                    {
                        u102.Visible = false;
                        back.Visible = true;
                        ul03.Visible = false;
                    }
                    else
                    {
                        u102.Visible = true;
                        back.Visible = false;
                        // ul03 needs the 文印 permission in addition to a value other than 数据管理系统.
                        if (lsPBLL.ExistStaff(mg.MgId, "文印"))
                        {
                            ul03.Visible = true;
                        }
                    }
                }
            }
        }
        protected void LbQuitClick(object sender, EventArgs e)
        {
            Session.Clear();
            ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.parent.location.href='/Default.aspx'</script>");
        }
    }
}
