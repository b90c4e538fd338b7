/*
 * Lets the account stored in Session["mg"] change its own password. Page_Load checks the session
 * on every request. On the first request it fills the header, the strength value from
 * LSSystem.PasswordStrength and the staff fields through ViewList; hidden fields expose the
 * strength and the staff id to page script. BtSubmitClick rechecks the two entries, passes the
 * staff id and the entered text through psd.Psd, and stores the result with UpStaffPsd, sending
 * the user to /Default.aspx on success.
 */
using System;
using GARTATRO.BLL;
using GARTATRO.Model;
using System.Web.Security;
using System.Web.SessionState;

namespace Web.yw
{
    public partial class StaffPassword : System.Web.UI.Page
    {
        private readonly LSStaff staffBLL = new LSStaff();
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private Mg mg = new Mg();
        private readonly LSSystem systemBLL = new LSSystem();
        private readonly Password psd = new Password();
        
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // This runs before the postback check, so button handlers never execute without a
            // session value.
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = ((Mg)Session["mg"]);
            if (!Page.IsPostBack)
            {
                if (Session["company"] != null)
                {
                    // Session["OA_projectA"] must also be set whenever Session["company"] is, or
                    // the ToString call throws.
                    biaoti.Text = Session["company"].ToString() + Session["OA_projectA"].ToString();
                    // A rank of "无" leaves the rank out of the greeting.
                    if (mg.MgRank == "无")
                    {
                        lbStaffinfo.Text = "欢迎 " + mg.MgName;
                    }
                    else
                    {
                        lbStaffinfo.Text = "欢迎 " + mg.MgName + "，您的权限是：" + mg.MgRank;
                    }
                }
                lbPsdL.Text = systemBLL.PasswordStrength().ToString(mg.Cu());
                this.HfPsdL.Value = lbPsdL.Text;
                ViewList();
            }
        }

        private void ViewList()
        {
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = ((Mg)Session["mg"]);
            // At least one row is expected for the id; an empty table makes Rows[0] throw.
            dsinfo = staffBLL.GetStaffStaffId(mg.MgId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            this.lbEditId.Text = dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();
            this.lbEditLoginId.Text = dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString();
            // BtSubmitClick later reads the id back from lbEditLoginId, whose text survives
            // postbacks in view state.
            this.HfStaffId.Value = lbEditLoginId.Text;
            this.lbEditName.Text = dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();
        }

        [Obsolete]
        protected void BtSubmitClick(object sender, EventArgs e)
        {
            //首先对两次密码再次进行验证（放置js被绕过）
            if (tbPassword.Text.Trim() != tbPasswordRepeat.Text.Trim())
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('两次输入密码不一致。')</script>");
                return;
            }
            // Entries shorter than 32 characters after trimming are refused; only the trimmed text
            // reaches psd.Psd.
            if (tbPassword.Text.Trim().Length < 32)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请规范输入密码。')</script>");
                return;
            }

            string strU = psd.Psd(this.lbEditLoginId.Text, tbPassword.Text.Trim());

            // The third argument is empty here, whereas the reset in StaffManage passes "0".
            trinfo = staffBLL.UpStaffPsd(this.lbEditLoginId.Text, strU, string.Empty);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                // After the alert, the browser goes to /Default.aspx.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('密码修改成功，请使用新密码登录系统。');window.location.href='/Default.aspx'</script>");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('密码修改失败。')</script>");
            }
        }
    }
}
