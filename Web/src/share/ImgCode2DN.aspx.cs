/*
 * Renders a barcode or QR code as a PNG response from a code query value of the form
 * text|mode|width. Mode "1" draws CODE_128 bars of the given width and width/3.2 height, 10 pixels
 * down on a taller canvas. Any other mode draws a width-by-width QR code placed at y = -12 on a
 * square canvas. The bitmap is saved to a uniquely named temp file under FileMappath, read back
 * into the response and deleted. A value that does not split into exactly three parts produces no
 * image.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using GARTATRO.Model;
using ZXing;
using ZXing.Common;

namespace Web.share
{
    public class ImgCode2DN : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        private readonly Mg mg = new Mg();
        private readonly LsClass LsC = new LsClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(Request.QueryString["code"]))
            {
                // ASP.NET has already URL-decoded the query string; HtmlDecode additionally turns
                // entities such as &amp; back into characters.
                var code = Server.HtmlDecode(Request.QueryString["code"]).Split('|');
                //code[0]是要生成的字符串
                //code[1]是模式，1条形码 2二维码
                //code[2]是宽度

                if (code.Length == 3)
                {
                    var splitStr = code[0];
                    var mod = code[1];
                    var w = 100;
                    try
                    {
                        // A width that is not a number or overflows Int16 is ignored, and the
                        // default of 100 is kept.
                        w = Convert.ToInt16(code[2], mg.Cu());
                    }
                    catch
                    {
                    }
                    // Bar height is the width divided by 3.2 and rounded, e.g. width 100 gives
                    // 31.25, which rounds to 31.
                    var x = (int)Math.Round(w / 3.2, 0);

                    //绘制横向坐标
                    var x1 = 0;
                    //绘制纵向坐标
                    int y1;

                    //绘制图片附加高度
                    var w2 = 12;

                    //绘制图片大小
                    int w1, h1;

                    var fmt = "QR_CODE";
                    if (mod == "1")
                    {
                        y1 = 10;
                        fmt = "CODE_128";

                        //条码图片大小
                        w1 = w + x1;
                        // For width 100 the canvas height is 31 + 10 + 12 = 53, so the bars fill
                        // rows 10 to 40 of a 100 by 53 image.
                        h1 = x + y1;

                        h1 = h1 + w2;
                    }
                    else
                    {
                        x = w;
                        x1 = 0;
                        y1 = -12;
                        w1 = w;
                        h1 = x;
                    }

                    // MultiFormatWriter encodes the text into a bit matrix of the requested w by x
                    // size, and BarcodeWriter turns that matrix into a bitmap.
                    var barcodes = new MultiFormatWriter().encode(splitStr, GetBarcodeFormat(fmt), w, x);
                    var code2d = new BarcodeWriter().Write(barcodes);

                    var img = new Bitmap(w1, h1);

                    var imgd = new Rectangle(x1, y1, w, x);
                    using (var g = Graphics.FromImage(img)) g.DrawImage(code2d, imgd);
                    code2d.Dispose();
                    var path1 = LsC.FileMappath() + "temp";
                    if (!Directory.Exists(path1))
                    {
                        Directory.CreateDirectory(path1);
                    }
                    // A fresh GUID in the name keeps concurrent requests from sharing a temp file.
                    var filename = path1 + "\\sb_code_" + Guid.NewGuid().ToString("N") + ".png";
                    img.Save(filename.Replace('\\', Path.DirectorySeparatorChar), ImageFormat.Png);
                    img.Dispose();

                    var fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                    var br = new BinaryReader(fs);
                    var imgBuffer = br.ReadBytes((int)fs.Length);
                    Response.BinaryWrite(imgBuffer);
                    fs.Dispose();
                    br.Dispose();
                    // The temp file is deleted after its bytes are buffered and before
                    // Response.End stops the page.
                    File.Delete(filename);
                    Response.End();
                }
            }
        }

        /// <summary>
        /// Only these two names are recognised; any other value falls back to CODE_128.
        /// </summary>
        private static BarcodeFormat GetBarcodeFormat(string mod)
        {
            switch (mod)
            {
                case "QR_CODE":
                    return BarcodeFormat.QR_CODE;
                case "CODE_128":
                    return BarcodeFormat.CODE_128;
                default:
                    return BarcodeFormat.CODE_128;
            }
        }
    }
}
