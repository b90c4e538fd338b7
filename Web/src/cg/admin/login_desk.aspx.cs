/*
 * Shows a tile menu to users whose session rank contains one of two administrator titles. On first
 * load, a session flag decides whether four tile sections are shown. Two tiles redirect to fixed
 * pages chosen by the clicked button's ID, and the others hand their ID and the page to
 * lspublic.tiaozhuanLogin.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using CG.BLL;
using LS;

namespace Web.cg.admin
{
    public partial class login_desk : System.Web.UI.Page
    {
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lbpub = new lspublic();

        protected void Page_Load(object sender, EventArgs e)
        {

            // Response.Redirect ends the response, so the rank check only runs with a session
            // object present.
            if (Session["mg"] == null) Response.Redirect("/admin/default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("采购管理员")) { Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>"); Response.End(); return; }

            if (!Page.IsPostBack)
            {

                // Without this session value the four sections keep their markup visibility; with
                // it, the exact string match below either hides all four or shows all four.
                if (Session["OA_projectA"] != null)//如果进入的是人事管理系统
                {
                    if (String.Equals(Session["OA_projectA"].ToString(), "网络办公系统", StringComparison.Ordinal))
                    {
                        divImgStaff.Visible = false;//人事管理
                        divImgNotice.Visible = false;//系统公告
                        divImgGuestbook.Visible = false;//留言管理
                        divImgBackup.Visible = false;//数据备份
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

        protected void ImageBtnYW_Click(object sender, ImageClickEventArgs e)
        {
            // Several buttons share these handlers, so the sender's ID is the only thing that
            // tells them apart.
            ImageButton ib = (ImageButton)sender;
            string s = ib.ID;
            // An ID matching neither case falls through and the page simply reloads.
            switch (s)
            {
                case "imgGl"://权限管理
                    Response.Redirect("/cg/admin/permissions/PermissionsGl.aspx");
                    break;
                case "imgAgent"://代理机构
                    Response.Redirect("/cg/admin/login_bidagent.aspx");
                    break;
            }

        }

        protected void ImageBtn_Click(object sender, ImageClickEventArgs e)
        {
            ImageButton ib = (ImageButton)sender;
            lbpub.tiaozhuanLogin(ib.ID, this.Page);
        }
    }
}
