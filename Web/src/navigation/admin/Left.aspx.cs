/*
 * Builds the left navigation frame of the admin centre: it requires a logged-in manager in the
 * session, reveals the controls kept for rank 超级管理员, then writes one link per business module as
 * raw HTML into tdgz1. A module link is added only when its short code is in the array from
 * ComponentsBL and the manager either has rank 超级管理员 or holds that module's administrator role in
 * the list from SelectRankArr. The quit handler empties the session and sends the topmost window
 * back to the admin login page.
 */
using System;
using System.Text;
using System.Web.UI;

using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.navigation.admin
{
    /// <summary>
    /// Left 的摘要说明。
    /// </summary>
    public partial class Left : System.Web.UI.Page
    {
        /// <summary>
        /// Source of the module-code array that gates every menu entry built in Page_Load.
        /// </summary>
        readonly LSOA01 lsoa01BLL = new LSOA01();
        /// <summary>
        /// Overwritten from Session["mg"] at the start of each load before any of its members are
        /// read.
        /// </summary>
        Mg mg = new Mg();
        /// <summary>
        /// Supplies the per-login role list that decides the menu for managers below 超级管理员.
        /// </summary>
        readonly LSManager managerBLL = new LSManager();

        /// <summary>
        /// There is no IsPostBack check, so this runs on postbacks too. The quit postback therefore
        /// rebuilds the whole menu, which still needs Session["mg"], before LbQuitClick clears the
        /// session.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            #region 是否为未登录返回

            // Default.aspx is resolved relative to this page's folder. Response.Redirect(string)
            // ends the response, so the cast below is reached only when the session holds a
            // manager.
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            mg = (Mg)Session["mg"];

            #endregion

            // Only an exact match on 超级管理员 unlocks these three controls. For any other rank they
            // keep the visibility set in the markup.
            if (mg.MgRank == "超级管理员")
            {
                Manager.Visible = true;
                LiUp.Visible = true;
                DivM.Visible = true; 
            }

            // Fetched for every manager but read only in the non-super branches. A null result
            // fails each null check below, so such a manager sees no module links at all.
            string[] rankArrs = managerBLL.SelectRankArr(mg.MgLogin);

            // Links are appended in the order of the checks below, so that order is the menu
            // order.
            var tmpZl1 = new StringBuilder();
            
            // Each module test below uses Array.Exists, which throws on a null array, so every
            // entry depends on this call returning an array.
            string[] components = lsoa01BLL.ComponentsBL(); // 模块数组
            
            // 薪酬
            if (Array.Exists(components, item => item == "gz"))
            {
                // Worked example: a manager whose rank is not 超级管理员 and whose roles are {"工资管理员"}
                // gets the salary link only if "gz" is in components. A 超级管理员 gets it whenever
                // "gz" is present, whatever its roles.
                if (mg.MgRank == "超级管理员")
                {
                    tmpZl1.Append("<div class =\"li01\"><a href =\"/navigation/gz/admin/Main.aspx\" target =\"_parent\" > 工资查询</a></div>");
                }
                else
                {
                    // Role matching is exact string equality, so stored role names must equal
                    // these literals character for character.
                    if ((rankArrs != null) && Array.Exists(rankArrs, x => x == "工资管理员"))
                    {
                        tmpZl1.Append("<div class =\"li01\"><a href =\"/navigation/gz/admin/Main.aspx\" target =\"_parent\" > 工资查询</a></div>");
                    }
                }
            }

            // 设备管理
            if (Array.Exists(components, item => item == "sb"))
            {
                if (mg.MgRank == "超级管理员")
                {
                    tmpZl1.Append("<div class =\"li01\"><a href =\"/navigation/sb/admin/Main.aspx\" target =\"_parent\" > 设备管理</a></div>");
                }
                else
                {
                    // Each module pairs its code with its own role literal, here sb with 设备管理员.
                    // Adding a module means adding a new block with both a code and a role.
                    if ((rankArrs != null) && Array.Exists(rankArrs, x => x == "设备管理员"))
                    {
                        tmpZl1.Append("<div class =\"li01\"><a href =\"/navigation/sb/admin/Main.aspx\" target =\"_parent\" > 设备管理</a></div>");
                    }
                }
            }

            // 网络报修
            if (Array.Exists(components, item => item == "wx"))
            {
                if (mg.MgRank == "超级管理员")
                {
                    tmpZl1.Append("<div class =\"li01\"><a href =\"/navigation/wx/admin/Main.aspx\" target =\"_parent\" > 网络报修</a></div>");
                }
                else
                {
                    // The code wx pairs with role 维修管理员, a name that is not taken from the link
                    // text 网络报修.
                    if ((rankArrs != null) && Array.Exists(rankArrs, x => x == "维修管理员"))
                    {
                        tmpZl1.Append("<div class =\"li01\"><a href =\"/navigation/wx/admin/Main.aspx\" target =\"_parent\" > 网络报修</a></div>");
                    }
                }
            }

            // 网络考勤
            if (Array.Exists(components, item => item == "kq"))
            {
                if (mg.MgRank == "超级管理员")
                {
                    tmpZl1.Append("<div class =\"li01\"><a href =\"/navigation/kq/admin/Main.aspx\" target =\"_parent\" > 考勤管理</a></div>");
                }
                else
                {
                    if ((rankArrs != null) && Array.Exists(rankArrs, x => x == "考勤管理员"))
                    {
                        tmpZl1.Append("<div class =\"li01\"><a href =\"/navigation/kq/admin/Main.aspx\" target =\"_parent\" > 考勤管理</a></div>");
                    }
                }
            }

            // 人力资源
            if (Array.Exists(components, item => item == "rl"))
            {
                if (mg.MgRank == "超级管理员")
                {
                    tmpZl1.Append("<div class =\"li01\"><a href =\"/navigation/rl/admin/Main.aspx\" target =\"_parent\" > 人力资源</a></div>");
                }
                else
                {
                    if ((rankArrs != null) && Array.Exists(rankArrs, x => x == "人力资源管理员"))
                    {
                        tmpZl1.Append("<div class =\"li01\"><a href =\"/navigation/rl/admin/Main.aspx\" target =\"_parent\" > 人力资源</a></div>");
                    }
                }
            }

            // 考核管理
            if (Array.Exists(components, item => item == "kh"))
            {
                if (mg.MgRank == "超级管理员")
                {
                    tmpZl1.Append("<div class =\"li01\"><a href =\"/navigation/kh/admin/Main.aspx\" target =\"_parent\" > 考核管理</a></div>");
                }
                else
                {
                    if ((rankArrs != null) && Array.Exists(rankArrs, x => x == "考核管理员"))
                    {
                        tmpZl1.Append("<div class =\"li01\"><a href =\"/navigation/kh/admin/Main.aspx\" target =\"_parent\" > 考核管理</a></div>");
                    }
                }
            }

            // 问卷调查
            if (Array.Exists(components, item => item == "dc"))
            {
                if (mg.MgRank == "超级管理员")
                {
                    tmpZl1.Append("<div class =\"li01\"><a href =\"/navigation/dc/admin/Main.aspx\" target =\"_parent\" > 问卷调查</a></div>");
                }
                else
                {
                    if ((rankArrs != null) && Array.Exists(rankArrs, x => x == "问卷管理员"))
                    {
                        tmpZl1.Append("<div class =\"li01\"><a href =\"/navigation/dc/admin/Main.aspx\" target =\"_parent\" > 问卷调查</a></div>");
                    }
                }
            }

            // 授课系统
            if (Array.Exists(components, item => item == "sy"))
            {
                if (mg.MgRank == "超级管理员")
                {
                    tmpZl1.Append("<div class =\"li01\"><a href =\"/navigation/sy/admin/Main.aspx\" target =\"_parent\" > 授课系统</a></div>");
                }
                else
                {
                    // The teaching module's code sy pairs with role 教务管理员, so role names cannot be
                    // derived from the link text either.
                    if ((rankArrs != null) && Array.Exists(rankArrs, x => x == "教务管理员"))
                    {
                        tmpZl1.Append("<div class =\"li01\"><a href =\"/navigation/sy/admin/Main.aspx\" target =\"_parent\" > 授课系统</a></div>");
                    }
                }
            }

            // 文印管理
            if (Array.Exists(components, item => item == "ys"))
            {
                if (mg.MgRank == "超级管理员")
                {
                    tmpZl1.Append("<div class =\"li01\"><a href =\"/navigation/ys/admin/Main.aspx\" target =\"_parent\" > 文印管理</a></div>");
                }
                else
                {
                    if ((rankArrs != null) && Array.Exists(rankArrs, x => x == "文印管理员"))
                    {
                        tmpZl1.Append("<div class =\"li01\"><a href =\"/navigation/ys/admin/Main.aspx\" target =\"_parent\" > 文印管理</a></div>");
                    }
                }
            }

            // 采购管理
            if (Array.Exists(components, item => item == "cg"))
            {
                if (mg.MgRank == "超级管理员")
                {
                    tmpZl1.Append("<div class =\"li01\"><a href =\"/navigation/cg/admin/Main.aspx\" target =\"_parent\" > 采购管理</a></div>");
                }
                else
                {
                    if ((rankArrs != null) && Array.Exists(rankArrs, x => x == "采购管理员"))
                    {
                        tmpZl1.Append("<div class =\"li01\"><a href =\"/navigation/cg/admin/Main.aspx\" target =\"_parent\" > 采购管理</a></div>");
                    }
                }
            }

            // 资金指标管理
            if (Array.Exists(components, item => item == "zb"))
            {
                if (mg.MgRank == "超级管理员")
                {
                    tmpZl1.Append("<div class =\"li01\"><a href =\"/navigation/zb/admin/Main.aspx\" target =\"_parent\" > 资金指标管理</a></div>");
                }
                else
                {
                    if ((rankArrs != null) && Array.Exists(rankArrs, x => x == "资金指标管理员"))
                    {
                        tmpZl1.Append("<div class =\"li01\"><a href =\"/navigation/zb/admin/Main.aspx\" target =\"_parent\" > 资金指标管理</a></div>");
                    }
                }
            }

            // CMS系统
            if (Array.Exists(components, item => item == "cms"))
            {
                if (mg.MgRank == "超级管理员")
                {
                    // The link reads CMS管理 while the required role is CMS管理员; both literals must
                    // be kept in step with the data.
                    tmpZl1.Append("<div class =\"li01\"><a href =\"/navigation/cms/admin/Main.aspx\" target =\"_parent\" > CMS管理</a></div>");
                }
                else
                {
                    if ((rankArrs != null) && Array.Exists(rankArrs, x => x == "CMS管理员"))
                    {
                        tmpZl1.Append("<div class =\"li01\"><a href =\"/navigation/cms/admin/Main.aspx\" target =\"_parent\" > CMS管理</a></div>");
                    }
                }
            }

            // DEV系统
            if (Array.Exists(components, item => item == "dev"))
            {
                if (mg.MgRank == "超级管理员")
                {
                    tmpZl1.Append("<div class =\"li01\"><a href =\"/navigation/dev/admin/Main.aspx\" target =\"_parent\" > DEV管理</a></div>");
                }
                else
                {
                    // The DEV entry is the last check, so its link is always the last one in the
                    // menu.
                    if ((rankArrs != null) && Array.Exists(rankArrs, x => x == "DEV管理员"))
                    {
                        tmpZl1.Append("<div class =\"li01\"><a href =\"/navigation/dev/admin/Main.aspx\" target =\"_parent\" > DEV管理</a></div>");
                    }
                }
            }

            // Assigned as raw HTML. When no module qualifies, the cell is given an empty string
            // rather than being hidden.
            tdgz1.InnerHtml = tmpZl1.ToString();
        }
        /// <summary>
        /// Clears the whole session, not only the manager entry. It then registers a startup script
        /// that navigates window.top, so the entire frameset, not just this frame, returns to the
        /// admin login.
        /// </summary>
        protected void LbQuitClick(object sender, EventArgs e)
        {
            Session.Clear();
            ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/admin/Default.aspx'</script>");
        }

    }
}
