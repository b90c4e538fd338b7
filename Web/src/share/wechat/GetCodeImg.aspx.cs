/*
 * Serves a 258-pixel PNG QR code that encodes a WeChat OAuth authorisation address used to bind
 * the signed-in user. The address carries the configured appid and a redirect to
 * getuseropenid/Default.aspx on the configured domain. Its state is "id", then the user's MgId,
 * then a signature that LsClass.SignState computes over that id and the appsecret; the redirect
 * page checks this signature. Missing, blank or failed settings produce an empty response, and a
 * request with no session user is redirected to the home page.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using GARTATRO.Model;
using ZXing;
using ZXing.Common;

namespace Web.share.wechat
{
    public class GetCodeImg : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        private Mg mg = new Mg();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly GARTATRO.BLL.LSWechat ls_wechatBLL = new GARTATRO.BLL.LSWechat();
        private readonly LsClass LsC = new LsClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            Image();
        }

        /// <summary>
        /// Only QR_CODE is passed here; any other name falls back to CODE_128.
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

        private void Image()
        {
            dsinfo = ls_wechatBLL.SelectWechat();
            // Row 0 is read only after a successful lookup that returned at least one row; a blank
            // appid or appsecret leaves the response empty.
            if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["appid"].ToString()) &&
                    !string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["appsecret"].ToString()))
                {
                    // Response.Redirect with its default arguments ends the request, so the cast
                    // below never sees a null session value.
                    if (Session["mg"] == null) Response.Redirect("/Default.aspx");
                    mg = (Mg) Session["mg"];

                    // For MgId "0012" the state is "id0012" followed by the signature;
                    // getuseropenid drops the first two characters and takes the last 32 as the
                    // signature.
                    var AttachFileTXTpath =
                        "https://open.weixin.qq.com/connect/oauth2/authorize?" +
                        "appid=" + dsinfo.Ds.Tables[0].Rows[0]["appid"].ToString().Trim() +
                        "&redirect_uri=http://" + dsinfo.Ds.Tables[0].Rows[0]["domain"].ToString().Trim() +
                        "/share/wechat/getuseropenid/Default.aspx" +
                        "&response_type=code&scope=snsapi_userinfo" + "&state=" + Server.UrlEncode("id" + mg.MgId + LsClass.SignState(mg.MgId, dsinfo.Ds.Tables[0].Rows[0]["appsecret"].ToString())) +
                        "#wechat_redirect";

                    //cs版2.0简化
                    const int w = 258;
                    // The QR code and the canvas are both 258 by 258 and drawn at the origin, so
                    // there is no offset or extra height as in the barcode case of ImgCode2DN.
                    const int x = 0;
                    const int y = 0;
                    const string fmt = "QR_CODE";

                    //条码图片高度
                    var w1 = w;

                    //条码图片大小
                    var w2 = w;

                    var wx = w1;

                    var barcodes = new MultiFormatWriter().encode(AttachFileTXTpath, GetBarcodeFormat(fmt), w, w1);
                    var code2d = new BarcodeWriter().Write(barcodes);

                    var img = new Bitmap(w2, wx);

                    var imgd = new Rectangle(x, y, w, w1);
                    using (var g = Graphics.FromImage(img)) g.DrawImage(code2d, imgd);
                    code2d.Dispose();
                    var path1 = LsC.FileMappath() + "temp";
                    if (!Directory.Exists(path1))
                    {
                        Directory.CreateDirectory(path1);
                    }

                    // A GUID in the temp name keeps concurrent requests apart; the file is read
                    // back, streamed and deleted before Response.End.
                    var filename = path1 + "\\code_" + Guid.NewGuid().ToString("N") + ".png";
                    img.Save(filename.Replace('\\', Path.DirectorySeparatorChar), ImageFormat.Png);
                    img.Dispose();

                    var fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                    var br = new BinaryReader(fs);
                    var imgBuffer = br.ReadBytes((int) fs.Length);
                    Response.BinaryWrite(imgBuffer);
                    fs.Dispose();
                    br.Dispose();
                    File.Delete(filename);
                    Response.End();
                }
            }
        }
    }
}
