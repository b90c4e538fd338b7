/*
 * Shows one plan record read-only, selected by the id query string value, together with the notes
 * attached to it. Show loads the record through SY.BLL.SYPlanBbs, fills the labels, renders the
 * decoded content as HTML, lists the '|'-separated attachments and then binds the notes that
 * SY.BLL.SYSuibi returns for this id. The note form in Panel1 appears only while the record is in
 * "开放". Clicking an attachment downloads it from the folder named by its first six characters, and
 * posting a note inserts it and runs Show again to refresh the list.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.sy.show
{
	public partial class PlanBbsDetailsView : Page
	{
 
       /// <summary>
       /// Reused for both queries in Show: first the plan record, then the note list.
       /// </summary>
       DataSetInfo dsinfo = new DataSetInfo();

       TransitInfo trinfo = new TransitInfo();

        readonly LsClass LsC = new LsClass();

        /// <summary>
        /// Replaced from the session by Page_Load, Show and BtSuibiClick before it is used.
        /// </summary>
        Mg mg = new Mg(); 
 
        readonly SY.BLL.SYPlanBbs sy_planbbsBLL = new SY.BLL.SYPlanBbs();

        readonly SY.BLL.SYSuibi sy_suibiBLL = new SY.BLL.SYSuibi();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                Show();
            }
        }

        /// <summary>
        /// Reads the session itself because it also runs after the note postback, where Page_Load
        /// skips its first-load work.
        /// </summary>
        private void Show()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            
            // A missing or blank id leaves the page empty.
            if (string.IsNullOrWhiteSpace(Server.UrlDecode(Request.QueryString["id"])) || Request.QueryString["id"] == null) return;

            lbId.Text = Request.QueryString["id"];

            dsinfo = sy_planbbsBLL.Select(lbId.Text);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count>0)
            {
                lbsemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
                lbCoursename.Text = dsinfo.Ds.Tables[0].Rows[0]["coursename"].ToString();
                lbGrade.Text = dsinfo.Ds.Tables[0].Rows[0]["grade"].ToString();
                lbTeachername.Text = dsinfo.Ds.Tables[0].Rows[0]["mainteachername"].ToString();
                lbBiaoti.Text = dsinfo.Ds.Tables[0].Rows[0]["planname"].ToString();

                // The stored content is URL-encoded; once decoded it is placed as raw HTML into
                // viewneirong.
                viewneirong.InnerHtml = System.Web.HttpUtility.UrlDecode(dsinfo.Ds.Tables[0].Rows[0]["sycontents"].ToString());

                // The preparation line, prefixed with "教学准备：", appears only when that column holds
                // more than whitespace.
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["syzhunbei"].ToString().Trim()))
                {
                    lbzhunbei.Text = "教学准备：" + dsinfo.Ds.Tables[0].Rows[0]["syzhunbei"].ToString().Trim();
                }

                BulletedList1.Items.Clear();
                // Each '|'-separated piece becomes one clickable item; unlike the editor grid,
                // blank pieces are not filtered out, so "a.doc||b.pdf" yields three items.
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["syattachment"].ToString().Trim()))
                {
                    var fjsyattach = dsinfo.Ds.Tables[0].Rows[0]["syattachment"].ToString().Trim().Split(new[] { '|' });
                    for (int i = 0; i < fjsyattach.Length; i++)
                    {
                        BulletedList1.Items.Add(fjsyattach[i]);
                    }
                }
                //建议
                if (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString() == "开放")
                {
                    Panel1.Visible = true;
                }
                else
                {
                    Panel1.Visible = false;
                }

                // The note query replaces dsinfo; the empty second argument and "jtbk" are passed
                // to SelectId as given.
                dsinfo = sy_suibiBLL.SelectId(lbId.Text, "", "jtbk");

                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                // Binding runs even when the query returns no rows, which leaves the list empty.
                DataList1.DataSource = dsinfo.Ds.Tables[0];
                DataList1.DataBind();

            }
        }

       
        /// <summary>
        /// Same handling as the editor page: a request rejected by request validation gets a
        /// message and a back link, and ClearError stops the default error page.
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

        /// <summary>
        /// The item text is the stored file name; its first six characters name the yyyyMM folder,
        /// and shorter names are ignored.
        /// </summary>
        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            string filename = BulletedList1.Items[e.Index].Text.Trim();
            if (filename.Length >= 6)
            {
                string filepath = LsC.FileMappath() + @"sy\attachment\" + filename.Substring(0, 6) + "\\";
                DownSyAtt(filepath, filename);
            }
        }


        /// <summary>
        /// Matches the editor page's download, except that the extension is lowercased with
        /// mg.Cu(): the content type follows the extension, the whole file is sent as an attachment
        /// with a URL-encoded name, and any exception ends in an alert.
        /// </summary>
        private void DownSyAtt(string strPath, string strFilename)
        {
            try
            {
                string strType = "";//文件类型.    
                int pointindex = strFilename.LastIndexOf(".");
                string contenttype="";

                if (pointindex >= 0)
                {
                    strType = strFilename.Substring(pointindex).ToLower(mg.Cu());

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
                using (System.IO.FileStream fs = new System.IO.FileStream(strPath + strFilename, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                {
                    // Clearing drops the page output buffered so far, so the response holds only
                    // the file.
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    //添加头信息，指定下载文件名   
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(strFilename));
 
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");

                    Response.ContentType = contenttype;
                    //把文件流发送到客户端   
                    byte[] bt = new Byte[fs.Length];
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
        /// Inserts the note text with the semester, course, grade and title taken from the labels,
        /// which keep their values across the postback through view state, plus the mg identity
        /// values and this record's id.
        /// </summary>
        protected void BtSuibiClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            trinfo = sy_suibiBLL.Ins(lbsemester.Text, lbCoursename.Text, lbGrade.Text, "0", mg.MgId, mg.MgName, lbBiaoti.Text, tb_suibi.Text.Trim(), lbId.Text, "编辑", "jtbk");
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // On success the box is cleared and Show rebinds, so the new note appears in
            // DataList1; on failure the typed text stays in place.
            tb_suibi.Text = "";
            Show();
        } 
    }
}
