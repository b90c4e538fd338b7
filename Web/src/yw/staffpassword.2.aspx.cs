/*
 * Lets the session's staff record set a new password by entering it twice. Page_Load checks the
 * session on every request, then on the first request builds the title and greeting from session
 * values, shows the strength text and calls viewList to load the id, staff number and name. The
 * save handler derives the stored value from the staff number and the new password, writes it, and
 * on success sends the browser to /default.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.yw
{
    public partial class staffpassword : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        GARTATRO.BLL.LS_System systemBLL = new GARTATRO.BLL.LS_System();
        private readonly password psd = new password();

        protected void Page_Load(object sender, EventArgs e)
        {
            // This check runs on postbacks too, so the save handler is never reached without a
            // session entry.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!this.Page.IsPostBack)
            {
                if (Session["company"] != null)
                {
                    // The title joins the company and OA_projectA session values; it is set only
                    // when the company value exists.
                    biaoti.Text = Session["company"].ToString() + Session["OA_projectA"].ToString();
                    // For example, mgrank "无" gives "欢迎 " followed by the name only; any other
                    // rank is appended after the name.
                    if (string.Equals(mg.mgrank, "无", StringComparison.Ordinal))
                    {
                        lbStaffinfo.Text = "欢迎 " + mg.mgname;
                    }
                    else
                    {
                        lbStaffinfo.Text = "欢迎 " + mg.mgname + "，您的权限是：" + mg.mgrank;
                    }
                }
                lbPsdL.Text = systemBLL.PasswordStrength().ToString(mg.cu());
                viewList();
            }
        }

        private void viewList()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = staffBLL.selectstaff_zhengjian(mg.mgid);
            // On an exception its text is shown in an alert; otherwise the first row fills the id,
            // staff number and name labels.
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            }
            else
            {
                lbEditId.Text = dsinfo.ds.Tables[0].Rows[0]["id"].ToString();
                lbEditLoginId.Text = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString();
                lbEditName.Text = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
            }
        }

        protected void btEditPasswordOK_Click(object sender, EventArgs e)
        {
            // Both entries are trimmed before the ordinal comparison; the update runs only when
            // they match.
            if (!string.Equals(tbEditPassword1.Text.Trim(), tbEditPassword2.Text.Trim(), StringComparison.Ordinal))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('两次输入密码不一致。')</script>");
            }
            else
            {
                string UserPassword = psd.strPassword(lbEditLoginId.Text, tbEditPassword1.Text.Trim());
                trinfo = staffBLL.updatestaff(lbEditId.Text, UserPassword);
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                }
                else if (trinfo.rowscount > 0)
                {
                    // On success the script shows the alert and then navigates to /default.aspx so
                    // the user signs in again.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('密码修改成功，请使用新密码登录系统。');window.location.href='/default.aspx'</script>");
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('密码修改失败。')</script>");
                }
            }
        }
    }
}
