/*
 * Shows and edits the staff record tied to the session's "mg" object, changes that record's
 * password after checking the old one, and reports WeChat binding state. On the first request
 * Page_Load checks the session and calls viewList, which loads the row for mg.mgid, fills the
 * controls and passes openid and unionid to viewWechat. The postback handlers read the id and
 * staff number that viewList put into lbEditId and lbEditLoginId, so viewList must have run first.
 * The fields dsinfo, trinfo and mg are shared result holders that each method overwrites.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.yw
{
    public partial class staffinfo : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        /// <summary>
        /// Every data call below assigns a fresh result object to dsinfo or trinfo, so these values
        /// only hold the most recent call's result.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        password psd = new password();
        GARTATRO.BLL.LS_System systemBLL = new GARTATRO.BLL.LS_System();
        GARTATRO.BLL.LS_Messagetype ls_messagetypeBLL = new GARTATRO.BLL.LS_Messagetype();
        GARTATRO.BLL.LS_Wechat ls_wechatBLL = new GARTATRO.BLL.LS_Wechat();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks skip this block; the controls keep the values loaded here through view
            // state.
            if (!this.Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect(string) ends the request, so the cast below is not reached
                    // when the session entry is missing.
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                lbPsdL.Text = systemBLL.PasswordStrength().ToString(mg.cu());

                viewList();
            }
        }

        /// <summary>
        /// 显示微信绑定情况
        /// </summary>
        private void viewWechat(string openid, string unionid)
        {
            trinfo = ls_messagetypeBLL.selectconn("微信");
            // The whole WeChat section is evaluated only when the connection lookup has no
            // exception and returns at least one row; otherwise the tables keep their markup
            // visibility.
            if (trinfo.strException == null && trinfo.rowscount > 0)
            {
                dsinfo = ls_wechatBLL.selectwechat();
                if (dsinfo.strException == null)
                {
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        // Only the first configuration row counts. With appid and appsecret both
                        // non-blank and openid "", the bind table shows the scan note and Image1
                        // loads the code image; with openid non-empty the QR table is hidden
                        // instead.
                        if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["appid"].ToString()) && !string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["appsecret"].ToString()))
                        {
                            tableWechatbind.Visible = true;
                            // openid comes from DataRow.ToString, so a database null arrives as ""
                            // and counts as not bound.
                            if (openid.Length > 0)
                            {
                                lbWechatNote.Text = "已绑定微信公众号";
                                tableWechat.Visible = false;
                            }
                            else
                            {
                                lbWechatNote.Text = "扫左边二维码关注公众号，然后扫右边二维码绑定";
                                Image1.ImageUrl = "/share/wechat/getcodeimg.aspx";
                                tableWechat.Visible = true;
                            }
                        }
                        else
                        {
                            tableWechatbind.Visible = false;
                        }

                        // This check does not depend on the binding check above: the login table
                        // is shown only when open_appid and open_appsecret are both non-blank, and
                        // its text then depends on whether unionid is empty.
                        if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["open_appid"].ToString()) && !string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["open_appsecret"].ToString()))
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
        }

        /// <summary>
        /// Saves the login name, phone and email for the id in lbEditId and interprets the result
        /// in order: exception means failure, a positive rowscount means a duplicate login name or
        /// staff number, a positive rowsnum means success, and anything else is failure.
        /// </summary>
        protected void btEdit_Click(object sender, EventArgs e)
        {
            trinfo = staffBLL.updatestaff(lbEditId.Text, tbEditLoginName.Text.Trim(), tbTel.Text.Trim(), tbEditEmail.Text.Trim());
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('修改失败')</script>");
                return;
            }
            else if (trinfo.rowscount > 0)
            {
                // The early returns skip viewList, so the rejected values stay in the text boxes
                // for correction.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('登录名或人员编号已经存在。不能重复添加。')</script>");
                return;
            }
            else if (trinfo.rowsnum > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('修改成功。')</script>");
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('修改失败。')</script>");
            }
            // Reloads from the database, which overwrites the text boxes with the stored values.
            viewList();
        }

        /// <summary>
        /// 保存新密码
        /// </summary>
        protected void btEditPasswordOK_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The typed old password is passed through strPassword together with the staff number,
            // so it can be compared with the stored 密码 value in the same derived form.
            string UserOldPassword = psd.strPassword(lbEditLoginId.Text, tbOldPassword.Text.Trim());
            dsinfo = staffBLL.selectstaff_zhengjian(mg.mgid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('重置密码有误')</script>");
            }
            else
            {
                // Compares against the first row of the reloaded record for mg.mgid.
                if (UserOldPassword == dsinfo.ds.Tables[0].Rows[0]["密码"].ToString())
                {
                    // Both entries are trimmed before the ordinal comparison, so "abc " and "abc"
                    // count as equal, while "Abc" and "abc" do not.
                    if (!string.Equals(tbEditPassword1.Text.Trim(), tbEditPassword2.Text.Trim(), StringComparison.Ordinal))
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('两次输入密码不一致。')</script>");
                    }
                    else
                    {
                        string UserPassword = psd.strPassword(lbEditLoginId.Text, tbEditPassword1.Text.Trim());
                        // With this two-argument overload a positive rowscount means success, the
                        // opposite of its meaning in btEdit_Click.
                        trinfo = staffBLL.updatestaff(lbEditId.Text, UserPassword);
                        if (trinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('重置密码有误')</script>");
                        }
                        else if (trinfo.rowscount > 0)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('密码修改成功。')</script>");
                        }
                        else
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('密码修改失败。')</script>");
                        }
                    }
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('原密码不正确，无法修改密码。')</script>");
                }
            }
        }

        /// <summary>
        /// 显示个人资料
        /// </summary>
        private void viewList()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = staffBLL.selectstaff_zhengjian(mg.mgid);
            if (dsinfo.strException == null)
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // lbEditId and lbEditLoginId are the values the password and edit handlers
                    // later use to address and derive the record.
                    lbEditId.Text = dsinfo.ds.Tables[0].Rows[0]["id"].ToString();
                    lbEditLoginId.Text = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString();
                    tbEditLoginName.Text = dsinfo.ds.Tables[0].Rows[0]["登录名"].ToString();
                    lbEditName.Text = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
                    tbTel.Text = dsinfo.ds.Tables[0].Rows[0]["电话"].ToString();
                    tbEditEmail.Text = dsinfo.ds.Tables[0].Rows[0]["邮箱"].ToString();
                    lbDepartment.Text = dsinfo.ds.Tables[0].Rows[0]["所属机构"].ToString();
                    viewWechat(dsinfo.ds.Tables[0].Rows[0]["openid"].ToString(), dsinfo.ds.Tables[0].Rows[0]["unionid"].ToString());
                }
            }
        }

        /// <summary>
        /// Re-reads the record and refreshes only the WeChat section, leaving the edit fields as
        /// they are.
        /// </summary>
        protected void btWechat_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = staffBLL.selectstaff_zhengjian(mg.mgid);
            if (dsinfo.strException == null)
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    viewWechat(dsinfo.ds.Tables[0].Rows[0]["openid"].ToString(), dsinfo.ds.Tables[0].Rows[0]["unionid"].ToString());
                }
            }
        }
    }
}
