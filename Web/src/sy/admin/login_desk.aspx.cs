/*
 * Serves the admin desk. After the session and rank checks, it shows or hides four icon blocks
 * depending on the office-system value in the session, and routes icon clicks to other pages.
 * General icons pass their control ID to lbpub.tiaozhuanLogin, while the teaching-office icons are
 * mapped here to fixed pages by ID.
 */
using GARTATRO.BLL;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.DataVisualization.Charting;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace Web.sy.admin
{
    public partial class login_desk : System.Web.UI.Page
    {
        lspublic lbpub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // A missing login redirects, and a rank without either administrator name gets the
                // alert script and returns before any block visibility is set.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/admin/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("教务管理员"))
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    return;
                }

                //使用第三方办公系统，不显示考勤、公告、留言。
                if (this.Session["OA_projectA"] != null)
                {
                    // When the session names that office system, the staff, notice, guestbook and
                    // backup blocks are hidden; any other value shows them, and with no value the
                    // markup defaults remain.
                    if (this.Session["OA_projectA"].ToString() == "网络办公系统")
                    {
                        this.divImgStaff.Visible = false;
                        divImgNotice.Visible = false;
                        divImgGuestbook.Visible = false;
                        divImgBackup.Visible = false;
                    }
                    else
                    {
                        this.divImgStaff.Visible = true;
                        divImgNotice.Visible = true;
                        divImgGuestbook.Visible = true;
                        divImgBackup.Visible = true;
                    }
                }
            }
        }


        protected void ImageBtn_Click(object sender, ImageClickEventArgs e)
        {
            ImageButton but = (ImageButton)sender;
            // The clicked button's ID is the only input the shared helper receives.
            string stID = but.ID;
            lbpub.tiaozhuanLogin(stID, this.Page);
        }
        /// <summary>
        /// 教研处图标模块跳转
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ImageBtnYW_Click(object sender, ImageClickEventArgs e)
        {
            ImageButton imgbtn = (ImageButton)sender;
            string stID = imgbtn.ID;
            // IDs not listed fall to default and leave the page as it is; for the listed ones,
            // Response.Redirect(string) ends the response, so the following break is not reached.
            switch (stID)
            {
                case "imgOver":
                    Response.Redirect("login_overview.aspx");
                    break;
                case "imgCl":
                    Response.Redirect("login_clear.aspx");
                    break;
                case "imgLab":
                    Response.Redirect("login_labplansearch_zy.aspx");
                    break;
                case "imgSt":
                    Response.Redirect("login_st_overview.aspx");
                    break;
                case "imgLabplan":
                    Response.Redirect("login_labplansearch.aspx");
                    break;
                default:
                    break;

            }
        }
    }
}
