/*
 * Builds the 资金指标 user menu on the first request. Session["OA_projectA"] chooses back or u102,
 * with ul03 needing the 资金指标 permission from LSPermission. Role items are then revealed per check:
 * ZBGL and ZBCX from that permission, and Use, ZBSH, ZBFS and ZBCX from the ZBAgency roles 使用, 审核,
 * 复审 and 查询. Every role check sits inside the OA_projectA test, so a null value leaves all of them
 * unchanged.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using ZB.BLL;

namespace Web.navigation.zb.show
{
    public partial class Left : Page
    {
        GARTATRO.Model.Mg mg = new Mg();


        GARTATRO.BLL.LSPermission lsPBLL = new GARTATRO.BLL.LSPermission();
        readonly ZB.BLL.ZBAgency ZBAgencyBLL = new ZBAgency();



        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // The one-argument redirect ends the request before the cast below.
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];



                // u102 and back start hidden; ul03 is only changed when OA_projectA is set.
                u102.Visible = false;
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
                        // ul03 needs both a value other than 数据管理系统 and the 资金指标 permission.
                        if (lsPBLL.ExistStaff(mg.MgId, "资金指标"))
                        {
                            ul03.Visible = true;
                        }
                    }



                    // These role items follow the permissions whichever branch ran above,
                    // including 数据管理系统.
                    if (lsPBLL.ExistStaff(mg.MgId, "资金指标"))
                    {
                        ZBGL.Visible = true;
                        ZBCX.Visible = true;
                    }

                    // Each ZBAgency role is tested on its own, so several roles show several
                    // items. For example, 使用 plus 审核 shows both Use and ZBSH.
                    if (ZBAgencyBLL.ExistStaff(mg.MgId, "使用"))
                    {
                        Use.Visible = true;
                    }
                    if (ZBAgencyBLL.ExistStaff(mg.MgId, "审核"))
                    {
                        ZBSH.Visible = true;
                    }
                    if (ZBAgencyBLL.ExistStaff(mg.MgId, "复审"))
                    {
                        ZBFS.Visible = true;
                    }
                    // ZBCX can come from the 资金指标 permission above or from the 查询 role here.
                    // Either shows it, and neither test hides it.
                    if (ZBAgencyBLL.ExistStaff(mg.MgId, "查询"))
                    {
                        ZBCX.Visible = true;
                    }
                }
            }
        }

        protected void LbQuitClick(object sender, EventArgs e)
        {
            // The session is cleared before the client script moves the parent window to
            // /Default.aspx.
            Session.Clear();
            ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.parent.location.href='/Default.aspx'</script>");
        }

    }
}
