namespace Web.wx.admin
{
    using System;
    using System.Linq;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    public partial class login_desk : System.Web.UI.Page
    {
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lbpub = new lspublic();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Page.IsPostBack == false)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/admin/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                if (mg.mgrank.Contains("超级管理员") == false && mg.mgrank.Contains("维修管理员") == false)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    return;
                }

                //判断 是不是OA系统页面改动，如果是OA系统就屏蔽部分样式
                if (Session["OA_projectA"] != null)
                {
                    string _OAName = Session["OA_projectA"].ToString();

                    if (string.Equals(_OAName, "网络办公系统", StringComparison.Ordinal))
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
            ImageButton ib = (ImageButton)sender;
            lbpub.tiaozhuanLogin(ib.ID, this.Page);
        }
        protected void ImageBtnYW_Click(object sender, ImageClickEventArgs e)
        {
            string _id = ((ImageButton)sender).ID;
            switch (_id)
            {
                case "imgRepair":
                    Response.Redirect("login_repairquery.aspx");
                    break;
                case "imgSys":
                    Response.Redirect("login_system.aspx");
                    break;
                case "imgEva":
                    Response.Redirect("login_evaluate.aspx");
                    break;
            }
        }
    }
}
