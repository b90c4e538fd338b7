/*
 * Serves as the desktop page of the evaluation admin area. On first load it requires an "mg"
 * session object and redirects to the admin login page when it is missing. Only users whose rank
 * text contains 超级管理员 or 考核管理员 are let through. Clicks on the four evaluation image buttons
 * redirect to fixed pages chosen by button ID, while the other image buttons pass their ID to
 * lbpub.tiaozhuanLogin.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.kh.admin
{
    /// <summary>
    /// 考核评价
    /// </summary>
    public partial class login_desk : System.Web.UI.Page
    {
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lbpub = new lspublic();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                //判断session
                if (Session["mg"] == null)
                {
                    // Response.Redirect with one argument ends the response, so the cast below is
                    // not reached without a session.
                    Response.Redirect("/admin/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                // These are substring checks, so any rank text that contains either name passes.
                // The return skips only the visibility logic, and the script sends the parent
                // window to the main page.
                if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("考核管理员"))
                {
                    //弹出消息
                    ClientScript.RegisterStartupScript(this.GetType(), "",
                        "<script language=javascript>" +
                        "alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    return;
                }
                //横版OA
                if (Session["OA_projectA"] != null)
                {
                    // Visibility changes only when OA_projectA is set. An exact ordinal match
                    // hides the four divs, and any other value shows them. Without the key, the
                    // markup defaults stay.
                    if (string.Equals(Session["OA_projectA"].ToString(), "网络办公系统", StringComparison.Ordinal))
                    {
                        divImgStaff.Visible = false;
                        divImgNotice.Visible = false;
                        divImgGuestbook.Visible = false;
                        divImgBackup.Visible = false;
                    }
                    else
                    {
                        divImgStaff.Visible = true;
                        divImgNotice.Visible = true;
                        divImgGuestbook.Visible = true;
                        divImgBackup.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// 进入考核评价模块
        /// </summary>
        protected void ImageBtnYW_Click(object sender, ImageClickEventArgs e)
        {
            ImageButton PCurrent = (ImageButton)sender;
            string sBtnId = PCurrent.ID;
            // The button ID picks the target page, and an ID not listed here does nothing.
            switch (sBtnId)
            {
                case "imgKh": Response.Redirect("login_kh.aspx"); break;//考核
                case "imgSet": Response.Redirect("login_khsetdate.aspx"); break;//评价时间
                case "imgXm": Response.Redirect("login_khxiangmu.aspx"); break;//考核项目
                case "imgUpload": Response.Redirect("login_khupload.aspx"); break;//附件上传
            }
        }

        /// <summary>
        /// 跳转
        /// </summary>
        protected void ImageBtn_Click(object sender, ImageClickEventArgs e)
        {
            //权限跳转
            ImageButton card = (ImageButton)sender;
            // Navigation for the remaining buttons is decided inside lspublic from the clicked
            // button's ID.
            lbpub.tiaozhuanLogin(card.ID, this.Page);
        }
    }
}
