/*
 * Loads the staff record for the mgid of the object in Session["mg"], fills the form, then on
 * submit writes a new password and the login name, phone and email. On first load viewList copies
 * the record into the controls, and lbEditId keeps the row id that the submit handler later uses
 * as its key. The submit writes the password first and the other fields second, reading each
 * result from a transitinfo object. Only when the second write reports changed rows does it log an
 * entry and go to main.aspx. Every failure shows a startup alert and leaves the user on this page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
/// <summary>
/// 首次登陆修改个人信息 包括密码
/// 20180311
/// </summary>

namespace Web.m
{
    public partial class m_firstlogin : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        password psd = new password();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private readonly GARTATRO.BLL.LS_System systemBLL = new GARTATRO.BLL.LS_System();//系统初始化
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect with one argument ends the request, so the cast below runs
                    // only when the session entry exists.
                    Response.Redirect("/m/default.aspx");//学习: 绝对路径
                }
                mg = (GARTATRO.Model.mg)Session["mg"]; 
                // This is filled on first load only; the label keeps its text across postbacks
                // through view state.
                lbPsdL.Text = systemBLL.PasswordStrength().ToString(mg.cu());//分数
                viewList();
            }

        }

        /// <summary>
        /// 修改密码 包括信息
        /// </summary>
        protected void btEdit_Click(object sender, EventArgs e)
        {
            // Page_Load skips its check on postback, so the session is checked again before mgid
            // is used here.
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");//学习: 绝对路径
            }
            mg = (GARTATRO.Model.mg)Session["mg"]; 
            #region 修改密码
            //---2017-12-27 修改密码
            if (tbEditPassword1.Text.Trim() != tbEditPassword2.Text.Trim())
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('两次输入密码不一致。')</script>");
                return;
            }
            string logname = tbEditLoginName.Text;//修改登录名
            string tel = tbTel.Text;
            string email = tbEditEmail.Text;
            // What gets stored is the value psd.strPassword returns for mgid and the trimmed first
            // box, not the raw text.
            string pass = psd.strPassword(mg.mgid, tbEditPassword1.Text.Trim());
            // The row id comes from lbEditId, which viewList filled on first load and view state
            // carried into this postback.
            trinfo = staffBLL.updatestaff(lbEditId.Text, pass);

            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // A rowscount of zero counts as failure and stops before the profile fields are
            // touched.
            if (trinfo.rowscount == 0)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('密码修改失败。')</script>");
                return;
            }
            // This runs only after the password write passed its checks, so a failure or duplicate
            // reported below leaves the first update already done.
            trinfo = staffBLL.updatestaff(lbEditId.Text, logname, tel, email);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // This overload uses the two counters differently from the first. A rowscount above
            // zero is reported as a duplicate login name or staff number, and a rowsnum above zero
            // as success. When both are zero, control falls through to the failure alert at the
            // end.
            if (trinfo.rowscount > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('登录名或人员编号已经存在。不能重复添加。')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                // The log entry is written only on success, and it is written before the redirect
                // ends the request.
                staffBLL.insls_log(mg.mgid, mg.mglogin, mg.mgname, Request.UserHostAddress.ToString());
                Response.Redirect("main.aspx");
                return;
            }
            this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('个人信息修改失败。')</script>");

            #endregion
        }

        /// <summary>
        /// 显示个人信息
        /// </summary>
        void viewList()
        {
            // viewList expects at least one row, because Rows[0] throws on an empty table. The id
            // column lands in lbEditId, which btEdit_Click uses as the key for both updates.
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"]; 
            dsinfo = staffBLL.selectstaff_zhengjian(mg.mgid);//显示个人信息
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            lbEditId.Text = dsinfo.ds.Tables[0].Rows[0]["id"].ToString();
            lbEditLoginId.Text = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString();
            tbEditLoginName.Text = dsinfo.ds.Tables[0].Rows[0]["登录名"].ToString();
            lbEditName.Text = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
            tbTel.Text = dsinfo.ds.Tables[0].Rows[0]["电话"].ToString();
            tbEditEmail.Text = dsinfo.ds.Tables[0].Rows[0]["邮箱"].ToString();
            lbDepartment.Text = dsinfo.ds.Tables[0].Rows[0]["所属机构"].ToString();
        }

        protected void imgBHome_Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("main.aspx");
        }

        protected void imgBExit_Click(object sender, ImageClickEventArgs e)
        {
            // RemoveAll drops every session entry, so the Session["mg"] checks on this page and
            // others send the user back to a sign-in page.
            Session.RemoveAll();//2018-01-02
            Response.Redirect("default.aspx");

        }
    }
}
