/*
 * Serves the file at Session["imgurl"] once: the path is taken and removed from the session before
 * anything is written. When no file exists at that path, nothing is written and the page renders
 * normally.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Web.share
{
    public class imgbytepic : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            string path = (string)Session["imgurl"];
            // Removing the entry first means a second request gets nothing, even if this one
            // fails.
            Session.Remove("imgurl");
            if (File.Exists(path))
            {
                SaveImage(path);
            }
        }

        public void SaveImage(string path)
        {
            FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
            BinaryReader reader = new BinaryReader(fs);
            byte[] buffer = reader.ReadBytes((int)fs.Length);
            Response.BinaryWrite(buffer);
            fs.Dispose();
            reader.Dispose();
            Response.End();
        }
    }
}
