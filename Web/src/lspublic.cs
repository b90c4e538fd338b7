/*
 * Helpers for Web Forms pages: they resolve the upload root, save and serve files under it, export
 * a DataTable as an .xls download, choose how to notify a staff member, check permissions and
 * redirect by button id. filemappath is the hub, and the upload, download and export methods build
 * their paths from it. Uploads and downloads then pass the final path through pathWithin, which
 * rejects anything that normalizes outside that root. Each filemappath call queries the system
 * settings again. The dsinfo field is shared and overwritten by filemappath, strGetManage and
 * getMessage, so its contents hold only until the next of those calls.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;

namespace Web
{
    class lspublic
    {
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.BLL.LS_System systemBLL = new GARTATRO.BLL.LS_System();
        private GARTATRO.BLL.LS_Permission permissionBLL = new GARTATRO.BLL.LS_Permission();
        private GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        private GARTATRO.BLL.LS_Messagetype messagetypeBLL = new GARTATRO.BLL.LS_Messagetype();
        /// <summary>
        /// Used only by getMessage, to check whether an openid is subscribed before that channel is
        /// chosen.
        /// </summary>
        private WeChatGetUserIdOpen WeChatGetUserIdOpen = new WeChatGetUserIdOpen();

        /// <summary>
        /// 获得upload路径
        /// </summary>
        /// <returns>返回路径下，eg：E://upload//</returns>
        public string filemappath()
        {
            string path = System.Web.HttpContext.Current.Server.MapPath("\\") + "upload\\";
            dsinfo = systemBLL.selectInformation();
            if (dsinfo.strException != null)
            {
                return path;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // The yanzheng column of the first settings row names the folder. A blank value,
                // or exactly "upload", keeps the default.
                if (dsinfo.ds.Tables[0].Rows[0]["yanzheng"].ToString().Trim().Length > 0)
                {
                    if (dsinfo.ds.Tables[0].Rows[0]["yanzheng"].ToString().Trim() != "upload")
                    {
                        // Drops the trailing backslash of the site root and then its last segment,
                        // so the configured folder becomes a sibling of the site. For example,
                        // root D:\site\ with yanzheng "files" gives mappth D:\site and path
                        // D:\files\. Every result ends with a backslash, which stops the
                        // pathWithin prefix check from matching a sibling such as D:\files2\.
                        string mappth = System.Web.HttpContext.Current.Server.MapPath("\\").Substring(0, System.Web.HttpContext.Current.Server.MapPath("\\").Length - 1);
                        path = mappth.Substring(0, mappth.LastIndexOf("\\")) + "\\" + dsinfo.ds.Tables[0].Rows[0]["yanzheng"].ToString().Trim() + "\\";
                    }
                }
            }
            return path;
        }

        /// <summary>
        /// 返回位于根目录之内的完整路径
        /// </summary>
        private static string pathWithin(string basePath, string fullPath)
        {
            string root = System.IO.Path.GetFullPath(basePath);
            string full = System.IO.Path.GetFullPath(fullPath);
            if (!full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
            {
                throw new UnauthorizedAccessException();
            }
            return full;
        }

        /// <summary>
        /// 是否为服务器可执行的脚本文件
        /// </summary>
        private static bool isScriptFile(string fileName)
        {
            // Trailing dots and spaces are stripped before taking the extension, because Windows
            // drops them when creating a file; "shell.ASPX . " is therefore checked as ".aspx".
            // The lowercase extension is looked up in a fixed list. A name with no extension
            // yields "" and returns false.
            string ext = System.IO.Path.GetExtension(fileName.TrimEnd('.', ' ')).ToLowerInvariant();
            return new[] { ".aspx", ".asp", ".asa", ".ashx", ".asmx", ".ascx", ".asax", ".axd", ".cer", ".cdx", ".config", ".cshtml", ".vbhtml", ".svc", ".soap", ".rem", ".shtml", ".shtm", ".stm", ".php", ".jsp", ".exe", ".dll", ".bat", ".cmd" }.Contains(ext);
        }

        /// <summary>
        ///  File uploads to service器
        /// </summary>
        /// <param name="fu"></param>
        /// <param name="cbl"></param>
        /// <param name="dir"></param>
        public void uploadfile(FileUpload fu, CheckBoxList cbl,string dir)
        {
            string filename1 = fu.FileName;
            if (isScriptFile(filename1))
            {
                throw new UnauthorizedAccessException();
            }
            // The stored name has the form yyyyMMddHHmmss_report.pdf. Two uploads of the same name
            // within one second map to the same target path.
            string filename2 = System.DateTime.Now.ToString("yyyyMMddHHmmss", mg.cu()) + "_" + filename1;
            string path = this.filemappath() + dir;
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            // The target is rebuilt from a fresh filemappath() and checked with pathWithin. A dir
            // or file name whose ".." segments leave the upload root throws before SaveAs runs.
            string filenow = pathWithin(this.filemappath(), path + "\\" + filename2);
            fu.SaveAs(filenow);
            // The list item's text and value are both the stored name. FindByValue then selects
            // the first item with that value.
            cbl.Items.Add(filename2);
            cbl.Items.FindByValue(filename2).Selected = true;
        }
        /// <summary>
        ///  File uploads to service器
        /// </summary>
        /// <param name="fu"></param>
        /// <param name="cbl"></param>
        /// <param name="dir"></param>
        /// <param name="Filename">File名称</param>
        public void uploadfile(FileUpload fu, CheckBoxList cbl, string dir,string Filename)
        {
            if (isScriptFile(fu.FileName))
            {
                throw new UnauthorizedAccessException();
            }
            string path = this.filemappath() + dir;
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            // The stored name is the caller's Filename plus the uploaded file's lowercased
            // extension; Filename "contract01" with upload "Scan.PDF" gives contract01.pdf. An
            // uploaded name with no dot makes Substring(-1) throw ArgumentOutOfRangeException.
            string filenow = pathWithin(this.filemappath(), path + "\\" + Filename + fu.FileName.Substring(fu.FileName.LastIndexOf(".")).ToLower());
            fu.SaveAs(filenow);
            // The CheckBoxList receives Filename without the extension, not the name on disk.
            cbl.Items.Add(Filename);
            cbl.Items.FindByValue(Filename).Selected = true;
        }
        /// <summary>
        ///  File uploads to service器
        /// </summary>
        /// <param name="fu"></param>
        /// <param name="dir"></param>
        /// <param name="Filename">File名称</param>
        public void uploadfile(FileUpload fu, string dir, string Filename)
        {
            // Same rules as the overload above, with no list to update. Script extensions are
            // refused first, then the file is stored as Filename plus its lowercased extension.
            if (isScriptFile(fu.FileName))
            {
                throw new UnauthorizedAccessException();
            }
            string path = this.filemappath() + dir;
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            string filenow = pathWithin(this.filemappath(), path + "\\" + Filename + fu.FileName.Substring(fu.FileName.LastIndexOf(".")).ToLower());
            fu.SaveAs(filenow);            
        }
        /// <summary>
        /// 文件上传
        /// </summary>
        /// <param name="fu"></param>
        /// <param name="dir">上传文件夹</param>
        /// <returns>返回上传文件的名称</returns>
        public string uploadfile1(FileUpload fu,string dir)
        {
            string filename1 = fu.FileName;
            // Uses the same timestamped naming as the first overload. The return value is this
            // stored name relative to dir, not a full path.
            string filename2 = System.DateTime.Now.ToString("yyyyMMddHHmmss", mg.cu()) + "_" + filename1;
            string path = this.filemappath() + dir;
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            string filenow = pathWithin(this.filemappath(), path + "\\" + filename2);
            fu.SaveAs(filenow);
            return filename2;
        }

        /// <summary>
        /// 验证是否本地上传
        /// </summary>
        /// <returns>本地上传返回true</returns>
        public bool fileupload()
        {
            bool truefalse = false;
            if (this.filemappath().Length > 10)
            {
                if (this.filemappath().Substring(this.filemappath().Length - 8, 8) == "\\upload\\")
                {
                    truefalse = true;
                }
            }
            return truefalse;
        }

        /// <summary>
        /// 当前设备是否有管理员权限 strStaffid输入：0；执行正常：t
        /// </summary>
        /// <returns></returns>
        public string strGetManage(string strStaffid)
        {
            // Returns the strings "t" or "f" rather than a bool. "f" covers both a failed lookup
            // and a staff id with no permission rows.
            string strReturn = "f";
            dsinfo = permissionBLL.selectPermission_staff(strStaffid, "");
            if (dsinfo.strException != null)
            {
                return strReturn;
            }
            // Any row returned for this staff id, queried with an empty second argument, counts as
            // management rights; the row contents are not inspected.
            if (dsinfo.ds.Tables[0].Rows.Count > 0 )
            {
                strReturn = "t";
            }
            return strReturn;        
        }
        /// <summary>
        /// CheckBoxList 多选切换为字符串
        /// </summary>
        /// <param name="CheckBoxLis">CheckBoxList</param>
        /// <returns>以‘|’分割的字符串</returns>
        public string MultipleSelectiontoString(CheckBoxList CheckBoxLis)
        {
            // Joins the values of selected items with '|': selected A and C give "A|C". A null
            // list or no selection gives an empty string, and TrimEnd removes the separator after
            // the last value.
            StringBuilder strBuilder = new StringBuilder();
            if (CheckBoxLis != null)
            {
                for (int i = 0; i < CheckBoxLis.Items.Count; i++)
                {
                    if (CheckBoxLis.Items[i].Selected)
                    {
                        strBuilder.Append(CheckBoxLis.Items[i].Value + "|");
                    }
                }
            }
            return strBuilder.ToString().TrimEnd('|');
        }

        /// <summary>
        /// 根据员工编号获得员工消息通知方式
        /// </summary>
        /// <param name="sendtoStaff">员工编号</param>
        /// <returns>通知方式、地址、姓名</returns>
        public string[] getMessage(string sendtoStaff)
        {
            // Result slots are [0] channel name, [1] address for that channel and [2] staff name.
            // All stay "" when the id is blank, a lookup fails or no staff row exists.
            string[] returnMsgType = { "", "" ,""};
            // Candidate addresses in fixed slots: [0] email, [1] phone, [2] openid. Each is left
            // "" when its column is blank.
            string[] msging = { "", "","" };

            //获得员工邮箱 userMsg ,手机号
            if (!string.IsNullOrWhiteSpace(sendtoStaff))
            {
                dsinfo = staffBLL.selectstaff_zhengjian(sendtoStaff);
                if (dsinfo.strException == null)
                {
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        // The name is filled as soon as the staff row exists, even if no channel
                        // is found later.
                        returnMsgType[2] = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
                        if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["邮箱"].ToString()))
                        {
                            msging[0] = dsinfo.ds.Tables[0].Rows[0]["邮箱"].ToString();
                        }
                        if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["电话"].ToString()))
                        {
                            msging[1] = dsinfo.ds.Tables[0].Rows[0]["电话"].ToString();
                        }
                        if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["openid"].ToString()))
                        {
                            msging[2] = dsinfo.ds.Tables[0].Rows[0]["openid"].ToString();
                        }
                        // All contact columns are read before this call because it replaces dsinfo
                        // with the message-type table.
                        dsinfo = messagetypeBLL.selectmessagetype();
                        if (dsinfo.strException == null)
                        {
                            // Message types are tried in the order their rows come back, and the
                            // first one the staff member can receive wins. With rows 微信 then 邮件,
                            // an openid whose GetSubscribe result is not "1" is skipped and the
                            // email address is returned. Other type names are ignored.
                            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                            {
                                switch (dsinfo.ds.Tables[0].Rows[i]["messagetype"].ToString())
                                {
                                    case "邮件":
                                        if (!string.IsNullOrWhiteSpace(msging[0]))
                                        {
                                            returnMsgType[0] = "邮件";
                                            returnMsgType[1] = msging[0];
                                        }
                                        break;
                                    case "短信":
                                        if (!string.IsNullOrWhiteSpace(msging[1]))
                                        {
                                            returnMsgType[0] = "短信";
                                            returnMsgType[1] = msging[1];
                                        }
                                        break;
                                    case "微信":
                                        // The openid counts only when GetSubscribe returns exactly
                                        // "1".
                                        if (!string.IsNullOrWhiteSpace(msging[2]) && string.Equals(WeChatGetUserIdOpen.GetSubscribe(msging[2]), "1"))
                                        {
                                            returnMsgType[0] = "微信";
                                            returnMsgType[1] = msging[2];                                           
                                        }
                                        break;
                                }
                                // Stops at the first row that filled the channel slot, so later
                                // types cannot override it.
                                if (!string.IsNullOrWhiteSpace(returnMsgType[0]))
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return returnMsgType;
        }

        /// <summary>
        /// Maps an image-button id to a page and redirects there. Ids are matched case-sensitively,
        /// and an unknown id leaves the response untouched.
        /// </summary>
        public void tiaozhuan(string imgBtnId, System.Web.UI.Page p)
        {
            switch (imgBtnId)
            {
                case "imageStaff":
                    p.Response.Redirect("/yw/staffinfo.aspx");
                    break;
                case "imageNotice":
                    p.Response.Redirect("/yw/notice.aspx");
                    break;
                case "imageGuestbook":
                    p.Response.Redirect("/yw/guestbook.aspx");
                    break;
            }
        }
        /// <summary>
        /// Same pattern as tiaozhuan, for the login pages. These ids start with an uppercase I, so
        /// they never match the ids handled by tiaozhuan.
        /// </summary>
        public void tiaozhuanLogin(string imgBtnId, System.Web.UI.Page p)
        {
            switch (imgBtnId)
            {
                case "ImageStaff":
                    p.Response.Redirect("/admin/login_staff.aspx");
                    break;
                case "ImageNotice":
                    p.Response.Redirect("/admin/login_notice.aspx");
                    break;
                case "ImageGuestbook":
                    p.Response.Redirect("/admin/login_guestbook.aspx");
                    break;
                case "ImageBackup":
                    p.Response.Redirect("/admin/login_databack.aspx");
                    break;
            }
        }
        /// <summary>
        /// 导出Excel
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="p"></param>
        public void DtToExcel(System.Data.DataTable dt, System.Web.UI.Page p)
        {

            // The export is first written to a temp folder under the upload root. The file name
            // joins a timestamp with Random.Next(9999), a value from 0 to 9998, which makes two
            // exports in the same second unlikely to share a name.
            string path = filemappath() + "temp";
            string filename = System.DateTime.Now.ToString("yyyyMMddHHmmss", mg.cu()) + new Random().Next(9999).ToString() + ".xls";
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            // The using block ends the helper's hold on the file before it is opened for reading
            // below. Any failure the helper reports comes back through trinfo.strException.
            using (GARTATRO.BLL.LS_Excelhelper excelhelper = new GARTATRO.BLL.LS_Excelhelper(path + "\\" + filename))
            {
                trinfo = excelhelper.DataTableToExcel(dt, "sheet1", true);
            }
            if (trinfo.strException == null)
            {
                using (System.IO.FileStream fileStream = new System.IO.FileStream(path + "\\" + filename, System.IO.FileMode.OpenOrCreate))
                {
                    try
                    {
                        p.Response.Clear();
                        p.Response.Buffer = true;
                        p.Response.Charset = "GB2312";
                        // The download name is URL-encoded as UTF-8 so non-ASCII characters
                        // survive in the header. The body is the raw workbook bytes, read whole
                        // into memory before BinaryWrite.
                        p.Response.AppendHeader("Content-Disposition", "attachment;filename=" + System.Web.HttpUtility.UrlEncode(filename, System.Text.Encoding.UTF8));
                        p.Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                        p.Response.ContentType = "application/ms-excel";
                        byte[] btFile = new byte[fileStream.Length];
                        fileStream.Read(btFile, 0, (int)fileStream.Length);
                        p.Response.BinaryWrite(btFile);
                        p.Response.Flush();
                        p.Response.End();
                        fileStream.Close();
                        fileStream.Dispose();
                    }
                    catch
                    {
                        // Errors while streaming are shown to the user through a startup alert
                        // script instead of propagating.
                        p.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('导出失败。')</script>");
                    }
                }
            }
            else
            {
                p.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('导出失败。')</script>");
            }
        }
        public void DownFile(string Path, string FileName,System.Web.UI.Page p)
        {                       
            try
            {
                // Path and FileName are appended to the root with no separator added, so Path has
                // to end with a backslash, as in "docs\". A combination that resolves outside the
                // root makes pathWithin throw, and that exception, like a missing file, lands in
                // the catch and shows the download-failed alert.
                string basePath = filemappath();
                using (System.IO.FileStream fileStream = new System.IO.FileStream(pathWithin(basePath, basePath + Path + FileName), System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                {
                    string Extension = "";
                    // The content type follows the lowercased extension after the last dot. An
                    // unlisted extension gets text/html, and a name with no dot leaves the content
                    // type as an empty string.
                    int extensionLength = FileName.LastIndexOf(".");
                    string extensionPath = "";
                    if (extensionLength >= 0)
                    {
                        Extension = FileName.Substring(extensionLength).ToLower();
                        switch (Extension)
                        {
                            case ".doc":
                                extensionPath = "application/msword";
                                break;
                            // The newer Office extensions are given the same content type as their
                            // older counterparts.
                            case ".docx":
                                extensionPath = "application/msword";
                                break;
                            case ".xls":
                                extensionPath = "application/ms-excel";
                                break;
                            case ".xlsx":
                                extensionPath = "application/ms-excel";
                                break;
                            case ".ppt":
                                extensionPath = "application/vnd.ms-powerpoint";
                                break;
                            case ".pptx":
                                extensionPath = "application/vnd.ms-powerpoint";
                                break;
                            case ".pdf":
                                extensionPath = "application/pdf";
                                break;
                            case ".jpg":
                                extensionPath = "image/jpeg";
                                break;
                            case ".gif":
                                extensionPath = "image/gif";
                                break;
                            case ".png":
                                extensionPath = "image/png";
                                break;
                            default:
                                extensionPath = "text/html";
                                break;
                        }
                    }

                    p.Response.Clear();
                    p.Response.Buffer = true;
                    p.Response.Charset = "GB2312";
                    // HttpUtility.UrlEncode without an encoding argument uses UTF-8, so the header
                    // name is encoded the same way as in DtToExcel.
                    p.Response.AppendHeader("Content-Disposition", "attachment;filename=" + System.Web.HttpUtility.UrlEncode(FileName));
                    p.Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    p.Response.ContentType = extensionPath;
                    // The file is buffered whole in memory and sent in a single BinaryWrite.
                    byte[] btFile = new byte[fileStream.Length];
                    fileStream.Read(btFile, 0, (int)fileStream.Length);
                    p.Response.BinaryWrite(btFile);
                    p.Response.Flush();
                    p.Response.End();
                    fileStream.Close();
                    fileStream.Dispose();
                }
            }
            catch
            {
                p.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }

    }
}
