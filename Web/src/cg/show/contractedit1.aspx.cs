/*
 * Lets a signed-in user who holds the purchasing permission edit a contract's main details and
 * attachments. Page_Load checks the Session login value and the permission on every request. On
 * the first request, showList fills the form from the record named by the conid query string.
 * btUpload_Click saves a file into the cg/ht folder and adds it, checked, to cblFileList.
 * btAddNotice_Click validates the form, writes the record with the checked names joined by '|',
 * and then deletes from disk each listed file that was left unchecked.
 */
using System;
using System.Web;
using System.Web.UI;
using GARTATRO.Model;

namespace Web.cg.show
{
    /// <summary>
    /// 合同录入，签订合同
    /// </summary>
    public partial class contractedit1 : System.Web.UI.Page
    {
        #region 定义变量
        /// <summary>
        /// Shared by all handlers; dsinfo and trinfo are overwritten by each query or update, so a
        /// result must be read before the next call.
        /// </summary>
        private CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        private CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.BLL.LS_Public publicBLL = new GARTATRO.BLL.LS_Public();
        private lspublic lspub = new lspublic();
        private mg mg = new mg();
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with one argument ends the response, so a request without the
            // Session value runs nothing below.
            if (Session["mg"] == null)//用户没有登录
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)(Session["mg"]);

