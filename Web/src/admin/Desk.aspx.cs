/*
 * Builds the admin desk by showing only the module panels the signed-in manager may use, then
 * sends clicks on module buttons to each module's own admin area. On the first request Page_Load
 * takes the manager object from Session["mg"] and, if Session["OA_projectA"] is set, loads the
 * list of enabled component codes and the manager's role names. Each module's div is shown when
 * its code is enabled and the manager is either 超级管理员 (super administrator) or holds that module's
 * role. ImageBtnClick passes routing to LsC. ImageBtnYWClick turns a button ID into a
 * /navigation/<code>/admin/Main.aspx address.
 */
using System;
using System.Linq;

namespace Web.admin //设备管理系统
{
    public class Desk : System.Web.UI.Page
    {
        /// <summary>
        /// Starts as an empty instance and is replaced on the first request by the object in
        /// Session["mg"]. On postbacks Page_Load skips that step, so during button clicks this
        /// field stays the empty instance.
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// Used only by ImageBtnClick, which hands it the clicked button's ID.
        /// </summary>
        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Supplies the enabled component codes that gate every module panel in Page_Load.
        /// </summary>
        private readonly GARTATRO.BLL.LSOA01 lsoa01BLL = new GARTATRO.BLL.LSOA01();
        /// <summary>
        /// Supplies the signed-in manager's role names, looked up by login name in Page_Load.
        /// </summary>
        private readonly GARTATRO.BLL.LSManager ManagerBLL = new GARTATRO.BLL.LSManager();

        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        /// <summary>
        /// Each module has a wrapping div and an image button. Page_Load only ever sets a div's
        /// Visible to true, so a module that fails its checks keeps the visibility its markup gives
        /// it.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlGenericControl divGongzi;
        protected System.Web.UI.WebControls.ImageButton imgGongzi;

        protected System.Web.UI.HtmlControls.HtmlGenericControl divShebei;
        protected System.Web.UI.WebControls.ImageButton imgShebei;

        protected System.Web.UI.HtmlControls.HtmlGenericControl divBaoxiu;
        protected System.Web.UI.WebControls.ImageButton imgBaoxiu;

        protected System.Web.UI.HtmlControls.HtmlGenericControl divKaoqin;
        protected System.Web.UI.WebControls.ImageButton imgKaoqin;

        protected System.Web.UI.HtmlControls.HtmlGenericControl divDangan;
        protected System.Web.UI.WebControls.ImageButton imgDangan;

        protected System.Web.UI.HtmlControls.HtmlGenericControl divKaohe;
        protected System.Web.UI.WebControls.ImageButton imgKaohe;

        protected System.Web.UI.HtmlControls.HtmlGenericControl divWenjuan;
        /// <summary>
        /// The ID imgWeujuan is matched verbatim by a case label in ImageBtnYWClick. Renaming one
        /// without the other silently drops that button's navigation.
        /// </summary>
        protected System.Web.UI.WebControls.ImageButton imgWeujuan;

        protected System.Web.UI.HtmlControls.HtmlGenericControl divShouke;
        protected System.Web.UI.WebControls.ImageButton imgShouke;

        protected System.Web.UI.HtmlControls.HtmlGenericControl divCaigou;
        protected System.Web.UI.WebControls.ImageButton imgCaigou;

        protected System.Web.UI.HtmlControls.HtmlGenericControl divWenyin;
        protected System.Web.UI.WebControls.ImageButton imgWenyin;

        protected System.Web.UI.HtmlControls.HtmlGenericControl divZhibiao;
        protected System.Web.UI.WebControls.ImageButton imgZhibiao;

        protected System.Web.UI.HtmlControls.HtmlGenericControl divCMS;
        protected System.Web.UI.WebControls.ImageButton imgCms;

        /// <summary>
        /// Capitalised DivDEV is the name Page_Load uses, so the markup ID must match it exactly.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlGenericControl DivDEV;
        protected System.Web.UI.WebControls.ImageButton imgDev;
        protected System.Web.UI.WebControls.ImageButton ImageStaff;
        protected System.Web.UI.WebControls.ImageButton ImageNotice;
        protected System.Web.UI.WebControls.ImageButton ImageGuestbook;

        protected System.Web.UI.WebControls.ImageButton ImageBackup;

        #region 事件

