/*
 * Lets the signed-in administrator change their own password. Every request needs a session user;
 * the first load shows the welcome text, the password strength setting and the user's own id,
 * login name and name read from the manager records. On submit, the entered value is checked
 * against the repeat, hashed with the login name shown on the page and saved under the stored id,
 * and on success the browser is sent back to the login page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Web.share;

namespace Web.admin
{
    public partial class LManagerPassword : Page
    {
        readonly GARTATRO.BLL.LSManager managerBLL = new GARTATRO.BLL.LSManager();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly GARTATRO.BLL.LSSystem systemBLL = new GARTATRO.BLL.LSSystem();
        readonly Password psd = new Password();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Unlike LManager, the session check runs on postbacks too, so a submit after the
            // session expires redirects instead of saving.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            if (!Page.IsPostBack)
            {
                if (Session["company"] != null)
                {
                    // Reads OA_projectA only after checking company, so that key is expected to be
                    // set whenever company is.
                    biaoti.Text = Session["company"].ToString() + Session["OA_projectA"].ToString();
                    lbStaffinfo.Text = "欢迎 " + mg.MgName + "，您的权限是：" + mg.MgRank;
                }

                // The strength setting is copied into a hidden field as well, so it is posted with
                // the form and can be read by page script.
                lbPsdL.Text = systemBLL.PasswordStrength().ToString(mg.Cu());
                HfPsdL.Value = lbPsdL.Text;

                ViewList();
            }
        }

        private void ViewList()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Looks up the signed-in user's own record by the login name held in the session.
            dsinfo = managerBLL.SelectManagerLoginName(mg.MgLogin);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // These labels keep their text through view state, and BtSubmitClick uses lbEditId and
            // lbEditLoginId instead of reading the session again.
            lbEditId.Text = dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();
            lbEditLoginId.Text = dsinfo.Ds.Tables[0].Rows[0]["managersloginname"].ToString();
            HfStaffId.Value = lbEditLoginId.Text;
            lbEditName.Text = dsinfo.Ds.Tables[0].Rows[0]["managersname"].ToString();
        }

        [Obsolete]
        protected void BtSubmitClick(object sender, EventArgs e)
        {
            string passwordvalue = tbPassword.Text.Trim();
            // Values shorter than 32 characters are refused before any comparison or hashing.
            if (passwordvalue.Length < 32)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请规范输入密码。')</script>");
                return;
            }
            if (passwordvalue != tbPasswordRepeat.Text.Trim())
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('两次输入密码不一致。')</script>");
                return;
            }
            string hashpassword = psd.PasswordM(lbEditLoginId.Text, passwordvalue);
            trinfo = managerBLL.UpdateManager(lbEditId.Text, hashpassword);
            if (trinfo.SuccessRows > 0)
            {
                // After a successful change the user is sent to the login page to sign in with the
                // new password.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('密码修改成功，请使用新密码登录系统。');window.location.href='/admin/Default.aspx'</script>");
                return;
            }
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('修改失败。')</script>");
        }
    }
}