            //查询登录人是否有采购权限
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
            // A failed permission query is treated like no permission: the script alerts, sends
            // the browser to application.aspx, and Response.End stops the page.
            if (dsinfo.strException != null)//筛选权限分类表数据时发生异常
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }

            // Any row in the result grants access; the form is filled only on the first GET, so
            // postbacks such as an upload keep the user's unsaved edits.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)//判断员工是否有权限
            {
                if (!this.Page.IsPostBack)
                {
                    showList();
                }
            }
            else
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
        }

        protected void btAddNotice_Click(object sender, EventArgs e)//保存修改
        {
            if (Session["mg"] == null)//用户没有登录
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)(Session["mg"]);

            // lbConid is a label filled by showList and carried in view state, so the record key
            // is the one loaded at first, not posted text.
            string conid = lbConid.Text;//合同编号
            string conname = tbConname.Text.Trim();//合同名称
            string company = tbCompany.Text.Trim();//公司名称
            string address = tbAddress.Text.Trim();//公司地址
            string tel = tbTel.Text.Trim();//联系电话
            string email = tbEmail.Text.Trim();//电子邮件
            string businesslicense = tbBusinesslicense.Text.Trim();//营业执照注册号
            //合同附件
            string attachment = "";//合同附件
            // Same folder btUpload_Click writes to; if it does not exist, the attachment string
            // stays empty and no file is deleted below.
            string hetongpath = lspub.filemappath() + "cg/ht";//文件的路径
            if (cblFileList.Items.Count > 0 && System.IO.Directory.Exists(hetongpath))//文件列表不为空
            {
                // Joins checked names with '|', e.g. checked "a.pdf" and "b.doc" give
                // "a.pdf|b.doc|", trimmed to "a.pdf|b.doc"; with none checked the string is empty.
                for (int i = 0; i < cblFileList.Items.Count; i++)
                {
                    if (cblFileList.Items[i].Selected)//判断文件被选中
                    {
                        attachment = attachment + cblFileList.Items[i].Text + "|";
                    }
                }
                attachment = attachment.TrimEnd('|');
            }

            //需要验收
            if (rblCheckstate.SelectedIndex < 0)
            {
                // With no option chosen, the save stops before anything is written.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请确定是否需要验收')</script>");
                return;
            }
            string checkstate = rblCheckstate.SelectedValue;
            double price = 0.0;//价格
            //判断输入的价格是数字
            if (string.IsNullOrWhiteSpace(tbPrice.Text))
            {
                // A blank price is written back as "0" so the parse always has text; "  " becomes
                // 0.0, while "abc" throws and stops the save with an alert.
                tbPrice.Text = "0";
            }
            try
            {
                price = Convert.ToDouble(tbPrice.Text.Trim());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('输入的价格不是数字')</script>");
                return;
            }

            string state = ddlState.Text;

            //将数据写入表中
            if (!string.IsNullOrWhiteSpace(conname))
            {
                // Reached only when the contract name is not blank; otherwise the alert below
                // shows and nothing is written or deleted.
                trinfo = contractBLL.updateContract(conname, company, address, tel, email, businesslicense, attachment, checkstate, price, mg.mgid, mg.mgname, state, conid, lbDepartment.Text);
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                // Unchecked files are deleted only after the update succeeded, so a failed save
                // leaves every file on disk, and the deleted names are exactly those left out of
                // the saved string.
                if (cblFileList.Items.Count > 0 && System.IO.Directory.Exists(hetongpath))
                {
                    for (int i = 0; i < cblFileList.Items.Count; i++)
                    {
                        if (!cblFileList.Items[i].Selected)
                        {
                            //删除文件
                            System.IO.File.Delete(hetongpath + "\\" + cblFileList.Items[i].Text);
                        }
                    }
                }
                //返回主页面。
                Response.Redirect("contract.aspx");
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有标题。')</script>");
                return;
            }
        }

        #region 显示:合同记录
        /// <summary>
        /// Reads one contract by the conid query value and copies its columns into the controls; a
        /// query exception shows its text in an alert, and no matching row leaves the form empty.
        /// </summary>
        private void showList()
        {
            //查询合同记录
            dsinfo = contractBLL.selectContract(Request.QueryString["conid"]);
            if (dsinfo.strException != null)//打开合同记录发生异常
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)//判断数据是否查询到
            {
                lbConid.Text = dsinfo.ds.Tables[0].Rows[0]["conid"].ToString();//合同编号
                lbDepartment.Text = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();//部门
                tbConname.Text = dsinfo.ds.Tables[0].Rows[0]["conname"].ToString();//合同名称
                tbCompany.Text = dsinfo.ds.Tables[0].Rows[0]["company"].ToString();//公司名称
                tbAddress.Text = dsinfo.ds.Tables[0].Rows[0]["address"].ToString();//公司地址
                tbTel.Text = dsinfo.ds.Tables[0].Rows[0]["tel"].ToString();//联系电话
                tbEmail.Text = dsinfo.ds.Tables[0].Rows[0]["email"].ToString();//电子邮件
                tbBusinesslicense.Text = dsinfo.ds.Tables[0].Rows[0]["businesslicense"].ToString();//营业执照注册号
                //合同附件
                cblFileList.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))//附件不为空
                {
                    lbFileNameList.Visible = true;
                    // Each stored name is added and checked, so saving without changes keeps every
                    // attachment; Items.Add(string) sets value equal to text, which lets
                    // FindByValue locate it, taking the first match if a name repeats.
                    string[] fl = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < fl.Length; i++)
                    {
                        cblFileList.Items.Add(fl[i]);
                        cblFileList.Items.FindByValue(fl[i]).Selected = true;
                    }
                }

                //是否需要验收
                if (string.Equals(dsinfo.ds.Tables[0].Rows[0]["checkstate"].ToString(), "是", StringComparison.Ordinal))
                {
                    // Only the exact stored values "是" and "否" select the first or second option;
                    // anything else clears both, and btAddNotice_Click then refuses to save until
                    // one is chosen.
                    rblCheckstate.Items[0].Selected = true;
                }
                else if (string.Equals(dsinfo.ds.Tables[0].Rows[0]["checkstate"].ToString(), "否", StringComparison.Ordinal))
                {
                    rblCheckstate.Items[1].Selected = true;
                }
                else
                {
                    rblCheckstate.ClearSelection();
                }

                //总价
                if (string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["price"].ToString()))
                {
                    tbPrice.Text = "0";
                }
                else
                {
                    tbPrice.Text = dsinfo.ds.Tables[0].Rows[0]["price"].ToString();//总价
                }
            }
        }
        #endregion

        /// <summary>
        /// Saves the posted file under a timestamped name and lists it as checked; the contract
        /// record changes only when btAddNotice_Click runs.
        /// </summary>
        protected void btUpload_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)//用户没有登录
            {
                Response.Redirect("/default.aspx");
                return;
            }
            string fileName = FileUpload1.FileName;
            // Trailing dots and spaces are trimmed before the extension is taken and lowercased,
            // e.g. "Page.ASPX. " yields ".aspx", which is in the blocked list.
            string ext = System.IO.Path.GetExtension(fileName.TrimEnd('.', ' ')).ToLowerInvariant();
            string[] blockedExt = { ".aspx", ".asp", ".asa", ".ashx", ".asmx", ".ascx", ".asax", ".axd", ".svc", ".cshtml", ".vbhtml", ".config", ".cer", ".shtml", ".soap", ".rem", ".xamlx" };
            if (Array.IndexOf(blockedExt, ext) >= 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('不允许上传此类型的文件')</script>");
                return;
            }
            //文件名含特殊符号替换
            publicBLL.Filename(fileName);

            // The name gets a yyyyMMddHHmmss prefix, e.g. "plan.pdf" becomes that 14-digit stamp,
            // an underscore and "plan.pdf", so uploads of one name in different seconds do not
            // collide.
            string savename = DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + fileName;
            string path = lspub.filemappath() + "cg/ht";//文件的路径
            //判断文件路径是否正确
            if (!System.IO.Directory.Exists(path))
            {
                // Creates the folder on the first upload, so the Directory.Exists checks in
                // btAddNotice_Click pass afterwards.
                System.IO.Directory.CreateDirectory(path);
            }
            string wjpath = path + "\\" + savename;
            FileUpload1.SaveAs(wjpath);
            cblFileList.Items.Add(savename);
            cblFileList.Items.FindByValue(savename).Selected = true;
            lbFileNameList.Visible = true;
        }

        /// <summary>
        /// Handles request validation failures, such as markup typed into a text box, by writing a
        /// short message with a back link and clearing the error so the default error page is not
        /// shown; other errors pass on unchanged.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception ex = Server.GetLastError();
            Exception ex2 = HttpContext.Current.Server.GetLastError();
            if (ex2 is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        protected void linklist_Click(object sender, EventArgs e)
        {
            //返回主页面。
            Response.Redirect("contract.aspx");
        }
    }
}
