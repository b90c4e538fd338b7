/*
 * Streams the image file whose path is stored in Session["imgurl_s"] as the raw response body, or
 * a placeholder image when that file does not exist. Unlike imgbytepic, it leaves the session
 * entry in place.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Web.share
{
    public class imgbyte_s : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (File.Exists((string)Session["imgurl_s"]))
            {
                SaveImage((string)Session["imgurl_s"]);
                return;
            }
            // File.Exists returns false for a null or missing path, so the fallback is the
            // nopic60.gif placeholder under the site root.
            SaveImage(Server.MapPath("//") + "//css//images//nopic60.gif");
        }

        public void SaveImage(string path)
        {
            FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
            BinaryReader reader = new BinaryReader(fs);
            byte[] buffer = reader.ReadBytes((int)fs.Length);
            Response.BinaryWrite(buffer);
            fs.Dispose();
            reader.Dispose();
            // Response.End stops the request so no page markup follows the image bytes.
            Response.End();
        }
    }
}
