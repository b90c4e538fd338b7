/*
 * Streams an image file named by the imgurl query value. IsAllowedImage accepts the file only if
 * it exists, lies under the site root or the FileMappath folder, and has a gif, jpg, jpeg, png or
 * bmp extension; any other value streams the nopic60.gif placeholder instead.
 */
using System;
using System.IO;

namespace Web.share
{
    public class Img : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            var imgurl = Server.UrlDecode(Request.QueryString["imgurl"]);

            if (IsAllowedImage(imgurl))
            {
                SaveImage(imgurl);
            }
            else
            {
                SaveImage(Server.MapPath("//") + "//css//images//nopic60.gif");
            }
        }

        /// <summary>
        /// 读取图片文件后以输出流的方式输出图片
        /// </summary>
        public void SaveImage(string path)
        {
            var fs = new FileStream(path, FileMode.Open, FileAccess.Read);
            var br = new BinaryReader(fs);
            // The whole file is read into memory at once, and the int cast limits the read to the
            // int range.
            var imgBuffer = br.ReadBytes((int)fs.Length);
            Response.BinaryWrite(imgBuffer);
            fs.Dispose();
            br.Dispose();
            // Response.End stops the page here, so nothing after this call is written.
            Response.End();
        }

        private bool IsAllowedImage(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return false;
            var fullPath = Path.GetFullPath(path);
            // The trailing separator is forced so that a sibling folder whose name only starts
            // with the root's name does not pass the prefix test.
            var root = Path.GetFullPath(Server.MapPath("~/")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var ext = Path.GetExtension(fullPath).ToLowerInvariant();
            return (fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase)
                    || fullPath.StartsWith(Path.GetFullPath(new LsClass().FileMappath()), StringComparison.OrdinalIgnoreCase))
                && (ext == ".gif" || ext == ".jpg" || ext == ".jpeg" || ext == ".png" || ext == ".bmp");
        }
    }
}
