/*
 * Lets the signed-in staff member view and edit their own record. staffinfo reads the first row
 * that selectstaff_zhengjian returns for the session's mgid into a ten-slot array. viewList copies
 * that array into labels and text boxes; slot 4 is filled but not displayed. btEdit_Click saves
 * login name, phone and email for the id held in lbEditId. btEditPasswordOK_Click checks the old
 * password against the stored hash before writing a new one. Both edits depend on viewList having
 * filled lbEditId on first load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.yw
{
    public partial class staffinfo1 : System.Web.UI.Page
    {
        private GARTATRO.BLL.LS_Public publicBLL = new GARTATRO.BLL.LS_Public();
        private GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// Holds the array from staffinfo in the slot order listed there.
        /// </summary>
        private string[] strStaffinfo;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("../default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!Page.IsPostBack)
            {
                viewList();
            }
        }

        protected void btEdit_Click(object sender, EventArgs e)
        {
            // lbEditId is filled by viewList; Convert.ToInt32 throws if it is empty.
            int id = Convert.ToInt32(lbEditId.Text);
            string strLoginName = tbEditLoginName.Text;
            string strTel = tbTel.Text;
            string strEmail = tbEditEmail.Text;

            trinfo = staffBLL.updatestaff(id, strLoginName,  strTel, strEmail);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // A rowscount above zero is reported as a clash with an existing login name or staff
            // number, and no success message follows.
            if (trinfo.rowscount > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('登录名已经存在,或与人员编号重名，不能添加。')</script>");
                return;
            }
            // rowsnum is the count of updated rows; zero is reported as a failed edit.
            if (trinfo.rowsnum > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('个人信息修改成功。')</script>");

            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "",
                           "<script>alert('个人信息修改失败。')</script>");
            }
            // Reloads the record so the form shows what was stored.
            viewList();
        }

        protected void btEditPassword_Click(object sender, EventArgs e)
        {
            pnPassword.Visible = true;
        }
        protected void btEditPasswordOK_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("../default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            byte[] key = publicBLL.Decryppasbyte();
            // Salt is the decimal text of key bytes 1 and 3, followed by the last two characters
            // of mgid; mgid must have at least two characters.
            string str_key = key[1].ToString() + key[3].ToString() + mg.mgid.Substring(mg.mgid.Length - 2, 2);
            // Hash scheme: MD5 hex of the typed password, append the salt, then MD5 again. The new
            // password below goes through the same steps, so later checks match.
            string strOldPassword = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(tbOldPassword.Text.Trim(), "MD5") + str_key, "MD5");
            dsinfo = staffBLL.selectstaff_zhengjian(mg.mgid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            // Compares with the 密码 column of the first staff row, so the lookup must return a row.
            if (strOldPassword != dsinfo.ds.Tables[0].Rows[0]["密码"].ToString())
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('原密码不正确，无法修改密码。')</script>");
                return;
            }
            int id = Convert.ToInt32(lbEditId.Text);
            string strPassword = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(tbEditPassword1.Text.Trim(), "MD5") + str_key, "MD5");
            trinfo = staffBLL.updatestaff(id, strPassword);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "",
                "<script>alert('密码修改成功。')</script>");
                // The password panel is hidden only after a successful update; on failure it stays
                // open for another try.
                pnPassword.Visible = false;
                return;
            }
            Page.ClientScript.RegisterStartupScript(this.GetType(), "",
            "<script>alert('密码修改失败。')</script>");

        }

        private void viewList()
        {

            // Fills slots 0–3 and 8–9 into labels and 5–7 into editable boxes.
            strStaffinfo = staffinfo();
            lbEditLoginId.Text = strStaffinfo[0];
            lbEditName.Text = strStaffinfo[1];
            lbEditIndustry.Text = strStaffinfo[2];
            lbDepartment.Text = strStaffinfo[3];
            tbTel.Text = strStaffinfo[5];
            tbEditLoginName.Text = strStaffinfo[6];
            tbEditEmail.Text = strStaffinfo[7];
            lbEditZhuangtai.Text = strStaffinfo[8];
            lbEditId.Text = strStaffinfo[9];
            
        }
        protected void btManage_Click(object sender, EventArgs e)
        {
            Response.Redirect("departmentstaff.aspx");
        }
        private string[] staffinfo()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("../default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // When the query returns no row, every slot stays null, and the controls above show
            // empty text.
            string[] strinfo = new string[10];
            dsinfo = staffBLL.selectstaff_zhengjian(mg.mgid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('" + dsinfo.strException + "')</script>");
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // The slot order here is the contract viewList relies on; moving a column changes
                // which control shows it.
                strinfo[0] = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString();
                strinfo[1] = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
                strinfo[2] = dsinfo.ds.Tables[0].Rows[0]["单位类别"].ToString();
                strinfo[3] = dsinfo.ds.Tables[0].Rows[0]["单位"].ToString();
                strinfo[4] = dsinfo.ds.Tables[0].Rows[0]["权限"].ToString();
                strinfo[5] = dsinfo.ds.Tables[0].Rows[0]["电话"].ToString();
                strinfo[6] = dsinfo.ds.Tables[0].Rows[0]["登录名"].ToString();
                strinfo[7] = dsinfo.ds.Tables[0].Rows[0]["邮箱"].ToString();
                strinfo[8] = dsinfo.ds.Tables[0].Rows[0]["帐号状态"].ToString();
                strinfo[9] = dsinfo.ds.Tables[0].Rows[0]["id"].ToString();

            }

            return strinfo;
        }
    }
}
