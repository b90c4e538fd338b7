/*
 * Self-service profile page for the signed-in staff member. It shows their record, saves the login
 * name, phone and email, changes the password, and reports WeChat binding status. On the first
 * request Page_Load shows the required password strength and calls ViewList. ViewList loads the
 * staff row by the session user's id, fills the form, and passes openid and unionid to ViewWechat.
 * The edit and password handlers depend on the ids ViewList puts into lbEditId and lbEditLoginId.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using System;

namespace Web.yw
{
    public partial class StaffInfo : System.Web.UI.Page
    {
        private readonly global::GARTATRO.BLL.LSStaff staffBLL = new global::GARTATRO.BLL.LSStaff();
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private GARTATRO.Model.Mg mg = new Mg();
        private readonly Password psd = new Password();
        private readonly GARTATRO.BLL.LSSystem systemBLL = new global::GARTATRO.BLL.LSSystem();
        private readonly LSPublic LSPublicBLL = new GARTATRO.BLL.LSPublic();
        private readonly GARTATRO.BLL.LSWechat ls_wechatBLL = new global::GARTATRO.BLL.LSWechat();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect(@"/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                // The strength value is copied into a hidden field so it is available to the
                // page's client-side code and is posted back with the form.
                lbPsdL.Text = systemBLL.PasswordStrength().ToString(mg.Cu());
                HfPsdL.Value = lbPsdL.Text;
                ViewList();
            }
        }

        /// <summary>
        /// Checks two settings in the first WeChat configuration row, each on its own: binding to
        /// the public account needs appid and appsecret, and WeChat login needs open_appid and
        /// open_appsecret. If the "微信" message type does not exist, no visibility is changed.
        /// </summary>
        private void ViewWechat(string openid,string unionid)
        {
            //判断是否开启微信
            if (LSPublicBLL.ExistValue("ls_messagetype", "messagetype", "微信"))
            {
                dsinfo = ls_wechatBLL.SelectWechat();
                if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["appid"].ToString()) && !string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["appsecret"].ToString()))
                    {
                        tableWechatbind.Visible = true;
                        // DBNull.ToString() returns an empty string, so a staff member with no
                        // openid takes the QR-code branch and does not throw.
                        if (openid.Length>0)
                        {
                            lbWechatNote.Text = "已绑定微信公众号";
                            tableWechat.Visible = false;
                        }
                        else
                        {
                            lbWechatNote.Text = "扫左边二维码关注公众号，然后扫右边二维码绑定";
                            Image1.ImageUrl = "/share/wechat/GetCodeImg.aspx";
                            tableWechat.Visible = true;
                        }
                    }
                    else
                    {
                        tableWechatbind.Visible = false;
                    }
                    if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["open_appid"].ToString()) && !string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["open_appsecret"].ToString()))
                    {
                        tableWechatLogin.Visible = true;
                        if (unionid.Length > 0)
                        {
                            lbWechatLogin.Text = "微信登录已设置";
                        }
                        else
                        {
                            lbWechatLogin.Text = "微信登录未设置，可在首页选择微信登录完成设置";
                        }
                    }
                    else
                    {
                        tableWechatLogin.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtEditClick(object sender, EventArgs e)
        {
            // Updates the record identified by lbEditId, which ViewList filled in, with trimmed
            // form values.
            trinfo = staffBLL.UpdateStaff(lbEditId.Text, tbEditLoginName.Text.Trim(),  tbTel.Text.Trim(), tbEditEmail.Text.Trim());
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改失败')</script>");
                return;
            }
            // An update that changes zero rows is reported to the user as a failure.
            if (trinfo.SuccessRows > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改成功。')</script>");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改失败。')</script>");
            }

            // Reloads the form so it shows what was stored. An exception returns before this line,
            // so the form is not reloaded in that case.
            ViewList();
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [Obsolete]
        protected void BtSubmitClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect(@"/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Runs the typed old password through psd.Psd together with the staff number, then
            // compares the result exactly with the stored value for the session user.
            string strOldPsd = psd.Psd(lbEditLoginId.Text, tbOldPassword.Text.Trim());
            string strPsd = staffBLL.GetPsd(mg.MgId);
            if (string.Equals(strOldPsd, strPsd, StringComparison.Ordinal))
            {
                if (!string.Equals(tbPassword.Text.Trim(), tbPasswordRepeat.Text.Trim(), StringComparison.Ordinal))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('两次输入密码不一致。')</script>");
                }
                else if (tbPassword.Text.Trim().Length < 32)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请规范输入密码。')</script>");
                }
                else
                {
                    string strNewPsd = psd.Psd(lbEditLoginId.Text,tbPassword.Text.Trim());
                    // The new value is produced with the same psd.Psd call used on the old
                    // password, so the two stay comparable.
                    trinfo = staffBLL.UpStaffPsd(lbEditLoginId.Text, strNewPsd, string.Empty);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('重置密码有误')</script>");
                        return;
                    }

                    if (trinfo.SuccessRows > 0)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('密码修改成功。')</script>");
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('密码修改失败。')</script>");
                    }
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('原密码不正确，无法修改密码。')</script>");
            }
        }

        private void ViewList()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect(@"/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Result columns are read by the names returned here, such as "人员编号" for the staff
            // number.
            dsinfo = staffBLL.GetStaffStaffId(mg.MgId);
            if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbEditId.Text = dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();
                lbEditLoginId.Text = dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString();
                // Copies the staff number into a hidden field so it is posted back with the form.
                HfStaffId.Value = lbEditLoginId.Text;
                tbEditLoginName.Text = dsinfo.Ds.Tables[0].Rows[0]["登录名"].ToString();
                lbEditName.Text = dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();
                tbTel.Text = dsinfo.Ds.Tables[0].Rows[0]["电话"].ToString();
                tbEditEmail.Text = dsinfo.Ds.Tables[0].Rows[0]["邮箱"].ToString();
                lbDepartment.Text = dsinfo.Ds.Tables[0].Rows[0]["所属机构"].ToString();
                // Refreshes the WeChat section with every profile load, so its visibility follows
                // the stored openid and unionid.
                ViewWechat(dsinfo.Ds.Tables[0].Rows[0]["openid"].ToString(), dsinfo.Ds.Tables[0].Rows[0]["unionid"].ToString());
            }
        }

        /// <summary>
        /// 微信验证确认
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtWechatClick(object sender, EventArgs e)
        {
            // Writes no data. It reloads the staff row and redraws the WeChat section, so a
            // binding completed elsewhere shows after the click.
            if (Session["mg"] == null)
            {
                Response.Redirect(@"/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            dsinfo = staffBLL.GetStaffStaffId(mg.MgId);
            if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                ViewWechat(dsinfo.Ds.Tables[0].Rows[0]["openid"].ToString(), dsinfo.Ds.Tables[0].Rows[0]["unionid"].ToString());
            }
        }
    }
}
