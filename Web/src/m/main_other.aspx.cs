/*
 * Builds the menu list for the mobile home page on every request, postbacks included, and writes
 * it into tdgz. The three repair entries appear only when three conditions hold: the enabled
 * component list has an element "wx", the wx_repair table reports rows, and the staff category
 * looked up by mgid equals "维修人员". The personal info entry is always added. lbQuit clears the
 * session and returns to default.aspx.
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
/// 手机端bootstrap版主页
/// 20161218
/// </summary>

namespace Web.m
{
    public partial class main_other : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Public publicBLL = new GARTATRO.BLL.LS_Public();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        wx_class wx_class = new wx_class();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                // Redirect ends the request, so the cast below never sees a missing session entry.
                Response.Redirect("default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            System.Text.StringBuilder strdiv = new System.Text.StringBuilder();

            //---功能设置 2017-12-20
            strdiv.Append("<ul class=\"oh menu2\"> ");
            //---维修
            string[] str1 = new GARTATRO.BLL.LS_OA01().componentsBL();
            trinfo = publicBLL.selectTable("wx_repair");//学习: 判断表里是否有数据
            // Contains on the string array matches whole elements only. Because && short-circuits,
            // getstaffcategory is queried only after the component and row checks pass.
            if (str1.Contains("wx") && trinfo.rowsnum > 0 && wx_class.getstaffcategory(mg.mgid) == "维修人员")
            {
                strdiv.Append("<li><a href =\"wx/manager_receiving.aspx\" ><div><img src=\"images/menu15Pic3.png\"  /></div><span>接单</span></a></li>");
                strdiv.Append("<li><a href =\"wx/manager_repair.aspx\" ><div><img src=\"images/menu15Pic4.png\"  /></div><span>维修</span></a></li>");
                strdiv.Append("<li><a href =\"wx/manamger_repairquery_repairman.aspx\" ><div><img src=\"images/menu15Pic5.png\"  /></div><span>查询</span></a></li>");
            }
            //---
            strdiv.Append("<li><a href =\"staffinfo.aspx\" ><div><img src=\"images/menu15Pic6.png\"  /></div><span>个人信息</span></a></li>");
            strdiv.Append("</ul>");
            // Assigning InnerHtml replaces whatever markup tdgz held, so the menu comes entirely
            // from the builder above.
            tdgz.InnerHtml = strdiv.ToString();
            //---功能设置 2017-12-20

        }

        protected void lbQuit_Click(object sender, EventArgs e)
        {
            Session.Clear();
            Response.Redirect("default.aspx");
        }

    }
}
