/*
 * Shows the signed-in manager's account record and lets them change their password. On the first
 * request ViewList looks up the record for the session's login and fills the labels. The password
 * handler later reads LbLoginName and LbId back from those labels, so it relies on ViewList having
 * filled them.
 */
using System;

namespace Web.admin //设备管理系统
{
    public class LAccountInfo : System.Web.UI.Page
    {
        private readonly GARTATRO.BLL.LSManager managerBLL = new GARTATRO.BLL.LSManager();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly Password psd = new Password();
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected System.Web.UI.WebControls.Label LbLoginName;
        protected System.Web.UI.WebControls.Label LbId;

        protected System.Web.UI.WebControls.Label LbManagerName;
        protected System.Web.UI.WebControls.Label LbManagerId;
        protected System.Web.UI.WebControls.Label LbRank;

        protected System.Web.UI.WebControls.Label LbZhuangtai;

        protected System.Web.UI.WebControls.TextBox tbEditPassword1;
        protected System.Web.UI.WebControls.TextBox tbEditPassword2;

        protected System.Web.UI.WebControls.Button btEditPasswordOK;

        #region 事件

        //个人账户管理界面加载事件

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                ViewList();
            }
        }

        //修改密码

        [Obsolete]
        protected void BtEditPasswordOKClick(object sender, System.EventArgs e)
        {
            // After trimming, the new password must be at least 32 characters. For example, a
            // 31-character entry only raises the alert and nothing is saved.
            string newpassword = tbEditPassword1.Text.Trim();
            if (newpassword.Length < 32)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请规范输入密码。')</script>");
                return;
            }
            // The confirmation must match exactly (ordinal), with both boxes trimmed first.
            if (!string.Equals(newpassword, tbEditPassword2.Text.Trim(), System.StringComparison.Ordinal))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('两次输入密码不一致。')</script>");
                return;
            }

            // The stored value comes from psd.PasswordM using both the login name and the new
            // password, so it is tied to the login shown in LbLoginName.
            string pswnopmd5 = psd.PasswordM(LbLoginName.Text.Trim(), newpassword);
            trinfo = managerBLL.UpdateManager(LbId.Text, pswnopmd5);
            // Zero affected rows, for example when no row has that id, is reported as a failure.
            if (trinfo.SuccessRows > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改成功。')</script>");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改失败。')</script>");
            }
        }

        #endregion 事件

        #region 方法

        //信息展示

        private void ViewList()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // The lookup uses the session's MgLogin, so a manager only ever sees their own record.
            dsinfo = managerBLL.SelectManagerLoginName(mg.MgLogin);
            // A non-null StrException stops here, before any label is filled.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            // Only the first row of the first table is read, and these column names must exist in
            // the result set.
            LbId.Text = dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();
            LbLoginName.Text = dsinfo.Ds.Tables[0].Rows[0]["managersloginname"].ToString();
            LbManagerName.Text = dsinfo.Ds.Tables[0].Rows[0]["managersname"].ToString();
            LbManagerId.Text = dsinfo.Ds.Tables[0].Rows[0]["shenfenzheng"].ToString();
            LbRank.Text = dsinfo.Ds.Tables[0].Rows[0]["rank"].ToString();
            LbZhuangtai.Text = dsinfo.Ds.Tables[0].Rows[0]["zhuangtai"].ToString();
        }

        #endregion 方法
    }
}
