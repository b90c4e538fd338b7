/*
 * Shows one bid record, chosen by the iouid query value, as read-only labels and lets the user
 * download its attachments. On the first request Page_Load calls viewbid. viewbid asks CG_Bidlist
 * for the record, HTML-encodes each column into a label and fills two bulleted lists from
 * pipe-separated attachment columns. Clicking a list entry posts back to blFujian_Click or
 * blWinbidnotice_Click. Each handler takes the file name from the clicked item and joins it to the
 * lspublic storage root plus a fixed subfolder. It then picks a content type from the extension
 * and streams the file as an attachment. Load errors reach the user as a JavaScript alert.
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
    public partial class bidview : System.Web.UI.Page
    {
        /// <summary>
        /// Business-layer object that looks up a bid record by its iouid key.
        /// </summary>
        CG.BLL.CG_Bidlist bidlistBLL = new CG.BLL.CG_Bidlist();

        /// <summary>
        /// Result of the lookup, replaced by viewbid; a non-null strException means the query
        /// failed and ds should not be read.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();

        /// <summary>
        /// Supplies filemappath(), the root folder to which the download handlers append a
        /// subfolder and the file name.
        /// </summary>
        lspublic lspub = new lspublic();

        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Fill the page only on the first request. List clicks are postbacks, and rerunning
            // viewbid then would clear and refill the lists that the click handlers index into.
            if (!Page.IsPostBack)
            {
                viewbid();
            }

        }

        private void viewbid()
        {
            // Without an iouid value nothing is queried and the labels stay empty.
            if (Request.QueryString["iouid"] != null)
            {
                dsinfo = bidlistBLL.selectBidlist(Request.QueryString["iouid"]);
                if (dsinfo.strException != null)
                {
                    // JavaScriptStringEncode escapes quotes and control characters so the message
                    // stays inside the single-quoted alert argument.
                    Page.ClientScript.RegisterStartupScript(
                         this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }
              
                // Only the first row is shown; an empty table leaves the page blank without an
                // alert.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {

                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(
                             this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                        return;
                    }

                    DataTable dt = dsinfo.ds.Tables[0];
                    // Label.Text is written into the page as raw HTML, so each database value is
                    // HTML-encoded first.
                    lbBidid.Text = HttpUtility.HtmlEncode(dt.Rows[0]["bidid"].ToString());
                    lbBidagent.Text = HttpUtility.HtmlEncode(dt.Rows[0]["bidagent"].ToString());
                    lbContacts.Text = HttpUtility.HtmlEncode(dt.Rows[0]["contacts"].ToString());
                    lbBidagenttel.Text = HttpUtility.HtmlEncode(dt.Rows[0]["bidagenttel"].ToString());
                    lbBidagentemail.Text = HttpUtility.HtmlEncode(dt.Rows[0]["bidagentemail"].ToString());
                    lbTitle.Text = HttpUtility.HtmlEncode(dt.Rows[0]["bidnoticetitle"].ToString());
                    // The second title label is the same encoded title followed by a fixed suffix.
                    lbTitle1.Text = HttpUtility.HtmlEncode(dt.Rows[0]["bidnoticetitle"].ToString()) + "招标信息";
                    lbBidnoticeid.Text = HttpUtility.HtmlEncode(dt.Rows[0]["bidnoticeid"].ToString());
                    blFujian.Items.Clear();
                    // Attachment names are stored as one pipe-separated string; e.g.
                    // "plan.doc|map.png" becomes two list items. Trim applies to the whole string
                    // only, and Split keeps empty pieces, so "a.doc||b.pdf" yields an empty middle
                    // item.
                    if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                    {
                        var fjs = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                        for (int i = 0; i < fjs.Length; i++)
                        {
                            // The item text is the bare file name; the click handler later uses it
                            // both as the path tail and as the download name.
                            blFujian.Items.Add(fjs[i]);
                        }
                    }
                    lbBidweb.Text = HttpUtility.HtmlEncode(dt.Rows[0]["bidweb"].ToString());
                    lbBiddatestar.Text = HttpUtility.HtmlEncode(dt.Rows[0]["biddatestar"].ToString());
                    lbBidopendate.Text = HttpUtility.HtmlEncode(dt.Rows[0]["bidopendate"].ToString());
                    lbWinbidnoticeid.Text = HttpUtility.HtmlEncode(dt.Rows[0]["winbidnoticeid"].ToString());
                    lbWinbider.Text = HttpUtility.HtmlEncode(dt.Rows[0]["winbider"].ToString());
                    lbWinbidprice.Text = HttpUtility.HtmlEncode(dt.Rows[0]["winbidprice"].ToString());
                    // Winning-bid attachments use the same pipe-separated format but are
                    // downloaded from a different subfolder.
                    blWinbidnotice.Items.Clear();
                    if (!string.IsNullOrWhiteSpace(dt.Rows[0]["winattachment"].ToString()))
                    {
                        var fjs = dt.Rows[0]["winattachment"].ToString().Trim().Split('|');
                        for (int i = 0; i < fjs.Length; i++)
                        {
                            blWinbidnotice.Items.Add(fjs[i]);
                        }
                    }
                    lbWinbiddateend.Text = HttpUtility.HtmlEncode(dt.Rows[0]["winbiddateend"].ToString());
                    lbState.Text = HttpUtility.HtmlEncode(dt.Rows[0]["state"].ToString());
                    lbManager.Text = HttpUtility.HtmlEncode(dt.Rows[0]["manager"].ToString());
                    lbManagername.Text = HttpUtility.HtmlEncode(dt.Rows[0]["managername"].ToString());
                    lbManagertime.Text = HttpUtility.HtmlEncode(dt.Rows[0]["managertime"].ToString());
                    
                }

            }

        }

        /// <summary>
        /// Downloads the clicked bid attachment. e.Index selects the list item, whose text is the
        /// file name below the cg\bid folder.
        /// </summary>
        protected void blFujian_Click(object sender, BulletedListEventArgs e)
        {
            string mapurl = lspub.filemappath() + "cg\\bid\\" + blFujian.Items[e.Index].Text;
            try
            {
                string strExt = "";
                string strfj = blFujian.Items[e.Index].Text;
                // The extension is the text from the last dot on, lowercased, so
                // "Report.Final.PDF" gives ".pdf" and "application/pdf". Unlisted extensions get
                // application/octet-stream; a name with no dot leaves the content type empty.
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

                using (FileStream fs = new FileStream(mapurl, FileMode.OpenOrCreate))
                {
                    // Clear drops any page markup already buffered, so the response body holds
                    // only the file bytes.
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The name is URL-encoded so non-ASCII characters can be carried in the
                    // header; "attachment" asks the browser to save the file rather than display
                    // it.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(blFujian.Items[e.Index].Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");  //设置输出流为简体中文
                    Response.ContentType = strContentType;
                    // The whole file is read into memory in one buffer sized by its length before
                    // being written out.
                    byte[] bytes = new byte[fs.Length];//需要读入的字节长度，就是文件的大小
                    fs.Read(bytes, 0, (int)fs.Length);
                    Response.BinaryWrite(bytes);
                    Response.Flush();
                    // Response.End finishes the request here, so no page markup follows the file;
                    // the using block still disposes the stream as control leaves it.
                    Response.End();
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch
            {
                // Any failure while opening or sending the file shows a fixed alert instead of an
                // error page.
                Page.ClientScript.RegisterStartupScript(
                this.GetType(), "", "<script>alert('下载失败。')</script>");
            }

        }

        /// <summary>
        /// Same download steps as blFujian_Click, but for winning-bid attachments stored under
        /// cg\winbid.
        /// </summary>
        protected void blWinbidnotice_Click(object sender, BulletedListEventArgs e)
        {
            string mapurl = lspub.filemappath() + "cg\\winbid\\" + blWinbidnotice.Items[e.Index].Text;
            try
            {
                string strExt = "";
                string strfj = blWinbidnotice.Items[e.Index].Text;
                // This extension lookup matches the one in blFujian_Click; keep both tables in
                // step when adding types.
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

                using (FileStream fs = new FileStream(mapurl, FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(blWinbidnotice.Items[e.Index].Text));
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
                Page.ClientScript.RegisterStartupScript(
                this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }
                
    }
}
