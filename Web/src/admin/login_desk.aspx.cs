/*
 * Desk page that, on first load, shows one module panel for each two-letter component code
 * returned by componentsBL, but only while Session["OA_projectA"] is set. It also routes
 * image-button clicks. ImageBtn_Click passes the clicked button's ID and the page to
 * lbpub.tiaozhuanLogin. ImageBtnYW_Click maps a module button's ID to that module's admin main
 * page. The code that shows each panel matches the folder in its button's redirect: "gz" shows
 * divGongzi, and imgGongzi leads to /navigation/gz/admin/main.aspx.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Web.admin
{
    public partial class login_desk : System.Web.UI.Page
    {
        /// <summary>
        /// Helper used only by ImageBtn_Click to act on the clicked button's ID.
        /// </summary>
        lspublic lbpub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // Without this session key every Visible assignment below is skipped.
                if (Session["OA_projectA"] != null)
                {
                    // componentsBL is called once, and its array is searched with LINQ Contains.
                    // That is an exact, case-sensitive match on each element, so "GZ" or "gz "
                    // would not show divGongzi.
                    string[] lsletters = new GARTATRO.BLL.LS_OA01().componentsBL();
                    if (lsletters.Contains("gz"))
                    {
                        divGongzi.Visible = true;
                    }
                    if (lsletters.Contains("sb"))
                    {
                        divShebei.Visible = true;
                    }
                    if (lsletters.Contains("wx"))
                    {
                        divBaoxiu.Visible = true;
                    }
                    if (lsletters.Contains("kq"))
                    {
                        divKaoqin.Visible = true;
                    }
                    if (lsletters.Contains("rl"))
                    {
                        divDangan.Visible = true;
                    }
                    if (lsletters.Contains("kh"))
                    {
                        divKaohe.Visible = true;
                    }
                    if (lsletters.Contains("dc"))
                    {
                        divWenjuan.Visible = true;
                    }
                    if (lsletters.Contains("sy"))
                    {
                        divShouke.Visible = true;
                    }
                    if (lsletters.Contains("ys"))
                    {
                        divWenyin.Visible = true;
                    }
                    if (lsletters.Contains("cg"))
                    {
                        divCaigou.Visible = true;
                    }
                }
            }
        }
        //模块主界面
        protected void ImageBtn_Click(object sender, ImageClickEventArgs e)
        {

            // The handler relies on sender being an ImageButton; its ID is the only value
            // tiaozhuanLogin gets about the click.
            ImageButton imgButton = (ImageButton)sender;
            lbpub.tiaozhuanLogin(imgButton.ID, this.Page);
        }
        //模块主界面
        protected void ImageBtnYW_Click(object sender, ImageClickEventArgs e)
        {
            string buttonId = ((ImageButton)sender).ID;
            // An ID not listed here registers no script, so the click leaves the page as it is.
            switch (buttonId)
            {
                case "imgGongzi":
                    // The script sets window.top.location, so the whole browser window navigates
                    // even when this page is inside a frame.
                    this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/gz/admin/main.aspx'</script>");
                    break;
                case "imgShebei":
                    this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/sb/admin/main.aspx'</script>");
                    break;
                case "imgBaoxiu":
                    this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/wx/admin/main.aspx'</script>");
                    break;
                case "imgKaoqin":
                    this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/kq/admin/main.aspx'</script>");
                    break;
                case "imgDangan":
                    this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/rl/admin/main.aspx'</script>");
                    break;
                case "imgKaohe":
                    this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/kh/admin/main.aspx'</script>");
                    break;
                // The case label is imgWeujuan, matching the button field name, while its panel is
                // divWenjuan and its code is "dc".
                case "imgWeujuan":
                    this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/dc/admin/main.aspx'</script>");
                    break;
                case "imgShouke":
                    this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/sy/admin/main.aspx'</script>");
                    break;
                case "imgCaigou":
                    this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/cg/admin/main.aspx'</script>");
                    break;
                case "imgWenyin":
                    this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/ys/admin/main.aspx'</script>");
                    break;
            }
        }
    }
}
