/*
 * Exposes web methods to upload an image, read a stored file, and delete temporary or stored
 * files. Each method first passes the user name and staff key to LsC.WXCheckUser, keeps the result
 * in place of the user name, and does its work only when that result is non-blank. The read and
 * delete methods build a path from request values and act only if IsInsideFolder finds that the
 * resolved path lies under the expected base folder. The delete methods decrypt every name with
 * LsJSDec.DesEncrypt.Decrypt before that check.
 */
using System;
using System.Web;
using System.Web.Services;

namespace Web.WebService 
{
    /// <summary>
    /// 文件操作
    /// </summary>
    [WebService(Namespace = "https://service-host.example/service")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class Upload : System.Web.Services.WebService
    {
        readonly LsClass LsC = new LsClass();

        /// <summary>
        /// 上传图片
        /// </summary>
        [WebMethod, Obsolete]
        public string[] UploadImage(string User, string StaffKey, byte[] imageData, string Suffix, string ModFolder, string Iouid)
        {
            // The caller gets this default array unchanged when the user check yields a blank
            // result.
            string[] strReturn = { "ERR", "", "", "" };

            User=LsC.WXCheckUser(User, StaffKey);
            if (!string.IsNullOrWhiteSpace(User))
            {
                strReturn = LsC.UploadPicByte(ModFolder, Suffix, imageData, Iouid);
            }

            return strReturn;
        }

        /// <summary>
        /// 获得图片
        /// </summary>
        [WebMethod, Obsolete]
        public string GetFile(string User, string StaffKey, string Folder, string FileName, string ModFolder)
        {
            string strReturn = string.Empty;

            User=LsC.WXCheckUser(User, StaffKey);
            if (!string.IsNullOrWhiteSpace(User))
            {
                // The extension is lowercased before it is passed on, so "A.PNG" gives ".png".
                string ektx = System.IO.Path.GetExtension(FileName).ToLower();
                string basePath = LsC.FileMappath();
                // The path is joined by plain concatenation, so ".." segments in Folder or
                // FileName survive until IsInsideFolder resolves them.
                string oldFile = basePath + ModFolder + "/" + Folder + "/" + FileName;
                // A path outside the base folder leaves the empty string as the result.
                if (IsInsideFolder(basePath, oldFile))
                {
                    strReturn = LsC.GetTempFile(ektx, oldFile);
                }
            }
            return strReturn;
        }

        /// <summary>
        /// 判断文件是否位于指定目录之内
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string filePath)
        {
            // A null or empty base becomes ".", which GetFullPath resolves against the process's
            // current directory.
            string root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            // The trailing separator stops a sibling from matching by prefix: root "C:\data\" does
            // not prefix "C:\data2\x", but "C:\data" would.
            if (!root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                root += System.IO.Path.DirectorySeparatorChar;
            }
            string fullPath = System.IO.Path.GetFullPath(filePath);
            // The comparison is ordinal and ignores case, so "C:\Data\" accepts "c:\data\f.txt".
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 删除临时文件 
        /// </summary>
        [WebMethod, Obsolete]
        public void DelTempFile(string user, string staffkey, string FileName)
        {
            user = LsC.WXCheckUser(user, staffkey);
            if (!string.IsNullOrWhiteSpace(user))
            {
                string tempName = LsJSDec.DesEncrypt.Decrypt(FileName);
                // Both paths are relative, so they resolve against the current directory before
                // the comparison.
                if (IsInsideFolder("WebService/tempread", "WebService/tempread/" + tempName))
                {
                    LsC.DelFile("WebService/tempread", tempName);
                }
            }
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        [WebMethod, Obsolete]
        public void DelFile(string user, string staffkey, string FileName, string Folder, string modfolder)
        {
            user = LsC.WXCheckUser(user, staffkey);
            if (!string.IsNullOrWhiteSpace(user))
            {
                string delFolder = LsJSDec.DesEncrypt.Decrypt(modfolder) + "\\" + LsJSDec.DesEncrypt.Decrypt(Folder);
                string delName = LsJSDec.DesEncrypt.Decrypt(FileName);
                // The first check keeps the folder under the current directory, and the second
                // keeps the file inside that folder.
                if (IsInsideFolder(string.Empty, delFolder) && IsInsideFolder(delFolder, delFolder + "\\" + delName))
                {
                    LsC.DelFile(delFolder, delName);
                }
            }
        }
    }
}
