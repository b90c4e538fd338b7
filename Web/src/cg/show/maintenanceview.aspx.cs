/*
 * Shows the maintenance details for the iouid in the query string and lets the user read one
 * detail and download its attachments. On first load viewbid binds the detail list; selecting a
 * row looks up that detail by the key in its hidden first cell and fills the notice table with
 * title, HTML-decoded contents and attachment names. Clicking a name streams that file from the
 * application folder under lspub.filemappath() as a download. The page checks no session, and
 * dsinfo is shared by both queries.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Text;

namespace Web.cg.show
{
    public partial class maintenanceview : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {

                viewbid();
            }
        }
        #region 通知预览信息
        private void viewbid()
        {
            // Without an iouid parameter nothing is bound and the grid stays empty.
            if (Request.QueryString["iouid"] != null)
            {
                dsinfo = MaintenancedetailsBLL.selectMaintenancedetails(Request.QueryString["iouid"]);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();
            }

        }
        #endregion
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cell 0 is hidden per cell in GridView1_RowCreated, yet its text still carries the
            // detail key read here.
            string maintenanceiouid = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            dsinfo = MaintenancedetailsBLL.selectMaintenancedetails_id(maintenanceiouid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                table_NoticeView.Visible = true;
                // Cleared first so names from a previously viewed detail don't accumulate.
                BulletedList1.Items.Clear();
                DataTable dt = dsinfo.ds.Tables[0];
                viewbiaoti.InnerHtml = dt.Rows[0]["title"].ToString();
                // Contents are stored HTML-encoded and decoded here so they render as markup
                // inside the div.
                viewneirong.InnerHtml = Server.HtmlDecode(dt.Rows[0]["contents"].ToString());
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    // Attachment names are pipe-separated; for example "a.pdf|b.doc" yields two
                    // list items, and a trailing pipe would add an empty one.
                    string[] afirr = dt.Rows[0]["attachment"].ToString().Trim().Split(new char[] { '|' });
                    for (int i2 = 0; i2 < afirr.Length; i2++)
                    {
                        BulletedList1.Items.Add(afirr[i2]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }

            }
            else
            {
                table_NoticeView.Visible = false;
            }
        }
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        CG.BLL.CG_Maintenance maintenanceBLL = new CG.BLL.CG_Maintenance();
        CG.BLL.CG_Maintenancedetails MaintenancedetailsBLL = new CG.BLL.CG_Maintenancedetails();
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            // The list item's text is both the file name under cg\application and the name sent to
            // the browser.
            string filefolderPath = lspub.filemappath() + "cg\\application\\" + BulletedList1.Items[e.Index].Text;
            try
            {
                string fileExt = "";
                string fileName = BulletedList1.Items[e.Index].Text;
                // The extension runs from the last dot and is lower-cased, so "Report.PDF" maps to
                // application/pdf; a name with no dot sends an empty content type and an unlisted
                // extension gets application/octet-stream.
                int point = fileName.LastIndexOf(".");
                string contentType = "";
                if (point >= 0)
                {
                    fileExt = fileName.Substring(point).ToLower();
                    switch (fileExt)
                    {
                        case ".doc":
                            contentType = "application/msword";
                            break;
                        case ".docx":
                            contentType = "application/msword";
                            break;
                        case ".xls":
                            contentType = "application/ms-excel";
                            break;
                        case ".xlsx":
                            contentType = "application/ms-excel";
                            break;
                        case ".ppt":
                            contentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            contentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            contentType = "application/pdf";
                            break;
                        case ".jpg":
                            contentType = "image/jpeg";
                            break;
                        case ".gif":
                            contentType = "image/gif";
                            break;
                        case ".png":
                            contentType = "image/png";
                            break;
                        default:
                            contentType = "application/octet-stream";
                            break;
                    };
                }

                using (System.IO.FileStream reader = new System.IO.FileStream(filefolderPath, System.IO.FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The file name is URL-encoded so non-ASCII names survive in the header.
                    Response.AppendHeader("Content-Disposition", "attachment;filename="
                     + System.Web.HttpUtility.UrlEncode(BulletedList1.Items[e.Index].Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");//设置输出流为简体中文 
                    Response.ContentType = contentType;
                    //开始读取文件 
                    byte[] bytes = new byte[reader.Length];
                    // The whole file is read into one buffer sized by the stream length before
                    // being written out.
                    reader.Read(bytes, 0, (int)reader.Length);
                    //输出文件 
                    Response.BinaryWrite(bytes);
                    Response.Flush();
                    // Response.End finishes the request after the flush, so the lines after it are
                    // not reached on success.
                    Response.End();
                    //关闭文件 
                    reader.Close();
                    reader.Dispose();

                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the key column on every row, header included, while leaving the cell text for
            // the selection handler.
            e.Row.Cells[0].Visible = false;
        }
        protected void btBack_Click(object sender, EventArgs e)
        {
            // Only hides and empties the notice view; the attachment list is replaced on the next
            // selection.
            table_NoticeView.Visible = false;
            viewbiaoti.InnerHtml = "";
            viewneirong.InnerHtml = "";
        }
    }
}