        //管理界面加载事件

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Module visibility is worked out only on the first request. Postbacks do not re-run
            // these checks.
            if (!Page.IsPostBack)
            {
                // A visitor with no session object is sent back to Default.aspx.
                if (Session["mg"] == null)
                {
                    // Response.Redirect with a single argument ends the response, so the session
                    // cast below does not run for a visitor without a session.
                    Response.Redirect("Default.aspx");
                }
                // The session object supplies MgLogin for the role lookup and MgRank for the
                // super-administrator test.
                mg = (GARTATRO.Model.Mg)Session["mg"];

                //2、读取服务权限接口数据库表，获取所有模块信息，然后显示在主界面。

                if (Session["OA_projectA"] != null)
                {
                    // Without Session["OA_projectA"], no module is revealed at all. Every block
                    // below first requires its code in jaicks, whatever the manager's rank, so a
                    // disabled component stays hidden even from a super administrator.
                    string[] jaicks = lsoa01BLL.ComponentsBL();

                    // rrdss may be null, so each role test checks it before calling Array.Exists.
                    string[] rrdss = ManagerBLL.SelectRankArr(mg.MgLogin);

                    //工资
                    if (System.Linq.Enumerable.Contains(jaicks, "gz"))
                    {
                        // Rank is compared ordinally, so it must equal 超级管理员 exactly, with no
                        // extra spaces. That rank sees every enabled module without any role
                        // check.
                        if (string.Equals(mg.MgRank, "超级管理员", System.StringComparison.Ordinal))
                        {
                            divGongzi.Visible = true;
                        }
                        else if (rrdss != null && Array.Exists(rrdss, item => item == "工资管理员"))
                        {
                            // Otherwise the exact role name must be in rrdss. Example: jaicks
                            // {"gz","sb"}, rank not super administrator, rrdss {"设备管理员"}. The gz
                            // role test fails, so divGongzi is left untouched, while the sb block
                            // below shows divShebei.
                            divGongzi.Visible = true;
                        }
                    }
                    //设备
                    if (System.Linq.Enumerable.Contains(jaicks, "sb"))
                    {
                        // Same two-step pattern for every module: super-administrator rank, or the
                        // module's own role name, each compared exactly.
                        if (string.Equals(mg.MgRank, "超级管理员", System.StringComparison.Ordinal))
                        {
                            divShebei.Visible = true;
                        }
                        else if (rrdss != null && Array.Exists(rrdss, item => item == "设备管理员"))
                        {
                            divShebei.Visible = true;
                        }
                    }
                    //维修
                    if (System.Linq.Enumerable.Contains(jaicks, "wx"))
                    {
                        if (string.Equals(mg.MgRank, "超级管理员", System.StringComparison.Ordinal))
                        {
                            divBaoxiu.Visible = true;
                        }
                        else if (rrdss != null && Array.Exists(rrdss, item => item == "维修管理员"))
                        {
                            divBaoxiu.Visible = true;
                        }
                    }
                    //考勤
                    if (System.Linq.Enumerable.Contains(jaicks, "kq"))
                    {
                        if (string.Equals(mg.MgRank, "超级管理员", System.StringComparison.Ordinal))
                        {
                            divKaoqin.Visible = true;
                        }
                        else if (rrdss != null && Array.Exists(rrdss, item => item == "考勤管理员"))
                        {
                            divKaoqin.Visible = true;
                        }
                    }
                    //人力资源
                    if (System.Linq.Enumerable.Contains(jaicks, "rl"))
                    {
                        // Code rl pairs with divDangan and the role 人力资源管理员. Panel names do not
                        // follow the codes, so the pairing must be kept by hand.
                        if (string.Equals(mg.MgRank, "超级管理员", System.StringComparison.Ordinal))
                        {
                            divDangan.Visible = true;
                        }
                        else if (rrdss != null && Array.Exists(rrdss, item => item == "人力资源管理员"))
                        {
                            divDangan.Visible = true;
                        }
                    }
                    //考核
                    if (System.Linq.Enumerable.Contains(jaicks, "kh"))
                    {
                        if (string.Equals(mg.MgRank, "超级管理员", System.StringComparison.Ordinal))
                        {
                            divKaohe.Visible = true;
                        }
                        else if (rrdss != null && Array.Exists(rrdss, item => item == "考核管理员"))
                        {
                            divKaohe.Visible = true;
                        }
                    }
                    //在线调查
                    if (System.Linq.Enumerable.Contains(jaicks, "dc"))
                    {
                        if (string.Equals(mg.MgRank, "超级管理员", System.StringComparison.Ordinal))
                        {
                            // Code dc pairs with divWenjuan, whose button is imgWeujuan.
                            divWenjuan.Visible = true;
                        }
                        else if (rrdss != null && Array.Exists(rrdss, item => item == "问卷管理员"))
                        {
                            divWenjuan.Visible = true;
                        }
                    }
                    //教务（排课、成绩录入、毕业审核）
                    if (System.Linq.Enumerable.Contains(jaicks, "sy"))
                    {
                        if (string.Equals(mg.MgRank, "超级管理员", System.StringComparison.Ordinal))
                        {
                            // Code sy pairs with divShouke and the role 教务管理员.
                            divShouke.Visible = true;
                        }
                        else if (rrdss != null && Array.Exists(rrdss, item => item == "教务管理员"))
                        {
                            divShouke.Visible = true;
                        }
                    }
                    //征订
                    if (System.Linq.Enumerable.Contains(jaicks, "ys"))
                    {
                        if (string.Equals(mg.MgRank, "超级管理员", System.StringComparison.Ordinal))
                        {
                            // Code ys pairs with divWenyin and the role 文印管理员.
                            divWenyin.Visible = true;
                        }
                        else if (rrdss != null && Array.Exists(rrdss, item => item == "文印管理员"))
                        {
                            divWenyin.Visible = true;
                        }
                    }
                    //采购
                    if (System.Linq.Enumerable.Contains(jaicks, "cg"))
                    {
                        if (string.Equals(mg.MgRank, "超级管理员", System.StringComparison.Ordinal))
                        {
                            divCaigou.Visible = true;
                        }
                        else if (rrdss != null && Array.Exists(rrdss, item => item == "采购管理员"))
                        {
                            divCaigou.Visible = true;
                        }
                    }
                    //指标
                    if (System.Linq.Enumerable.Contains(jaicks, "zb"))
                    {
                        if (string.Equals(mg.MgRank, "超级管理员", System.StringComparison.Ordinal))
                        {
                            // Code zb pairs with divZhibiao and the role 资金指标管理员.
                            divZhibiao.Visible = true;
                        }
                        else if (rrdss != null && Array.Exists(rrdss, item => item == "资金指标管理员"))
                        {
                            divZhibiao.Visible = true;
                        }
                    }
                    //cms
                    if (System.Linq.Enumerable.Contains(jaicks, "cms"))
                    {
                        // Codes are matched case-sensitively: the component code is lowercase cms,
                        // while the role name is CMS管理员.
                        if (string.Equals(mg.MgRank, "超级管理员", System.StringComparison.Ordinal))
                        {
                            divCMS.Visible = true;
                        }
                        else if (rrdss != null && Array.Exists(rrdss, item => item == "CMS管理员"))
                        {
                            divCMS.Visible = true;
                        }
                    }

                    //dev 
                    if (System.Linq.Enumerable.Contains(jaicks, "dev"))
                    {
                        if (string.Equals(mg.MgRank, "超级管理员", System.StringComparison.Ordinal))
                        {
                            // Code dev pairs with DivDEV and the role DEV管理员.
                            DivDEV.Visible = true;
                        }
                        else if (rrdss != null && Array.Exists(rrdss, item => item == "DEV管理员"))
                        {
                            DivDEV.Visible = true;
                        }
                    }
                }

            }
        }

