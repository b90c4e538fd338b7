/*
 * Handles a user's first sign-in, where the user sets a new password and confirms login name,
 * phone and email, then goes to the start page of the current subsystem. Page_Load checks the
 * session, and on first load it shows the required password strength and loads the user's record
 * through ViewList. It fills the header on every request. BtSubmitClick validates the password
 * boxes, then stores the new password and after that the profile, and each step stops with an
 * alert on error or zero affected rows. The session "mg" object identifies the user throughout,
 * and lbEditId, filled by ViewList, carries the record id to the profile update.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using GARTATRO.Model;
using LS;

using GARTATRO.BLL;


namespace Web.share
{
    public partial class FirstLogin : Page
    {
        /// <summary>
        /// Holds the result of the last write: StrException is set on error, and SuccessRows counts
        /// the rows changed.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        readonly LSStaff staffBLL = new LSStaff();
        /// <summary>
        /// Holds the result of the last read; Ds is only used when StrException is null.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        readonly Password psd = new Password();
        readonly LSSystem systemBLL = new LSSystem();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null || Session["company"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg) Session["mg"];
                // The strength value is shown in lbPsdL and copied into the hidden field HfPsdL
                // for the page markup.
                var num = systemBLL.PasswordStrength();
                lbPsdL.Text = num.ToString(mg.Cu());
                HfPsdL.Value = lbPsdL.Text;
                ViewList();
                
            }
            else if (Session["mg"] != null)
            {
                // On postback mg is reloaded from the session; if "mg" is gone, mg stays a blank
                // Mg, and the check below still redirects when "company" or "OA_projectA" is
                // missing.
                mg = (Mg) Session["mg"];
            }
            // Runs on every request so the header labels are refilled; without both session values
            // the user is sent to /Default.aspx.
            if (Session["company"] != null && Session["OA_projectA"] != null)
            {
                biaoti.Text = Session["company"] + Session["OA_projectA"].ToString();
                // A rank of "无" hides the rank part of the welcome text.
                if (mg.MgRank == "无")
                {
                    lbStaffinfo.Text = "欢迎 " + mg.MgName;
                }
                else
                {
                    lbStaffinfo.Text = "欢迎 " + mg.MgName + "，您的权限是：" + mg.MgRank;
                }
            }
            else
            {
                Response.Redirect("/Default.aspx");
            }
        }

        [Obsolete]
        protected void BtSubmitClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg) Session["mg"];
            // Both boxes are trimmed before comparing, so leading or trailing spaces never cause a
            // mismatch.
            if (tbPassword.Text.Trim() != tbPasswordRepeat.Text.Trim())
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('两次输入密码不一致。')</script>");
                return;
            }
            // Any trimmed password shorter than 32 characters is rejected here, whatever the
            // client-side validators allowed.
            if (tbPassword.Text.Trim().Length < 32)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请规范输入密码。')</script>");
                return;
            }
            var loginName = tbEditLoginName.Text;
            var tel = tbTel.Text;
            var email = tbEditEmail.Text;
            // psd.Psd takes the user id and the trimmed text, and its result, not the raw text, is
            // what UpStaffPsd stores.
            var psdnew = psd.Psd(mg.MgId, tbPassword.Text.Trim());
            // The password is written before the profile, so if UpdateStaff fails afterward the
            // new password is already saved.
            trinfo = staffBLL.UpStaffPsd(mg.MgId, psdnew, string.Empty);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Zero affected rows counts as failure even when no exception was reported.
            if (trinfo.SuccessRows == 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('密码修改失败。')</script>");
                return;
            }
            // lbEditId.Text was set by ViewList on first load and kept across the postback, so it
            // identifies the record being updated.
            trinfo = staffBLL.UpdateStaff(lbEditId.Text, loginName, tel, email);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                // The session project name selects the subsystem start page, which is loaded into
                // the top window; a name not listed here leaves the user on this page with no
                // message.
                switch (Session["OA_projectA"].ToString())
                {
                        case "数据管理系统":
                        ClientScript.RegisterStartupScript(GetType(), "",
                            "<script language=javascript>window.top.location.href='/navigation/yw/Main.aspx'</script>");
                        break;
                    case "工资查询系统":
                        ClientScript.RegisterStartupScript(GetType(), "",
                            "<script language=javascript>window.top.location.href='/navigation/gz/show/Main.aspx'</script>");
                        break;
                    case "设备借还系统":
                        ClientScript.RegisterStartupScript(GetType(), "",
                            "<script language=javascript>window.top.location.href='/navigation/sb/show/Main.aspx'</script>");
                        break;
                    case "网络报修系统":
                        ClientScript.RegisterStartupScript(GetType(), "",
                            "<script language=javascript>window.top.location.href='/navigation/wx/show/Main.aspx'</script>");
                        break;

                    case "网络考勤系统":
                        ClientScript.RegisterStartupScript(GetType(), "",
                            "<script language=javascript>window.top.location.href='/navigation/kq/show/Main.aspx'</script>");
                        break;
                    case "人力资源管理系统":
                        ClientScript.RegisterStartupScript(GetType(), "",
                            "<script language=javascript>window.top.location.href='/navigation/rl/show/Main.aspx'</script>");
                        break;
                    case "考核管理系统":
                        ClientScript.RegisterStartupScript(GetType(), "",
                            "<script language=javascript>window.top.location.href='/navigation/kh/show/Main.aspx'</script>");
                        break;
                    case "问卷调查系统":
                        ClientScript.RegisterStartupScript(GetType(), "",
                            "<script language=javascript>window.top.location.href='/navigation/dc/show/Main.aspx'</script>");
                        break;
                    case "采购管理系统":
                        ClientScript.RegisterStartupScript(GetType(), "",
                            "<script language=javascript>window.top.location.href='/navigation/cg/show/Main.aspx'</script>");
                        break;
                    case "授课管理系统":
                        ClientScript.RegisterStartupScript(GetType(), "",
                           "<script language=javascript>window.top.location.href='/navigation/sy/show/Main.aspx'</script>");
                        break;
                    case "文印管理系统":
                        ClientScript.RegisterStartupScript(GetType(), "",
                          "<script language=javascript>window.top.location.href='/navigation/ys/show/Main.aspx'</script>");
                        break;
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('个人信息修改失败。')</script>");
            }
            // Reloads the fields from the database after either outcome of the profile update; it
            // does not run after the earlier returns.
            ViewList();
        }

        private void ViewList()
        {
            // ViewList reads only the first row of the first table, so GetStaffStaffId must return
            // at least one row for mg.MgId.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg) Session["mg"];
            dsinfo = staffBLL.GetStaffStaffId(mg.MgId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            lbEditId.Text = dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();
            lbEditLoginId.Text = dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString();
            HfStaffId.Value = lbEditLoginId.Text;
            tbEditLoginName.Text = dsinfo.Ds.Tables[0].Rows[0]["登录名"].ToString();
            lbEditName.Text = dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();
            tbTel.Text = dsinfo.Ds.Tables[0].Rows[0]["电话"].ToString();
            tbEditEmail.Text = dsinfo.Ds.Tables[0].Rows[0]["邮箱"].ToString();
            lbDepartment.Text = dsinfo.Ds.Tables[0].Rows[0]["所属机构"].ToString();
        }
    }
}
