/*
 * Edits the staff record that matches the session's mg id: the password, login name, phone and
 * email. On first load Page_Load checks the session, shows the configured password strength and
 * calls viewList to fill the form. Every load also sets the title and greeting, or redirects if
 * they are missing. btEdit_Click writes the new password and then the profile fields, logs the
 * change and sends the top window to the main page of the current subsystem. It finishes with
 * viewList to refresh the form. lbEditId, filled by viewList, is the record key for both writes.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using GARTATRO.Model;
using GARTATRO.BLL;

namespace Web.share
{
    public partial class firstlogin : System.Web.UI.Page
    {
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();

        LS_Staff staffBLL = new LS_Staff();

        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        password psd = new password();

        LS_System systemBLL = new LS_System();


        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                #region 检查session
                // Redirect ends the response, so the steps below run only when an mg is in
                // session.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                #endregion

                #region 显示密码强度信息
                // Only the first row of the system information is read. A blank strength value
                // leaves lbPsdL unchanged, and a value that does not parse shows as 0.
                dsinfo = systemBLL.selectInformation();
                if (dsinfo.strException == null)
                {
                    //设置密码强度
                    if (string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["passwordstrength"].ToString()) == false)
                    {
                        int passstr;
                        try
                        {
                            passstr = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["passwordstrength"].ToString().Trim(), mg.cu());
                        }
                        catch
                        {
                            passstr = 0;
                        }

                        lbPsdL.Text = passstr.ToString();
                    }
                }
                #endregion

                viewList();
            }

            // This also runs on postbacks; a missing company or subsystem name sends the browser
            // back to /default.aspx.
            if (Session["company"] != null && Session["OA_projectA"] != null)
            {
                biaoti.Text = Session["company"].ToString() + Session["OA_projectA"].ToString();
                if (mg.mgrank == "无")
                {
                    lbStaffinfo.Text = "欢迎 " + mg.mgname;
                }
                else
                {
                    lbStaffinfo.Text = "欢迎 " + mg.mgname + "，您的权限是：" + mg.mgrank;
                }
            }
            else
            {
                Response.Redirect("/default.aspx");
            }
        }

        protected void btEdit_Click(object sender, EventArgs e)
        {
            #region 修改
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            //确定两次密码一致
            if (tbEditPassword1.Text.Trim() != tbEditPassword2.Text.Trim())
            {
                // Both entries are trimmed before comparing, and the trimmed value is the one that
                // gets stored.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('两次输入密码不一致。')</script>");
                return;
            }

            string loginname = tbEditLoginName.Text;
            string tel = tbTel.Text;
            string email = tbEditEmail.Text;
            // strPassword receives the mg id and the new password, and updatestaff stores its
            // result.
            string password = psd.strPassword(mg.mgid, tbEditPassword1.Text.Trim());

            //修改人员密码，验证及修改内容的数据合法性
            trinfo = staffBLL.updatestaff(lbEditId.Text, password);
            // The password is written before the profile fields. Returning here stops the profile
            // update, but a later duplicate rejection leaves the new password in place.
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            else
            {
                // A rowscount of 0 means no row took the new password.
                if (trinfo.rowscount == 0)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('密码修改失败。')</script>");
                    return;
                }
            }
            //判断修改信息(登录名与人员编号)是否存在
            trinfo = staffBLL.updatestaff(lbEditId.Text, loginname, tel, email);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            // In this second call, a rowscount above 0 is treated as a clash with an existing
            // login name or staff number, and rowsnum as the number of rows updated.
            if (trinfo.rowscount > 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('登录名或人员编号已经存在。不能重复添加。')</script>");
                return;
            }
            else
            {
                if (trinfo.rowsnum > 0)
                {
                    //插入LOG
                    staffBLL.insls_log(mg.mgid, loginname, mg.mgname, Request.UserHostAddress.ToString());

                    // The subsystem name in session picks the main page the whole window is sent
                    // to; a name that is not listed leaves the browser on this page with no
                    // message.
                    switch (Session["OA_projectA"].ToString())
                    {
                        case "网络办公系统":

                            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/yw/main.aspx'</script>");
                            break;

                        case "工资查询系统":
                            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/gz/show/main.aspx'</script>");
                            break;

                        case "设备借还系统":
                            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/sb/show/main.aspx'</script>");
                            break;

                        case "网络报修系统":
                            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/wx/show/main.aspx'</script>");
                            break;

                        case "网络考勤系统":
                            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/kq/show/main.aspx'</script>");
                            break;

                        case "人力资源管理系统":
                            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/rl/show/main.aspx'</script>");
                            break;

                        case "考核管理系统":
                            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/kh/show/main.aspx'</script>");
                            break;

                        case "问卷调查系统":
                            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/dc/show/main.aspx'</script>");
                            break;

                        case "采购管理系统":
                            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/cg/show/main.aspx'</script>");
                            break;

                        case "授课管理系统":
                            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/sy/show/main.aspx'</script>");
                            break;

                        case "文印管理系统":
                            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/ys/show/main.aspx'</script>");
                            break;
                    }
                }
                else
                {
                    // Neither a clash nor an updated row: the profile change is reported as
                    // failed.
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('个人信息修改失败。')</script>");
                }
            }

            //刷新
            viewList();
            #endregion
        }

        /// <summary>
        /// Reloads the staff record for the session's mg id into the form, putting the record id in
        /// lbEditId as the update key for btEdit_Click. Only the first row is read; on an error the
        /// fields keep their values and an alert is shown.
        /// </summary>
        void viewList()
        {
            #region 查看记录
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            dsinfo = staffBLL.selectstaff_zhengjian(mg.mgid);
            if (dsinfo.strException == null)
            {
                lbEditId.Text = dsinfo.ds.Tables[0].Rows[0]["id"].ToString();
                lbEditLoginId.Text = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString();
                tbEditLoginName.Text = dsinfo.ds.Tables[0].Rows[0]["登录名"].ToString();
                lbEditName.Text = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
                tbTel.Text = dsinfo.ds.Tables[0].Rows[0]["电话"].ToString();
                tbEditEmail.Text = dsinfo.ds.Tables[0].Rows[0]["邮箱"].ToString();
                lbDepartment.Text = dsinfo.ds.Tables[0].Rows[0]["所属机构"].ToString();
            }
            else
            {
                // Every startup script on this page uses the same type and the empty key, and only
                // the first one registered in a request is emitted. An error alert here after a
                // successful edit therefore does not displace the redirect script.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            #endregion
        }
    }
}
