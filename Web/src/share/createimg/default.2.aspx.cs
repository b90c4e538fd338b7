/*
 * Sends an image file's raw bytes as the response. The file is named by the imgurl query value,
 * and a fixed placeholder GIF is sent when that path fails any check. Page_Load picks the path and
 * SaveImage writes it and ends the response.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;

namespace Web.share.createimg
{
    public partial class _default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string strpath = Server.UrlDecode(Request.QueryString["imgurl"]);
            string root = Path.GetFullPath(Server.MapPath("~/"));
            string[] imageExts = { ".jpg", ".jpeg", ".gif", ".png", ".bmp" };
            // All three checks must pass: the file exists, its full path lies under the site root,
            // and its lowercased extension is one of the five listed.
            if (File.Exists(strpath)
                && Path.GetFullPath(strpath).StartsWith(root, StringComparison.OrdinalIgnoreCase)
                && Array.IndexOf(imageExts, Path.GetExtension(strpath).ToLowerInvariant()) >= 0)
            {
                SaveImage(strpath);
            }
            else
            {
                SaveImage(Server.MapPath(@"//") + @"//css//images//nopic60.gif");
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
            // Response.End stops the request here, after the whole file has been written.
            Response.End();
        }
}
}
