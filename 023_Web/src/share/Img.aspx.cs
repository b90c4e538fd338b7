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

            if (File.Exists(imgurl))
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
            var imgBuffer = br.ReadBytes((int)fs.Length);
            Response.BinaryWrite(imgBuffer);
            fs.Dispose();
            br.Dispose();
            Response.End();
        }
    }
}
