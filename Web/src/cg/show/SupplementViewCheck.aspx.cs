/*
 * Shows one supplementary procurement record, keyed by the Iouid query value, together with its
 * application, bid, contract, acceptance and payment data. A reviewer can pass the record or
 * return it, and its attachments are streamed from four folders. Page_Load checks the session and
 * permission, stores the Iouid in lbAppiouid, then calls viewApp, which fills the header and then
 * calls showAppList, viewbid, viewcontract, viewPmCheck, gvshowpay and the check-history query in
 * that order. Every loader writes into the shared dsinfo field, so each one reads its result right
 * after its own call. lbAppiouid, lbFunds, lbCheckState and the gvPay rows set by those loaders
 * are read back later by btSub_Click and btReturnSub_Click.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO;
namespace Web.cg.show
{
    public partial class SupplementCheckView : System.Web.UI.Page
    {
        CG.BLL.CG_Pmcheck pmcheckBLL = new CG.BLL.CG_Pmcheck();
        CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        CG.BLL.CG_Bidlist bidlistBLL = new CG.BLL.CG_Bidlist();
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();
        /// <summary>
        /// Shared query result that each loader overwrites. Callers check strException first and
        /// only then read ds.Tables[0].
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Shared result of update calls. Like dsinfo, it is checked through strException after
        /// every call.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Supplies filemappath(), the root that every download handler prefixes to its own cg
        /// subfolder.
        /// </summary>
        lspublic lspub = new lspublic();
        /// <summary>
        /// Replaced with the session object in Page_Load, btSub_Click and btReturnSub_Click before
        /// its mgid and mgname are used.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        CG.BLL.CG_Pay payBLL = new CG.BLL.CG_Pay();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Data loads only on the first request. Postback handlers that change the record call
            // viewApp themselves to refresh the page.
            if (!this.Page.IsPostBack)
            {
                //判断是否登录
                if (Session["mg"] == null)
                {
                    //不允许通过地址栏访问，跳转到网站首页
                    Response.Redirect("/default.aspx");
                }
                //接收参数  
                mg = (GARTATRO.Model.mg)Session["mg"];
                //判断权限
                dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
                // If the permission query fails, its message is shown as an alert and nothing else
                // loads.
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // Any returned permission row grants access. Zero rows gives the alert and a
                // redirect to application.aspx.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // A missing Iouid and a blank Iouid both end in the same alert and redirect to
                    // Supplement.aspx. Only a non-blank value reaches lbAppiouid.
                    if (Request.QueryString["Iouid"] != null)
                    {
                        if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                        {
                            // From here on, lbAppiouid.Text is the key for every load, update and
                            // redirect on the page.
                            lbAppiouid.Text = Request.QueryString["Iouid"];
                        }
                        else
                        {
                            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                            return;
                        }
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                        return;
                    }
                }
                else
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有查询权限。');window.location.href='application.aspx'</script>");
                    return;
                }
                // This is reached only when the permission and Iouid checks passed, because every
                // failing branch above returns.
                viewApp();
            }
        }
        /// <summary>
        /// 查看项目信息
        /// </summary>
        private void viewApp()
        {
            // The attachment list is cleared first, so reloading after a submit or a return does
            // not add the names a second time.
            tbList.Visible = true;
            BulletedList1.Items.Clear();
            // Only the first returned row is used for the header fields.
            dsinfo = applicationBLL.selectapplication_appiouid(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // With no matching row nothing below runs, so the sections, check list and panels keep
            // whatever state they already had.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = dsinfo.ds.Tables[0];
                lbStaffid.Text = dt.Rows[0]["staffid"].ToString();
                lbStaff.Text = dt.Rows[0]["staff"].ToString();
                lbApplicationdate.Text = dt.Rows[0]["applicationdate"].ToString();
                lbState.Text = dt.Rows[0]["state"].ToString();
                lbTitle.Text = dt.Rows[0]["title"].ToString();
                // The print link carries the same Iouid as a query value.
                hlPrint.NavigateUrl = "applicationprint.aspx?iouid=" + lbAppiouid.Text;
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    // The attachment column holds file names separated by '|'. For example,
                    // "a.pdf|b.docx" gives two list items, and BulletedList1_Click later joins
                    // each one with the cg\application\ folder. Trim removes outer whitespace
                    // only, not spaces around each name.
                    string[] strarr = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < strarr.Length; i++)
                    {
                        BulletedList1.Items.Add(strarr[i]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }
                lbContract.Text = dt.Rows[0]["contract"].ToString();
                lbBid.Text = dt.Rows[0]["bid"].ToString();
                lbMaintenance.Text = dt.Rows[0]["maintenance"].ToString();
                lbInstallment.Text = dt.Rows[0]["installment"].ToString();
                lbPay.Text = dt.Rows[0]["pay"].ToString();
                lbFunds.Text = dt.Rows[0]["funds"].ToString();
                // In state "补录复核" all six action buttons are hidden, so a record already sent on
                // for re-check cannot be edited, submitted or returned again from this page. Any
                // other state shows them all.
                if (dt.Rows[0]["state"].ToString() == "补录复核")
                {
                    btEditBid.Visible = false;
                    btEditContact.Visible = false;
                    btEditPmCheck.Visible = false;
                    btEditPay.Visible = false;
                    btSub.Visible = false;
                    btReturn.Visible = false;
                }
                else
                {
                    btEditBid.Visible = true;
                    btEditContact.Visible = true;
                    btEditPmCheck.Visible = true;
                    btEditPay.Visible = true;
                    btSub.Visible = true;
                    btReturn.Visible = true;
                }
                // These run in this order and each overwrites dsinfo. An error inside one loader
                // only returns from that loader, and the next one still runs.
                showAppList();
                viewbid();
                viewcontract();
                viewPmCheck();
                gvshowpay();
                // The check history for this Iouid comes from the same CgSupplementCheckBLL object
                // that btSub_Click and btReturnSub_Click use to insert entries.
                dsinfo = CgSupplementCheckBLL.selectList(lbAppiouid.Text);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                dtlCheckList.DataSource = dsinfo.ds.Tables[0];
                dtlCheckList.DataBind();
                #region 审核状态设置
                // The review panel is reset to visible and the return-reason panel hidden. After
                // btReturnSub_Click reloads, the reason form therefore closes again.
                Panel1.Visible = true;
                Panel2.Visible = false;
                #endregion
            }
        }
        //附件下载
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            // The file name is the clicked item's text, so the path is the application attachment
            // folder plus that text.
            string folder = lspub.filemappath() + "cg\\application\\";
            string path = folder + BulletedList1.Items[e.Index].Text;
            try
            {
                // IsInFolder resolves the combined path. A name such as "..\x.doc" that lands
                // outside the folder gets the failure alert and is not opened.
                if (!IsInFolder(folder, path))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
                    return;
                }
                string FileExtension = "";
                string strFileName = BulletedList1.Items[e.Index].Text;
                // The extension is taken from the last dot. For example, "plan.v2.PDF" gives
                // ".pdf" after ToLower and maps to application/pdf. A name with no dot leaves
                // ContentType as an empty string.
                int n = strFileName.LastIndexOf(".");
                string ContentType = "";
                //根据扩展名确定文件类型
                if (n >= 0)
                {
                    FileExtension = strFileName.Substring(n).ToLower();
                    // Old and new Office extensions share one type. Unlisted extensions fall back
                    // to application/octet-stream.
                    switch (FileExtension)
                    {
                        case ".doc": ContentType = "application/msword"; break;
                        case ".docx": ContentType = "application/msword"; break;
                        case ".xls": ContentType = "application/ms-excel"; break;
                        case ".xlsx": ContentType = "application/ms-excel"; break;
                        case ".ppt": ContentType = "application/vnd.ms-powerpoint"; break;
                        case ".pptx": ContentType = "application/vnd.ms-powerpoint"; break;
                        case ".pdf": ContentType = "application/pdf"; break;
                        case ".jpg": ContentType = "image/jpeg"; break;
                        case ".gif": ContentType = "image/gif"; break;
                        case ".png": ContentType = "image/png"; break;
                        default: ContentType = "application/octet-stream"; break;
                    }

                }
                //读取文件信息
                using (FileStream iStream = new FileStream(path, FileMode.OpenOrCreate))
                {
                    //清空缓冲区、添加头文件
                    Response.Clear();
                    //是否对外输出缓冲区的数据
                    Response.Buffer = true;
                    //获取和设置输出流的HTTP字符集
                    Response.Charset = "GB2312";
                    // The file name is URL-encoded in the Content-Disposition header so that
                    // non-ASCII names survive the header.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(BulletedList1.Items[e.Index].Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = ContentType;
                    //写入
                    byte[] buffer = new byte[iStream.Length];
                    // The whole file is read into a single buffer sized to the stream length, with
                    // that length cast to int for Read.
                    iStream.Read(buffer, 0, (int)iStream.Length);
                    Response.BinaryWrite(buffer);
                    //输出缓冲区中的数据
                    Response.Flush();
                    // Response.End stops further page processing once the buffered file has been
                    // flushed to the client.
                    Response.End();
                    iStream.Close();
                    iStream.Dispose();
                }
            }
            catch
            {
                // Any exception while resolving, opening or sending the file ends in the same
                // generic failure alert.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }

        /// <summary>
        /// Handles only request-validation errors, such as markup typed into a text box. It writes
        /// a message with a back link and clears the error. Other errors are left for normal
        /// handling.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception exc = Server.GetLastError(); //捕获异常   

            //调用客户端代码显示警告信息
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。" + "<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError(); //清除异常
            }
        }

        /// <summary>
        /// Returns to the review list page without saving anything.
        /// </summary>
        protected void btBack_Click(object sender, EventArgs e)
        {
            Response.Redirect("SupplementCheck.aspx");
        }

        /// <summary>
        /// Both paths are resolved with GetFullPath before comparing, so relative segments like
        /// ".." are collapsed first.
        /// </summary>
        private static bool IsInFolder(string folder, string path)
        {
            // The trailing separator is trimmed and then added back exactly once. For example,
            // folder "D:\f\cg\bid" becomes root "D:\f\cg\bid\", so a sibling "D:\f\cg\bidx\a.doc"
            // does not match as a prefix.
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // The comparison is ordinal and ignores case, which matches Windows path behaviour.
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// 查看批量申请中的项目
        /// </summary>
        private void showAppList()
        {
            double budget = 0;
            dsinfo = applicationBLL.selectApplist(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // With zero rows, lbBudget, gvAppList and plAppList keep their previous values and
            // visibility.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    budget = budget + Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["total"].ToString());
                }
                lbBudget.Text = budget.ToString();
                // The whole DataSet is bound, and the grid shows its first table.
                gvAppList.DataSource = dsinfo.ds;
                gvAppList.DataBind();
                plAppList.Visible = true;
            }
        }
        /// <summary>
        /// Payment rows bound here are read back by btSub_Click through fixed cell positions, so
        /// the grid's column layout must stay in step with that method.
        /// </summary>
        private void gvshowpay()
        {
            dsinfo = payBLL.selectPay(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            gvPay.DataSource = dsinfo.ds;
            gvPay.DataBind();
        }

        /// <summary>
        /// 询价信息
        /// </summary>
        private void viewbid()
        {
            //绑定询价清单
            dsinfo = bidlistBLL.selectBidlist(lbAppiouid.Text);
            // On a query error the bid section is left unfilled, but viewApp still goes on to the
            // contract loader.
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Only the first bid row is displayed.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = dsinfo.ds.Tables[0];
                lbBidagent.Text = dt.Rows[0]["bidagent"].ToString();
                lbContacts.Text = dt.Rows[0]["contacts"].ToString();
                lbBidagenttel.Text = dt.Rows[0]["bidagenttel"].ToString();
                lbBidagentemail.Text = dt.Rows[0]["bidagentemail"].ToString();
                BidTiTle.Text = dt.Rows[0]["bidnoticetitle"].ToString();
                lbBidnoticeid.Text = dt.Rows[0]["bidnoticeid"].ToString();
                // Both bid lists are cleared before refilling so a reload does not duplicate
                // entries. An empty attachment column leaves the list empty.
                blFujian.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    // These names are later joined with the cg\bid\ folder by blFujian_Click.
                    string[] strarr = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < strarr.Length; i++)
                    {
                        blFujian.Items.Add(strarr[i]);
                    }
                }
                lbBidweb.Text = dt.Rows[0]["bidweb"].ToString();
                lbBiddatestar.Text = dt.Rows[0]["biddatestar"].ToString();
                lbBidopendate.Text = dt.Rows[0]["bidopendate"].ToString();
                lbWinbidnoticeid.Text = dt.Rows[0]["winbidnoticeid"].ToString();
                lbWinbider.Text = dt.Rows[0]["winbider"].ToString();
                lbWinbidprice.Text = dt.Rows[0]["winbidprice"].ToString();
                blWinbidnotice.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["winattachment"].ToString()))
                {
                    // Award-notice attachments use the same '|' format and are served from
                    // cg\winbid\ by blWinbidnotice_Click.
                    string[] strarr = dt.Rows[0]["winattachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < strarr.Length; i++)
                    {
                        blWinbidnotice.Items.Add(strarr[i]);
                    }
                }
                lbWinbiddateend.Text = dt.Rows[0]["winbiddateend"].ToString();
            }
        }

        //附件下载
        protected void blFujian_Click(object sender, BulletedListEventArgs e)
        {
            // Same flow as BulletedList1_Click, but files come from the bid attachment folder.
            string folder = lspub.filemappath() + "cg\\bid\\";
            string path = folder + blFujian.Items[e.Index].Text;
            try
            {
                // A path that resolves outside cg\bid\ is refused before any file access.
                if (!IsInFolder(folder, path))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
                    return;
                }
                string FileExtension = "";
                string strFileName = blFujian.Items[e.Index].Text;
                int n = strFileName.LastIndexOf(".");
                string ContentType = "";
                //根据扩展名确定文件类型
                if (n >= 0)
                {
                    FileExtension = strFileName.Substring(n).ToLower();
                    switch (FileExtension)
                    {
                        case ".doc": ContentType = "application/msword"; break;
                        case ".docx": ContentType = "application/msword"; break;
                        case ".xls": ContentType = "application/ms-excel"; break;
                        case ".xlsx": ContentType = "application/ms-excel"; break;
                        case ".ppt": ContentType = "application/vnd.ms-powerpoint"; break;
                        case ".pptx": ContentType = "application/vnd.ms-powerpoint"; break;
                        case ".pdf": ContentType = "application/pdf"; break;
                        case ".jpg": ContentType = "image/jpeg"; break;
                        case ".gif": ContentType = "image/gif"; break;
                        case ".png": ContentType = "image/png"; break;
                        default: ContentType = "application/octet-stream"; break;
                    }

                }
                //读取文件信息
                using (FileStream iStream = new FileStream(path, FileMode.OpenOrCreate))
                {
                    //清空缓冲区、添加头文件
                    Response.Clear();
                    //是否对外输出缓冲区的数据
                    Response.Buffer = true;
                    //获取和设置输出流的HTTP字符集
                    Response.Charset = "GB2312";
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(blFujian.Items[e.Index].Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = ContentType;
                    //写入
                    byte[] buffer = new byte[iStream.Length];
                    iStream.Read(buffer, 0, (int)iStream.Length);
                    Response.BinaryWrite(buffer);
                    //输出缓冲区中的数据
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
        protected void blWinbidnotice_Click(object sender, BulletedListEventArgs e)
        {
            // Same flow again, limited to the cg\winbid\ folder for award-notice attachments.
            string folder = lspub.filemappath() + "cg\\winbid\\";
            string path = folder + blWinbidnotice.Items[e.Index].Text;
            try
            {
                // A path that resolves outside cg\winbid\ is refused before any file access.
                if (!IsInFolder(folder, path))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
                    return;
                }
                string FileExtension = "";
                string strFileName = blWinbidnotice.Items[e.Index].Text;
                int n = strFileName.LastIndexOf(".");
                string ContentType = "";
                //根据扩展名确定文件类型
                if (n >= 0)
                {
                    FileExtension = strFileName.Substring(n).ToLower();
                    switch (FileExtension)
                    {
                        case ".doc": ContentType = "application/msword"; break;
                        case ".docx": ContentType = "application/msword"; break;
                        case ".xls": ContentType = "application/ms-excel"; break;
                        case ".xlsx": ContentType = "application/ms-excel"; break;
                        case ".ppt": ContentType = "application/vnd.ms-powerpoint"; break;
                        case ".pptx": ContentType = "application/vnd.ms-powerpoint"; break;
                        case ".pdf": ContentType = "application/pdf"; break;
                        case ".jpg": ContentType = "image/jpeg"; break;
                        case ".gif": ContentType = "image/gif"; break;
                        case ".png": ContentType = "image/png"; break;
                        default: ContentType = "application/octet-stream"; break;
                    }

                }
                //读取文件信息
                using (FileStream iStream = new FileStream(path, FileMode.OpenOrCreate))
                {
                    //清空缓冲区、添加头文件
                    Response.Clear();
                    //是否对外输出缓冲区的数据
                    Response.Buffer = true;
                    //获取和设置输出流的HTTP字符集
                    Response.Charset = "GB2312";
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(blWinbidnotice.Items[e.Index].Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = ContentType;
                    //写入
                    byte[] buffer = new byte[iStream.Length];
                    iStream.Read(buffer, 0, (int)iStream.Length);
                    Response.BinaryWrite(buffer);
                    //输出缓冲区中的数据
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
        /// <summary>
        /// 供应商合同
        /// </summary>
        private void viewcontract()
        {
            // Only the first contract row is shown. On an error the contract labels keep their
            // previous text.
            dsinfo = contractBLL.selectContract(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {   //合同信息
                DataTable dt = dsinfo.ds.Tables[0];
                lbContractTitle.Text = dt.Rows[0]["conname"].ToString();
                lbOtherid.Text = dt.Rows[0]["conotherid"].ToString();
                lbCompany.Text = dt.Rows[0]["company"].ToString();
                lbCorporate.Text = dt.Rows[0]["corporate"].ToString();
                lbConsigner.Text = dt.Rows[0]["consigner"].ToString();
                lbAddress.Text = dt.Rows[0]["address"].ToString();
                lbTel.Text = dt.Rows[0]["tel"].ToString();
                lbEmail.Text = dt.Rows[0]["email"].ToString();
                lbDepositbank.Text = dt.Rows[0]["depositbank"].ToString();
                lbBankaccount.Text = dt.Rows[0]["bankaccount"].ToString();
                lbBusinesslicense.Text = dt.Rows[0]["businesslicense"].ToString();
                // btSub_Click reads this label: the value "是" makes the contract and application
                // state "验收合格" instead of "合同签订".
                lbCheckState.Text = dt.Rows[0]["checkstate"].ToString();
                BulletedList2.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    // Contract attachments use the same '|' format and are served from cg\ht\ by
                    // blFujianContract_Click.
                    string[] strarr = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < strarr.Length; i++)
                    {
                        BulletedList2.Items.Add(strarr[i]);
                    }
                }
                lbPrice.Text = dt.Rows[0]["price"].ToString();
                lbSignname.Text = dt.Rows[0]["signname"].ToString();
                lbSigndate.Text = dt.Rows[0]["signdate"].ToString();
                lbEnddate.Text = dt.Rows[0]["enddate"].ToString();
            }
        }
        //附件下载
        protected void blFujianContract_Click(object sender, BulletedListEventArgs e)
        {
            // Same download flow, limited to the contract folder cg\ht\.
            string folder = lspub.filemappath() + "cg\\ht\\";
            string path = folder + BulletedList2.Items[e.Index].Text;
            try
            {
                // A path that resolves outside cg\ht\ is refused before any file access.
                if (!IsInFolder(folder, path))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
                    return;
                }
                string FileExtension = "";
                string strFileName = BulletedList2.Items[e.Index].Text;
                int n = strFileName.LastIndexOf(".");
                string ContentType = "";
                //根据扩展名确定文件类型
                if (n >= 0)
                {
                    FileExtension = strFileName.Substring(n).ToLower();
                    switch (FileExtension)
                    {
                        case ".doc": ContentType = "application/msword"; break;
                        case ".docx": ContentType = "application/msword"; break;
                        case ".xls": ContentType = "application/ms-excel"; break;
                        case ".xlsx": ContentType = "application/ms-excel"; break;
                        case ".ppt": ContentType = "application/vnd.ms-powerpoint"; break;
                        case ".pptx": ContentType = "application/vnd.ms-powerpoint"; break;
                        case ".pdf": ContentType = "application/pdf"; break;
                        case ".jpg": ContentType = "image/jpeg"; break;
                        case ".gif": ContentType = "image/gif"; break;
                        case ".png": ContentType = "image/png"; break;
                        default: ContentType = "application/octet-stream"; break;
                    }

                }
                //读取文件信息
                using (FileStream iStream = new FileStream(path, FileMode.OpenOrCreate))
                {
                    //清空缓冲区、添加头文件
                    Response.Clear();
                    //是否对外输出缓冲区的数据
                    Response.Buffer = true;
                    //获取和设置输出流的HTTP字符集
                    Response.Charset = "GB2312";
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(BulletedList2.Items[e.Index].Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = ContentType;
                    //写入
                    byte[] buffer = new byte[iStream.Length];
                    iStream.Read(buffer, 0, (int)iStream.Length);
                    Response.BinaryWrite(buffer);
                    //输出缓冲区中的数据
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
        /// <summary>
        /// 验收
        /// </summary>
        private void viewPmCheck()
        {
            // Acceptance records are bound to GridView1, whose row link text is the file name
            // downloaded by GridView1_SelectedIndexChanging.
            dsinfo = pmcheckBLL.selectpmcheck_iouid(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }
        /// <summary>
        /// The grid's select event is used as the download trigger. The file name is the text of
        /// LinkButton1 in cell 2 of the chosen row.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            LinkButton lk = (LinkButton)GridView1.Rows[e.NewSelectedIndex].Cells[2].FindControl("LinkButton1");
            // If the row has no such link, nothing happens.
            if (lk != null)
            {
                // Files are limited to the acceptance folder cg\pmcheck\.
                string folder = lspub.filemappath() + "cg\\pmcheck\\";
                string path = folder + lk.Text;
                try
                {
                    // A path that resolves outside cg\pmcheck\ is refused before any file access.
                    if (!IsInFolder(folder, path))
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
                        return;
                    }
                    string FileExtension = "";
                    string strFileName = lk.Text;
                    int n = strFileName.LastIndexOf(".");
                    string ContentType = "";
                    //根据扩展名确定文件类型
                    if (n >= 0)
                    {
                        FileExtension = strFileName.Substring(n).ToLower();
                        switch (FileExtension)
                        {
                            case ".doc": ContentType = "application/msword"; break;
                            case ".docx": ContentType = "application/msword"; break;
                            case ".xls": ContentType = "application/ms-excel"; break;
                            case ".xlsx": ContentType = "application/ms-excel"; break;
                            case ".ppt": ContentType = "application/vnd.ms-powerpoint"; break;
                            case ".pptx": ContentType = "application/vnd.ms-powerpoint"; break;
                            case ".pdf": ContentType = "application/pdf"; break;
                            case ".jpg": ContentType = "image/jpeg"; break;
                            case ".gif": ContentType = "image/gif"; break;
                            case ".png": ContentType = "image/png"; break;
                            default: ContentType = "application/octet-stream"; break;
                        }
                    }
                    //读取文件信息
                    using (FileStream iStream = new FileStream(path, FileMode.OpenOrCreate))
                    {
                        //清空缓冲区、添加头文件
                        Response.Clear();
                        //是否对外输出缓冲区的数据
                        Response.Buffer = true;
                        //获取和设置输出流的HTTP字符集
                        Response.Charset = "GB2312";
                        Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(lk.Text));
                        Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                        Response.ContentType = ContentType;
                        //写入
                        byte[] buffer = new byte[iStream.Length];
                        iStream.Read(buffer, 0, (int)iStream.Length);
                        Response.BinaryWrite(buffer);
                        //输出缓冲区中的数据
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
        }
        /// <summary>
        /// One handler serves four edit buttons and dispatches on the sender's ID. Each case
        /// redirects to the matching edit page with the current Iouid. An unlisted ID does nothing.
        /// </summary>
        protected void btEdit_Click(object sender, EventArgs e)
        {
            Button bt = (Button)sender;
            if (bt != null)
            {
                switch (bt.ID)
                {
                    case "btEditBid":
                        //修改询价信息
                        Response.Redirect("SupplementBid.aspx?Iouid=" + lbAppiouid.Text);
                        break;
                    case "btEditContact":
                        //修改合同信息
                        Response.Redirect("SupplementContract.aspx?Iouid=" + lbAppiouid.Text);
                        break;
                    case "btEditPmCheck":
                        //修改验收信息
                        Response.Redirect("SupplementPmcheckapp.aspx?Iouid=" + lbAppiouid.Text);
                        break;
                    case "btEditPay":
                        //修改付款信息
                        Response.Redirect("SupplementPay.aspx?Iouid=" + lbAppiouid.Text);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Pass action. The funds label decides the path: "专项支付" moves the record to re-check, and
        /// anything else completes it. Each step returns on its first error, so updates already
        /// made stay applied and later ones are skipped.
        /// </summary>
        protected void btSub_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // This value is also the state written to every payment row below. It stays "补录复核" on
            // the first branch and becomes "完成" on the second.
            string state = "补录复核";
            // lbFunds was filled by viewApp. Only the exact text "专项支付" takes this branch.
            if (lbFunds.Text == "专项支付")
            {
                //状态修改至补录复核
                trinfo = applicationBLL.UpdateApplicationIouid(lbAppiouid.Text, state);
                // If moving the application to "补录复核" fails, no history entry is written and no
                // payment row changes.
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                //状态记录
                trinfo = CgSupplementCheckBLL.ins(lbAppiouid.Text, mg.mgid, mg.mgname, "审核人员", "申请复核", "");
                // The history entry records the current mg id and name with the fixed action text
                // "申请复核" and an empty reason.
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
            else
            {
                // Completing the record changes bid, contract and application state in that order,
                // then writes history.
                state = "完成";
                //修改询价清单状态为签订合同
                trinfo = bidlistBLL.updateBidlist(lbAppiouid.Text, "签订合同");
                // On a bid update error, contract, application and payments are left unchanged.
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                //修改合同信息状态
                string constate = "合同签订";
                // For example, lbCheckState "是" gives "验收合格"; any other text, including empty,
                // gives "合同签订".
                if (lbCheckState.Text == "是")
                {
                    constate = "验收合格";
                }
                trinfo = contractBLL.updatecontract(lbAppiouid.Text, constate);
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                //修改采购申请状态
                trinfo = applicationBLL.UpdateApplicationIouid(lbAppiouid.Text, constate);
                // The application receives the same state as the contract, not "完成". "完成" is used
                // only for the payment rows.
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                //状态记录
                trinfo = CgSupplementCheckBLL.ins(lbAppiouid.Text, mg.mgid, mg.mgname, "审核人员", "审核通过", "");
                // The history entry uses the action text "审核通过" and an empty reason.
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
            // Each gvPay row is updated with the state chosen above. Cell 0 supplies the key, cell
            // 9 a date, and cells 7 and 8 numbers. Text that cannot be converted throws, and an
            // error on one row skips the rows after it.
            for (int i = 0; i < gvPay.Rows.Count; i++)
            {
                trinfo = payBLL.updatepay(gvPay.Rows[i].Cells[0].Text, state, Convert.ToDateTime(gvPay.Rows[i].Cells[9].Text), Convert.ToDouble(gvPay.Rows[i].Cells[7].Text), Convert.ToDouble(gvPay.Rows[i].Cells[8].Text), "补录", mg.mgid, mg.mgname, DateTime.Now, DateTime.Now);
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
            // Reloading rereads the new state. After "补录复核" all action buttons are hidden, and
            // after completion they show again.
            viewApp();
        }

        /// <summary>
        /// Only swaps panels to reveal the return-reason form. No data changes until
        /// btReturnSub_Click.
        /// </summary>
        protected void btReturn_Click(object sender, EventArgs e)
        {
            Panel1.Visible = false;
            Panel2.Visible = true;
        }

        /// <summary>
        /// Return action. It requires a non-blank reason of at most 200 characters, sets the
        /// application to "补录退回", records the reason in history and reloads.
        /// </summary>
        protected void btReturnSub_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            //检测校验
            if (string.IsNullOrWhiteSpace(tbRetrun.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写退回原因。')</script>");
                return;
            }
            else
            {
                // Length is measured on the untrimmed text. For example, 199 characters plus two
                // trailing spaces is 201 and is rejected, even though the stored reason is
                // trimmed.
                if (tbRetrun.Text.Length > 200)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('退回原因限定200字以内。')</script>");
                    return;
                }
            }
            //修改状态
            trinfo = applicationBLL.UpdateApplicationIouid(lbAppiouid.Text, "补录退回");
            // If the state update fails, no history entry is written.
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            //状态记录
            trinfo = CgSupplementCheckBLL.ins(lbAppiouid.Text, mg.mgid, mg.mgname, "审核人员", "退回修改", tbRetrun.Text.Trim());
            // The history entry carries "退回修改" and the trimmed reason.
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // Reloading resets the panels, so the reason form hides and the review panel shows
            // again.
            viewApp();
        }
        /// <summary>
        /// Check-history object used by viewApp to list entries and by both submit handlers to
        /// insert one entry per action.
        /// </summary>
        CG.BLL.CgSupplementCheck CgSupplementCheckBLL = new CG.BLL.CgSupplementCheck();
    }
}
