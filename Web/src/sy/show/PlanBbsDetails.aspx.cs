/*
 * Edits one plan record chosen by the id query string value. Show reads the record through
 * SY.BLL.SYPlanBbs, fills the labels and the preparation box, offers the allowed next states in
 * rblState and passes the stored content on through InitialContent; ShowSyAtt then binds the
 * attachment grid. Attachments are kept as one '|'-separated string of file names. Saving,
 * uploading and deleting each rebuild that string from the grid rows currently shown, store it
 * through the BLL and then rebind, so the page shows what was read back after a successful change.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO;
using GARTATRO.Model;

namespace Web.sy.show
{
    public partial class PlanBbsDetails : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the result of the latest BLL query; Show and then ShowSyAtt overwrite it in turn,
        /// so once Show finishes it holds the attachment query rather than the plan record.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();
        readonly LsClass LsC = new LsClass();

        readonly SY.BLL.SYPlanBbs sy_planbbsBLL = new SY.BLL.SYPlanBbs();

        /// <summary>
        /// Starts empty because a new page object serves each request; each handler appends file
        /// names to it and trims the trailing separator before saving.
        /// </summary>
        string strFileIsSelected = "";

        /// <summary>
        /// Page_Load replaces this with the session value only on the first request, so postback
        /// handlers work with the instance created here.
        /// </summary>
        Mg mg = new Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Without a session value the visitor is sent to the start page before the cast
                // below runs.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }

                mg = (Mg)Session["mg"];

                Show();
            }
        }

        private void Show()
        {
            // Stops when the id is missing or blank after URL decoding; nothing is loaded and the
            // grid stays unbound.
            if (string.IsNullOrWhiteSpace(Server.UrlDecode(Request.QueryString["id"])) || Request.QueryString["id"] == null) return;

            // The id is kept in a label so later postbacks read it back through view state instead
            // of the query string.
            lbId.Text = Request.QueryString["id"];
            dsinfo = sy_planbbsBLL.Select(lbId.Text);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // An id with no matching row leaves the page unfilled.
            if (dsinfo.Ds.Tables[0].Rows.Count <= 0) return;

            lbTitle.Text = dsinfo.Ds.Tables[0].Rows[0]["planname"].ToString();

            hlYulan.NavigateUrl = "PlanBbsDetailsView.aspx?id=" + lbId.Text;

            tbZhunbei.Text = dsinfo.Ds.Tables[0].Rows[0]["syzhunbei"].ToString();

            lbCourse.Text = dsinfo.Ds.Tables[0].Rows[0]["coursename"].ToString().Trim();
            lbCoursecode.Text = dsinfo.Ds.Tables[0].Rows[0]["coursecode"].ToString().Trim();
            lbSemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString().Trim();
            lbGrade.Text = dsinfo.Ds.Tables[0].Rows[0]["grade"].ToString().Trim();
            lbPaixu.Text = dsinfo.Ds.Tables[0].Rows[0]["paixu"].ToString().Trim();

            // The list is rebuilt on every Show call so it offers the current state plus the
            // states it may move to; for example a record in "确认" shows "确认" selected and "开放" as
            // the only change. Any state not listed here leaves the list empty.
            rblState.Items.Clear(); 
            switch (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString())
            {
                case "编辑":
                    rblState.Items.Add("编辑");
                    rblState.Items.Add("确认");
                    rblState.Items[0].Selected = true;
                    break;
                case "确认":
                    rblState.Items.Add("确认");
                    rblState.Items.Add("开放");
                    rblState.Items[0].Selected = true;
                    break;
                case "开放":
                    rblState.Items.Add("开放"); 
                    rblState.Items.Add("关闭");
                    rblState.Items[0].Selected = true;
                    break;
                // A closed record can be reopened, kept closed (index 1, preselected) or finished
                // with "完成并发送教案", which BtAddNoticeClick stores as "已发送".
                case "关闭":
                    rblState.Items.Add("开放"); 
                    rblState.Items.Add("关闭");
                    rblState.Items.Add("完成并发送教案");
                    rblState.Items[1].Selected = true;
                    break;

                // A record already in "已发送" is not edited here; the redirect ends this request and
                // sends the visitor to the read-only view.
                case "已发送":
                    Response.Redirect("PlanBbsDetailsView.aspx?id=" + lbId.Text);
                    break;
            }

            // The content column is stored URL-encoded and is decoded before being handed to the
            // page through InitialContent.
            InitialContent = System.Web.HttpUtility.UrlDecode(dsinfo.Ds.Tables[0].Rows[0]["sycontents"].ToString());
            //文件列表
            ShowSyAtt();
        }

        /// <summary>
        /// Saves the whole record: content comes from HiddenField1, the attachment list from the
        /// grid rows and the state from the selected radio item.
        /// </summary>
        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            string strZhunbei = tbZhunbei.Text.Trim();

            //附件文件保存
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                var fileLink = (LinkButton)GridView1.Rows[i].FindControl("filename");
                // Two rows "a.doc" and "b.pdf" build "a.doc|b.pdf|", and the TrimEnd below yields
                // "a.doc|b.pdf"; an empty grid yields an empty string.
                strFileIsSelected = strFileIsSelected + fileLink.Text.Trim() + "|";
            }

            strFileIsSelected = strFileIsSelected.TrimEnd('|');

            // The option text "完成并发送教案" is only a label; the state actually saved for it is "已发送".
            var zt = rblState.SelectedItem.Text;
            if (zt == "完成并发送教案")
            {
                zt = "已发送";
            }

            // The fixed fields come from labels restored from view state; lbPaixu must hold text
            // that Convert.ToInt16 accepts, otherwise the conversion throws.
            trinfo = sy_planbbsBLL.UpdatesData(lbId.Text, HiddenField1.Value, strZhunbei, strFileIsSelected.Trim(), zt, lbSemester.Text, lbCoursecode.Text, lbGrade.Text, lbTitle.Text, Convert.ToInt16(lbPaixu.Text, mg.Cu()));
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                // InitialContent starts null on each postback, so the posted content is copied
                // back into it when the save fails.
                InitialContent = HiddenField1.Value;
                return;
            }

            // Reloading after success refreshes the state choices; a record just set to "已发送" is
            // redirected to the view page here.
            Show();
        }

        public string InitialContent { get; set; }

        /// <summary>
        /// Request validation rejects posted text that looks like markup; this handler answers such
        /// a request with a short message and a back link, and ClearError keeps the default error
        /// page from showing. Other errors are left to normal handling.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Server.GetLastError();
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");//返回错误信息，阻止错误显示页面   
                HttpContext.Current.Server.ClearError();
            }
        }


        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // InitialContent is null on a postback, so the posted content is copied back before
            // the grid changes.
            InitialContent = HiddenField1.Value;
            var filename = (LinkButton)GridView1.Rows[e.RowIndex].FindControl("filename");
            // Upload names begin with a yyyyMMddHHmmss timestamp and files are stored in a folder
            // named by its yyyyMM part, so the first six characters of the name give the folder.
            string delfilename = LsC.FileMappath() + @"sy\attachment\" + filename.Text.Substring(0, 6) + "\\" + filename.Text.Trim();

            //删除文件
            if (File.Exists(delfilename))
            {
                File.Delete(delfilename);
            }
            //更新数据库
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                var fileLink = (LinkButton)GridView1.Rows[i].FindControl("filename");
                if (fileLink.Text.Trim() != filename.Text.Trim())
                {
                    strFileIsSelected = strFileIsSelected + fileLink.Text.Trim() + "|";
                }
            }

            strFileIsSelected = strFileIsSelected.TrimEnd('|');
            trinfo = sy_planbbsBLL.UpSyAtt(lbId.Text, strFileIsSelected.Trim());

            //绑定ds
            ShowSyAtt();
        }

        /// <summary>
        /// The grid's select command serves as the download action; names shorter than six
        /// characters cannot carry the folder prefix and are ignored.
        /// </summary>
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            var filename = (LinkButton)GridView1.Rows[e.NewSelectedIndex].FindControl("filename");

            if (filename.Text.Length >= 6)
            {
                string filepath = LsC.FileMappath() + @"sy\attachment\" + filename.Text.Substring(0, 6) + "\\";
                DownSyAtt(filepath, filename.Text);
            }

        }

        /// <summary>
        /// Sends one stored file as an attachment download, choosing the content type from the
        /// lowercased extension after the last dot; a name without a dot leaves the content type
        /// empty. Errors while opening or reading, such as a missing file, end in a failure alert
        /// instead of the download.
        /// </summary>
        private void DownSyAtt(string strPath, string strFilename)
        {
            try
            {
                string strType = "";//文件类型.    
                int pointindex = strFilename.LastIndexOf(".");
                string contenttype = "";

                if (pointindex >= 0)
                {
                    strType = strFilename.Substring(pointindex).ToLower();

                    switch (strType)
                    {
                        case ".doc":
                            contenttype = @"application/msword";
                            break;
                        case ".docx":
                            contenttype = @"application/msword";
                            break;
                        case ".xls":
                            contenttype = "application/ms-excel";
                            break;
                        case ".xlsx":
                            contenttype = "application/ms-excel";
                            break;
                        case ".ppt":
                            contenttype = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            contenttype = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            contenttype = "application/pdf";
                            break;
                        case ".jpg":
                            contenttype = @"image/jpeg";
                            break;
                        case ".gif":
                            contenttype = @"image/gif";
                            break;
                        case ".png":
                            contenttype = @"image/png";
                            break;
                        default:
                            contenttype = "application/octet-stream";
                            break;
                    }
                }
                //打开文件   
                using (FileStream fs = new FileStream(strPath + strFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // Clearing drops the page output buffered so far, so only the file bytes reach
                    // the client.
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    //添加头信息，指定下载文件名   
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(strFilename));
                    // The text encoding is set to GB2312 to match the charset above; the file
                    // bytes themselves are written unchanged.
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = contenttype;
                    //把文件流发送到客户端   
                    byte[] bt = new Byte[fs.Length];
                    // The whole file is read into one array sized from its length before anything
                    // is written.
                    fs.Read(bt, 0, (int)fs.Length);
                    Response.BinaryWrite(bt);
                    Response.Flush();
                    Response.SuppressContent = true; // Mono's End() may return without aborting the page
                    Response.End();
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }

        /// <summary>
        /// Turns the '|'-separated attachment string into a one-column table whose filename column
        /// feeds the grid rows. Blank pieces are skipped, so "a.doc||b.pdf" gives two rows. A blank
        /// string binds null to clear the grid, while an error or missing row returns without
        /// rebinding and leaves the grid as it was.
        /// </summary>
        private void ShowSyAtt()
        {
            dsinfo = sy_planbbsBLL.SelectSyAtt(lbId.Text);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count <= 0) return;

            if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["syattachment"].ToString()))
            {
                var dt = new DataTable();
                dt.Columns.Add("filename");
                var str = dsinfo.Ds.Tables[0].Rows[0]["syattachment"].ToString().Trim().Split(new[] { '|' });
                for (int i = 0; i < str.Length; i++)
                {
                    if (!string.IsNullOrWhiteSpace(str[i]))
                    {
                        var dr = dt.NewRow();
                        dr[0] = str[i];
                        dt.Rows.Add(dr);
                    }
                }
                GridView1.DataSource = dt;
                GridView1.DataBind();
            }
            else
            {
                GridView1.DataSource = null;
                GridView1.DataBind();
            }
        }

        /// <summary>
        /// Adds an uploaded file: it is stored under sy/attachment/yyyyMM with a yyyyMMddHHmmss_
        /// prefix, then the grid's names plus the new one are saved and the grid is rebound.
        /// </summary>
        protected void BtUploadClick(object sender, EventArgs e)
        {
            InitialContent = HiddenField1.Value;
            // With no file chosen nothing is saved; InitialContent was already restored above.
            if (!FileUpload1.HasFile)
            {
                return;
            }
            // The prefix puts the yyyyMM folder name into the first six characters of each stored
            // name, which download and delete rely on.
            string newFileName = DateTime.Now.ToString("yyyyMMddHHmmss", mg.Cu()) + "_";
            LsC.UploadFile(FileUpload1, @"sy/attachment/" + DateTime.Now.ToString("yyyyMM", mg.Cu()), newFileName + System.IO.Path.GetFileNameWithoutExtension(FileUpload1.FileName));

            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                var fileLink = (LinkButton)GridView1.Rows[i].FindControl("filename");
                // Existing names keep their text and each gets a separator, so the new name
                // appended below needs none; with no rows the list is just the new name.
                strFileIsSelected = strFileIsSelected + fileLink.Text + "|";
            }

            // The list records the prefix plus the original file name including its extension.
            strFileIsSelected = strFileIsSelected + newFileName + FileUpload1.FileName;

            trinfo = sy_planbbsBLL.UpSyAtt(lbId.Text, strFileIsSelected.Trim());
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            //绑定ds
            ShowSyAtt();
        }
 
    } 
}
