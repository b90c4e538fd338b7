/*
 * Server-side helpers for ASP.NET Web Forms pages. Images from a FileUpload are checked by
 * extension, scaled down to fit fixed boxes and saved alongside a smaller copy; other uploads and
 * PDFs are stored as given; files, Excel exports and PDFs are streamed back through the page's
 * Response. FileMappath resolves the storage root that nearly every file method puts in front of a
 * module folder, and IsInFolder checks that download, PDF and delete paths stay under it. Upload
 * results come back either as a four-slot string array (status, name, folder, message) or as an
 * entry added to a CheckBoxList, which MultipleSelectiontoString reads back later. The remaining
 * members bind department lists, write popup and alert scripts, redirect, choose a message
 * channel, build ids and hashes, and check permissions.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using Image = System.Drawing.Image;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using LsJSDec;

namespace Web
{
    /// <summary>
    /// LsClass 的摘要说明
    /// </summary>
    internal class LsClass
    {
        /// <summary>
        /// Business-layer objects are created once per LsClass instance and reused by every method
        /// call on that instance.
        /// </summary>
        private readonly LSManager ManagerBLL = new LSManager();
        private readonly LSOA01 OA01 = new LSOA01();
        private readonly LSPublic PublicBLL = new LSPublic();
        /// <summary>
        /// Scratch result holder that GetMessage and WXCheckUser overwrite on each call, so it only
        /// reflects the most recent lookup.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSDepartment LsDepBLL = new LSDepartment();
        private readonly LSPermission LSPermissionBLL = new LSPermission();
        /// <summary>
        /// Holds the outcome of the last DtToExcel export; its StrException decides whether the
        /// file is sent or a failure alert is shown.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private readonly Mg mg = new Mg();
        private readonly LSSystem systemBLL = new LSSystem();
        private readonly LSStaff staffBLL = new LSStaff();
        private readonly WeChatGetUserIdOpen WeChatGetUserIdOpen = new WeChatGetUserIdOpen();
        private readonly LSMessageType messagetypeBLL = new LSMessageType();

        #region... 缩放并上传图片

        /// <summary>上传图片
        /// 大图1600*1200 小图360*270
        /// </summary>
        /// <param name="ModFolder">模块文件夹</param>
        /// <param name="Fu">上传控件</param>
        /// <param name="FileName">文件名</param>
        /// <returns>返回一个string[] 数组，长度为4，包含保存结果，保存图片名称，保存路径，错误信息</returns>
        public string[] UploadPic(string ModFolder, FileUpload Fu, string FileName)
        {
            // Slot 0 is "OK" or "err", slot 1 the stored file name, slot 3 the error text; this
            // overload leaves slot 2 null.
            var strarr = new string[4];
            var filename = Fu.FileName;
            // A name with no dot gives -1 here and is rejected before any file is touched.
            var pos = filename.LastIndexOf(".");
            if (pos < 0)
            {
                strarr[0] = "err";
                strarr[3] = "请上传jpg、gif、png格式的图片。";
                return strarr;
            }
            // The extension keeps its leading dot and is lowercased, so "Photo.JPG" passes the
            // check as ".jpg".
            var ext = filename.Substring(pos).ToLower();
            //文件格式非"*.jpg;*.gif;*.png"时提示重新选择
            if (ext != ".jpg" && ext != ".gif" && ext != ".png")
            {
                strarr[0] = "err";
                strarr[3] = "请上传jpg、gif、png格式的图片。";
                return strarr;
            }
            // The stored name is the caller's FileName plus the upload's extension, so a second
            // upload with the same FileName and extension is written to the same path in both the
            // l and s folders.
            string photoname = FileName + ext;
            ImageFormat imgformat = PublicBLL.GetImageFormat(ext);
            // The posted stream is decoded once here for the large copy and decoded again below
            // for the small one.
            var img = Image.FromStream(Fu.PostedFile.InputStream, false);
            //如果图片过大 则进行缩放/l
            int imgwidth = 1600, imgheight = 1200;
            // Large copies go to <root><ModFolder>\l and small copies to <root><ModFolder>\s,
            // under the same file name.
            var filepath = FileMappath() + ModFolder + @"\l";
            if (!System.IO.Directory.Exists(filepath)) System.IO.Directory.CreateDirectory(filepath);
            string picpath = filepath + @"\" + photoname;
            // Scaling happens only when either side exceeds the box; an image already inside
            // 1600x1200 is saved as the original uploaded bytes.
            if (img.Size.Height > imgheight || img.Size.Width > imgwidth)
            {
                int newwidth, newheight;
                // Cross-multiplying compares height/width with 1200/1600 without floating point.
                // For 3000x3000 (w x h), 3000*1600 > 3000*1200, so height is the limit: 1200 x
                // 1200. For 4000x2000, 2000*1600 = 3.2M is not above 4000*1200 = 4.8M, so width is
                // the limit: 1600 x 800.
                if (img.Size.Height * imgwidth > img.Size.Width * imgheight)
                {
                    newheight = imgheight;
                    // Integer division truncates, so the derived side can be up to one pixel short
                    // of the exact ratio.
                    newwidth = imgheight * img.Size.Width / img.Size.Height;
                }
                else
                {
                    newwidth = imgwidth;
                    newheight = imgwidth * img.Size.Height / img.Size.Width;
                }
                var smallPhoto = img.GetThumbnailImage(newwidth, newheight, null, IntPtr.Zero);
                // The path is built with backslashes and turned into the platform separator before
                // Image.Save.
                smallPhoto.Save(picpath.Replace('\\', System.IO.Path.DirectorySeparatorChar), imgformat);
                smallPhoto.Dispose();
                img.Dispose();
            }
            else
                Fu.SaveAs(picpath);
            //生成小图/s/s
            imgwidth = 360; imgheight = 270;
            filepath = FileMappath() + ModFolder + @"\s";
            if (!System.IO.Directory.Exists(filepath)) System.IO.Directory.CreateDirectory(filepath);
            picpath = filepath + @"\" + photoname;
            // The first decode left the stream at its end; rewinding lets the second decode and
            // any SaveAs read the whole upload again.
            Fu.PostedFile.InputStream.Position = 0;
            img = Image.FromStream(Fu.PostedFile.InputStream, false);
            // Example: a 720x540 upload exceeds 360x270; 540*360 equals 720*270, so the width
            // branch gives 360 x 270.
            if (img.Size.Height > imgheight || img.Size.Width > imgwidth)
            {
                int newwidth, newheight;
                if (img.Size.Height * imgwidth > img.Size.Width * imgheight)
                {
                    newheight = imgheight;
                    newwidth = imgheight * img.Size.Width / img.Size.Height;
                }
                else
                {
                    newwidth = imgwidth;
                    newheight = imgwidth * img.Size.Height / img.Size.Width;
                }
                var smallPhoto = img.GetThumbnailImage(newwidth, newheight, null, IntPtr.Zero);
                smallPhoto.Save(picpath.Replace('\\', System.IO.Path.DirectorySeparatorChar), imgformat);
                smallPhoto.Dispose();
                img.Dispose();
            }
            else
                Fu.SaveAs(picpath);
            // Success is reported only after both copies are written; any exception from decoding
            // or saving propagates to the caller instead.
            strarr[0] = "OK";
            strarr[1] = photoname;
            return strarr;
        }

        /// <summary>上传图片
        /// 大图1600*1200  返回图片分为路径分为年月
        /// </summary>
        /// <param name="ModFolder">模块文件夹</param>
        /// <param name="Fu">上传控件</param>
        /// <returns>返回一个string[] 数组，长度为4，包含保存结果，保存图片名称，图片所在文件夹，错误信息</returns>
        public string[] UploadPic(string ModFolder, FileUpload Fu)
        {
            // Only one copy is made in this overload, capped at 1600x1200, with the name generated
            // here rather than supplied.
            const int imgwidth = 1600, imgheight = 1200;
            var strarr = new string[4];
            var filename = Fu.FileName;
            var pos = filename.LastIndexOf(".");
            if (pos < 0)
            {
                strarr[0] = "err";
                strarr[3] = "请上传jpg、gif、png格式的图片。";
                return strarr;
            }
            var ext = filename.Substring(pos).ToLower();
            //文件格式非"*.jpg;*.gif;*.png"时提示重新选择
            if (ext != ".jpg" && ext != ".gif" && ext != ".png")
            {
                strarr[0] = "err";
                strarr[3] = "请上传jpg、gif、png格式的图片。";
                return strarr;
            }
            //附件分为年月文件夹
            var dirName = DateTime.Now.ToString("yyyyMM");
            //生成文件名 日时分秒+4位随机数+后缀名截止符
            var photoname = DateTime.Now.ToString("ddHHmmss") + (new Random().Next(8999) + 1000) + ext;
            // Files go under <root><ModFolder>\<yyyyMM>; the name is day-hour-minute-second plus a
            // random number from 1000 to 9998 (Next(8999) yields 0..8998), so the random part
            // always has four digits.
            var filepath = FileMappath() + ModFolder + @"\" + dirName;
            if (!System.IO.Directory.Exists(filepath)) System.IO.Directory.CreateDirectory(filepath);
            string picpath = filepath + @"\" + photoname;
            ImageFormat imgformat = PublicBLL.GetImageFormat(ext);
            var img = Image.FromStream(Fu.PostedFile.InputStream, false);
            // The same width/height cross-multiplication as the other upload overload decides
            // which side is fitted to the 1600x1200 box.
            if (img.Size.Height > imgheight || img.Size.Width > imgwidth)
            {
                int newwidth, newheight;
                if (img.Size.Height * imgwidth > img.Size.Width * imgheight)
                {
                    newheight = imgheight;
                    newwidth = imgheight * img.Size.Width / img.Size.Height;
                }
                else
                {
                    newwidth = imgwidth;
                    newheight = imgwidth * img.Size.Height / img.Size.Width;
                }
                var smallPhoto = img.GetThumbnailImage(newwidth, newheight, null, IntPtr.Zero);
                smallPhoto.Save(picpath.Replace('\\', System.IO.Path.DirectorySeparatorChar), imgformat);
                smallPhoto.Dispose();
                img.Dispose();
            }
            else
                Fu.SaveAs(picpath);   //如果小于最大值 储存原图
            strarr[0] = "OK";
            strarr[1] = photoname;
            // Slot 2 returns the year-month folder, which the caller needs together with slot 1 to
            // find the file again.
            strarr[2] = dirName;
            return strarr;
        }

        #endregion... 缩放并上传图片

        #region... 下拉列表绑定

        /// <summary>下拉列表绑定机构 所有机构
        /// </summary>
        /// <param name="Ddl">下拉列表</param>
        public void SetDepAll(DropDownList Ddl)
        {
            // Only DataTextField is set, so each item's value is the same department text.
            Ddl.DataSource = LsDepBLL.SelectDepartment();
            Ddl.DataTextField = "department";
            Ddl.DataBind();
            // The "所有" entry is added only when more than one department is bound; with zero or
            // one department the list has no such option.
            if (Ddl.Items.Count > 1)
            {
                var li = new ListItem { Text = "所有机构", Value = "所有" };
                Ddl.Items.Insert(0, li);
            }
        }

        /// <summary>下拉列表绑定机构 员工
        /// </summary>
        /// <param name="Ddl">下拉列表</param>
        public void SetDep(DropDownList Ddl)
        {
            // Same binding as SetDepAll without the extra first entry, so the first department is
            // selected by default.
            Ddl.DataSource = LsDepBLL.SelectDepartment();
            Ddl.DataTextField = "department";
            Ddl.DataBind();
        }

        /// <summary>复选列表绑定机构
        /// </summary>
        /// <param name="Cbl">复选列表</param>
        public void SetDep(CheckBoxList Cbl)
        {
            // Check box variant of the department binding; nothing is pre-checked.
            Cbl.DataSource = LsDepBLL.SelectDepartment();
            Cbl.DataTextField = "department";
            Cbl.DataBind();
        }

        #endregion... 下拉列表绑定

        #region... 显示权限控件

        /// <summary>显示权限控件
        /// </summary>
        /// <param name="Role">模块</param>
        /// <param name="Department">机构权限</param>
        /// <param name="Gv">权限显示控件</param>
        public void ShowPermission(string Role, string Department, GridView Gv)
        {
            // The grid shows whatever SelectPermission returns for the module and department pair;
            // columns come from the bound data.
            Gv.DataSource = LSPermissionBLL.SelectPermission(Role, Department);
            Gv.DataBind();
        }

        #endregion... 显示权限控件

        #region... 上传图片 暂时未用

        /// <summary>上传图片二进制数据
        /// </summary>
        /// <param name="ModFolder">模块</param>
        /// <param name="Suffix">后缀名</param>
        /// <param name="ImageData">图片二进制</param>
        /// <param name="Iouid">流水号</param>
        /// <returns>返回数组 “ERR” 错误代码 "OK" 成功 图片名 图片位置 </returns>
        public string[] UploadPicByte(string ModFolder, string Suffix, byte[] ImageData, string Iouid)
        {
            // The subfolder depends on the module: "wx" uses the current yyyyMM, "cg" uses
            // item/<first 10 chars of Iouid>/<Iouid>, and any other module leaves it empty so the
            // file lands directly in <root><ModFolder>\. For "cg", an Iouid shorter than 10
            // characters makes Substring throw.
            var foldername = string.Empty;
            switch (ModFolder)
            {
                case "wx":
                    foldername = DateTime.Now.ToString("yyyyMM"); break;
                case "cg":
                    foldername = "item/" + Iouid.Substring(0, 10) + "/" + Iouid; break;
            }
            // Starts as a failure result; slots 0 to 2 are filled only after the file is written.
            var user = new[] { "ERR", "", "", "" };
            //文件格式非"*.jpg;*.gif;*.png"时提示重新选择
            if (Suffix != ".jpg" && Suffix != ".gif" && Suffix != ".png" && Suffix != ".jpeg")
            {
                user[3] = "请上传jpg、gif、png格式的图片。";
                return user;
            }
            //生成文件名 年月日时分秒+4位随机数
            var photoname = GetTempFileName(Suffix);
            //生成文件夹地址
            var filepath = FileMappath() + ModFolder + @"\" + foldername;
            if (!System.IO.Directory.Exists(filepath)) System.IO.Directory.CreateDirectory(filepath);
            var picpath = filepath + @"\" + photoname;//图片位置
            //储存文件
            using (var fs = new System.IO.FileStream(picpath, System.IO.FileMode.Create))
            {
                fs.Write(ImageData, 0, ImageData.Length);
            }
            user[0] = "OK";
            user[1] = photoname;
            // Slot 2 holds the subfolder chosen above, which is empty for modules other than "wx"
            // and "cg".
            user[2] = foldername;
            return user;
        }

        /// <summary>文件读取
        /// 读取大文件不要使用
        /// </summary>
        /// <param name="Suffix">后缀名 .png  .jpg</param>
        /// <param name="SourceUrl">源文件地址</param>
        /// <returns></returns>
        public string GetTempFile(string Suffix, string SourceUrl)
        {
            //获取临时读取文件夹的绝对路径
            var foldername = HttpContext.Current.Server.MapPath("/") + "WebService/tempread/";
            //创建图片的文件名,并加上时间,防止下载名字一样的文件覆盖掉原来的文件
            var photoname = GetTempFileName(Suffix);
            // The temp folder sits under the site root returned by MapPath("/"), not under the
            // storage root from FileMappath.
            if (!System.IO.Directory.Exists(foldername)) System.IO.Directory.CreateDirectory(foldername);
            // File.Copy without an overwrite flag throws if the target exists; the timestamp and
            // random part of the name make that unlikely but not impossible within the same
            // second.
            System.IO.File.Copy(SourceUrl, foldername + "/" + photoname);
            return photoname;
        }

        #endregion... 上传图片 暂时未用

        #region... 上传行政入户照片

        /// <summary>上传图片
        /// 大图1600*1200 小图108*144
        /// </summary>
        /// <param name="ModFolder">模块文件夹</param>
        /// <param name="Fu">上传控件</param>
        /// <param name="FileName">文件名</param>
        /// <returns>返回一个string[] 数组，长度为4，包含保存结果，保存图片名称，保存路径，错误信息</returns>
        public string[] UploadPicRlPhoto(string ModFolder, FileUpload Fu, string FileName)
        {
            // Same flow as the first UploadPic, but the small copy is fitted to a portrait box of
            // 108 wide by 144 high.
            var strarr = new string[4];
            var filename = Fu.FileName;
            var pos = filename.LastIndexOf(".");
            if (pos < 0)
            {
                strarr[0] = "err";
                strarr[3] = "请上传jpg、gif、png格式的图片。";
                return strarr;
            }
            var ext = filename.Substring(pos).ToLower();
            //文件格式非"*.jpg;*.gif;*.png"时提示重新选择
            if (ext != ".jpg" && ext != ".gif" && ext != ".png")
            {
                strarr[0] = "err";
                strarr[3] = "请上传jpg、gif、png格式的图片。";
                return strarr;
            }
            string photoname = FileName + ext;
            ImageFormat imgformat = PublicBLL.GetImageFormat(ext);
            var img = Image.FromStream(Fu.PostedFile.InputStream, false);
            //如果图片过大 则进行缩放/l
            int imgwidth = 1600, imgheight = 1200;
            var filepath = FileMappath() + ModFolder + @"\l";
            if (!System.IO.Directory.Exists(filepath)) System.IO.Directory.CreateDirectory(filepath);
            string picpath = filepath + @"\" + photoname;
            // Large copy: the 1600x1200 fit-inside rule, saved to the l folder.
            if (img.Size.Height > imgheight || img.Size.Width > imgwidth)
            {
                int newwidth, newheight;
                if (img.Size.Height * imgwidth > img.Size.Width * imgheight)
                {
                    newheight = imgheight;
                    newwidth = imgheight * img.Size.Width / img.Size.Height;
                }
                else
                {
                    newwidth = imgwidth;
                    newheight = imgwidth * img.Size.Height / img.Size.Width;
                }
                var smallPhoto = img.GetThumbnailImage(newwidth, newheight, null, IntPtr.Zero);
                smallPhoto.Save(picpath.Replace('\\', System.IO.Path.DirectorySeparatorChar), imgformat);
                smallPhoto.Dispose();
                img.Dispose();
            }
            else
                Fu.SaveAs(picpath);

            //生成小图/s/s
            imgwidth = 108; imgheight = 144;
            // The small copy goes to <root><ModFolder>\s under the same name as the large copy.
            filepath = FileMappath() + ModFolder + @"\s";
            if (!System.IO.Directory.Exists(filepath)) System.IO.Directory.CreateDirectory(filepath);
            picpath = filepath + @"\" + photoname;
            // The rewind is required because the large-copy decode consumed the stream.
            Fu.PostedFile.InputStream.Position = 0;
            img = Image.FromStream(Fu.PostedFile.InputStream, false);
            if (img.Size.Height > imgheight || img.Size.Width > imgwidth)
            {
                int newwidth, newheight;
                // Example: a 600x800 (w x h) upload; 800*108 = 86,400 equals 600*144, so the width
                // branch gives 108 x 144. A 1000x500 upload takes the same branch and gives 108 x
                // 54.
                if (img.Size.Height * imgwidth > img.Size.Width * imgheight)
                {
                    newheight = imgheight;
                    newwidth = imgheight * img.Size.Width / img.Size.Height;
                }
                else
                {
                    newwidth = imgwidth;
                    newheight = imgwidth * img.Size.Height / img.Size.Width;
                }
                var smallPhoto = img.GetThumbnailImage(newwidth, newheight, null, IntPtr.Zero);
                smallPhoto.Save(picpath.Replace('\\', System.IO.Path.DirectorySeparatorChar), imgformat);
                smallPhoto.Dispose();
                img.Dispose();
            }
            else
                Fu.SaveAs(picpath);
            strarr[0] = "OK";
            strarr[1] = photoname;
            return strarr;
        }

        #endregion... 上传行政入户照片

        #region... 上传文件

        /// <summary>上传pdf
        /// </summary>
        /// <param name="ModFolder">模块文件夹</param>
        /// <param name="Fu">上传控件</param>
        /// <param name="FileName">文件名</param>
        /// <returns>返回一个string[] 数组，长度为4，包含保存结果，保存图片名称，保存路径，错误信息</returns>
        public string[] UploadPdf(string ModFolder, FileUpload Fu, string FileName)
        {
            // Slot 0 is "OK" or "err", slot 1 the stored name, slot 3 the message; slot 2 is not
            // set.
            var strarr = new string[4];
            var filename = Fu.FileName;
            var pos = filename.LastIndexOf(".");
            if (pos < 0)
            {
                strarr[0] = "err";
                strarr[3] = "请上传后缀名.pdf文件。";
                return strarr;
            }
            // The extension is lowercased first, so ".PDF" is accepted.
            var ext = filename.Substring(pos).ToLower();
            //文件格式非"*.pdf"时提示重新选择
            if (ext != ".pdf")
            {
                strarr[0] = "err";
                strarr[3] = "请上传后缀名.pdf文件。";
                return strarr;
            }
            string photoname = FileName + ext;
            // PDFs go directly into <root><ModFolder> with no l/s or date subfolder.
            var filepath = FileMappath() + ModFolder;
            if (!System.IO.Directory.Exists(filepath)) System.IO.Directory.CreateDirectory(filepath);
            string picpath = filepath + @"\" + photoname;
            // Any existing file with the same name is removed first, so a re-upload replaces the
            // earlier PDF.
            if (System.IO.File.Exists(picpath))
            {
                System.IO.File.Delete(picpath);
            }
            Fu.SaveAs(picpath);
            strarr[0] = "OK";
            strarr[1] = photoname;
            return strarr;
        }

        #endregion... 上传文件

        #region... 微软标准弹出窗口

        /// <summary>供打印页面调用
        /// </summary>
        /// <param name="Url">打印页面地址</param>
        public void PrintA(string Url)
        {
            // The script goes straight into the response output, so the browser runs it when it
            // parses that part of the page and opens Url in an 800x720 window.
            string strjs = "<Script language='JavaScript'>window.open('" + Url +
                           "','','height=720,width=800,top=200,left=300,location=no,menubar=no,resizable=yes,scrollbars=yes,status=yes,titlebar=no,toolbar=no,directories=no');</Script>";
            HttpContext.Current.Response.Write(strjs);
        }

        /// <summary>打印报表用 重写
        /// </summary>
        /// <param name="Url">打印页面地址</param>
        public void PrintB(string Url)
        {
            // Same as PrintA but with a 1200-pixel-wide window for wide reports.
            string strjs = "<Script language='JavaScript'>window.open('" + Url + "','','height=720,width=1200,top=200,left=300,location=no,menubar=no,resizable=yes,scrollbars=yes,status=yes,titlebar=no,toolbar=no,directories=no');</Script>";
            HttpContext.Current.Response.Write(strjs);
        }

        #endregion... 微软标准弹出窗口

        #region... 测试账户是否超过了最后期限

        /// <summary>测试账户是否超过了最后期限
        /// </summary>
        /// <param name="Pg"></param>
        public void TestDays(Page Pg)
        {
            // An empty or whitespace end date skips the check entirely.
            var end = OA01.OA01yrfjkyrddeyg59().EndDate;
            if (!string.IsNullOrWhiteSpace(end))
            {
                // Any failure in reading, parsing or registering is swallowed, so a bad end date
                // produces no alert.
                try
                {
                    // TimeSpan.Days truncates toward zero: 1 day 10 hours past the end date gives
                    // 1, and anything less than a full day past gives 0, which shows nothing.
                    int days = (DateTime.Now - Convert.ToDateTime(end, mg.Cu())).Days;
                    if (days > 0)   //超过使用期
                    {
                        // More than 3 days over shows the alert and navigates the window away; 1
                        // to 3 days over only shows the alert.
                        if (days > 3)
                        {
                            Pg.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您的系统已超过使用期限" + days + "天。');window.location.href='http://www.vendor.example'</script>");
                        }
                        else
                        {
                            Pg.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您的系统已超过使用期限" + days + "天。')</script>");
                        }
                    }
                }
                catch { }
            }
        }

        #endregion... 测试账户是否超过了最后期限

        #region... 文件路径处理

        /// <summary>文件路径处理  返回绝对路径
        /// </summary>
        /// <returns></returns>
        public string FileMappath()
        {
            //文件物理存放位置
            var rootpath = HttpContext.Current.Server.MapPath("~/") + "upload" + @"\";
            //数据库存储目录
            var dirpath = systemBLL.SelectDirectory();

            if (string.Equals(dirpath, "upload", StringComparison.Ordinal)) return rootpath;

            //获取不带"\"的应用程序路径
            var rootdir = HttpContext.Current.Server.MapPath("~/").Substring(0, HttpContext.Current.Server.MapPath("~/").Length - 1);
            //获取上级目录 如果是多appache，可以修改此处
            var parentdir = rootdir.Substring(0, rootdir.LastIndexOf("\\"));
            // Otherwise the directory is treated as a sibling of the application folder. Example:
            // app at D:\web\site\ with dirpath "files" gives rootdir D:\web\site, parentdir D:\web
            // and the result D:\web\files\. Both results end in a backslash so callers can append
            // a module folder directly. Each call queries SelectDirectory again.
            return parentdir + @"\" + dirpath + @"\";
        }

        #endregion... 文件路径处理

        #region... 文件上传

        /// <summary>文件上传
        /// </summary>
        /// <param name="Fu">上传控件</param>
        /// <param name="Cbl">复选列表</param>
        /// <param name="Dir">上传目录</param>
        public void UploadFile(FileUpload Fu, CheckBoxList Cbl, string Dir)
        {
            // Uploads whose name carries one of the extensions listed in IsScriptFile throw before
            // anything is written.
            if (IsScriptFile(Fu.FileName)) throw new UnauthorizedAccessException();
            var filename = Fu.FileName;
            //生成文件名
            var newfilename = DateTime.Now.ToString("yyyyMMddHHmmss", mg.Cu()) + "_" + filename;
            // The stored name is yyyyMMddHHmmss_ plus the original name, so the same name uploaded
            // twice in one second maps to one path and the second SaveAs replaces the first.
            var folderpath = FileMappath() + Dir;
            if (!System.IO.Directory.Exists(folderpath)) System.IO.Directory.CreateDirectory(folderpath);
            //存储文件
            var filepath = folderpath + @"\" + newfilename;
            Fu.SaveAs(filepath);
            //返回列表
            Cbl.Items.Add(newfilename);
            // The new entry is checked at once, so MultipleSelectiontoString returns it unless the
            // user unchecks it.
            Cbl.Items.FindByValue(newfilename).Selected = true;
        }

        /// <summary>文件上传
        /// </summary>
        /// <param name="Fu">上传控件</param>
        /// <param name="Dir">上传目录</param>
        /// <returns>返回 文件名——日期加上原文件名</returns>
        public string UploadFile(FileUpload Fu, string Dir)
        {
            // Same naming and storage as the list overload; the stored name is returned instead of
            // being added to a list.
            if (IsScriptFile(Fu.FileName)) throw new UnauthorizedAccessException();
            var filename = Fu.FileName;
            //生成文件名
            var newfilename = DateTime.Now.ToString("yyyyMMddHHmmss", mg.Cu()) + "_" + filename;
            var folderpath = FileMappath() + Dir;
            if (!System.IO.Directory.Exists(folderpath)) System.IO.Directory.CreateDirectory(folderpath);
            //存储文件
            var filepath = folderpath + @"\" + newfilename;
            Fu.SaveAs(filepath);
            // Only the name is returned; the caller must keep Dir to locate the file.
            return newfilename;
        }

        /// <summary>文件上传
        /// </summary>
        /// <param name="Fu">上传控件</param>
        /// <param name="Cbl">复选列表</param>
        /// <param name="Dir">上传目录</param>
        /// <param name="FileName">文件名加后缀名</param>
        public void UploadFile(FileUpload Fu, CheckBoxList Cbl, string Dir, string FileName)
        {
            // Here the caller fixes the base name, and only the upload's lowercased extension is
            // appended.
            if (IsScriptFile(Fu.FileName)) throw new UnauthorizedAccessException();
            //文件物理存放位置
            var folderpath = FileMappath() + Dir;
            if (!System.IO.Directory.Exists(folderpath)) System.IO.Directory.CreateDirectory(folderpath);
            //存储文件
            FileName += Fu.FileName.Substring(Fu.FileName.LastIndexOf(".")).ToLower(mg.Cu());
            var filepath = folderpath + @"\" + FileName;
            Fu.SaveAs(filepath);
            //返回列表
            Cbl.Items.Add(FileName);
            // FindByValue returns the first matching item, so if the list already holds that name
            // the older entry is checked and a duplicate entry is added.
            Cbl.Items.FindByValue(FileName).Selected = true;
        }

        /// <summary>文件上传
        /// </summary>
        /// <param name="Fu">上传控件</param>
        /// <param name="Dir">上传目录</param>
        /// <param name="FileName">文件名加后缀名</param>
        public void UploadFile(FileUpload Fu, string Dir, string FileName)
        {
            if (IsScriptFile(Fu.FileName)) throw new UnauthorizedAccessException();
            //文件物理存放位置
            var folderpath = FileMappath() + Dir;
            if (!System.IO.Directory.Exists(folderpath)) System.IO.Directory.CreateDirectory(folderpath);
            //存储文件
            var filepath = folderpath + @"\" + FileName + Fu.FileName.Substring(Fu.FileName.LastIndexOf(".")).ToLower(mg.Cu());
            Fu.SaveAs(filepath);
        }

        /// <summary>复选列表转字符串数组
        /// </summary>
        /// <param name="Cbl">复选列表</param>
        /// <returns></returns>
        public string[] MultipleSelectiontoString(CheckBoxList Cbl)
        {
            // ListItemCollection is non-generic, so Cast is needed before filtering the checked
            // items to their values.
            return Cbl.Items.Cast<ListItem>().Where(item => item.Selected).Select(item => item.Value).ToArray();
        }

        #endregion... 文件上传

        #region... 消息相关

        /// <summary>获取默认发送信息类型 1 类型 2目标
        /// </summary>
        /// <param name="SendtoStaff"></param>
        /// <returns></returns>
        public string[] GetMessage(string SendtoStaff)
        {
            // Slot 0 is the channel (邮件, 短信 or 微信), slot 1 its address and slot 2 the staff name;
            // strContact holds email, phone and openid in that order.
            var strMessage = new[] { "", "", "" };
            var strContact = new[] { "", "", "" };
            if (!string.IsNullOrWhiteSpace(SendtoStaff))
            {
                // StrException null together with at least one row counts as a found staff member;
                // otherwise all three slots stay empty.
                dsinfo = staffBLL.GetStaffStaffId(SendtoStaff);
                if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    strMessage[2] = dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();
                    if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["邮箱"].ToString())) strContact[0] = dsinfo.Ds.Tables[0].Rows[0]["邮箱"].ToString();
                    if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["电话"].ToString())) strContact[1] = dsinfo.Ds.Tables[0].Rows[0]["电话"].ToString();
                    if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["openid"].ToString())) strContact[2] = dsinfo.Ds.Tables[0].Rows[0]["openid"].ToString();
                    // dsinfo is overwritten with the message type rows; the staff row is no longer
                    // needed because its values were copied above.
                    dsinfo = messagetypeBLL.SelectMessageType();
                    if (dsinfo.StrException == null)
                    {
                        // Types are tried in table order and the first one with a usable contact
                        // wins. Example: rows 短信 then 邮件 for a staff member with only an email: 短信
                        // is skipped, 邮件 is chosen, giving [邮件, email, name].
                        for (var i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                        {
                            switch (dsinfo.Ds.Tables[0].Rows[i]["messagetype"].ToString())
                            {
                                case "邮件":
                                    if (string.IsNullOrWhiteSpace(strContact[0])) break;
                                    strMessage[0] = "邮件";
                                    strMessage[1] = strContact[0];
                                    break;
                                case "短信":
                                    if (string.IsNullOrWhiteSpace(strContact[1])) break;
                                    strMessage[0] = "短信";
                                    strMessage[1] = strContact[1];
                                    break;
                                case "微信":
                                    if (string.IsNullOrWhiteSpace(strContact[2])) break;
                                    // WeChat additionally needs GetSubscribe to return "1" for the
                                    // openid; any other value skips this type.
                                    if (!string.Equals(WeChatGetUserIdOpen.GetSubscribe(strContact[2]), "1", StringComparison.Ordinal)) break;
                                    strMessage[0] = "微信";
                                    strMessage[1] = strContact[2];
                                    break;
                            }
                            // Stops at the first chosen type; if none qualifies, slots 0 and 1
                            // stay empty while slot 2 still holds the name.
                            if (!string.IsNullOrWhiteSpace(strMessage[0])) break;
                        }
                    }
                }
            }
            return strMessage;
        }

        #endregion... 消息相关

        #region... 转跳

        /// <summary>关于单位转跳
        /// </summary>
        /// <param name="ImgBtnId"></param>
        /// <param name="Pg"></param>
        public void Tiaozhuan(string ImgBtnId, Page Pg)
        {
            // Button ids are matched case-sensitively; an unknown id leaves the page where it is.
            switch (ImgBtnId)
            {
                case "imageStaff":
                    Pg.Response.Redirect("/yw/StaffInfo.aspx"); break;
                case "imageNotice":
                    Pg.Response.Redirect("/yw/Notice.aspx"); break;
                case "imageGuestbook":
                    Pg.Response.Redirect("/yw/GuestBook.aspx"); break;
            }
        }

        /// <summary>关于单位转跳 （后台登录）
        /// </summary>
        /// <param name="ImgBtnId"></param>
        /// <param name="Pg"></param>
        public void TiaozhuanLogin(string ImgBtnId, Page Pg)
        {
            switch (ImgBtnId)
            {
                case "ImageStaff":
                    Pg.Response.Redirect("/admin/LStaff.aspx"); break;
                case "ImageNotice":
                    Pg.Response.Redirect("/admin/LNotice.aspx"); break;
                case "ImageGuestbook":
                    Pg.Response.Redirect("/admin/LGuestBook.aspx"); break;
                case "ImageBackup":
                    Pg.Response.Redirect("/admin/LDataBack.aspx"); break;
            }
        }

        #endregion... 转跳

        #region... 转出Excel

        /// <summary>导出datatable到excel 并添加header
        /// </summary>
        /// <param name="Dt">需要个导出数据</param>
        /// <param name="Pg">调用EXCEL的页面</param>
        public void DtToExcel(DataTable Dt, Page Pg)
        {
            // The workbook is written to a temp folder under the storage root and then sent back
            // from disk.
            var savefilepath = FileMappath() + "temp";//保存到上传文件夹下的temp文件夹
            // Next(9999) yields 0..9998 and is not zero-padded, so the name length varies.
            var filename = DateTime.Now.ToString("yyyyMMddHHmmss", mg.Cu()) + new Random().Next(9999) + ".xls";//生成文件名
            if (!System.IO.Directory.Exists(savefilepath)) System.IO.Directory.CreateDirectory(savefilepath);//创建文件夹
            using (var ef = new LSExcelHelper(savefilepath + "\\" + filename))
            {
                // The helper is disposed when the using block ends, before the file is opened for
                // reading below.
                trinfo = ef.DataTableToExcel(Dt, "sheet1", true);
            }
            // A non-null StrException from the export skips the download and falls through to the
            // failure alert.
            if (trinfo.StrException == null)
            {
                using (var fs = new System.IO.FileStream(savefilepath + "\\" + filename, System.IO.FileMode.OpenOrCreate))
                {
                    try
                    {
                        Pg.Response.Clear();
                        Pg.Response.Buffer = true;
                        Pg.Response.Charset = "GB2312";
                        // The download name is URL-encoded as UTF-8 so non-ASCII characters
                        // survive in the header.
                        Pg.Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(filename, Encoding.UTF8));
                        Pg.Response.ContentEncoding = Encoding.GetEncoding("GB2312");
                        Pg.Response.ContentType = "application/ms-excel";
                        // The whole workbook is read into memory with a single Read call sized by
                        // the file length.
                        var buffer = new byte[fs.Length];
                        fs.Read(buffer, 0, (int)fs.Length);
                        Pg.Response.BinaryWrite(buffer);
                        Pg.Response.Flush();
                        Pg.Response.SuppressContent = true; // Mono's End() may return without aborting the page
                        Pg.Response.End();
                        fs.Close();
                        fs.Dispose();
                        return;
                    }
                    catch
                    {
                        Pg.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('导出失败。')</script>");
                        return;
                    }
                }
            }
            // Reached only when the export itself reported an exception.
            Pg.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('导出失败。')</script>");
        }

        #endregion... 转出Excel

        #region... Down文件

        /// <summary>下载文件
        /// </summary>
        /// <param name="Path">路径</param>
        /// <param name="FileName">文件名</param>
        /// <param name="Pg">调用的Page</param>
        public void DownFile(string Path, string FileName, Page Pg)
        {
            try
            {
                var ext = "";
                // With no dot in the name, strType stays empty; any unlisted extension is sent as
                // text/html.
                var index = FileName.LastIndexOf(".", StringComparison.Ordinal);
                var strType = "";
                if (index >= 0)
                {
                    ext = (FileName.Substring(index)).ToLower(mg.Cu());
                    switch (ext)
                    {
                        case ".doc": strType = "application/msword"; break;
                        case ".docx": strType = "application/msword"; break;
                        case ".xls": strType = "application/ms-excel"; break;
                        case ".xlsx": strType = "application/ms-excel"; break;
                        case ".ppt": strType = "application/vnd.ms-powerpoint"; break;
                        case ".pptx": strType = "application/vnd.ms-powerpoint"; break;
                        case ".pdf": strType = "application/pdf"; break;
                        case ".jpg": strType = "image/jpeg"; break;
                        case ".gif": strType = "image/gif"; break;
                        case ".png": strType = "image/png"; break;
                        default:
                            strType = "text/html"; break;
                    }
                }
                // Path is joined without a separator, so callers must pass it with a trailing
                // backslash, e.g. "doc\\".
                var downpath = FileMappath() + Path + FileName;
                // Resolves both paths and refuses anything outside the storage root; a FileName
                // such as "..\\..\\x" that climbs above it shows the alert and nothing is read.
                if (!IsInFolder(FileMappath(), downpath))
                {
                    Pg.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('下载失败。')</script>");
                    return;
                }
                // The file is opened read-only with read sharing, so other readers can hold it
                // open at the same time.
                using (var fs = new System.IO.FileStream(downpath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                {
                    Pg.Response.Clear();
                    Pg.Response.Buffer = true;
                    Pg.Response.Charset = "GB2312";
                    // The name is URL-encoded for the header; the response charset and encoding
                    // are set to GB2312.
                    Pg.Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(FileName));
                    Pg.Response.ContentEncoding = Encoding.GetEncoding("GB2312");
                    Pg.Response.ContentType = strType;
                    var buffer = new byte[fs.Length];
                    fs.Read(buffer, 0, (int)fs.Length);
                    Pg.Response.BinaryWrite(buffer);
                    Pg.Response.Flush();
                    Pg.Response.SuppressContent = true; // Mono's End() may return without aborting the page
                    Pg.Response.End();
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch
            {
                // A missing file, an unreadable file or a response error all end in the same
                // generic alert.
                Pg.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }

        #endregion... Down文件

        #region... 打开PDF文件

        /// <summary>在线查看PDF文档
        /// </summary>
        /// <param name="Path">保存的路径</param>
        /// <param name="FileName">PDF文件名</param>
        /// <param name="Pg"></param>
        public void OpenPDF(string Path, string FileName, Page Pg)
        {
            try
            {
                var strPath = FileMappath() + Path + FileName;
                // A path outside the storage root returns silently, with no alert and an empty
                // response.
                if (!IsInFolder(FileMappath(), strPath)) return;
                Pg.Response.ClearContent();
                Pg.Response.ClearHeaders();
                Pg.Response.ContentType = "application/PDF";
                // WriteFile sends the file as the response body, and Close then ends the
                // connection after the flush.
                Pg.Response.WriteFile(strPath);
                Pg.Response.Flush();
                Pg.Response.Close();
            }
            catch { }
        }

        #endregion... 打开PDF文件

        #region... 获取加密字符串 Md5

        /// <summary>获取加密字符串 Md5
        /// </summary>
        /// <param name="Str">字符串</param>
        /// <returns></returns>
        public static string EncodeMd5(string Str)
        {
            // Bytes come from Encoding.Default, so for non-ASCII input the hash depends on the
            // platform's default encoding; ASCII input hashes the same everywhere.
            var md = new MD5CryptoServiceProvider();
            var result = md.ComputeHash(Encoding.Default.GetBytes(Str));
            var strmd = new StringBuilder();
            for (var i = 0; i < result.Length; i++)
            {
                // Each byte becomes two lowercase hex digits, giving 32 characters, e.g. "abc"
                // hashes to 900150983cd24fb0d6963f7d28e17f72.
                strmd.Append(result[i].ToString("x2"));
            }
            return strmd.ToString();
        }

        /// <summary>微信绑定二维码state的签名，防止他人改用别的员工编号
        /// </summary>
        /// <param name="Id">员工编号</param>
        /// <param name="Key">公众号appsecret</param>
        /// <returns>32位签名</returns>
        public static string SignState(string Id, string Key)
        {
            // HMAC-SHA256 keyed with the UTF-8 bytes of Key over the UTF-8 bytes of Id; checking a
            // state means recomputing with the same key and comparing strings.
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(Key)))
            {
                var result = hmac.ComputeHash(Encoding.UTF8.GetBytes(Id));
                var strmd = new StringBuilder();
                // Only the first 16 of the 32 hash bytes are used, so the signature is 32
                // lowercase hex characters.
                for (var i = 0; i < 16; i++)
                {
                    strmd.Append(result[i].ToString("x2"));
                }
                return strmd.ToString();
            }
        }

        #endregion... 获取加密字符串 Md5

        #region... 生成唯一流水号

        /// <summary>生成唯一流水号
        /// </summary>
        /// <returns></returns>
        public string GetGuestId()
        {
            //生成随机四位数
            var strran = new Random().Next(9999).ToString(mg.Cu());
            //变成四位数
            switch (strran.Length)
            {
                // Next(9999) yields 0..9998; the switch left-pads to four digits, so 7 becomes
                // "0007" and 42 becomes "0042". The returned id is "guest", a 17-digit timestamp
                // with milliseconds and these four digits, 26 characters in all.
                case 1:
                    strran = "000" + strran;
                    break;

                case 2:
                    strran = "00" + strran;
                    break;

                case 3:
                    strran = "0" + strran;
                    break;
            }
            //guest年月日时分秒浮点+4位随机数
            return "guest" + DateTime.Now.ToString("yyyyMMddHHmmssfff", mg.Cu()) + strran;
        }

        #endregion... 生成唯一流水号

        #region... 微信用户验证

        /// <summary>
        /// Returns the decrypted staff id when StaffKey matches the stored password, and an empty
        /// string in every other case.
        /// </summary>
        public string WXCheckUser(string User, string StaffKey)
        {
            var str = "";
            // Blank inputs return "" before any decryption or lookup.
            if (string.IsNullOrWhiteSpace(User) || string.IsNullOrWhiteSpace(StaffKey)) return str;
            // 解密
            User = DesEncrypt.Decrypt(User);
            // A blank decryption result is treated like a missing user.
            if (string.IsNullOrWhiteSpace(User) || string.IsNullOrWhiteSpace(StaffKey)) return str;
            //开始判断  用户存在判断 判断密码
            var psd = staffBLL.GetPsd(User);
            dsinfo = staffBLL.GetStaffStaffId(User);
            if (psd != string.Empty)
            {
                //用psd后六位进行MD5加密然后对比密码
                psd = psd.Substring(psd.Length - 6, 6);
                // StaffKey must be the uppercase MD5 hex of the password's last six characters.
                // Example: a password ending in "123456" needs E10ADC3949BA59ABBE56E057F20F883E;
                // the same digest in lowercase fails because the comparison is case-sensitive. A
                // stored password shorter than six characters makes Substring throw.
                if (StaffKey == EncodeMd5(psd).ToUpper()) //验证成功 返回staffid
                {
                    str = User;
                }
            }

            return str;
        }

        #endregion... 微信用户验证

        #region... 生成临时文件名

        /// <summary>生成临时文件名 当前时间加4位随机数
        /// </summary>
        /// <param name="Suffix">后缀名</param>
        /// <returns></returns>
        public string GetTempFileName(string Suffix)
        {
            // Fourteen timestamp digits plus a random number from 1000 to 9998 plus Suffix, which
            // must include its dot; two calls in the same second can still produce the same name.
            return DateTime.Now.ToString("yyyyMMddHHmmss", mg.Cu()) + (new Random().Next(8999) + 1000).ToString(mg.Cu()) + Suffix;
        }

        #endregion... 生成临时文件名

        #region... 删除文件

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="Folder">文件夹</param>
        /// <param name="FileNameList">文件列表</param>
        public void DelFile(string Folder, string FileNameList)
        {
            // Nothing happens if either the list or the folder is blank.
            if (string.IsNullOrWhiteSpace(FileNameList) || string.IsNullOrWhiteSpace(Folder)) return;
            // Names are pipe-separated; only the whole string is trimmed, so spaces around inner
            // names stay part of those names.
            var filenameArr = FileNameList.Trim().Split('|');
            for (var i = 0; i < filenameArr.Length; i++)
            {
                // FileMappath is called again for each name, and once more inside the check below.
                var path = FileMappath() + Folder + "\\" + filenameArr[i];
                // Entries that resolve outside <root><Folder> are skipped. An empty entry, as in
                // "a.jpg|", resolves to the folder itself and is skipped because of the length
                // test in IsInFolder.
                if (!IsInFolder(FileMappath() + Folder, path)) continue;
                // Names that do not exist are ignored, so the list may mention files that were
                // already removed.
                if (System.IO.File.Exists(path))
                    System.IO.File.Delete(path);
            }
        }

        /// <summary>判断文件是否位于指定文件夹内
        /// </summary>
        private static bool IsInFolder(string Folder, string FilePath)
        {
            // GetFullPath collapses ".." and "." segments, so both sides are compared in resolved
            // form.
            var root = System.IO.Path.GetFullPath(Folder);
            // The trailing separator stops a sibling such as upload\img2 from matching the root
            // upload\img.
            if (!root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal)) root += System.IO.Path.DirectorySeparatorChar;
            var full = System.IO.Path.GetFullPath(FilePath);
            // The prefix test ignores case, and the length test excludes the root folder itself.
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase) && full.Length > root.Length;
        }

        /// <summary>是否为服务器可执行的脚本文件
        /// </summary>
        internal static bool IsScriptFile(string FileName)
        {
            // Trailing dots and spaces are trimmed first, so "x.aspx." and "x.aspx " both count as
            // ".aspx"; only the last extension is checked, so "x.aspx.jpg" yields ".jpg", and a
            // name with no extension yields "" and is allowed.
            var ext = System.IO.Path.GetExtension(FileName.TrimEnd('.', ' ')).ToLowerInvariant();
            return new[] { ".aspx", ".asp", ".asa", ".ashx", ".asmx", ".ascx", ".asax", ".axd", ".cer", ".cdx", ".config", ".cshtml", ".vbhtml", ".svc", ".soap", ".rem", ".shtml", ".shtm", ".stm", ".php", ".jsp", ".exe", ".dll", ".bat", ".cmd" }.Contains(ext);
        }

        #endregion... 删除文件

        #region... 权限处理

        /// <summary>权限处理
        /// </summary>
        /// <param name="Pg"></param>
        /// <param name="Role">模块</param>
        /// <param name="LoginId">登录ID</param>
        /// <param name="LoginRank">登录权限</param>
        public void PermissionsAdmin(Page Pg, string Role, string LoginId, string LoginRank)
        {
            // Rank names for the login, matched below against the module name followed by 管理员.
            string[] rankarr = ManagerBLL.SelectRankArr(LoginId);//登录权限列表
            // A super administrator, or a login whose rank list has <Role>管理员, passes and the page
            // continues unchanged.
            if (string.Equals(LoginRank, "超级管理员", StringComparison.Ordinal) || rankarr.Contains(Role + "管理员"))
            {
            }
            else
            {
                // Denied users get an alert and the parent frame is sent to the admin main page;
                // End stops the rest of the page.
                Pg.Response.Write("<script>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/Main.aspx'</script>");
                Pg.Response.End();
            }
        }

        #endregion... 权限处理
    }
}
