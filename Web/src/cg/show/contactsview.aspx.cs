/*
 * Shows one contract record, chosen by the iouid query value, with its attachments and its chain
 * of review steps. On the first request viewbid loads the contract through CG_Contract, encodes
 * its columns into labels and fills the attachment list. It then loads the review rows through
 * CG_Check for the same key, stores their count in lbCheckerCount and binds them to dlCheck.
 * dlCheck_ItemDataBound turns each bound row into a status line and picks connector images, using
 * the stored count to spot the last step. The count must therefore be set before DataBind.
 * Clicking an attachment streams it from the cg\ht folder under the lspublic storage root.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CG.BLL;
using System.Data;
using System.Text;
using System.IO;

namespace Web.cg.show
{
    public partial class contactsview : System.Web.UI.Page
    {
        /// <summary>
        /// Looks up the contract row by iouid.
        /// </summary>
        CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();

        /// <summary>
        /// Looks up the review rows for the same iouid.
        /// </summary>
        CG.BLL.CG_Check checkBLL = new CG.BLL.CG_Check();

        /// <summary>
        /// Holds the contract result first and the review result afterwards; a non-null
        /// strException marks a failed query.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();

        lspublic lspub = new lspublic();

        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();


        protected void Page_Load(object sender, EventArgs e)
        {
            // Skipped on postback, so a click on the attachment list does not rebuild the list it
            // indexes into.
            if (!Page.IsPostBack)
            {
                viewbid();
            }

        }

        private void viewbid()
        {
            if (Request.QueryString["iouid"] != null)
            {
                dsinfo = contractBLL.selectContract(Request.QueryString["iouid"]);
                // The message is encoded so it cannot end the quoted alert argument early.
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(
                         this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }

                // Only row 0 is displayed; with no row, no labels are set and the review list is
                // not loaded.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    DataTable dt = dsinfo.ds.Tables[0];
                    // Every value is HTML-encoded because Label text is rendered as markup.
                    lbid.Text = HttpUtility.HtmlEncode(dt.Rows[0]["conid"].ToString());
                    lbTitle.Text = HttpUtility.HtmlEncode(dt.Rows[0]["conname"].ToString());
                    lbOtherid.Text = HttpUtility.HtmlEncode(dt.Rows[0]["conotherid"].ToString());
                    lbCompany.Text = HttpUtility.HtmlEncode(dt.Rows[0]["company"].ToString());
                    lbCorporate.Text = HttpUtility.HtmlEncode(dt.Rows[0]["corporate"].ToString());
                    lbConsigner.Text = HttpUtility.HtmlEncode(dt.Rows[0]["consigner"].ToString());
                    lbAddress.Text = HttpUtility.HtmlEncode(dt.Rows[0]["address"].ToString());
                    lbTel.Text = HttpUtility.HtmlEncode(dt.Rows[0]["tel"].ToString());
                    lbEmail.Text = HttpUtility.HtmlEncode(dt.Rows[0]["email"].ToString());
                    lbDepositbank.Text = HttpUtility.HtmlEncode(dt.Rows[0]["depositbank"].ToString());
                    lbBankaccount.Text = HttpUtility.HtmlEncode(dt.Rows[0]["bankaccount"].ToString());
                    lbBusinesslicense.Text = HttpUtility.HtmlEncode(dt.Rows[0]["businesslicense"].ToString());
                    blFujian.Items.Clear();
                    // Pipe-separated file names, e.g. "deal.pdf|scan.jpg", give two items; each
                    // item's text later serves as the download name.
                    if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                    {
                        var fjs = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                        for (int i = 0; i < fjs.Length; i++)
                        {
                            blFujian.Items.Add(fjs[i]);
                        }
                    }
                    lbPrice.Text = HttpUtility.HtmlEncode(dt.Rows[0]["price"].ToString());
                    lbSignname.Text = HttpUtility.HtmlEncode(dt.Rows[0]["signname"].ToString());
                    lbSigndate.Text = HttpUtility.HtmlEncode(dt.Rows[0]["signdate"].ToString());
                    lbEnddate.Text = HttpUtility.HtmlEncode(dt.Rows[0]["enddate"].ToString());
                    lbState.Text = HttpUtility.HtmlEncode(dt.Rows[0]["state"].ToString());
                    lbManager.Text = HttpUtility.HtmlEncode(dt.Rows[0]["managerid"].ToString());
                    lbManagername.Text = HttpUtility.HtmlEncode(dt.Rows[0]["managername"].ToString());
                    lbManagertime.Text = HttpUtility.HtmlEncode(dt.Rows[0]["managerdate"].ToString());

                    // Reuses dsinfo, since the contract row has already been copied into labels.
                    // The second argument is a fixed category string passed to the lookup.
                    dsinfo = checkBLL.selectCheck(Request.QueryString["iouid"], "合同");
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(
                             this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                        return;
                    }
                    // Must be set before DataBind, because dlCheck_ItemDataBound reads this label
                    // to find the last row; e.g. a count of 3 makes index 2 the last.
                    lbCheckerCount.Text = dsinfo.ds.Tables[0].Rows.Count.ToString();
                    dlCheck.DataSource = dsinfo.ds;
                    dlCheck.DataBind();
                }

            }

        }

        /// <summary>
        /// Downloads the clicked attachment from the cg\ht folder, with the same steps as the
        /// handlers in bidview.
        /// </summary>
        protected void blFujian_Click(object sender, BulletedListEventArgs e)
        {
            string mapurl = lspub.filemappath() + "cg\\ht\\" + blFujian.Items[e.Index].Text;
            try
            {
                string strExt = "";
                string strfj = blFujian.Items[e.Index].Text;
                // The extension runs from the last dot on, lowercased; e.g. "Deal.DOCX" gives
                // ".docx" and application/msword. Anything unlisted gets application/octet-stream,
                // and a name with no dot leaves the type empty.
                int i = strfj.LastIndexOf(".");
                string strContentType = "";
                if (i >= 0)
                {
                    strExt = strfj.Substring(i).ToLower();
                    switch (strExt)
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

                // Clears buffered output and names the file in Content-Disposition with a
                // URL-encoded name. It then sends the whole file from one buffer, and Response.End
                // stops the page from rendering after it.
                using (FileStream fs = new FileStream(mapurl, FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(blFujian.Items[e.Index].Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");  //设置输出流为简体中文
                    Response.ContentType = strContentType;
                    byte[] bytes = new byte[fs.Length];//需要读入的字节长度，就是文件的大小
                    fs.Read(bytes, 0, (int)fs.Length);
                    Response.BinaryWrite(bytes);
                    Response.Flush();
                    Response.End();
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch
            {
                // Any failure while opening or sending the file shows a fixed alert.
                Page.ClientScript.RegisterStartupScript(
                this.GetType(), "", "<script>alert('下载失败。')</script>");
            }

        }

        /// <summary>
        /// Runs once per review row as dlCheck binds. It reads the row's values from labels the
        /// item template has already filled and writes a combined status line to lbShow.
        /// </summary>
        protected void dlCheck_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            string checkstr = "";
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            Image Image1 = (Image)e.Item.FindControl("Image1");
            Image Image2 = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            // Reset for each item so the end image and the finished panel appear only where the
            // checks below set them.
            Image2.ImageUrl = "";
            plCheckOver.Visible = false;
            // A non-blank decision means this step is done; e.g. checker X, decision D, empty note
            // and time T give "X审核：D，审核时间：T".
            if (!string.IsNullOrWhiteSpace(lbcheckdecided.Text))
            {
                checkstr = HttpUtility.HtmlEncode(lbcheckername.Text) + "审核：" + HttpUtility.HtmlEncode(lbcheckdecided.Text) + "，";
                if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                {
                    // The note part is added only when a note exists, followed by a space before
                    // the time.
                    checkstr += "审核留言：" + HttpUtility.HtmlEncode(lbchecknote.Text) + " ";
                }
                checkstr += "审核时间：" + HttpUtility.HtmlEncode(lbchecktime.Text);
                // Rows after the first get a connector image above them; the first row has none.
                if (e.Item.ItemIndex > 0)
                {
                    Image1.ImageUrl = "/css/images/shixian.png";
                }
                // Only a decided last row (index count − 1) gets the closing image and the
                // finished panel; a pending last row shows neither.
                if (e.Item.ItemIndex == (Convert.ToInt16(lbCheckerCount.Text)-1))
                {
                    Image2.ImageUrl = "/css/images/shixian.png";
                    plCheckOver.Visible = true;
                }
            }
            else
            {
                // A blank decision means the step is still waiting on this checker, and a
                // different connector image marks it.
                checkstr = "等待" + HttpUtility.HtmlEncode(lbcheckername.Text) + "审核";
                if (e.Item.ItemIndex > 0)
                {
                    Image1.ImageUrl = "/css/images/xuxian.png";
                }
            }
            // Each part was encoded as it was joined, so the combined text can go into lbShow as
            // is.
            lbShow.Text = checkstr;

        }
    }
}