        //主页跳转

        protected void ImageBtnClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // The cast assumes only ImageButton controls are wired to this handler. Any other
            // sender throws InvalidCastException.
            System.Web.UI.WebControls.ImageButton imgClick = (System.Web.UI.WebControls.ImageButton)sender;
            // Where the button leads is decided entirely by LsC.TiaozhuanLogin from the button's
            // ID and the current Page.
            LsC.TiaozhuanLogin(imgClick.ID, Page);
        }

        //业务界面

        protected void ImageBtnYWClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // The sender's ID selects the destination. The script sets window.top.location.href,
            // so the topmost browser window navigates rather than just the frame holding this
            // page.
            string imgClick = ((System.Web.UI.WebControls.ImageButton)sender).ID;
            // Case labels must equal the control IDs exactly. An unrecognised ID falls to default
            // and the click does nothing.
            switch (imgClick)
            {
                case "imgGongzi":
                    // Each address is /navigation/<code>/admin/Main.aspx, using the same code
                    // Page_Load looks for in jaicks; for example imgGongzi goes to gz. Every case
                    // uses the empty key, which is fine because one click runs only one case.
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/navigation/gz/admin/Main.aspx'</script>");
                    break;

                case "imgShebei":
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/navigation/sb/admin/Main.aspx'</script>");
                    break;

                case "imgBaoxiu":
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/navigation/wx/admin/Main.aspx'</script>");
                    break;

                case "imgKaoqin":
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/navigation/kq/admin/Main.aspx'</script>");
                    break;

                case "imgDangan":
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/navigation/rl/admin/Main.aspx'</script>");
                    break;

                case "imgKaohe":
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/navigation/kh/admin/Main.aspx'</script>");
                    break;

                case "imgWeujuan":
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/navigation/dc/admin/Main.aspx'</script>");
                    break;

                case "imgShouke":
                    // imgShouke leads to the sy area, matching divShouke's code.
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/navigation/sy/admin/Main.aspx'</script>");
                    break;

                case "imgCaigou":
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/navigation/cg/admin/Main.aspx'</script>");
                    break;

                case "imgWenyin":
                    // imgWenyin leads to the ys area, matching divWenyin's code.
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/navigation/ys/admin/Main.aspx'</script>");
                    break;

                case "imgZhibiao":
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/navigation/zb/admin/Main.aspx'</script>");
                    break;

                case "imgCms":
                    // imgCms leads to the lowercase cms path.
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/navigation/cms/admin/Main.aspx'</script>");
                    break;

                case "imgDev":
                    // imgDev leads to the dev area, the panel shown as DivDEV.
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/navigation/dev/admin/Main.aspx'</script>");
                    break;

                default:
                    break;
            }
        }

        #endregion 事件
    }
}
