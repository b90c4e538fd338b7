using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.RegularExpressions;
using GARTATRO.BLL;
using GARTATRO.DAL_SQL;
using NPOI.SS.UserModel;
using Xunit;

namespace Web.Tests
{
    /// <summary>Files out and in: staff export and print, code images and label print, the upload service and handler, image streams.</summary>
    [Collection("Site")]
    public class ServiceTests
    {
        private static readonly byte[] Png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

        private static string Upload
        {
            get { return Path.Combine(Base.RepoRoot, "Web", "src", "upload"); }
        }

        /// <summary>The raw body of a request sent with the browser's cookies (Site keeps only text).</summary>
        internal static byte[] Bytes(Site site, string path, HttpContent post = null, string soapAction = null)
        {
            using (HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = site.Cookies }))
            using (HttpRequestMessage request = new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, site.Url(path)) { Content = post })
            {
                if (soapAction != null) request.Headers.Add("SOAPAction", "\"" + soapAction + "\"");
                return client.SendAsync(request).GetAwaiter().GetResult().Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
            }
        }

        /// <summary>A page's form posted back with a button, as bytes.</summary>
        private static byte[] ClickBytes(Site site, Page page, string button, IDictionary<string, string> values)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>(page.Fields);
            foreach (KeyValuePair<string, string> v in values) fields[v.Key] = v.Value;
            fields[button] = page.Buttons[button];
            return Bytes(site, page.Url.PathAndQuery, new FormUrlEncodedContent(fields));
        }

        private static bool IsPng(byte[] body)
        {
            return body.Length > Png.Length && body.Take(Png.Length).SequenceEqual(Png);
        }

        /// <summary>Deletes the files of <paramref name="folder"/> written since <paramref name="since"/>.</summary>
        private static void DeleteNew(string folder, DateTime since)
        {
            if (!Directory.Exists(folder)) return;
            foreach (string f in Directory.GetFiles(folder).Where(f => File.GetLastWriteTime(f) >= since)) File.Delete(f);
        }

        /// <summary>The staff list found by a keyword exports to a spreadsheet holding them, and prints.</summary>
        [Fact]
        public void StaffExportAndPrint()
        {
            string tag = Base.Unique("导出");
            string a = Base.NewStaff(name: tag), b = Base.NewStaff(name: tag);
            DateTime started = DateTime.Now.AddSeconds(-1);
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/admin/LStaff.aspx");
                byte[] xls = ClickBytes(site, page, "btExcel", new Dictionary<string, string> { { "tbStaff", tag } });
                DeleteNew(Path.Combine(Upload, "temp"), started);
                List<string> cells = new List<string>();
                using (IWorkbook book = WorkbookFactory.Create(new MemoryStream(xls)))
                {
                    ISheet sheet = book.GetSheetAt(0);
                    for (int r = 0; r <= sheet.LastRowNum; r++)
                    {
                        IRow row = sheet.GetRow(r);
                        if (row != null) cells.AddRange(row.Cells.Select(c => c.ToString()));
                    }
                }
                Assert.Contains(a, cells);
                Assert.Contains(b, cells);

                page = site.Click(page, "btPrintView", new Dictionary<string, string> { { "tbStaff", tag } });
                string url = Regex.Match(page.Html, @"window\.open\('([^']*LStaffPrint\.aspx[^']*)'").Groups[1].Value;
                Page print = site.Get("/admin/" + url);
                Assert.False(print.IsServerError, print.Html);
                Assert.True(print.RowOf("GridView1", a) >= 0 && print.RowOf("GridView1", b) >= 0);
                Assert.Equal(2, print.Rows("GridView1").Count);
            }
        }

        /// <summary>
        /// The code format page's preview puts a sample in the session for the label print page,
        /// whose label images are drawn; share/Code2D draws a code image of the size asked.
        /// </summary>
        [Fact]
        public void LabelPrintAndCodeImages()
        {
            DateTime started = DateTime.Now.AddSeconds(-1);
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/admin/LCode.aspx");
                page = site.Click(page, "BtCodeView", new Dictionary<string, string> { { "ddlCodeMod", "二维码" } });
                string url = Regex.Unescape(Regex.Match(page.Html, @"window\.open\('([^']*)'\)").Groups[1].Value);
                Assert.StartsWith("/share/ImgCode2DAllPrint.aspx?mod=2", url);
                Page print = site.Get(url);
                Assert.False(print.IsServerError, print.Html);
                Assert.Contains("123456789", print.Html);
                string img = WebUtility.HtmlDecode(Regex.Match(print.Html, "src=\"(ImgCode2DN\\.aspx\\?[^\"]*)\"").Groups[1].Value);
                Assert.StartsWith("ImgCode2DN.aspx?code=123456789|2|", WebUtility.UrlDecode(img));
                Assert.True(IsPng(Bytes(site, "/share/" + img)));
                Assert.DoesNotContain("123456789", site.Get(url).Html);

                byte[] code = Bytes(site, "/share/Code2D.aspx?content=" + Base.Unique("c") + "&mode=2&width=150&height=150&title=T");
                Assert.True(IsPng(code));
                Assert.Equal(150, (code[16] << 24) | (code[17] << 16) | (code[18] << 8) | code[19]);
            }
            DeleteNew(Path.Combine(Upload, "temp"), started);
        }

        /// <summary>
        /// WebService/Upload.asmx (SOAP) stores an image for a staff member who proves
        /// themselves with their DES-encrypted number and key; a wrong key is refused.
        /// </summary>
        [Fact]
        public void UploadServiceStoresImage()
        {
            string id = Base.NewStaff();
            LSConfigStringDAO config = new LSConfigStringDAO();
            string user = config.EncryDatasting(id, config.Decryppassting());
            string hash = Base.StaffField(id, "密码");
            string key = Site.Md5(hash.Substring(hash.Length - 6));
            byte[] image = Png.Concat(Encoding.ASCII.GetBytes(Base.Unique("img"))).ToArray();
            Func<string, string> call = k =>
            {
                string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                    "<UploadImage xmlns=\"https://service-host.example/service\"><User>" + WebUtility.HtmlEncode(user) + "</User><StaffKey>" + k + "</StaffKey>" +
                    "<imageData>" + Convert.ToBase64String(image) + "</imageData><Suffix>.png</Suffix><ModFolder>wx</ModFolder><Iouid></Iouid></UploadImage></soap:Body></soap:Envelope>";
                StringContent content = new StringContent(envelope, Encoding.UTF8, "text/xml");
                using (Site site = new Site())
                {
                    return Encoding.UTF8.GetString(Bytes(site, "/WebService/Upload.asmx", content, "https://service-host.example/service/UploadImage"));
                }
            };
            string refused = call(Site.Md5("wrong"));
            Assert.Contains("<string>ERR</string>", refused);

            string reply = call(key);
            List<string> parts = Regex.Matches(reply, "<string>([^<]*)</string>").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            Assert.Equal("OK", parts[0]);
            string file = Path.Combine(Upload, "wx", parts[2], parts[1]);
            Assert.True(File.Exists(file), file);
            Assert.Equal(image, File.ReadAllBytes(file));
            File.Delete(file);
        }

        /// <summary>httphandler/UploadImage.ashx stores a posted image under editorupload and answers its URL.</summary>
        [Fact]
        public void EditorImageUpload()
        {
            string dir = Base.Unique("ed");
            byte[] image = Png.Concat(Encoding.ASCII.GetBytes(dir)).ToArray();
            MultipartFormDataContent content = new MultipartFormDataContent();
            ByteArrayContent part = new ByteArrayContent(image);
            part.Headers.ContentType = new MediaTypeHeaderValue("image/png");
            content.Add(part, "file", "photo.PNG");
            string json;
            using (Site site = new Site())
            {
                json = Encoding.UTF8.GetString(Bytes(site, "/httphandler/UploadImage.ashx?dir=" + dir, content));
            }
            string url = Regex.Match(json, "^\\{\"url\":\"([^\"]+)\"\\}$").Groups[1].Value;
            Assert.StartsWith("/editorupload/" + dir + "/" + DateTime.Now.ToString("yyyyMM") + "/", url);
            Assert.EndsWith(".png", url);
            string root = Path.Combine(Base.RepoRoot, "Web", "src", "editorupload", dir);
            try
            {
                Assert.Equal(image, File.ReadAllBytes(Path.Combine(Base.RepoRoot, "Web", "src") + url.Replace('/', Path.DirectorySeparatorChar)));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        /// <summary>share/createimg and share/Img stream an image file of the site; a file outside the site gets the placeholder.</summary>
        [Fact]
        public void ImagePagesStreamFiles()
        {
            string file = Path.Combine(Upload, "temp", Base.Unique("i") + ".png");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            byte[] image = Png.Concat(Encoding.ASCII.GetBytes(file)).ToArray();
            File.WriteAllBytes(file, image);
            string outside = Path.Combine(Path.GetTempPath(), Base.Unique("o") + ".png");
            File.WriteAllBytes(outside, image);
            try
            {
                using (Site site = Base.Staff(Base.NewStaff()))
                {
                    foreach (string page in new[] { "/share/createimg/Default.aspx", "/share/Img.aspx" })
                    {
                        Assert.Equal(image, Bytes(site, page + "?imgurl=" + Uri.EscapeDataString(file)));
                    }
                    // createimg streams only files under the site root; outside it, the placeholder.
                    byte[] refused = Bytes(site, "/share/createimg/Default.aspx?imgurl=" + Uri.EscapeDataString(outside));
                    Assert.NotEqual(image, refused);
                    Assert.Equal("GIF", Encoding.ASCII.GetString(refused, 0, 3));
                }
            }
            finally
            {
                File.Delete(file);
                File.Delete(outside);
            }
        }
    }
}
