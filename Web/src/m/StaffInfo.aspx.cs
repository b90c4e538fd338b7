/*
 * Backs the logged-in user's personal-information page. The first load fills labels and text boxes
 * from the staff record found by the session's "mg" object. BtEditClick writes the edited login
 * name, phone and email back through staffBLL, then ViewList reloads every field. Changing the
 * password takes two steps: BtEditPasswordClick only reveals pnPassword, and BtSubmitClick then
 * checks the old password, the repeated entry and the length before saving. Each data call returns
 * a result object whose StrException, when set, is shown in a browser alert and stops the handler.
 */
using System;

namespace Web.m
{
    public partial class StaffInfo : System.Web.UI.Page
    {
        private readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        /// <summary>
        /// Shared holder for the staff dataset; ViewList and BtSubmitClick each overwrite it with a
        /// fresh lookup, so neither relies on the other's result.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Holds the result of the password update in BtSubmitClick and is reassigned on every
        /// submit.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Starts as a new Mg so that Page_Load can call its Cu() for formatting before any session
        /// value is read; ViewList and BtSubmitClick replace it with the session's Mg.
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// Turns a user id and posted password text into the stored form; both the old password
        /// (for comparison) and the new one (for saving) pass through it, so the two sides match.
        /// </summary>
        private readonly Password psd = new Password();

        private readonly GARTATRO.BLL.LSSystem systemBLL = new GARTATRO.BLL.LSSystem();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first request: Page_Load runs before click handlers, so reloading
            // on postback would overwrite the edited text boxes before BtEditClick reads them.
            if (Page.IsPostBack == false)
            {

                // mg is still the fresh instance here, not the session one, when its culture
                // formats the strength value.
                lbPsdL.Text = systemBLL.PasswordStrength().ToString(mg.Cu()); ;
                ViewList();
                // Session["company"] must already be set here, because it is read without a check.
                lbbiaoti.Text = Session["company"].ToString() + "个人信息管理";
            }
        }

        /// <summary>
        /// 修改信息按钮
        /// </summary>
        protected void BtEditClick(object sender, EventArgs e)
        {

            string strName = tbEditLoginName.Text;

            string strTel = tbTel.Text;
            string strEmail = tbEditEmail.Text;
            // lbEditId was filled by ViewList from the record's id column, and Label text is kept
            // in view state, so the update targets the row that was displayed.
            GARTATRO.Model.TransitInfo info = staffBLL.UpdateStaff(lbEditId.Text, strName, strTel, strEmail);
            if (info.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + info.StrException + "')</script>");
                return;
            }
            // A positive RowsCount is reported as a duplicate login name or staff number, and the
            // handler returns without reloading, so the user's edits stay in the boxes.
            if (info.RowsCount > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('登录名或人员编号已经存在。不能重复添加。')</script>");
                return;
            }
            // Zero updated rows only raises an alert; unlike the branches above, this one falls
            // through, so ViewList then reloads the stored values over the edits.
            if (info.SuccessRows <= 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('个人信息修改失败。')</script>");
            }
            ViewList();
        }
        /// <summary>
        /// 修改密码按钮
        /// </summary>
        protected void BtEditPasswordClick(object sender, EventArgs e)
        {
            // Only reveals the panel; the change itself happens in BtSubmitClick, which hides the
            // panel again after a successful save.
            pnPassword.Visible = true;
        }
        /// <summary>
        /// 修改密码
        /// </summary>
        [Obsolete]
        protected void BtSubmitClick(object sender, EventArgs e)
        {
            // The session Mg supplies both the id used by Psd and the key for the record lookup.
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // The typed old password goes through the same Psd transform as the stored value, so
            // the check below compares transformed strings.
            string strOld = psd.Psd(mg.MgId, tbOldPassword.Text.Trim());
            dsinfo = staffBLL.GetStaffStaffId(mg.MgId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Reads the 密码 column of row 0, so the lookup must return at least one row.
            if (strOld == dsinfo.Ds.Tables[0].Rows[0]["密码"].ToString())
            {
                // Both entries are trimmed before the ordinal comparison, so "abc " and "abc"
                // count as equal.
                if (string.Equals(tbPassword.Text.Trim(), tbPasswordRepeat.Text.Trim()) == false)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('两次输入密码不一致。')</script>");
                    return;
                }
                // The form posts the MD5 of a password that passed the length and strength check
                // (js/login.js); anything shorter skipped that check.
                if (tbPassword.Text.Trim().Length < 32)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请规范输入密码。')</script>");
                    return;
                }
                // The new value is transformed with the same MgId, mirroring how strOld was built.
                string strCode = psd.Psd(mg.MgId, tbPassword.Text.Trim());
                trinfo = staffBLL.UpStaffPsd(mg.MgId, strCode, string.Empty);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                // On success the panel closes; when no row is updated it stays open so the user
                // can retry.
                if (trinfo.SuccessRows > 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('密码修改成功。')</script>");
                    pnPassword.Visible = false;
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('密码修改失败。')</script>");
                }
            }
            else
            {
                // Reached when the transformed old password differs from the stored one; the new
                // entries are not checked at all.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('原密码不正确，无法修改密码。')</script>");
            }
        }

        /// <summary>
        /// 浏览列表
        /// </summary>
        private void ViewList()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Every field below reads row 0 of the first table of this lookup.
            dsinfo = staffBLL.GetStaffStaffId(mg.MgId);

            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            lbEditId.Text = dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();
            lbEditLoginId.Text = dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString();
            // Only login name, phone and email go into text boxes; the other values are shown in
            // labels and cannot be edited here.
            tbEditLoginName.Text = dsinfo.Ds.Tables[0].Rows[0]["登录名"].ToString();
            lbEditName.Text = dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();
            tbTel.Text = dsinfo.Ds.Tables[0].Rows[0]["电话"].ToString();
            tbEditEmail.Text = dsinfo.Ds.Tables[0].Rows[0]["邮箱"].ToString();
            lbDepartment.Text = dsinfo.Ds.Tables[0].Rows[0]["所属机构"].ToString();
            lbEditZhuangtai.Text = dsinfo.Ds.Tables[0].Rows[0]["帐号状态"].ToString();

        }

        /// <summary>
        /// 退出系统
        /// </summary>
        protected void ImgBExitClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Clears every session key, so the session guards send any later request back to the
            // login page.
            Session.RemoveAll();
            Response.Redirect("Default.aspx");
        }
        /// <summary>
        /// 返回上级页面
        /// </summary>
        protected void ImgBHomeClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Response.Redirect("Main.aspx");
        }
    }
}
