/*
 * Stores, deletes and lists attachment files kept in one folder per Iouid, under dc\items\ beneath
 * the path from LsC.FileMappath(). UploadFile saves a posted file there and returns its new name,
 * which DelFile takes to remove it; GetFileList reads the folder's file names and DelDir removes
 * the whole folder.
 */
using System;
using System.IO;
using System.Web.UI.WebControls;

namespace Web.dc.admin
{
    internal class DcClass
    {
        readonly GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly LsClass LsC = new LsClass();


        /// <summary>
        /// 上传并重命名图片
        /// </summary>
        public string UploadFile(FileUpload fu, string Iouid)
        {
            // Stays empty when the upload has no file name or LsClass.IsScriptFile rejects it, so
            // an empty return means nothing was saved.
            string FileName = "";
            //获取程序图片目录
            if (!string.IsNullOrWhiteSpace(fu.FileName) && !LsClass.IsScriptFile(fu.FileName))
            {
                // The name is a fourteen-digit timestamp plus the original extension, so photo.jpg
                // becomes yyyyMMddHHmmss.jpg; two uploads in the same second share a name.
                FileName = DateTime.Now.ToString("yyyyMMddHHmmss", mg.Cu()) + Path.GetExtension(fu.FileName);
                string dirpath = LsC.FileMappath() + @"dc\items\" + Iouid;
                if (!Directory.Exists(dirpath))
                {
                    Directory.CreateDirectory(dirpath);
                }
                string FilePath = dirpath + @"\" + FileName;
                fu.SaveAs(FilePath);
            }

            return FileName;
        }

        /// <summary>
        /// 删除单个附件
        /// </summary>
        public void DelFile(string Iouid, string FileName)
        {
            string dir = LsC.FileMappath() + @"dc\items\" + Iouid;
            if (Directory.Exists(dir))
            {
                File.Delete(dir + @"\" + FileName);
            }
        }

        /// <summary>
        /// 删除附件目录
        /// </summary>
        public void DelDir(string Iouid)
        {
            string dirpath = LsC.FileMappath() + @"dc\items\" + Iouid;
            if (Directory.Exists(dirpath))
            {
                // Recursive, so all saved files are removed with the folder.
                Directory.Delete(dirpath, true);
            }
        }

        public string[] GetFileList(string Iouid)
        {
            // Returns null, not an empty array, when the folder does not exist.
            string[] filelist = null;
            string dirpath = LsC.FileMappath() + @"dc\items\" + Iouid;
            if (Directory.Exists(dirpath))
            {
                DirectoryInfo TheFolder = new DirectoryInfo(dirpath);
                //遍历文件 
                FileInfo[] fileInfo = TheFolder.GetFiles();
                filelist = new string[fileInfo.Length];
                for (int i = 0; i < fileInfo.Length; i++)
                {
                    filelist[i] = fileInfo[i].Name;
                }
            }

            return filelist;
        }
    }
}
