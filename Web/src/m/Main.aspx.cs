/*
 * Builds the mobile home menu as one HTML list on the first request. Users without a session go
 * back to Default.aspx, and users of rank "其他" go to MainOther.aspx. A module link is added only
 * when its code is in the component list from LSOA01 and LSPublic.Tables reports its table. Some
 * links also depend on per-user checks in the WX, YS, CG and ZB business classes. The notice,
 * guestbook and personal info links close the menu.
 */
using System;
using System.Linq;
using CG.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;
using WX.BLL;
using YS.BLL;
using ZB.BLL;

namespace Web.m
{
    public partial class Main : System.Web.UI.Page
    {
        /// <summary>
        /// Business objects that are queried for per-user permissions while the menu is built.
        /// </summary>
        private readonly CGPermissioncCategories CGPermissioncCategoriesBLL = new CGPermissioncCategories();
        private readonly ZBAgency ZBAgencyBLL = new ZBAgency();
        private readonly YSSystem ySSystemBLL = new YSSystem();
        private readonly WXSystem wXSystem = new WXSystem();
        private readonly LSPublic publicBLL = new LSPublic();

        //获取session中存储的用户信息
        private Mg mg = new Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Response.Redirect ends the response, so the cast below runs only when a session
                // user exists.
                if (Session["mg"] == null) { Response.Redirect("Default.aspx"); }

                //获取session中存储的用户信息
                mg = (Mg)Session["mg"];
                // Rank is compared ordinally, so only the exact value "其他" is sent to the other
                // home page.
                if (string.Equals(mg.MgRank, "其他", StringComparison.Ordinal)) { Response.Redirect("MainOther.aspx"); }

                // Markup builds up in order, so menu items appear in the same order as the checks
                // below.
                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                sb.Append("<ul class=\"oh menu2\"> ");

                //获所有组件名称
                string[] sArr = new LSOA01().ComponentsBL();

                //工资查询
                if (sArr.Contains("gz") && publicBLL.Tables("gz_info")) { sb.Append("<li><a href =\"gz/Wage.aspx\" ><div><img src=\"/css/images/menu15Pic1.png\"  /></div><span>工资查询</span></a></li>"); }

                //设备查询
                if (sArr.Contains("sb")&& publicBLL.Tables("sb_system")) { sb.Append("<li><a href =\"sb/OverView.aspx\" ><div><img src=\"/css/images/menu15Pic2.png\"  /></div><span>设备借还</span></a></li>"); }

                //网络问题
                    if (sArr.Contains("wx")&& publicBLL.Tables("wx_repair")) 
                {
                    sb.Append("<li><a href =\"wx/RepairReport.aspx\" ><div><img src=\"/css/images/menu15Pic3.png\"  /></div><span>网络报修</span></a></li>");
                    // GetStaffCategory adds at most one extra item: "维修人员" gets
                    // ManagerRepair.aspx, "业务人员" gets ManagerProcessing.aspx, and any other value
                    // adds nothing.
                    switch (wXSystem.GetStaffCategory(mg.MgId))
                    {
                        case "维修人员":
                            sb.Append("<li><a href =\"wx/ManagerRepair.aspx\" ><div><img src=\"/css/images/menu15Pic4.png\"  /></div><span>维修处理</span></a></li>");
                            break;
                        case "业务人员":
                            sb.Append("<li><a href =\"wx/ManagerProcessing.aspx\" ><div><img src=\"/css/images/menu15Pic5.png\"  /></div><span>维修处理</span></a></li>");
                            break;
                    }
                }

                //考勤
                if (sArr.Contains("kq") && publicBLL.Tables("kq_project_b"))
                {
                    // Both attendance links share one component and table check.
                    sb.Append("<li><a href =\"kq/Attendance.aspx\" ><div><img src=\"/css/images/menu15Pic6.png\"  /></div><span>出勤明细</span></a></li>");
                    sb.Append("<li><a href =\"kq/AttendanceList.aspx\" ><div><img src=\"/css/images/menu15Pic1.png\"  /></div><span>考勤统计</span></a></li>");
                }

                //人力
                if (sArr.Contains("rl")&& publicBLL.Tables("rl_archivaldata")) 
                {
                    sb.Append("<li><a href =\"rl/RLView.aspx\" ><div><img src=\"/css/images/menu15Pic2.png\"  /></div><span>档案查询</span></a></li>");
                }

                //考核
                if (sArr.Contains("kh")&& publicBLL.Tables("kh_info")) 
                {
                    // The assessment query and evaluation links are added together, with no
                    // per-user check.
                    sb.Append("<li><a href =\"kh/Kh.aspx\" ><div><img src=\"/css/images/menu15Pic3.png\"  /></div><span>考核查询</span></a></li>");
                    sb.Append("<li><a href =\"kh/KhEvaluate.aspx\" ><div><img src=\"/css/images/menu15Pic4.png\"  /></div><span>考核评价</span></a></li>");
                }

