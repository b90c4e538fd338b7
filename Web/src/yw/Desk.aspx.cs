/*
 * Shows the signed-in user a desk of business-system tiles and sends the browser to the tile they
 * click. On the first request it reads the Mg object from Session["mg"] and gets a list of
 * component codes from LSOA01. It shows one tile for each code it finds, and the "cg" and "zb"
 * tiles also need a permission check. It can also raise an alert asking the user to bind WeChat.
 * Common tiles are handed to LsC.Tiaozhuan, while business tiles register a script that opens
 * /navigation/<code>/show/Main.aspx with the same codes the tiles were shown by.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using CG.BLL;
using ZB.BLL;

namespace Web.yw
{
    public partial class Desk : System.Web.UI.Page
    {
        private readonly LSPermission LSPermissionBLL = new LSPermission();
        private readonly CGPermissioncCategories CGPermissioncCategoriesBLL = new CGPermissioncCategories();
        private readonly ZBAgency ZBAgencyBLL = new ZBAgency();
        private readonly LsClass LsC = new LsClass();
        private readonly LSStaff staffBLL = new LSStaff();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private readonly LSPublic LSPublicBLL = new LSPublic();
        private readonly LSWechat ls_wechatBLL = new LSWechat();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Setup runs only on the first request, not on the postbacks that tile clicks cause.
            if (!this.Page.IsPostBack)
            {
                // Response.Redirect ends the request here, so the cast below only runs when a
                // session object exists.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                // Tiles are switched on only while Session["OA_projectA"] is set; without it every
                // business tile keeps whatever visibility it already had.
                if (Session["OA_projectA"] != null)
                {
                    // Each code in the returned array turns on one tile, and an empty array turns
                    // on none.
                    string[] Components = new LSOA01().ComponentsBL();
                    if (Components.Contains("gz")) { divGongzi.Visible = true; }
                    if (Components.Contains("sb")) { divShebei.Visible = true; }
                    if (Components.Contains("wx")) { divBaoxiu.Visible = true; }
                    if (Components.Contains("kq")) { divKaoqin.Visible = true; }
                    if (Components.Contains("rl")) { divDangan.Visible = true; }
                    if (Components.Contains("kh")) { divKaohe.Visible = true; }
                    if (Components.Contains("dc")) { divWenjuan.Visible = true; }
                    if (Components.Contains("sy")) { divShouke.Visible = true; }
                    if (Components.Contains("ys")) { divWenyin.Visible = true; }
                    // The "cg" tile needs the component plus either the "采购" entry in LSPermission
                    // or a hit from CGPermissioncCategories.ExistStaff for this staff id.
                    if (Components.Contains("cg"))
                    {
                        if (LSPermissionBLL.ExistStaff(mg.MgId, "采购") || CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, string.Empty))
                        {
                            divCaigou.Visible = true;
                        }
                    }
                    // The "zb" tile works the same way, using the "资金指标" entry or a hit from
                    // ZBAgency.ExistStaff.
                    if (Components.Contains("zb"))
                    {
                        if (LSPermissionBLL.ExistStaff(mg.MgId, "资金指标") || ZBAgencyBLL.ExistStaff(mg.MgId, string.Empty))
                        {
                            divZhibiao.Visible = true;
                        }
                    }
                }

                //提示绑定微信
                if (string.IsNullOrWhiteSpace(staffBLL.GetOpenId(mg.MgId)) && LSPublicBLL.ExistValue("ls_messagetype", "messagetype", "微信"))
                {
                    // The prompt is considered only when the staff record has no OpenId and
                    // ls_messagetype lists "微信"; the WeChat settings are then read here.
                    dsinfo = ls_wechatBLL.SelectWechat();
                    // The alert needs a successful query and a first row whose appid and appsecret
                    // are both non-blank, so an error or an empty table shows nothing.
                    if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0
                        && !string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["appid"].ToString()) && !string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["appsecret"].ToString()))
                    {
                        // The alert only informs the user; no redirect follows, so the desk still
                        // renders.
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('绑定微信，接收系统通知。')</script>");
                    }
                }
            }
        }
        //常用系统
        protected void ImageBtnClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Common tiles are routed by their control ID alone, and Tiaozhuan receives the ID
            // together with the page.
            ImageButton imgbtn = (ImageButton)sender;
            LsC.Tiaozhuan(imgbtn.ID, this.Page);
        }
        //业务系统
        protected void ImageBtnYWClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Each case maps a tile ID to the folder code used in Components above, for example
            // imgKaoqin to "kq". window.top moves the whole browser window rather than only an
            // enclosing frame. An ID with no case registers no script, so the page just
            // re-renders.
            string str = ((ImageButton)sender).ID;
            switch (str)
            {
                case "imgGongzi":
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/gz/show/Main.aspx'</script>");
                    break;
                case "imgShebei":
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/sb/show/Main.aspx'</script>");
                    break;
                case "imgBaoxiu":
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/wx/show/Main.aspx'</script>");
                    break;
                case "imgKaoqin":
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/kq/show/Main.aspx'</script>");
                    break;
                case "imgDangan":
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/rl/show/Main.aspx'</script>");
                    break;
                case "imgKaohe":
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/kh/show/Main.aspx'</script>");
                    break;
                // The label is spelled "imgWeujuan" to match the ImageButton's ID, while its panel
                // is divWenjuan.
                case "imgWeujuan":
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/dc/show/Main.aspx'</script>");
                    break;
                case "imgShouke":
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/sy/show/Main.aspx'</script>");
                    break;
                case "imgCaigou":
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/cg/show/Main.aspx'</script>");
                    break;
                case "imgWenyin":
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/ys/show/Main.aspx'</script>");
                    break;
                case "imgZhibiao":
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/zb/show/Main.aspx'</script>");
                    break;
            }
        }
    }
}
