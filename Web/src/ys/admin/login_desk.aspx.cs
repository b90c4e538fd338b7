using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using YS.BLL;

namespace Web.ys.admin
{
    public partial class login_desk : System.Web.UI.Page
    {
        private lspublic lbpub = new lspublic();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/admin/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if ((!mg.mgrank.Contains("超级管理员")) && (!mg.mgrank.Contains("文印管理员")))
            {
                string script = "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>";
                if (Page.IsPostBack) { Response.Write(script); Response.End(); }
                ClientScript.RegisterStartupScript(this.GetType(), "", script); return;
            }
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
        protected void ImageBtn_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            ImageButton imgb = (ImageButton)sender;
            lbpub.tiaozhuanLogin(imgb.ID, this.Page);
        }
        protected void ImageBtnYW_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            string id = ((ImageButton)sender).ID;
            switch (id)
            {
                case "imgApp":
                    Response.Redirect("login_applicationsearch.aspx"); break;
                case "imgWorker":
                    Response.Redirect("login_worker.aspx"); break;
                case "imgPlace":
                    Response.Redirect("login_place.aspx"); break;
            }
        }
    }
}
