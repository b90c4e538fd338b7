/*
 * Draws a barcode or QR code from a single "code" query value of the form data|mode|width and
 * returns the PNG bytes. Page_Load splits that value, sizes the canvas by mode and has ZXing
 * encode the data, using GetBarcodeFormat to pick the format. It draws the code onto the canvas
 * and writes it to a uniquely named temp file. It then streams the file back, deletes it and ends
 * the response. Mode "1" gives a CODE_128 barcode; every other mode gives a square QR code.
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
using ZXing;

namespace Web.share
{
    public partial class imgcode2dn : System.Web.UI.Page
    {
        mg mg = new mg();
        lspublic lspub = new lspublic();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(Request.QueryString["code"]))
            {
                //decode 用意, 
                string[] arr = Server.HtmlDecode(Request.QueryString["code"].ToString()).Split('|');

                // Any other part count, including data that itself contains '|', skips the image
                // output entirely.
                if (arr.Length == 3)
                {
                    string code = arr[0];
                    string cm = arr[1];

                    //图片宽度 
                    int intwidth = 100;
                    try
                    {
                        // A missing, non-numeric or out-of-range width falls back to 100.
                        intwidth = Convert.ToInt16(arr[2], mg.cu());
                    }
                    catch
                    { }

                    //图片高度
                    int intheight = (int)Math.Round(intwidth / 3.2);
                    int l = 0;

                    //条码高度 
                    int codeheight;

                    //海报高度
                    int com = 12;
                    int reportHeight, reportWidth;
                    string rt = "QR_CODE";//条码格式

                    // For a barcode, intheight is intwidth/3.2 rounded, so width 100 gives 31. The
                    // bars are 100x31, drawn 10 px down on a 100x53 canvas (31+10+12), which
                    // leaves 12 px below them.
                    if (cm == "1")
                    {
                        //条形码
                        codeheight = 10;
                        rt = "CODE_128";
                        reportWidth = intwidth + 0;
                        reportHeight = intheight + codeheight;
                        reportHeight = reportHeight + com;
                    }
                    else
                    {
                        // For a QR code the canvas is square and the code is drawn 12 px above the
                        // top, so its top 12 rows are cut and the bottom 12 rows of the canvas
                        // stay empty.
                        intheight = intwidth;
                        l = 0;
                        codeheight = -12;
                        reportWidth = intwidth;
                        reportHeight = intheight;
                    }

                    //zxing实现二维码  
                    BarcodeFormat barFormat = GetBarcodeFormat(rt);

                    //生成二维码图片 
                    MultiFormatWriter writer = new MultiFormatWriter();

                    // encode takes the horizontal size first and the vertical size second, the
                    // same order as rs1.
                    var result = writer.encode(code, barFormat, intwidth, intheight);

                    BarcodeWriter<Bitmap> newwriter = new BarcodeWriter();

                    Bitmap pic = newwriter.Write(result);

                    Bitmap result1 = new Bitmap(reportWidth, reportHeight);
                    Rectangle rs1 = new Rectangle(l, codeheight, intwidth, intheight);

                    Graphics g = Graphics.FromImage(result1);
                    g.DrawImage(pic, rs1);
                    g.Dispose();
                    pic.Dispose();

                    //输出图片
                    string newpath = lspub.filemappath() + "temp";
                    if (!Directory.Exists(newpath))
                        Directory.CreateDirectory(newpath);
                    // A new GUID for each request keeps concurrent requests from sharing a file,
                    // and the file is deleted once its bytes are read.
                    string mapath = newpath + "\\sb_code_" + Guid.NewGuid().ToString("N") + ".png";

                    result1.Save(mapath, ImageFormat.Png);
                    result1.Dispose();

                    FileStream fs = new FileStream(mapath, FileMode.Open, FileAccess.Read);
                    BinaryReader r = new BinaryReader(fs);
                    byte[] bytes = r.ReadBytes((Int32)fs.Length);
                    Response.BinaryWrite(bytes);
                    fs.Dispose();
                    r.Dispose();
                    File.Delete(mapath);
                    // Response.End stops the page so that no page output follows the image bytes.
                    Response.End();
                }
            }
        }

        //zxing的坑 
        private static BarcodeFormat GetBarcodeFormat(string mod)
        {
            // "QR_CODE" maps to QR_CODE; every other string, null included, maps to CODE_128.
            BarcodeFormat bc;
            switch (mod)
            {
                case "QR_CODE":
                    bc = BarcodeFormat.QR_CODE;
                    break;
                case "CODE_128":
                    bc = BarcodeFormat.CODE_128;
                    break;
                default:
                    bc = BarcodeFormat.CODE_128;
                    break;
            }
            return bc;
        }
    }
}
