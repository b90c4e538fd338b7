/*
 * Resets a forgotten password by SMS across three postbacks. Page_Load checks a database value and
 * builds the page title from session and component settings. btForget_Click matches login name,
 * real name and mobile, then stores a six-digit code from GetRandomint and texts it.
 * btyanzheng_Click checks that code and reveals the reset table, and btReset_Click derives the
 * stored password from the staff number and the new password and saves it. Each BLL call reports
 * failure through strException, which is shown in an alert and ends the handler.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Script.Serialization;
using System.Security.Cryptography;
using GARTATRO.Model;
using System.Data.SqlClient;

namespace Web.share.forgetm
{
    public partial class _default : System.Web.UI.Page
    {

        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        GARTATRO.BLL.LS_Sms smsBLL = new GARTATRO.BLL.LS_Sms();
        Web.admin.smsapi sms = new Web.admin.smsapi();
        JavaScriptSerializer serializer = new JavaScriptSerializer();
        GARTATRO.BLL.LS_OA01 OA01 = new GARTATRO.BLL.LS_OA01();
        password psd = new password();

        protected void Page_Load(object sender, EventArgs e)
        {
            // 数据库验证 ： 连接字符串
            ls_OA01info info = OA01.OA01yrfjkyrddeyg59();
            // The database check runs on every request, postbacks included, before the title is
            // built.
            if (info.nException > 0) 
            {   this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('连接数据库异常1。')</script>");
                return; }
            // On a mismatch the session is cleared and client script sends the top window to
            // share/quit.htm, but the rest of Page_Load still runs on the server.
            if (info.strstaffnum != "LICENSE_KEY_PLACEHOLDER")  
              { Session.RemoveAll();
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='share/quit.htm'</script>");}
            else
              Session["company"] = info.company;
        
            
            if (!this.Page.IsPostBack)
            {
                // 系统名称
                string[] strName = OA01.componentsBL();
                // More than two component codes selects the suite name. Otherwise strName[1]
                // selects a single module's name, and an unmatched code leaves
                // Session["OA_projectA"] as it was, so a null there leads to the alert below.
                if (strName.Count() > 2)
                    Session["OA_projectA"] = "网络办公系统";
                else
                {
                    switch (strName[1])
                    {
                        case "gz":
                            Session["OA_projectA"] = "工资查询系统";
                            break;
                        case "sb":
                            Session["OA_projectA"] = "设备借还系统";
                            break;
                        case "wx":
                            Session["OA_projectA"] = "网络报修系统";
                            break;
                        case "kq":
                            Session["OA_projectA"] = "网络考勤系统";
                            break;
                        case "rl":
                            Session["OA_projectA"] = "员工档案管理系统";
                            break;
                        case "kh":
                            Session["OA_projectA"] = "考核管理系统";
                            break;
                        case "dc":
                            Session["OA_projectA"] = "调查问卷系统";
                            break;
                        case "sy":
                            Session["OA_projectA"] = "实验管理系统";
                            break;
                        case "cg":
                            Session["OA_projectA"] = "采购管理系统";
                            break;
                    }
                }

                // Element 0 is used as the CSS font size of the title and element 1 as its letter
                // spacing.
                string[] strFontsiz = OA01.strFontsize();
                biaoti.Attributes.Add("style", "font-size:" + strFontsiz[0] + ";letter-spacing:" + strFontsiz[1]);
                if (Session["company"] != null && Session["OA_projectA"] != null)
                    biaoti.Text = Session["company"].ToString() + Session["OA_projectA"].ToString();
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常，请联系管理员处理。')</script>");
                    return;
                }

                biaoti.Visible = true;
            }
        }

        /// <summary>
        /// Four random bytes form an unsigned integer whose remainder by 899999 lies in 0..899998.
        /// The code is therefore always six digits, 100000..999998; for example, a value of 5 gives
        /// 100005.
        /// </summary>
        private string GetRandomint()//产生6位随机数
        {
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                byte[] bytes = new byte[4];
                rng.GetBytes(bytes);
                uint value = BitConverter.ToUInt32(bytes, 0);
                return (100000 + value % 899999).ToString();
            }
        }

        // 判断是选择何种找回方式
        protected void btForget_Click(object sender, EventArgs e)   
        {
            // 验证员工信息
             dsinfo = staffBLL.select_staff_Mobile(tbUser.Text.Trim(),tbName.Text.Trim(),tbMobile.Text.Trim());  
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Login name, real name and mobile must match together before a code is made. The code
            // is saved against the login name before the SMS goes out, so btyanzheng_Click can
            // check it later.
            if( dsinfo.ds.Tables[0].Rows.Count >0)
            {
                // 数据库记录验证code
                string smsnumber = GetRandomint();//产生6位随机数 
                trinfo = staffBLL.update_loginforgetreset(tbUser.Text.Trim(),smsnumber);
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                // The SMS is sent only to an 11-digit number starting with 1. Any other number, or
                // no active provider row, ends the click with no message even though a code was
                // already stored.
                string tel = tbMobile.Text.Trim();
                //验证手机
                if (System.Text.RegularExpressions.Regex.IsMatch(tel, @"^1\d{10}$"))
                {
                    // 选择短信公司信息
                    dsinfo = smsBLL.selectsmsset_status("T");
                    if (dsinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        // 获取当前状态短信发送公司
                        string mess = "验证码：" + smsnumber + ",请在申请找回密码页面输入验证码，然后重设密码。";
                        // smsMT returns status text, and only the exact text 发送成功 counts as
                        // success. Any other reply is shown to the user, encoded for the
                        // JavaScript string.
                        string strsms = sms.smsMT(mess, tel);

                        if(strsms == "发送成功")
                        {
                            // Locks the identity fields so the code stays tied to the submitted
                            // user, and opens the code-entry step.
                            tbUser.Enabled  = false;
                            tbName.Enabled = false;
                            tbMobile.Enabled = false;
                            btForget.Enabled = false;
                            tbYanzheng.Enabled = true;
                            btyanzheng.Enabled = true;
                            tbYanzheng.BackColor = System.Drawing.Color.White;
                            this.Page.SetFocus(tbYanzheng);
                            return;
                         }
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('短信发送失败：" + System.Web.HttpUtility.JavaScriptStringEncode(strsms ?? "") + "')</script>");

                    }
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('提交信息有误，无法找回密码。')</script>");
                return;
            }

        }

        /// <summary>
        /// Runs after the code step. The staff row for the login name supplies 人员编号, which
        /// psd.strPassword combines with the new password; forgetreset then stores the result and
        /// receives the code again to check. An empty login name or a missing row does nothing.
        /// </summary>
        protected void btReset_Click(object sender, EventArgs e)
        {
            if (tbUser.Text.Trim() != "")
            {
                // 读取登录名编码
                dsinfo = staffBLL.selectstaff(tbUser.Text.Trim());
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    //密码加密
                    string strpassword = psd.strPassword(dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString(), tbResetpass1.Text.Trim());

                    trinfo = staffBLL.forgetreset(tbUser.Text.Trim(), tbYanzheng.Text.Trim(), strpassword);
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }

                    
                    // Success is shown as a link back to the login page rather than as a redirect.
                    divinfo.InnerHtml = "<a href=\"../../default.aspx\"  style =\" font-size :large  \">密码重设成功，重新登录 </a> "; 
                }
            }



        }

        /// <summary>
        /// Choosing the 邮箱找回 option leaves for the email-based recovery page.
        /// </summary>
        protected void RadioButtonList1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (RadioButtonList1.Text == "邮箱找回")
                Response.Redirect("../forget/default.aspx");       
        }

        /// <summary>
        /// Checks the entered code against the one stored by btForget_Click. Any strException
        /// blocks the step; otherwise the identity table is hidden and the password-reset table is
        /// shown.
        /// </summary>
        protected void btyanzheng_Click(object sender, EventArgs e)
        {
            trinfo = staffBLL.forgetviewreset(tbUser.Text.Trim(), tbYanzheng.Text.Trim());
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            tableforget.Visible = false;
            tablepassreset.Visible = true;

        }

    }
}
