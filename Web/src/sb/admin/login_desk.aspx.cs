/*
 * Serves as the landing desk of image buttons for equipment work. On first load it admits only
 * ranks containing "超级管理员" or "设备管理员". When the session's "OA_projectA" is exactly "网络办公系统", it
 * hides four shortcut panels. One click handler passes the clicked button's ID to
 * lspublic.tiaozhuanLogin to reach another login page. The other maps business button IDs to fixed
 * pages.
 */
using System;
using GARTATRO.Model;

namespace Web.sb.admin
{
    public partial class login_desk : System.Web.UI.Page
    {
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lbpub = new lspublic();
        protected void Page_Load(object sender, EventArgs e)
        {
            // The rank check and panel visibility run only on the first request, not on postbacks.
            if (!Page.IsPostBack)
            {
                mg = (GARTATRO.Model.mg)Session["mg"];
                // Either rank is enough. Otherwise the parent frame is sent to the main page, and
                // the return skips the panel settings.
                if (!(mg.mgrank.Contains("超级管理员") || mg.mgrank.Contains("设备管理员")))
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    return;
                }
                //其他系统
                if (Session["OA_projectA"] != null)
                {
                    // The match is exact and ordinal. Any other value shows all four panels, and a
                    // missing session key leaves them as the markup sets them.
                    if (String.Equals(Session["OA_projectA"].ToString(), "网络办公系统", StringComparison.Ordinal))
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
        /// 图形按钮
        /// </summary>
        protected void ImageBtn_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            //跳转到登录界面
            System.Web.UI.WebControls.ImageButton imgButton = (System.Web.UI.WebControls.ImageButton)sender;
            // The target depends only on the button's ID, so renaming ImageStaff or the other
            // shortcut buttons changes where a click leads.
            lbpub.tiaozhuanLogin(imgButton.ID, this.Page);
        }
        //业务按钮
        protected void ImageBtnYW_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            string imageID = ((System.Web.UI.WebControls.ImageButton)sender).ID;

            // An ID with no case, such as a button wired here by mistake, falls to default and the
            // click does nothing.
            switch (imageID)
            {
                case "imgLend":
                    Response.Redirect("login_lend.aspx");
                    break;
                case "imgGet":
                    Response.Redirect("login_get.aspx");
                    break;
                case "imgKeep":
                    Response.Redirect("login_keeping.aspx");
                    break;
                case "imgReturn":
                    Response.Redirect("login_return.aspx");
                    break;
                case "imgWer":
                    Response.Redirect("login_warehousing_into.aspx");
                    break;
                case "imgSer":
                    Response.Redirect("login_search_storage.aspx");
                    break;

                default:
                    break;
            }
        }

    }
}
