/*
 * Streams an image file named by the URL-decoded imgurl query value. It does so only when the
 * file's full path lies under the site's physical root, has an image extension and exists.
 * Otherwise it streams a fallback gif. In both cases it writes the raw bytes and ends the
 * response.
 */
using System;
using System.IO;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Web.share.createimg
{
    public class Default : Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
         {
            string path = Server.UrlDecode(Request.QueryString["imgurl"]);
            if (IsUnderSiteRoot(path) && IsImageFile(path) && File.Exists(path))
            {
                SaveImage(path);
            }
            else
            {
                SaveImage(Server.MapPath("//") + "//css//images//nopic60.gif");
            }
        }

        private bool IsImageFile(string path)
        {
            string ext = Path.GetExtension(path).ToLowerInvariant();
            return ext == ".gif" || ext == ".jpg" || ext == ".jpeg" || ext == ".png" || ext == ".bmp";
        }

        private bool IsUnderSiteRoot(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return false;
            }
            try
            {
                // The trailing separator stops a sibling folder from matching by prefix: with root
                // C:\site\ the path C:\site2\a.gif fails. GetFullPath also resolves .. segments
                // before the check.
                string root = Path.GetFullPath(Server.MapPath("~/")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string full = Path.GetFullPath(path);
                return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // Malformed paths that GetFullPath rejects count as outside the root.
                return false;
            }
        }

        public void SaveImage(string path)
        {
            FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);
            Byte[] bytes = br.ReadBytes((Int32)fs.Length);
            Response.BinaryWrite(bytes);
            fs.Dispose();
            br.Dispose();
            Response.End();
        }       
    }
}
