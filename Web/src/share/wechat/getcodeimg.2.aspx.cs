/*
 * Returns a PNG QR code that encodes a WeChat OAuth authorization link for the signed-in staff
 * member. It needs WeChat settings with a non-blank appid and appsecret, plus a Session["mg"]
 * value. The link redirects to the getuseropenid page with a state of "id", then the staff id,
 * then a signature from LsClass.SignState; that page strips and checks these parts. The image is
 * drawn, saved to a temporary file, read back into the response and deleted before the response
 * ends.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;
using System.Drawing;
using System.Drawing.Imaging;

namespace Web.share.wechat
{
    public partial class getcodeimg : System.Web.UI.Page
    {
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.BLL.LS_Wechat ls_wechatBLL = new GARTATRO.BLL.LS_Wechat();
        lspublic lspub = new lspublic();
        protected void Page_Load(object sender, EventArgs e)
        {
            image();
        }
        /// <summary>
        /// Maps a format name to a ZXing format; any value other than "QR_CODE" yields CODE_128.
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
        private void image()
        {
            dsinfo = ls_wechatBLL.selectwechat();
            // When the settings query fails, has no rows or lacks either credential, no image is
            // written and the page renders its normal markup.
            if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0 && (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["appid"].ToString())) && (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["appsecret"].ToString())))
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect with only a URL ends the request, so the cast below runs
                    // only when a session value exists.
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];

                // The state is URL-encoded because it travels inside the query string. The
                // appsecret only feeds the signature and does not appear in the link itself.
                string spUrl = "https://open.weixin.qq.com/connect/oauth2/authorize?appid=" + dsinfo.ds.Tables[0].Rows[0]["appid"].ToString().Trim() + "&redirect_uri=http://" + dsinfo.ds.Tables[0].Rows[0]["domain"].ToString().Trim() + "/share/wechat/getuseropenid/default.aspx&response_type=code&scope=snsapi_userinfo&state=" + Server.UrlEncode("id" + mg.mgid + LsClass.SignState(mg.mgid, dsinfo.ds.Tables[0].Rows[0]["appsecret"].ToString())) + "#wechat_redirect";

                int width = 258;
                int x = 0;
                int y = 0;
                string codeType = "QR_CODE";
                // The code is square, 258 by 258, and is drawn at the origin of a bitmap of the
                // same size, so it fills the whole image.
                int height = width;
                int hb = width;
                int eh = height;

                //将我们要生成二维码的地址写得这个方法里
                BitMatrix qrCodeMatrix = new MultiFormatWriter().encode(spUrl, GetBarcodeFormat(codeType), width, height);
                Bitmap bit1 = new BarcodeWriter().Write(qrCodeMatrix);
                Bitmap bit = new Bitmap(hb, eh);
                Rectangle destRect = new Rectangle(x, y, width, height);
                Graphics g = Graphics.FromImage(bit);
                g.DrawImage(bit1, destRect);

                // filemappath's result is joined to "temp" with no separator added.
                string str_Path = lspub.filemappath() + "temp";

                if (!System.IO.Directory.Exists(str_Path))
                {
                    System.IO.Directory.CreateDirectory(str_Path);//创建临时文件目录
                }

                //存到本地
                string filepath = str_Path + "\\" + "code_" + Guid.NewGuid().ToString("N") + ".png";
                // Each file is named with a GUID in N format, so concurrent requests do not
                // overwrite each other's image.
                bit.Save(filepath, ImageFormat.Png);

                //打开文件，读取文件流
                System.IO.FileStream fp = new System.IO.FileStream(filepath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                System.IO.BinaryReader br = new System.IO.BinaryReader(fp);
                byte[] byt = br.ReadBytes((int)fp.Length);
                Response.BinaryWrite(byt);
                // The stream is closed before File.Delete, which would fail on a file that is
                // still open.
                fp.Dispose();
                br.Dispose();
                System.IO.File.Delete(filepath);
                // Response.End stops page rendering, so only the PNG bytes are sent.
                Response.End();
            }
        }
    }
}
