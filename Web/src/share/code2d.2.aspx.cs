/*
 * Renders a barcode or QR code with a caption under it from query-string values, and sends the PNG
 * bytes as the response. Page_Load sizes a canvas according to the mode and has ZXing encode the
 * content, using GetBarcodeFormat to pick the format. It then draws the code and the title onto
 * the canvas, saves the canvas to a temp folder and streams that file back before Response.End
 * stops the page. Mode "1" gives a CODE_128 barcode; any other mode gives a square QR code.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using GARTATRO.Model;
using GARTATRO.BLL;
using ZXing;

namespace Web.share
{
    public partial class code2d : System.Web.UI.Page
    {
        mg mg = new mg();
        lspublic lspub = new lspublic();

        protected void Page_Load(object sender, EventArgs e)
        {
            string id = "";
            if (!string.IsNullOrWhiteSpace(Request.QueryString["id"]))
            {
                // The id value is appended to content as a query string, so the encoded text
                // becomes content followed by "?id=" and the id.
                id = "?id=" + Request.QueryString["id"];
            }

            string title = "";
            if (!string.IsNullOrWhiteSpace(Request.QueryString["title"]))
            {
                title = Server.UrlDecode(Request.QueryString["title"]);
            }

            // A missing content value concatenates as empty, which leaves only the id part.
            string content = Request.QueryString["content"] + id.Trim();
            string mode = Request.QueryString["mode"];

            // The names are crossed: height takes the width parameter and serves as the horizontal
            // size, and width takes the height parameter. Convert.ToInt16 gives 0 for a missing
            // value and throws for text that is not a number or is over 32767.
            int height = Convert.ToInt16(Request.QueryString["width"], mg.cu());
            int width = Convert.ToInt16(Request.QueryString["height"], mg.cu());

            int h = 0, y, strY;

            //字体大小
            int f = 9;

            //海报高度
            int reportHeight, reportWidth, strX;

            // Estimates how many 9-point characters fit across. For height 200: 200*0.75/9-1.5 =
            // 15.17, which rounds to 15, so a longer title is cut to 13 characters plus "...".
            int Str_Width = Convert.ToInt16(Math.Round(height * 0.75 / f - 1.5));
            if (title.Length > Str_Width)
                title = title.Substring(0, Str_Width - 2) + "...";
            string rt = "QR_CODE";//条码格式

            if (mode == "1")
            {
                //条形码
                y = 10;
                rt = "CODE_128";
                reportWidth = height + 0;
                // The canvas adds 10 px above the bars and 9 px for the caption; height 200 and
                // width 60 give a 200x79 image.
                reportHeight = width + y;
                reportHeight = reportHeight + f;
                // Centres the caption: a 10-character title is taken as 67.5 px wide, so
                // (200-67.5)/2 = 66.25, which rounds to 66; a negative result is clamped to 0.
                strX = Convert.ToInt16(Math.Round((height - f * title.Length * 0.75) / 2 + 0));
                if (strX < 0)
                    strX = 0;
                strY = width + y - f;
            }
            else
            {
                width = height;
                h = 0;
                // The code is drawn 12 px above the canvas top, which cuts its top edge and leaves
                // the bottom 12 rows free for the caption.
                y = -12;
                reportWidth = height;
                reportHeight = width;
                // height/2 is integer division; for height 200 and a 10-character title this gives
                // 100 - 90/1.5 = 40.
                strX = Convert.ToInt16(Math.Round(height / 2 - f * title.Length / 1.5 + 0));
                if (strX < 0)
                    strX = 0;
                // For width 200 the caption starts at 200-12-12-2 = 174.
                strY = width + y - Convert.ToInt16(Math.Round(f / 0.75)) - 2;
            }

            //zxing实现二维码  
            BarcodeFormat barFormat = GetBarcodeFormat(rt);

            //生成二维码图片 
            MultiFormatWriter writer = new MultiFormatWriter();
            // encode takes the horizontal size first and the vertical size second, the same order
            // rs1 uses below.
            var result = writer.encode(content, barFormat, height, width);
            BarcodeWriter<Bitmap> newwriter = new BarcodeWriter();
            Bitmap pic = newwriter.Write(result);

            Bitmap result1 = new Bitmap(reportWidth, reportHeight);
            Rectangle rs1 = new Rectangle(h, y, height, width);

            Graphics g = Graphics.FromImage(result1);
            g.DrawImage(pic, rs1);

            if (mode == "1")
                //字符打印
                g.DrawString(title, new Font("Arial", f), Brushes.Black, new PointF(strX, strY));
            else
                //字符打印
                g.DrawString(title, new Font("Arial", f), Brushes.Black, new PointF(strX, strY));

            //输出图片
            string newpath = lspub.filemappath() + "temp";
            if (!Directory.Exists(newpath))
                Directory.CreateDirectory(newpath);
            // The file name varies only with mg.mgid of this page's own mg, and the file stays in
            // the temp folder after its bytes are sent.
            string mapath = newpath + "\\sb_" + mg.mgid + "_code.png";

            result1.Save(mapath, ImageFormat.Png);

            FileStream fs = new FileStream(mapath, FileMode.Open, FileAccess.Read);
            BinaryReader r = new BinaryReader(fs);
            byte[] bytes = r.ReadBytes((Int32)fs.Length);
            Response.BinaryWrite(bytes);
            fs.Dispose();
            r.Dispose();
            // Response.End stops the page so that no page output follows the image bytes.
            Response.End();
        }

        //zxing的坑 
        private static BarcodeFormat GetBarcodeFormat(string mod)
        {
            // "QR_CODE" maps to QR_CODE; every other string, null included, maps to CODE_128.
            BarcodeFormat bc;
            switch (mod)
            {
                case "QR_CODE": bc = BarcodeFormat.QR_CODE;
                    break;
                case "CODE_128": bc = BarcodeFormat.CODE_128;
                    break;
                default: bc = BarcodeFormat.CODE_128;
                    break;
            }
            return bc;
        }

    }
}
