/*
 * Receives an editor image upload in the file form field and saves it under
 * ~/editorupload/dir/yyyyMM/ with a newly generated name. Every branch answers in JSON. On success
 * it returns a url key with the site-relative path. It returns an error key when no file came, the
 * extension is not an allowed image type, or the folder resolves outside the upload root.
 */
using System;
using System.IO;
using System.Web;

namespace Web.httphandler
{
    /// <summary> UploadImage 的摘要说明 编 辑器图片管理 </summary>
    public class UploadImage : IHttpHandler
    {
        public void ProcessRequest(HttpContext context)
        {
            context. Response. ContentType = "application/json";
           
            HttpPostedFile file = context.Request.Files["file"];
            
            if (file != null && file.ContentLength > 0)
            {
                string folder = (context.Request["dir"] + "/" + DateTime.Now.ToString("yyyyMM")); // 文件夹
                // A timestamp plus a 32-hex-digit GUID keeps names unique; the client name only
                // supplies its lowercased extension, e.g. x.PNG ends in .png.
                string FileName = DateTime.Now.ToString("ddHHmmss") + "_" + Guid.NewGuid().ToString("N") + Path.GetExtension(Path.GetFileName(file.FileName)).ToLower(); // 新的文件名
                // The list check runs on the lowercased extension; a file without an extension
                // yields an empty one and is rejected.
                if (Array.IndexOf(new[] { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".webp" }, Path.GetExtension(FileName)) < 0)
                {
                    context.Response.Write("{\"error\":" + "\"Invalid file type.\"" + "}");
                    return;
                }
                string basePath = Path.GetFullPath(context.Server.MapPath("~/editorupload/"));
                // The trailing separator stops the prefix test below from accepting a sibling
                // folder whose name merely starts with editorupload.
                if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                {
                    basePath += Path.DirectorySeparatorChar;
                }
                string serverPath = Path.GetFullPath(basePath + folder);
                // GetFullPath resolves .. segments in dir, so a folder that climbs out of the root
                // fails this test.
                if (!serverPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                {
                    context.Response.Write("{\"error\":" + "\"Invalid folder.\"" + "}");
                    return;
                }
                if (!Directory.Exists(serverPath))
                {
                    Directory.CreateDirectory(serverPath);
                }
                string phypath = Path. Combine(serverPath, FileName);
                file. SaveAs(phypath);
                  // 返回保存后的图片网址
                string strurl = "/editorupload/" + folder + "/" + FileName;
                context.Response.Write("{\"url\":" +"\""+ strurl + "\""+"}");
                
            }
            else
            {
                context.Response. Write("{\"error\":" + "\"No file uploaded.\"" + "}");
            }
        }
        public bool IsReusable { get { return false; } }
    }
}
