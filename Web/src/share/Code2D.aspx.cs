/*
 * Renders a barcode image from the query string and streams it as the response body. Page_Load
 * reads the content, optional id, title, mode and size. It picks CODE_128 for mode "1" and QR_CODE
 * otherwise through GetBarcodeFormat, then encodes with ZXing. The code is drawn onto a canvas and
 * the title is written on it. The canvas is saved as a PNG in a temp folder, read back into the
 * response and then deleted.
 */
using System;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.share
{
    public partial class Code2D : Page
    {
        /// <summary>
        /// mg supplies the culture for number parsing, and its MgId goes into the temp file name;
        /// it is a fresh object, not one taken from the session.
        /// </summary>
        private readonly GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly LsClass LsC = new LsClass();
        protected void Page_Load(object sender, EventArgs e)
        {
            var userid = "";
            if (!string.IsNullOrWhiteSpace(Request.QueryString["id"]))
            {
                // The id is appended to the encoded content, so the encoded text ends with "?id="
                // and the given id; with no id nothing is added.
                userid = "?id=" + Request.QueryString["id"];
            }

            string title = "";
            if (!string.IsNullOrWhiteSpace(Request.QueryString["title"]))
            {
                title = Server.UrlDecode(Request.QueryString["title"]);
            }

            string data = Request.QueryString["content"] + userid.Trim();//二维码的内容,可以是URL、短信编辑
            string mod = Request.QueryString["mode"];

            // Convert.ToInt16 turns a missing width or height into 0, and throws when the text is
            // not a number or exceeds 32767.
            int width = Convert.ToInt16(Request.QueryString["width"], mg.Cu());
            int height = Convert.ToInt16(Request.QueryString["height"], mg.Cu());
            int paddingLeft = 0;
            int paddingTop;
            const int fontHeight = 9;
            // Estimates characters per line: width 200 gives round(200*0.75/9 - 1.5) =
            // round(15.17) = 15, so a longer title keeps its first 13 characters and gains "...".
            int maximumLength = Convert.ToInt16(Math.Round(width * 0.75 / fontHeight - 1.5));//每行显示字数的最大长度
            if (title.Length > maximumLength)  //超出长度截断
                title = title.Substring(0, maximumLength - 2) + "...";

            string cod = "QR_CODE";
            int textLeftPosition;
            int textTopPosition;
            int borderLeftPosition;
            int borderTopPosition;
            if (mod == "1")//一维码处理
            {
                paddingTop = 10;
                cod = "CODE_128";
                borderLeftPosition = width + paddingLeft;
                borderTopPosition = height + paddingTop;
                borderTopPosition += fontHeight;

                // Centres the text: for width 200 and a 10-character title, (200 - 9*10*0.75)/2 =
                // 66.25, rounded to 66; negative results from long titles are clamped to 0.
                textLeftPosition = Convert.ToInt16(Math.Round((width - fontHeight * title.Length * 0.75) / 2 + paddingLeft));
                if (textLeftPosition < 0) textLeftPosition = 0;
                textTopPosition = height + paddingTop - fontHeight;
            }
            else //二维码处理
            {
                // QR codes are square, so height is forced to width and the canvas is the same
                // size, with the code drawn 12 pixels up; for width 200 and a 10-character title
                // the text starts at x = 100 - 60 = 40 and y = 200 - 12 - 12 - 2 = 174.
                height = width;
                paddingLeft = 0;
                paddingTop = -12;
                borderLeftPosition = width;
                borderTopPosition = height;
                textLeftPosition = Convert.ToInt16(Math.Round(width / 2 - fontHeight * title.Length / 1.5 + paddingLeft));
                if (textLeftPosition < 0) textLeftPosition = 0;
                textTopPosition = height + paddingTop - Convert.ToInt16(Math.Round((fontHeight / 0.75))) - 2;//文字上移动像素
            }


            var zxingReader = new ZXing.MultiFormatWriter();
            // ZXing renders at this width and height, and destRect later draws the result at the
            // same size.
            var barcodeinfo = zxingReader.encode(data, GetBarcodeFormat(cod), width, height);

            var bitmap = new ZXing.BarcodeWriter().Write(barcodeinfo);
            var bitmapBorder = new System.Drawing.Bitmap(borderLeftPosition, borderTopPosition);

            var destRect = new System.Drawing.Rectangle(paddingLeft, paddingTop, width, height);
            var graph = System.Drawing.Graphics.FromImage(bitmapBorder);
            graph.DrawImage(bitmap, destRect); //在背景图上画出条码
            if (mod == "1")
            {
                graph.DrawString(title, new System.Drawing.Font("Arial", fontHeight), System.Drawing.Brushes.Black, new System.Drawing.PointF(textLeftPosition, textTopPosition));
            }
            else
            {
                graph.DrawString(title, new System.Drawing.Font("Arial", fontHeight), System.Drawing.Brushes.Black, new System.Drawing.PointF(textLeftPosition, textTopPosition));
            }

            string tempPath = LsC.FileMappath() + "temp";
            if (!System.IO.Directory.Exists(tempPath))
            {
                System.IO.Directory.CreateDirectory(tempPath);
            }
            // The GUID makes each temp name unique, so concurrent requests do not overwrite each
            // other's files.
            string tempIamgeName = tempPath + "\\sb_" + mg.MgId + "_" + Guid.NewGuid().ToString("N") + "_code.png";
            bitmapBorder.Save(tempIamgeName.Replace('\\', System.IO.Path.DirectorySeparatorChar), System.Drawing.Imaging.ImageFormat.Png);
            graph.Dispose();
            bitmap.Dispose();
            bitmapBorder.Dispose();

            var objfileread = new System.IO.FileStream(tempIamgeName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            var br = new System.IO.BinaryReader(objfileread);
            var bytes = br.ReadBytes((int)objfileread.Length);
            Response.BinaryWrite(bytes);
            // The stream is closed before File.Delete, since an open handle to the file would
            // block the delete.
            objfileread.Dispose();
            br.Dispose();
            System.IO.File.Delete(tempIamgeName);
            Response.End();

        }

        private static ZXing.BarcodeFormat GetBarcodeFormat(string mod)
        {
            switch (mod)
            {
                case "QR_CODE":
                    return ZXing.BarcodeFormat.QR_CODE;
                case "CODE_128":
                    return ZXing.BarcodeFormat.CODE_128;
                default:
                    return ZXing.BarcodeFormat.CODE_128;
            }
        }
    }
}
