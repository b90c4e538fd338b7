/*
 * Renders a barcode or QR code image for the value in session key "strcode". The session string is
 * URL-decoded and split on '|'. When there are exactly two parts, the first is the text and the
 * second the style: "1" selects a 240x70 CODE_128 barcode with the text drawn under it, and any
 * other value a 90x90 QR code. ZXing encodes the matrix, the image is drawn onto a canvas, saved
 * as a PNG under a temp folder named after the manager id, then read back and written as the
 * response body.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
using ZXing;
using System.Drawing.Imaging;
using ZXing.QrCode;

namespace Web.share
{
    public partial class imgcode2d : System.Web.UI.Page
    {
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();

        protected void Page_Load(object sender, EventArgs e)
        {
            
            string[] codestr = Server.UrlDecode(Session["strcode"].ToString()).Split('|');

            // With any other number of parts, nothing is written and the page renders normally.
            if (codestr.Length == 2)
            {
                //以图片格式返回二维码和条形码
                string code = codestr[0];
                string codestyle = codestr[1];
                int barcodewidth = 240;
                int barcodeheight = 70;
                int codetextX = 0;
                int codetextY = 0;
                int codewidth = 12;
                int codetextcorrectionX = 0;
                int imgwidth = 0;
                int imgheihght = 0;

                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];

                string codeMod = "QR_CODE";

                if (codestyle == "1")
                {
                    codetextY = 10;
                    codeMod = "CODE_128";
                    imgwidth = barcodewidth+ codetextX;
                    // Canvas height adds room for the caption: 70 + 10 + 12 = 92 pixels.
                    imgheihght = barcodeheight + codetextY + codewidth;
                    // Centres the caption by assuming each character is about 0.75 of the font
                    // size wide. A 10-character code gives (240 - 12 * 10 * 0.75) / 2 = 75, and
                    // long codes go negative and are clamped to 0.
                    codetextcorrectionX = Convert.ToInt16(Math.Round((barcodewidth-codewidth * code.Length* 0.75) / 2 + codetextX));
                    if (codetextcorrectionX < 0)
                    {
                        codetextcorrectionX = 0;
                    }
                }
                else
                {
                    barcodewidth = 90;
                    barcodeheight = barcodewidth;
                    codetextX = 0;
                    // The negative offset places the QR image 12 pixels above the canvas origin.
                    codetextY = -12;
                    imgwidth = barcodewidth;
                    imgheihght = barcodeheight;
                }

                var writer = new MultiFormatWriter();
                var matrix = writer.encode(code, GetBarcodeFormat(codeMod), barcodewidth, barcodeheight);   //生成BitMatrix  

                var barcodewriter = new BarcodeWriter();
                Bitmap imgCode = barcodewriter.Write(matrix);  

                Bitmap bitmap = new Bitmap(imgwidth, imgheihght);
                Rectangle rectangle = new Rectangle(codetextX, codetextY, barcodewidth, barcodeheight);
                Graphics grapic = Graphics.FromImage(bitmap);
                grapic.DrawImage(imgCode, rectangle);

                if (codestyle == "1")
                {
                    // The caption baseline area starts at 70 + 10 - 12 = 68 pixels, at the lower
                    // edge of the barcode.
                    grapic.DrawString(code.Trim(), new System.Drawing.Font("Arial", codewidth, FontStyle.Bold), Brushes.Black, (float)codetextcorrectionX, barcodeheight + codetextY - codewidth);
                }

                string TempFilePath = lspub.filemappath() + "temp";

                if (!System.IO.Directory.Exists(TempFilePath))
                {
                    System.IO.Directory.CreateDirectory(TempFilePath);
                }

                // Each manager id has one file, which every request from that manager overwrites.
                string FileName = TempFilePath + "\\sb_" + mg.mgid + "_code.png";

                bitmap.Save(FileName, ImageFormat.Png);

                System.IO.FileStream fs = new System.IO.FileStream(FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                System.IO.BinaryReader br = new System.IO.BinaryReader(fs);
                Byte[] bits = br.ReadBytes((Int32)fs.Length);

                Response.BinaryWrite(bits);

                fs.Dispose();
                br.Dispose();

                Response.End();
            }
        }

        /// <summary>
        /// Maps a mode name to a ZXing format; any name other than "QR_CODE" falls back to
        /// CODE_128.
        /// </summary>
        private static BarcodeFormat GetBarcodeFormat(string mod)
        {
            switch (mod)
            {
                case "QR_CODE": return BarcodeFormat.QR_CODE;
                case "CODE_128": return BarcodeFormat.CODE_128;
                default: return BarcodeFormat.CODE_128;
            }
        }
    }
}
