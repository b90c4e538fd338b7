/*
 * Shows, read-only, the contracts that selectContractCheck returns for the session user, plus the
 * full details and review chain of one chosen contract. gvshow binds the list on the first
 * request. dlShow_ItemCommand hides the list, fills the detail labels and attachment list in
 * plList, and binds the review steps into dlCheck, whose ItemDataBound renders each step.
 * blFujian_Click streams a chosen attachment from the contract attachment folder, and btBack_Click
 * clears the details and shows the list again.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;

namespace Web.m.cg
{
    public partial class contractchecksearch : System.Web.UI.Page
    {
        CG.BLL.CG_System cgsystemBLL = new CG.BLL.CG_System();
        /// <summary>
        /// Each query writes its result here, including the check query in dlShow_ItemCommand, so
        /// each call overwrites the last result.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        CG.BLL.CG_Check checkBLL = new CG.BLL.CG_Check();
        protected void Page_Load(object sender, EventArgs e)
        {
            // The list is bound only on the first request; later postbacks keep it through view
            // state.
            if (!this.Page.IsPostBack)
            {
                gvshow();
            }
        }

        /// <summary>
        /// 查询审核合同
        /// </summary>
        private void gvshow()
        {
            // A request with no session user is sent to the mobile entry page.
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // No permission rows are read here; the list comes straight from selectContractCheck
            // for the user's id.
            dsinfo = contractBLL.selectContractCheck(mg.mgid);

            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                // An error returns before the visibility switch, so both panels keep their
                // previous state.
                return;
            }
            dlShow.DataSource = dsinfo.ds;
            dlShow.DataBind();
            dlShow.Visible = true;
            plList.Visible = false;
        }
        protected void dlShow_ItemCommand(object source, DataListCommandEventArgs e)
        {
            dlShow.Visible = false;
            plList.Visible = true;
            // The id from the clicked item's lbAppiouid label is used for the query, then replaced
            // by the row's conid after the contract loads.
            lbid.Text = ((Label)e.Item.FindControl("lbAppiouid")).Text;
            dsinfo = contractBLL.selectContract(lbid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Only the first row fills the labels; with no rows, the detail panel shows whatever
            // values it held before and no review chain.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = dsinfo.ds.Tables[0];
                lbid.Text = dt.Rows[0]["conid"].ToString();
                lbTitle.Text = dt.Rows[0]["conname"].ToString();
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
                // The list is cleared first so that no attachments from an earlier contract
                // remain. The column holds '|'-separated file names, so "a.doc|b.pdf" gives two
                // items.
                blFujian.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    string[] strFujian = dt.Rows[0]["attachment"].ToString().Trim().Split(new char[] { '|' });
                    for (int ii = 0; ii < strFujian.Length; ii++)
                    {
                        this.blFujian.Items.Add(strFujian[ii]);
                    }
                }
                lbPrice.Text = dt.Rows[0]["price"].ToString();
                lbSignname.Text = dt.Rows[0]["signname"].ToString();
                lbSigndate.Text = dt.Rows[0]["signdate"].ToString();
                lbEnddate.Text = dt.Rows[0]["enddate"].ToString();
                lbState.Text = dt.Rows[0]["state"].ToString();
                lbManager.Text = dt.Rows[0]["managerid"].ToString();
                lbManagername.Text = dt.Rows[0]["managername"].ToString();
                lbManagertime.Text = dt.Rows[0]["managerdate"].ToString();

                // The review steps are looked up by the conid now in lbid, using the contract
                // category string.
                dsinfo = checkBLL.selectCheck(lbid.Text, "合同");
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // The count is stored before DataBind because dlCheck_ItemDataBound compares each
                // row index with it.
                lbCheckerCount.Text = dsinfo.ds.Tables[0].Rows.Count.ToString();
                dlCheck.DataSource = dsinfo.ds;
                dlCheck.DataBind();
            }
        }
        /// <summary>
        /// The list is not queried again; dlShow is just made visible with its view-state contents.
        /// </summary>
        protected void btBack_Click(object sender, EventArgs e)
        {
            dlShow.Visible = true;
            plList.Visible = false;
            lbid.Text = "";
            lbTitle.Text = "";
            lbOtherid.Text = "";
            lbCompany.Text = "";
            lbCorporate.Text = "";
            lbConsigner.Text = "";
            lbAddress.Text = "";
            lbTel.Text = "";
            lbEmail.Text = "";
            lbDepositbank.Text = "";
            lbBankaccount.Text = "";
            lbBusinesslicense.Text = "";
            // Clearing blFujian keeps the old file names from staying clickable after the return
            // to the list.
            blFujian.Items.Clear();
            lbPrice.Text = "";
            lbSignname.Text = "";
            lbSigndate.Text = "";
            lbEnddate.Text = "";
            lbState.Text = "";
            lbManager.Text = "";
            lbManagername.Text = "";
            lbManagertime.Text = "";
            // Binding a null source creates no rows, so dlCheck_ItemDataBound does not run.
            dlCheck.DataSource = null;
            dlCheck.DataBind();
        }
        /// <summary>
        /// True when path resolves inside folder. GetFullPath resolves ".." segments, and the added
        /// trailing separator keeps a folder ending in ht from matching a sibling folder such as
        /// ht2. Case is ignored.
        /// </summary>
        private static bool IsInFolder(string folder, string path)
        {
            string fullFolder = Path.GetFullPath(folder);
            if (!fullFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                fullFolder += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }

        protected void blFujian_Click(object sender, BulletedListEventArgs e)
        {
            // The clicked item's text is used as a file name in the cg\ht\ subfolder of the path
            // that filemappath returns.
            string folder = lspub.filemappath() + "cg\\ht\\";
            string filename = folder + blFujian.Items[e.Index].Text;



            try
            {
                // A name that resolves outside the attachment folder gets the failure alert
                // without any file being opened.
                if (!IsInFolder(folder, filename))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
                    return;
                }
                // 表示要对文件进行读取操作
                string extintion = "";
                string strTemp = blFujian.Items[e.Index].Text;
                // The extension is taken from the last dot and lowercased, so "Scan.JPG" maps to
                // image/jpeg. A name without a dot skips the switch entirely, including its
                // octet-stream default.
                int i = strTemp.LastIndexOf(".");
                string strContentType = "";
                if (i >= 0)
                {
                    extintion = strTemp.Substring(i).ToLower();
                    switch (extintion)
                    {
                        case ".doc":
                            strContentType = "application/msword";
                            break;
                        case ".docx":
                            strContentType = "application/msword";
                            break;
                        case ".xls":
                            strContentType = "application/ms-excel";
                            break;
                        case ".xlsx":
                            strContentType = "application/ms-excel";
                            break;
                        case ".ppt":
                            strContentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            strContentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            strContentType = "application/pdf";
                            break;
                        //other content type mapping
                        case ".jpg":
                            strContentType = "image/jpeg";
                            break;
                        case ".gif":
                            strContentType = "image/gif";
                            break;
                        case ".png":
                            strContentType = "image/png";
                            break;
                        default:
                            strContentType = "application/octet-stream";
                            break;
                    }
                }
                // The whole file is loaded into a single buffer sized from its length. The
                // response is cleared first so that only the file bytes are sent, and the file
                // name is URL-encoded for the Content-Disposition header.
                using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
                {
                    // 清空缓冲流
                    Response.Clear();
                    // 定义缓冲流
                    Response.Buffer = true;
                    // 定义文件输出字符集
                    Response.Charset = "GB2312";
                    // 下载
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + System.Web.HttpUtility.UrlEncode(blFujian.Items[e.Index].Text));
                    // 指定文件输出格式
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    // 定义按字节输出
                    Response.ContentType = strContentType;
                    // 设置输出流
                    byte[] bytes = new byte[(int)fs.Length];
                    // 建议写入字节
                    fs.Read(bytes, 0, (int)fs.Length);
                    Response.BinaryWrite(bytes);

                    Response.Flush();
                    // Response.End stops the request so no page markup follows the file.
                    Response.End();
                    fs.Close();
                    fs.Dispose();
                }

            }
            catch
            {
                // A missing or unreadable file leads to the download failure alert.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }

        /// <summary>
        /// Called for each review step, in query order, while dlCheck binds in dlShow_ItemCommand.
        /// </summary>
        protected void dlCheck_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            string strStep = "";
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            Image Image1 = (Image)e.Item.FindControl("Image1");
            Image Image2 = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");

            // Reset for each row so that only the last decided row can show the closing image and
            // the finished panel.
            Image2.ImageUrl = "";
            plCheckOver.Visible = false;

            // Decided steps show the reviewer, the decision, an optional note and the time;
            // pending steps show a waiting message.
            if (!string.IsNullOrWhiteSpace(lbcheckdecided.Text))
            {
                strStep = lbcheckername.Text + "审核：" + lbcheckdecided.Text + "，";
                if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                {
                    strStep = strStep + "审核留言：" + lbchecknote.Text + " ";
                }
                strStep = strStep + "审核时间：" + lbchecktime.Text;
                // Rows after the first get a connector to the step before: a solid image when
                // decided, a dotted one when pending.
                if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/shixian.png"; }
                // With four steps the count is "4", so only ItemIndex 3 matches, and the chain is
                // shown as finished only if that step has a decision.
                if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text) - 1)
                {
                    Image2.ImageUrl = "/css/images/shixian.png";
                    plCheckOver.Visible = true;
                }
            }
            else
            {
                strStep = "等待" + lbcheckername.Text + "审核";
                if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/xuxian.png"; }

            }
            lbShow.Text = strStep;
        }
    }
}
