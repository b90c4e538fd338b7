/*
 * Makes a signed-in user set a new password and confirm their profile before reaching Main.aspx.
 * The first load puts the required password strength into a label and a hidden field, then fills
 * the profile controls from the staff row of the session user. On submit the two entries must
 * match and be at least 32 characters long. The value from Password.Psd is stored, then login
 * name, phone and email are saved, and the user moves on only when both updates succeed.
 */
using System;
using GARTATRO.BLL;
using GARTATRO.Model;
using System.Web.UI;

namespace Web.m
{
    public partial class MFirstLogin : Page
    {
        private readonly LSStaff staffBLL = new LSStaff();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private readonly Password psd = new Password();
        private TransitInfo trinfo = new TransitInfo();
        private readonly LSSystem systemBLL = new LSSystem();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null) { Response.Redirect("/m/Default.aspx"); }

                //获取session中存储的用户信息
                mg = (Mg)Session["mg"];

                //密码强度要求
                this.lbPsdL.Text = systemBLL.PasswordStrength().ToString(mg.Cu());
                // The same strength text is copied into the hidden field so that it is posted back
                // with the form.
                HfPsdL.Value = lbPsdL.Text;

                ViewList();
            }
        }

        /// <summary>
        /// 提交按钮事件
        /// </summary>
        [Obsolete]
        protected void BtSubmitClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/m/Default.aspx"); }

            //获取session中存储的用户信息
            mg = (Mg)Session["mg"];

            //判断输入密码是否一致
            if (!string.Equals(tbPassword.Text.Trim(), tbPasswordRepeat.Text.Trim(), StringComparison.Ordinal))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('两次输入密码不一致。')</script>");
                return;
            }
            // Entries shorter than 32 characters are rejected before any database call; a
            // 31-character value gets the format alert.
            if (tbPassword.Text.Trim().Length < 32)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请规范输入密码。')</script>");
                return;
            }

            //获取当前登录人员的记录id
            dsinfo = staffBLL.GetStaffStaffId(mg.MgId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Needs at least one row for the user; an empty table would throw here.
            var editId = dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();

            //获取登录名、电话、邮箱
            var editloginname = tbEditLoginName.Text;
            var tel = tbTel.Text;
            var email = tbEditEmail.Text;

            //加密后的密码
            string psdnow = psd.Psd(mg.MgId, tbPassword.Text.Trim());

            // The password is written before the profile, so if UpdateStaff below fails, the new
            // password stays saved and the user stays on this page.
            trinfo = staffBLL.UpStaffPsd(mg.MgId, psdnow, string.Empty);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (trinfo.SuccessRows == 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('密码修改失败。')</script>");
                return;
            } //修改密码

            trinfo = staffBLL.UpdateStaff(editId, editloginname, tel, email);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // A non-zero RowsCount is treated as a clash with an existing login name or staff
            // number, and nothing is redirected.
            if (trinfo.RowsCount > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('登录名或人员编号已经存在。不能重复添加。')</script>");
                return;
            }
            // Only a positive SuccessRows leads on to Main.aspx; zero updated rows shows the
            // failure alert.
            if (trinfo.SuccessRows > 0)
            {
                Response.Redirect("Main.aspx");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('个人信息修改失败。')</script>");
            }
        }

        /// <summary>
        /// 员工列表
        /// </summary>
        private void ViewList()
        {

            // Called from Page_Load only on the first request, so the controls keep whatever the
            // user typed on postbacks.
            if (Session["mg"] == null) { Response.Redirect("/m/Default.aspx"); }

            //获取session中存储的用户信息
            mg = (Mg)Session["mg"];

            dsinfo = staffBLL.GetStaffStaffId(mg.MgId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }


            // Every field comes from the first row that GetStaffStaffId returns; the hidden field
            // keeps the staff number next to its label.
            lbEditId.Text = dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();
            lbEditLoginId.Text = dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString();
            HfStaffId.Value = lbEditLoginId.Text;
            tbEditLoginName.Text = dsinfo.Ds.Tables[0].Rows[0]["登录名"].ToString();
            lbEditName.Text = dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();

            tbTel.Text = dsinfo.Ds.Tables[0].Rows[0]["电话"].ToString();
            tbEditEmail.Text = dsinfo.Ds.Tables[0].Rows[0]["邮箱"].ToString();
            lbDepartment.Text = dsinfo.Ds.Tables[0].Rows[0]["所属机构"].ToString();
        }

        protected void ImgBHomeClick(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("Main.aspx");
        }

        protected void ImgBExitClick(object sender, ImageClickEventArgs e)
        {
            Session.RemoveAll();
            Response.Redirect("Default.aspx");
        }
    }

    internal class YsClass
    {
    }
}
