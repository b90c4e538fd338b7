/*
 * Edits an existing contract record and sends it on for review. On the first request ShowList
 * fills the form from the row whose key comes from the "iouid" query string, and ViewEnterprise
 * then offers an enterprise picker only when that row has no company. BtAddNoticeClick checks the
 * fixed-price, acceptance, audit and amount choices, saves the row, deletes files the user
 * unticked, and then either records an approval through AppCheck or sends a pending-review
 * message. Most handlers re-read the logged-in user from the session key "mg" and redirect to the
 * home page when it is missing.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using CG.BLL;

namespace Web.cg.show.contact
{
    public partial class ContractEdit1 : System.Web.UI.Page
    {
        private readonly CG.BLL.CgEnterprise CgEnterpriseBLL = new CG.BLL.CgEnterprise();
        private readonly CgClass CgC = new CgClass();
        private readonly CG.BLL.CGCheck CheckBLL = new CG.BLL.CGCheck();
        private readonly CG.BLL.CGContract ContractBLL = new CG.BLL.CGContract();
        private readonly CG.BLL.CGPermissioncCategories CGPermissioncCategoriesBLL = new CG.BLL.CGPermissioncCategories();
        /// <summary>
        /// dsinfo, trinfo and mg are reused as result holders and are overwritten by each method,
        /// so they carry no state between requests.
        /// </summary>
        private DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private Mg mg = new GARTATRO.Model.Mg();
        private readonly LSPublic lspublicBLL = new LSPublic();
        /// <summary>
        /// Both type and role are passed to the check and message calls, and FileType is passed to
        /// the upload helper.
        /// </summary>
        private readonly string type = "合同";
        private readonly string role = "合同";
        private readonly string FileType = "htplan";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Users without the procurement category are sent back to the application list, and
            // Response.End stops the rest of the page.
            if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "采购"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }
            // The form is filled only on the first request, so values the user has edited are not
            // overwritten on postback.
            if (!IsPostBack)
            {
                ShowList();
                ViewEnterprise();
            }
        }

        private void ViewEnterprise()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            ddlEnterprise.Visible = false;
            // The picker depends on ShowList having already filled tbCompany, which is why
            // Page_Load calls ShowList first.
            if (string.IsNullOrWhiteSpace(tbCompany.Text))
            {
                dsinfo = CgEnterpriseBLL.Select(mg.MgdDep);
                if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    ddlEnterprise.DataSource = dsinfo.Ds.Tables[0];
                    ddlEnterprise.DataTextField = "company";
                    ddlEnterprise.DataValueField = "id";
                    ddlEnterprise.DataBind();
                    // The inserted placeholder has the same text and value, and
                    // DdlEnterpriseSelectedIndexChanged compares against that text.
                    ddlEnterprise.Items.Insert(0, "请选择");
                    ddlEnterprise.Visible = true;
                }
            }
        }

        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            //*************项目代码表
            string strAppiouid = lbConid.Text;
            //****************资料
            string strConname = tbConname.Text.Trim();
            string strCompany = tbCompany.Text.Trim();
            string strAddress = tbAddress.Text.Trim();
            string strLiaison = tbLiaison.Text.Trim();
            string strTel = tbTel.Text.Trim();
            string strEmail = tbEmail.Text.Trim();
            string strBusinesslicense = tbBusinesslicense.Text.Trim();
            string strFileName = "";
            //******************文件
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName) && cblFileList.Items.Count == 0)
            {
                CgC.UploadFile(FileUpload1, cblFileList, lbConid.Text, FileType);
            }
            if (cblFileList.Items.Count > 0 && cblFileList.Items.Count > 0)
            {
                // Ticked names are joined with '|', for example ticked "a.doc" and "c.pdf" give
                // "a.doc|c.pdf|", which is trimmed to "a.doc|c.pdf". ShowList splits the same
                // format.
                for (int intTemp = 0; intTemp < cblFileList.Items.Count; intTemp++)
                {
                    if (cblFileList.Items[intTemp].Selected == true)
                    {
                        strFileName = strFileName + cblFileList.Items[intTemp].Text + "|";
                    }
                }
                strFileName = strFileName.TrimEnd(new char[] { '|' });
            }
            // Each check returns before anything is saved, but the upload above has already run.
            if (RblFixedPrice.SelectedIndex < 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请确定是否为固定金额合同')</script>");
                return;
            }

            if (rblCheckstate.SelectedIndex < 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请确定是否需要验收')</script>");
                return;
            }
            if (RblAudit.SelectedIndex < 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请确定是否需要审计')</script>");
                return;
            }
            if (string.IsNullOrWhiteSpace(tbPrice.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填入合同金额。')</script>");
                return;
            }
            decimal strFloat;
            try
            {
                // The amount is parsed with the culture from mg.Cu(). Any parse failure lands in
                // the catch block and shows an alert.
                strFloat = Convert.ToDecimal(tbPrice.Text.Trim(), mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('输入的金额不是数字')</script>");
                return;
            }
            // Index 1 is the second radio item, which ShowList maps from "否". For such contracts
            // the text must be exactly "0", so "0.00" parses but is still rejected. Both
            // acceptance and audit must also be on their second item.
            if (RblFixedPrice.SelectedIndex == 1)
            {
                if (!tbPrice.Text.Trim().Equals("0"))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('无固定金额合同的合同，合同金额填“0”')</script>");
                    return;
                }
                if (rblCheckstate.SelectedIndex == 0 || RblAudit.SelectedIndex == 0)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('无固定金额合同的合同，验收和审计选择“否”')</script>");
                    return;
                }
            }
            string strState = ddlState.SelectedValue;
            if (!string.IsNullOrWhiteSpace(strConname))
            {
                trinfo = ContractBLL.Up(strConname, strCompany, strLiaison, strAddress, strTel, strEmail, strBusinesslicense, strFileName, rblCheckstate.SelectedItem.Value, RblAudit.SelectedItem.Value, strFloat, mg.MgId, mg.MgName, strState, strAppiouid, lbDepartment.Text, RblFixedPrice.SelectedItem.Value);
                if (trinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                // Unticked files are deleted only after the save succeeded. A failed save returns
                // first and leaves the files in place.
                for (int intTemp = 0; intTemp < cblFileList.Items.Count; intTemp++)
                {
                    if (!cblFileList.Items[intTemp].Selected)
                    {
                        CgC.DelFile(lbConid.Text, cblFileList.Items[intTemp].Text);
                    }
                }
                // When GetCheckDcided returns a non-empty string for this contract, role and user,
                // the save is treated as the user's own approval through AppCheck. Otherwise a
                // pending-review message is sent.
                if (CheckBLL.GetCheckDcided(strAppiouid, role, mg.MgId) != string.Empty)
                {
                    AppCheck(strAppiouid, "审核通过", "", lbDepartment.Text);
                }
                else
                {
                    CgC.SendMessageApp0(strAppiouid, type, "待审核");
                }
                // The redirect runs after either branch, whatever AppCheck reported.
                Response.Redirect("/cg/show/contract/Contract.aspx");
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有标题。')</script>");
                return;
            }
        }

        private void AppCheck(string strAppiouid, string strAudited, string strChecknote, string strDepartment)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Records the current user's decision first, so that the final-approver comparison
            // below happens after this user's entry is written.
            trinfo = CheckBLL.Up(strAppiouid, mg.MgId, strAudited, strChecknote, role, strDepartment, type);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (String.Equals(CheckBLL.GetChecker(strAppiouid, role), mg.MgId, StringComparison.Ordinal))//最终审核人判断，如果审核人和最终审核人是同一个人，流程结束
            {
                // The contract is marked approved, and then Htgl is run. Htgl returns an error
                // text, which is empty or whitespace when there is nothing to report.
                trinfo = ContractBLL.Up1(strAppiouid, "审核通过");
                if (trinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                string strException = ContractBLL.Htgl(strAppiouid);
                if (!string.IsNullOrWhiteSpace(strException))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + strException + "')</script>");
                    return;
                }
            }
            else
            {
                // Any other reviewer leaves the contract in the in-review state and triggers
                // another pending-review message.
                trinfo = ContractBLL.Up1(strAppiouid, "审核中");
                if (trinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                CgC.SendMessageApp0(strAppiouid, type, "待审核");
            }
        }

        private void ShowList()
        {
            // When no row matches the query-string key, the form is left as it is.
            DataTable appinfo = ContractBLL.Select(Request.QueryString["iouid"]);
            if (appinfo.Rows.Count > 0)
            {
                // lbConid holds the key that is later used by every save, upload, delete and
                // enterprise update.
                lbConid.Text = appinfo.Rows[0]["conid"].ToString();
                lbDepartment.Text = appinfo.Rows[0]["department"].ToString();
                tbConname.Text = appinfo.Rows[0]["conname"].ToString();
                tbCompany.Text = appinfo.Rows[0]["company"].ToString();
                tbAddress.Text = appinfo.Rows[0]["address"].ToString();
                tbTel.Text = appinfo.Rows[0]["tel"].ToString();
                tbEmail.Text = appinfo.Rows[0]["email"].ToString();
                tbBusinesslicense.Text = appinfo.Rows[0]["businesslicense"].ToString();
                tbLiaison.Text = appinfo.Rows[0]["liaison"].ToString();
                cblFileList.Items.Clear();
                if (!string.IsNullOrWhiteSpace(appinfo.Rows[0]["contractplan"].ToString()))
                {
                    lbFileNameList.Visible = true;
                    // For example, "a.doc|c.pdf" yields two items, and both start ticked. Items
                    // added from a string have a value equal to their text, so FindByValue locates
                    // them.
                    string[] vs = appinfo.Rows[0]["contractplan"].ToString().Trim().Split(new char[] { '|' });
                    for (int intTemp = 0; intTemp < vs.Length; intTemp++)
                    {
                        cblFileList.Items.Add(vs[intTemp]);
                        cblFileList.Items.FindByValue(vs[intTemp]).Selected = true;
                    }
                }
                // "是" selects the first item, "否" selects the second, and any other value clears
                // the selection. BtAddNoticeClick depends on this item order.
                if (String.Equals(appinfo.Rows[0]["fixedprice"].ToString(), "是", StringComparison.Ordinal))
                {
                    RblFixedPrice.Items[0].Selected = true;
                }
                else if (String.Equals(appinfo.Rows[0]["fixedprice"].ToString(), "否", StringComparison.Ordinal))
                {
                    RblFixedPrice.Items[1].Selected = true;
                }
                else
                {
                    RblFixedPrice.ClearSelection();
                }
                if (String.Equals(appinfo.Rows[0]["checkstate"].ToString(), "是", StringComparison.Ordinal))
                {
                    rblCheckstate.Items[0].Selected = true;
                }
                else if (String.Equals(appinfo.Rows[0]["checkstate"].ToString(), "否", StringComparison.Ordinal))
                {
                    rblCheckstate.Items[1].Selected = true;
                }
                else
                {
                    rblCheckstate.ClearSelection();
                }
                if (String.Equals(appinfo.Rows[0]["audit"].ToString(), "是", StringComparison.Ordinal))
                {
                    RblAudit.Items[0].Selected = true;
                }
                else if (String.Equals(appinfo.Rows[0]["audit"].ToString(), "否", StringComparison.Ordinal))
                {
                    RblAudit.Items[1].Selected = true;
                }
                else
                {
                    RblAudit.ClearSelection();
                }
                // A stored "0" is shown as an empty box, so saving a contract without a fixed
                // amount requires typing "0" again.
                if (String.Equals(appinfo.Rows[0]["price"].ToString(), "0", StringComparison.Ordinal))
                {
                    tbPrice.Text = string.Empty;
                }
                else
                {
                    tbPrice.Text = appinfo.Rows[0]["price"].ToString();
                }
                if (!string.IsNullOrWhiteSpace(appinfo.Rows[0]["price"].ToString()))
                {
                    // The displayed text is passed, so a stored "0" sends an empty string to
                    // NumtoChinese.
                    amountBig.Text = lspublicBLL.NumtoChinese(tbPrice.Text);
                }
            }
        }

        protected void BtUploadClick(object sender, EventArgs e)
        {
            // Uploads straight away without saving the contract. The label appears once the list
            // has any entries.
            CgC.UploadFile(FileUpload1, cblFileList, lbConid.Text, FileType);
            if (cblFileList.Items.Count > 0)
            {
                lbFileNameList.Visible = true;
            }
        }

        protected void Page_Error(object sender, EventArgs e)
        {
            Exception error = Server.GetLastError();//获取异常
            // Only request-validation failures are handled here. Any other exception is not
            // cleared and reaches the normal error handling.
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)//判断是否是跨站脚本异常
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        protected void DdlEnterpriseSelectedIndexChanged(object sender, EventArgs e)
        {
            // The placeholder item is ignored. Any real choice updates the contract's enterprise
            // and reloads the form, so the company fields show the chosen enterprise, while
            // ViewEnterprise is not re-run.
            if (!String.Equals(ddlEnterprise.SelectedItem.Text, "请选择", StringComparison.Ordinal))
            {
                ContractBLL.Up(lbConid.Text, ddlEnterprise.SelectedItem.Value);
                ShowList();
            }
        }

        protected void LinkListClick(object sender, EventArgs e)
        {
            // Returns to the contract list without saving any edits.
            Response.Redirect("/cg/show/contract/Contract.aspx");
        }
    }
}