                //调查
                if (sArr.Contains("dc") && publicBLL.Tables("dc_list")) {sb.Append("<li><a href =\"dc/Dc.aspx\" ><div><img src=\"/css/images/menu15Pic5.png\"  /></div><span>调查问卷</span></a></li>");}

                //印刷
                if (sArr.Contains("ys")&& publicBLL.Tables("ys_application")) 
                {
                    sb.Append("<li><a href =\"ys/Application.aspx\" ><div><img src=\"/css/images/menu15Pic6.png\"  /></div><span>文印申请</span></a></li>");
                    // Each count is checked separately, so a user counted as both checker and
                    // worker gets both links, and a count of 0 adds neither.
                    if (ySSystemBLL.RowsCheckerid(mg.MgId) > 0) {sb.Append("<li><a href =\"ys/Check.aspx\" ><div><img src=\"/css/images/menu15Pic6.png\"  /></div><span>文印审核</span></a></li>");}
                    if (ySSystemBLL.RowsWorker(mg.MgId) > 0) {sb.Append("<li><a href =\"ys/Handle.aspx\" ><div><img src=\"/css/images/menu15Pic1.png\"  /></div><span>印刷处理</span></a></li>");}
                }

                //采购   
                if (sArr.Contains("zb")){publicBLL.Tables("zb_system");}

                //门户网站
                if (sArr.Contains("cms")) {publicBLL.Tables("cms_channel");}

                //采购
                if (sArr.Contains("cg") && publicBLL.Tables("cg_application"))
                {
                    sb.Append("<li><a href =\"cg/application/ApplicationSearch.aspx\" ><div><img src=\"/css/images/menu15Pic2.png\"  /></div><span>采购申请</span></a></li>");
                    // Every ExistStaff call is independent. A user listed under "申请" and "合同" but
                    // no other category sees the application search, application review and
                    // contract review links. A user listed under none sees only the search link.
                    if (CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "申请")) {sb.Append("<li><a href =\"cg/application/ApplicationCheck.aspx\" ><div><img src=\"/css/images/menu15Pic3.png\"  /></div><span>采购审核</span></a></li>");}
                    if (CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "申请管理")) {sb.Append("<li><a href =\"cg/application/ApplicationCheck2.aspx\" ><div><img src=\"/css/images/menu15Pic4.png\"  /></div><span>采购审批</span></a></li>");}
                    
                    if(CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "竞争性采购")){sb.Append("<li><a href =\"cg/bid/bidcheck1.aspx\" ><div><img src=\"/css/images/menu15Pic3.png\"  /></div><span>竞争性采购审核</span></a></li>");}
                    if(CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "竞争性采购管理")){sb.Append("<li><a href =\"cg/bid/bidcheck2.aspx\" ><div><img src=\"/css/images/menu15Pic4.png\"  /></div><span>竞争性采购审批</span></a></li>");}
                    
                    if (CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "合同")) {sb.Append("<li><a href =\"cg/contract/ContractCheck.aspx\" ><div><img src=\"/css/images/menu15Pic3.png\"  /></div><span>合同审核</span></a></li>");}
                    if (CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "合同管理")) {sb.Append("<li><a href =\"cg/contract/ContractCheck2.aspx\" ><div><img src=\"/css/images/menu15Pic4.png\"  /></div><span>合同审批</span></a></li>");}
                }

                //指标使用
                if (sArr.Contains("zb")&& publicBLL.Tables("zb_quotause") && ZBAgencyBLL.ExistStaff(mg.MgId, "审核")) {
                    // This link needs three things: the zb component, the zb_quotause table and an
                    // ExistStaff match for "审核" in ZBAgency.
                    sb.Append("<li><a href =\"zb/use/QuotaSearch.aspx\" ><div><img src=\"/css/images/menu15Pic2.png\"  /></div><span>指标使用</span></a></li>");}

                //通用
                sb.Append("<li><a href =\"Notice.aspx\" ><div><img src=\"/css/images/menu15Pic1.png\"  /></div><span>通知公告</span></a></li>");
                // These links and the notice link above are added for every user who gets this
                // far, whatever components are installed.
                sb.Append("<li><a href =\"GuestBook.aspx\" ><div><img src=\"/css/images/menu15Pic2.png\"  /></div><span>留言管理</span></a></li>");
                sb.Append("<li><a href =\"StaffInfo.aspx\" ><div><img src=\"/css/images/menu15Pic2.png\"  /></div><span>个人信息</span></a></li>");

                // Closes the list opened before the checks; the markup is complete only once this
                // is appended.
                sb.Append("</ul>");
                
                // The whole list is written as raw markup into the tdgz container in a single
                // assignment.
                this.tdgz.InnerHtml = sb.ToString();
            }
        }

        /// <summary>
        /// Session.Clear drops every stored value, mg included, before the login page is shown.
        /// </summary>
        protected void LbQuitClick(object sender, EventArgs e)
        {
            //清除session
            Session.Clear();

            //返回登录页面
            Response.Redirect("Default.aspx");
        }
    }
}
