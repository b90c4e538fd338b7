/*
 * Serves as the survey module's admin desk. On first load it repeats the session and role check,
 * then shows or hides four image-button groups depending on Session["OA_projectA"]. ImageBtn_Click
 * hands the clicked button's ID and this page to lbpub.tiaozhuanLogin. ImageBtnYW_Click maps four
 * survey button IDs to their pages.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Web.dc.admin
{
    public partial class login_desk1 : System.Web.UI.Page
    {
        lspublic lbpub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/admin/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("问卷管理员"))
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    return;
                }
                // Without this session key, the divs keep the visibility set in the markup.
                if (Session["OA_projectA"] != null)
                {
                    // The value "网络办公系统" hides the staff, notice, guestbook and backup groups; any
                    // other value shows all four.
                    if (Session["OA_projectA"].ToString() == "网络办公系统")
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
            // The cast assumes this handler is wired only to ImageButtons; the button's ID decides
            // the destination.
            ImageButton sdr = (ImageButton)sender;
            lbpub.tiaozhuanLogin(sdr.ID, this.Page);
        }

        protected void ImageBtnYW_Click(object sender, ImageClickEventArgs e)
        {
            ImageButton sdr = (ImageButton)sender;
            string imgname = sdr.ID;
            // An ID not listed falls to default, and the click just posts back to this page.
            switch (imgname)
            {
                case "imgDc":
                    Response.Redirect("login_dc.aspx");
                    break;
                case "imgCreate":
                    Response.Redirect("login_dccreate.aspx");
                    break;
                case "imgTitle":
                    Response.Redirect("login_title.aspx");
                    break;
                case "imgRuntime":
                    Response.Redirect("login_runtime.aspx");
                    break;
                default:
                    break;
            }
        }
    }
}
