/*
 * Lets a user with the purchasing permission fill in the signing details of a contract, whose
 * name, company data, price and attachments are shown read-only. Page_Load checks the Session
 * value and the permission. On the first request, showList loads the record named by the conid
 * query string into labels and text boxes. btAddNotice_Click repeats the permission check, parses
 * the two optional dates and writes the record keyed by lbConid, which view state carries from the
 * first load. blFujian_Click sends one listed attachment from the cg\ht folder to the browser as a
 * download.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Web;
using GARTATRO.Model;

namespace Web.cg.show
{
    /// <summary>
    /// 合同签条
    /// </summary>
    public partial class contractedit2 : System.Web.UI.Page
    {
        #region 定义公共变量
        /// <summary>
        /// Shared across handlers; dsinfo holds the latest query result and trinfo the latest
        /// update result.
        /// </summary>
        private CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        private CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private lspublic lspub = new lspublic();
        private mg mg = new mg();
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)//用户没有登录
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)(Session["mg"]);

            //查询登录人是否有采购权限
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
            // A failed query counts as no permission: the script alerts and moves the browser to
            // application.aspx, and Response.End stops the page.
            if (dsinfo.strException != null)//筛选权限分类表数据时发生异常
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }

            if (dsinfo.ds.Tables[0].Rows.Count > 0)//判断员工是否有权限
            {
                // Loading only on the first GET keeps the user's typed values across postbacks
                // such as a download click.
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

            //查询登录人是否有采购权限
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
            // The permission is checked again on save, so a grant removed after the page opened
            // blocks the write; the script is registered and the method returns, so nothing below
            // runs.
            if (dsinfo.strException != null || dsinfo.ds.Tables[0].Rows.Count == 0)//判断员工是否有权限
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                return;
            }

            //合同编号【不用录入】

            string conotherid = tbConotherid.Text.Trim();//合同编号
            string corporate = tbCorporate.Text.Trim();//法定代表人
            string consigner = tbConsigner.Text.Trim();//委托代理人

            string depositbank = tbDepositbank.Text.Trim();//开户银行
            string bankaccount = tbBankaccount.Text.Trim();//银行账号
            string signname = tbSignname.Text.Trim();//甲方签定人
            // A blank signing date is stored as this fixed default, which showList recognizes by
            // its year prefix and displays as empty; text that Convert.ToDateTime cannot read
            // stops the save with an alert.
            DateTime signdate = Convert.ToDateTime("1900-1-1");
            if (!string.IsNullOrWhiteSpace(tbSigndate.Text))
            {
                try
                {
                    signdate = Convert.ToDateTime(tbSigndate.Text.Trim());
                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('生效日期格式不正确。')</script>");
                    return;
                }
            }
            // The end date follows the same rule: blank keeps the default, and unreadable text
            // alerts and returns before any write.
            DateTime enddate = Convert.ToDateTime("1900-1-1");
            //判断合同结束日期格式
            if (!string.IsNullOrWhiteSpace(tbEnddate.Text.Trim()))
            {
                try
                {
                    enddate = Convert.ToDateTime(tbEnddate.Text.Trim());
                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('合同结束日期格式不正确。')</script>");
                    return;
                }
            }

            //将修改的数据写入表中
            trinfo = contractBLL.updateContract(conotherid, corporate, consigner, depositbank, bankaccount, signname, signdate, enddate, mg.mgid, mg.mgname, ddlState.Text, lbConid.Text, lbConname.Text);
            // An update failure shows the returned message and keeps the page; only success
            // redirects to contract.aspx.
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            //返回主页面。
            Response.Redirect("contract.aspx");
        }
        #region 显示:详情
        private void showList()
        {
            // Copying the key into a label lets the save handler read it from view state instead
            // of the query string.
            lbConid.Text = Request.QueryString["conid"];
            //查询合同记录
            dsinfo = contractBLL.selectContract(lbConid.Text);
            if (dsinfo.strException != null)//打开合同记录发生异常
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)//判断数据是否查询到
            {
                // Of the values shown in labels, only the contract number and name are passed back
                // by btAddNotice_Click; the saved fields come from the text boxes and the state
                // list.
                lbConname.Text = dsinfo.ds.Tables[0].Rows[0]["conname"].ToString();//合同名称

                tbConotherid.Text = dsinfo.ds.Tables[0].Rows[0]["conotherid"].ToString();//合同编号

                lbCompany.Text = dsinfo.ds.Tables[0].Rows[0]["company"].ToString();//公司名称
                tbCorporate.Text = dsinfo.ds.Tables[0].Rows[0]["corporate"].ToString();//法定代表
                tbConsigner.Text = dsinfo.ds.Tables[0].Rows[0]["consigner"].ToString();//委托代理人


                lbAddress.Text = dsinfo.ds.Tables[0].Rows[0]["address"].ToString();//公司地址
                lbTel.Text = dsinfo.ds.Tables[0].Rows[0]["tel"].ToString();//联系电话
                lbEmail.Text = dsinfo.ds.Tables[0].Rows[0]["email"].ToString();//电子邮件

                tbDepositbank.Text = dsinfo.ds.Tables[0].Rows[0]["depositbank"].ToString();//开户银行
                tbBankaccount.Text = dsinfo.ds.Tables[0].Rows[0]["bankaccount"].ToString();//银行账号

                lbBusinesslicense.Text = dsinfo.ds.Tables[0].Rows[0]["businesslicense"].ToString();//营业执照注册号

                //合同附件
                //生成附件列表   
                blFujian.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))//附件不为空
                {
                    // The stored string is split on '|', e.g. "a.pdf|b.doc" gives two bulleted
                    // items whose text is the file name blFujian_Click opens.
                    string[] fl = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < fl.Length; i++)
                    {
                        blFujian.Items.Add(fl[i]);
                    }
                }

                //总价
                lbPrice.Text = dsinfo.ds.Tables[0].Rows[0]["price"].ToString();//总价

                tbSignname.Text = dsinfo.ds.Tables[0].Rows[0]["signname"].ToString();//甲方签定人
                //生效日期
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["signdate"].ToString()))//签字日期不为空
                {
                    // The first four characters of the stored value are compared with the
                    // default's year, so a date saved from a blank box shows as empty.
                    if (string.Equals(dsinfo.ds.Tables[0].Rows[0]["signdate"].ToString().Substring(0, 4), "1900", StringComparison.Ordinal))
                    {
                        tbSigndate.Text = "";
                    }
                    else
                    {
                        try
                        {
                            // Shown as yyyy-MM-dd, which drops any time part; a value that cannot
                            // be converted leaves the box as it was.
                            tbSigndate.Text = Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["signdate"].ToString()).ToString("yyyy-MM-dd");
                        }
                        catch { }
                    }
                }
                else
                {
                    tbSigndate.Text = "";
                }
                //结束日期
                try
                {
                    // Unlike the signing date, no year check is made; a null or unreadable value
                    // throws, is caught, and leaves the box empty.
                    tbEnddate.Text = Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["enddate"].ToString()).ToString("yyyy-MM-dd");
                }
                catch { }
            }
        }
        #endregion

        #region 附件下载
        /// <summary>
        /// The clicked item's text names a file in the same folder that contractedit1's upload
        /// writes to, and its extension picks the Content-Type.
        /// </summary>
        protected void blFujian_Click(object sender, BulletedListEventArgs e)
        {
            //选中单个文件目录
            string path = lspub.filemappath() + "cg\\ht\\" + blFujian.Items[e.Index].Text;
            try
            {
                // 得到当前文件的扩展名
                string tmpStr = "";
                string fileN = blFujian.Items[e.Index].Text;
                // The extension is taken from the last dot and lowercased, e.g. "Plan.DOCX" gives
                // ".docx" and "application/msword"; an unlisted extension gets
                // application/octet-stream, and a name with no dot leaves the type empty.
                int thepos = fileN.LastIndexOf(".");
                string fileTy = "";
                if (thepos >= 0)
                {
                    tmpStr = fileN.Substring(thepos).ToLower();
                    switch (tmpStr)
                    {
                        case ".doc":
                            fileTy = "application/msword";
                            break;
                        case ".docx":
                            fileTy = "application/msword";
                            break;
                        case ".xls":
                            fileTy = "application/ms-excel";
                            break;
                        case ".xlsx":
                            fileTy = "application/ms-excel";
                            break;
                        case ".ppt":
                            fileTy = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            fileTy = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            fileTy = "application/pdf";
                            break;
                        case ".jpg":
                            fileTy = "image/jpeg";
                            break;
                        case ".gif":
                            fileTy = "image/gif";
                            break;
                        case ".png":
                            fileTy = "image/png";
                            break;
                        default:
                            fileTy = "application/octet-stream";
                            break;
                    }
                }
                // Opening a missing file throws, and the catch turns that into a download-failed
                // alert.
                using (System.IO.FileStream iStream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The file name is URL-encoded in the header so non-ASCII names reach the
                    // browser; charset and content encoding are both set to GB2312.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(blFujian.Items[e.Index].Text));
                    Response.ContentEncoding = Encoding.GetEncoding("GB2312");
                    Response.ContentType = fileTy;
                    // The whole file is read into one array sized to its length before writing, so
                    // memory use grows with the file size.
                    byte[] buffer = new Byte[iStream.Length];
                    iStream.Read(buffer, 0, (int)iStream.Length);//读取到服务的内存中
                    Response.BinaryWrite(buffer);//写入到客户的浏览器中

                    Response.Flush();
                    Response.End();
                    iStream.Close();
                    iStream.Dispose();
                }
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }
        #endregion

        /// <summary>
        /// Returns to the contract list without saving.
        /// </summary>
        protected void linklist_Click(object sender, EventArgs e)
        {
            //返回主页面。
            Response.Redirect("contract.aspx");
        }
    }
}
