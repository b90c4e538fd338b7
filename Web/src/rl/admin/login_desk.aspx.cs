/*
 * Desk page of image shortcuts for the HR admin area, behind the same session and role check as
 * the contract pages. On first load the session value OA_projectA decides whether the four
 * optional shortcut groups are shown. The exact value 网络办公系统 hides them, any other value shows
 * them, and a missing value leaves the markup defaults. One click handler passes the clicked
 * button's ID to lspublic.tiaozhuanLogin; the other maps four fixed IDs to their pages.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using LS;


namespace Web.rl.admin
{
    public partial class login_desk : System.Web.UI.Page
    {
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lbpub = new lspublic();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("人力资源管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
                return;
            }

            // Visibility is set only on the first request; on postbacks the controls keep the
            // state restored from view state.
            if (!Page.IsPostBack)
            {
                if (Session["OA_projectA"] != null)
                {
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


        protected void ImageBtn_Click(object sender, ImageClickEventArgs e)
        {
            // The target is chosen inside tiaozhuanLogin from the button ID; this handler supplies
            // only the ID and the page.
            ImageButton lb = (ImageButton)sender;
            lbpub.tiaozhuanLogin(lb.ID, Page);
        }

        protected void ImageBtnYW_Click(object sender, ImageClickEventArgs e)
        {
            ImageButton lb = (ImageButton)sender;
            // Only these four IDs redirect; a button wired to this handler with any other ID does
            // nothing.
            switch (lb.ID)
            {
                case "imgRledit":
                    Response.Redirect("login_rledit.aspx");
                    break;
                case "imgUpload":
                    Response.Redirect("login_upload.aspx");
                    break;
                case "imgCheckarc":
                    Response.Redirect("login_checkarchivaldata.aspx");
                    break;
                case "imgInq":
                    Response.Redirect("login_inquire.aspx");
                    break;
            }
        }

    }
}
