/*
 * Stores uploaded images and PDF files under lspub.filemappath() plus a module folder, and reports
 * the outcome in a four-slot string array. Slot 0 holds "OK" or "err", slot 1 the saved file name,
 * slot 2 a month folder where one is used, and slot 3 the error text. The image methods accept
 * only .jpg, .gif and .png. They save an upload unchanged when it fits a box, or shrink it to fit
 * while keeping its aspect ratio. The two methods that take a caller-given name write a large copy
 * to an l subfolder and a small one to an s subfolder; the other writes a single copy into a
 * yyyyMM folder. The PDF method accepts only .pdf and replaces any file already stored under the
 * same name.
 */
using System;


using System.Web;

using System.Web.Security;

using System.Web.UI;

using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Web.UI.HtmlControls;

using System.IO;

using System.Web.SessionState;

using Newtonsoft.Json;

namespace Web
{
    class ls_class
    {
        GARTATRO.BLL.LS_Public publicBLL = new GARTATRO.BLL.LS_Public();
        lspublic lspub = new lspublic();

        #region  fileupload
        /// <summary>
        /// Saves the upload under the caller's base name plus the lower-cased extension, twice:
        /// fitted within 1600x1200 in modfolder\l and within 360x270 in modfolder\s.
        /// </summary>
        public string[] uploadpic(string modfolder, FileUpload FileUpload1, string strFilename)
        {
            string[] out1 = new string[4];

            string strfilename1="";
            string extension = "";
            string filenametemp = FileUpload1.FileName;

            // LastIndexOf picks the final dot, so "photo.v2.JPG" gives ".jpg" and passes. A name
            // with no dot is rejected before anything is written.
            int i = filenametemp.LastIndexOf(".");
            if (i < 0)
            {
                out1[0] = "err";
                out1[3] = "请上传jpg、gif、png格式的图片。";
                return out1;
            }

            extension = filenametemp.Substring(i).ToLower();
            if (extension != ".jpg" && extension != ".gif" && extension != ".png")
            {
                out1[0] = "err";
                out1[3] = "请上传jpg、gif、png格式的图片。";
                return out1;
            }

            strfilename1 = strFilename + extension;
            // The save format comes from publicBLL, not from this class's own getImageFormat.
            System.Drawing.Imaging.ImageFormat imagefm = publicBLL.getImageFormat(extension);


            //l大图
            System.Drawing.Image originalImage = System.Drawing.Image.FromStream(FileUpload1.PostedFile.InputStream, false);
            int towidth1 = 1600;
            int toheight1 = 1200;
            string strlpath0 = lspub.filemappath() + modfolder + @"\l";//uplodfiles
            if (!System.IO.Directory.Exists(strlpath0))
            {
                System.IO.Directory.CreateDirectory(strlpath0);
            }
            string strlpath = strlpath0 + @"\" + strfilename1;
            int towidth = 0;
            int toheight = 0;
            // An image already inside the box in both dimensions is saved exactly as uploaded;
            // only larger images are resized.
            if (originalImage.Size.Height > toheight1 || originalImage.Size.Width > towidth1)
            {
                // Comparing height times box width with box height times width decides which side
                // limits the fit, and long keeps the products from overflowing. Example: 4000x3000
                // gives 4,800,000 on both sides, so the width branch yields 1600x1200. For
                // 2000x3000, 4,800,000 > 2,400,000, so height is 1200 and width is 1200*2000/3000
                // = 800.
                if ((long)originalImage.Size.Height * towidth1 > (long)toheight1 * originalImage.Size.Width)
                {
                    toheight = toheight1;
                    // Integer division truncates, so the derived side can be up to one pixel short
                    // of the exact proportion.
                    towidth = toheight1 * originalImage.Size.Width / originalImage.Size.Height;
                }
                else
                {
                    towidth = towidth1;
                    toheight = towidth1 * originalImage.Size.Height / originalImage.Size.Width;
                }

                // Called with a null callback and IntPtr.Zero, GetThumbnailImage returns the
                // scaled image, which is then saved in the chosen format.
                System.Drawing.Image fimage = originalImage.GetThumbnailImage(towidth, toheight, null, IntPtr.Zero);
                fimage.Save(strlpath, imagefm);
                fimage.Dispose();
                originalImage.Dispose();
            }
            else
            {
                FileUpload1.SaveAs(strlpath);
            }

            //s小图
            towidth1 = 360;
            toheight1 = 270;
            strlpath0 = lspub.filemappath() + modfolder + @"\s";//uplodfiles
            if (!System.IO.Directory.Exists(strlpath0))
            {
                System.IO.Directory.CreateDirectory(strlpath0);
            }
            strlpath = strlpath0 + @"\" + strfilename1;

            //小图
            FileUpload1.PostedFile.InputStream.Position = 0;
            originalImage = System.Drawing.Image.FromStream(FileUpload1.PostedFile.InputStream, false);
            towidth = 0;
            toheight = 0;
            if (originalImage.Size.Height > toheight1 || originalImage.Size.Width > towidth1)
            {
                if ((long)originalImage.Size.Height * towidth1 > (long)toheight1 * originalImage.Size.Width)
                {
                    toheight = toheight1;
                    towidth = toheight1 * originalImage.Size.Width / originalImage.Size.Height;
                }
                else
                {
                    towidth = towidth1;
                    toheight = towidth1 * originalImage.Size.Height / originalImage.Size.Width;
                }

                System.Drawing.Image sImage = originalImage.GetThumbnailImage(towidth, toheight, null, IntPtr.Zero);
                sImage.Save(strlpath, imagefm);
                sImage.Dispose();
                originalImage.Dispose();
            }
            else
            {
                FileUpload1.SaveAs(strlpath);
            }

            // Slots 2 and 3 stay null on success; callers read the name from slot 1.
            out1[0] = "OK";
            out1[1] = strfilename1;

            return out1;
        }


        /// <summary>
        /// 图片处理
        /// </summary>
        /// <param name="modfolder"></param>
        /// <param name="FileUpload1"></param>
        /// <param name="strFilename"></param>
        /// <returns></returns>
        public string[] uploadpic(string modfolder, FileUpload FileUpload1)
        {
            // Single 1600x1200 box; this overload writes only one copy and picks its own file
            // name.
            int towidth1 = 1600;
            int toheight1 = 1200;

            string[] out1 = new string[4];

            string strfilename1 = "";
            string extension = "";
            string filenametemp = FileUpload1.FileName;

            int i = filenametemp.LastIndexOf(".");
            if (i < 0)
            {
                out1[0] = "err";
                out1[3] = "请上传jpg、gif、png格式的图片。";
                return out1;
            }

            extension = filenametemp.Substring(i).ToLower();
            if (extension != ".jpg" && extension != ".gif" && extension != ".png")
            {
                out1[0] = "err";
                out1[3] = "请上传jpg、gif、png格式的图片。";
                return out1;
            }

            // Files are grouped into a yyyyMM folder, whose name is returned in slot 2 so callers
            // can rebuild the path.
            string strfldown = System.DateTime.Now.ToString("yyyyMM");
            // The name is ddHHmmss, then a number from 1000 to 9998 (Next(8999) gives 0 to 8998,
            // plus 1000), then the extension. The month is in the folder name, so the file name
            // carries only day and time.
            strfilename1 = System.DateTime.Now.ToString("ddHHmmss") + (new Random().Next(8999) + 1000).ToString() + extension;

            string strlpath0 = lspub.filemappath() + modfolder + @"\" + strfldown;//uplodfiles
            if (!System.IO.Directory.Exists(strlpath0))
            {
                System.IO.Directory.CreateDirectory(strlpath0);
            }

            string strlpath = strlpath0 + @"\" + strfilename1;

            System.Drawing.Imaging.ImageFormat imagefm = publicBLL.getImageFormat(extension);

            int towidth = 0; //图片宽度
            int toheight = 0;//图片高度 

            System.Drawing.Image originalImage = System.Drawing.Image.FromStream(FileUpload1.PostedFile.InputStream, false);

            // Same fit rule as above: images within 1600x1200 are saved unchanged, larger ones
            // shrink along the limiting side.
            if (originalImage.Size.Height > toheight1 || originalImage.Size.Width > towidth1)
            {
                if ((long)originalImage.Size.Height * towidth1 > (long)toheight1 * originalImage.Size.Width)
                {
                    toheight = toheight1;
                    towidth = toheight1 * originalImage.Size.Width / originalImage.Size.Height;
                }
                else
                {
                    towidth = towidth1;
                    toheight = towidth1 * originalImage.Size.Height / originalImage.Size.Width;
                }

                System.Drawing.Image fimage = originalImage.GetThumbnailImage(towidth, toheight, null, IntPtr.Zero);
                fimage.Save(strlpath, imagefm);
                fimage.Dispose();
                originalImage.Dispose();

            }
            else
            {
                FileUpload1.SaveAs(strlpath);
            }

            out1[0] = "OK";
            out1[1] = strfilename1;
            out1[2] = strfldown;
            return out1;
        }

        /// <summary>
        /// 图片格式
        /// </summary>
        /// <param name="suffix"></param>
        /// <returns></returns>
        public System.Drawing.Imaging.ImageFormat getImageFormat(string suffix)
        {
            System.Drawing.Imaging.ImageFormat myImageFormat;

            // Lower-casing makes ".PNG" and ".png" map alike, and both ".jpg" and ".jpeg" map to
            // Jpeg.
            switch (suffix.ToLower())
            {
                case ".bmp":
                    myImageFormat = System.Drawing.Imaging.ImageFormat.Bmp;
                    break;
                case ".emf":
                    myImageFormat = System.Drawing.Imaging.ImageFormat.Emf;
                    break;
                case ".exif":
                    myImageFormat = System.Drawing.Imaging.ImageFormat.Exif;
                    break;
                case ".gif":
                    myImageFormat = System.Drawing.Imaging.ImageFormat.Gif;
                    break;
                case ".icon":
                    myImageFormat = System.Drawing.Imaging.ImageFormat.Icon;
                    break;
                case ".jpeg":
                    myImageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
                    break;
                case ".jpg":
                    myImageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
                    break;
                case ".png":
                    myImageFormat = System.Drawing.Imaging.ImageFormat.Png;
                    break;
                case ".tiff":
                    myImageFormat = System.Drawing.Imaging.ImageFormat.Tiff;
                    break;
                case ".wmf":
                    myImageFormat = System.Drawing.Imaging.ImageFormat.Wmf;
                    break;
                default:
                    // Any suffix not listed, including the empty string, falls back to MemoryBmp.
                    myImageFormat = System.Drawing.Imaging.ImageFormat.MemoryBmp;
                    break;
            }

            return myImageFormat;
        }

        /// <summary>
        /// 人员照片处理
        /// </summary>
        /// <param name="modfolder"></param>
        /// <param name="FileUpload1"></param>
        /// <param name="strFilename"></param>
        /// <returns></returns>
        public string[] uploadpic_rl_photo(string modfolder, FileUpload FileUpload1, string strFilename)
        {
            //l大图
            int towidth1 = 1600;
            int toheight1 = 1200;

            string[] out1 = new string[4];

            string strfilename1 = "";
            string extension = "";
            string filenametemp = FileUpload1.FileName;

            int i = filenametemp.LastIndexOf(".");
            if (i < 0)
            {
                out1[0] = "err";
                out1[3] = "请上传jpg、gif、png格式的图片。";
                return out1;
            }

            extension = filenametemp.Substring(i).ToLower();
            if (extension != ".jpg" && extension != ".gif" && extension != ".png")
            {
                out1[0] = "err";
                out1[3] = "请上传jpg、gif、png格式的图片。";
                return out1;
            }

            strfilename1 = strFilename + extension;

            System.Drawing.Imaging.ImageFormat imagefm = publicBLL.getImageFormat(extension);


            // The large and small copies use separate image variables, l_originalImage and
            // s_originalImage, one for each decode of the same stream.
            System.Drawing.Image l_originalImage = System.Drawing.Image.FromStream(FileUpload1.PostedFile.InputStream, false);
            string strlpath0 = lspub.filemappath() + modfolder + @"\l";//uplodfiles
            if (!System.IO.Directory.Exists(strlpath0))
            {
                System.IO.Directory.CreateDirectory(strlpath0);
            }

            string strlpath = strlpath0 + @"\" + strfilename1;
            int towidth = 0;
            int toheight = 0;
            if (l_originalImage.Size.Height > toheight1 || l_originalImage.Size.Width > towidth1)
            {
                if ((long)l_originalImage.Size.Height * towidth1 > (long)toheight1 * l_originalImage.Size.Width)
                {
                    toheight = toheight1;
                    towidth = toheight1 * l_originalImage.Size.Width / l_originalImage.Size.Height;
                }
                else
                {
                    towidth = towidth1;
                    toheight = towidth1 * l_originalImage.Size.Height / l_originalImage.Size.Width;
                }

                System.Drawing.Image fimage = l_originalImage.GetThumbnailImage(towidth, toheight, null, IntPtr.Zero);
                fimage.Save(strlpath, imagefm);
                fimage.Dispose();
                l_originalImage.Dispose();
            }
            else
            {
                FileUpload1.SaveAs(strlpath);
            }

            //小图108*144
            towidth1 = 108;
            toheight1 = 144;

            strlpath0 = lspub.filemappath() + modfolder + @"\s";//uplodfiles
            if (!System.IO.Directory.Exists(strlpath0))
            {
                System.IO.Directory.CreateDirectory(strlpath0);
            }

            strlpath = strlpath0 + @"\" + strfilename1;

            // Rewinds the stream that the large-copy decode has already read.
            FileUpload1.PostedFile.InputStream.Position = 0;
            System.Drawing.Image s_originalImage = System.Drawing.Image.FromStream(FileUpload1.PostedFile.InputStream, false);
            towidth = 0;
            toheight = 0;
            if (s_originalImage.Size.Height > toheight1 || s_originalImage.Size.Width > towidth1)
            {
                if ((long)s_originalImage.Size.Height * towidth1 > (long)toheight1 * s_originalImage.Size.Width)
                {
                    toheight = toheight1;
                    towidth = toheight1 * s_originalImage.Size.Width / s_originalImage.Size.Height;
                }
                else
                {
                    towidth = towidth1;
                    toheight = towidth1 * s_originalImage.Size.Height / s_originalImage.Size.Width;
                }

                System.Drawing.Image sImage = s_originalImage.GetThumbnailImage(towidth, toheight, null, IntPtr.Zero);
                sImage.Save(strlpath, imagefm);
                sImage.Dispose();
                s_originalImage.Dispose();
            }
            else
            {
                FileUpload1.SaveAs(strlpath);
            }

            out1[0] = "OK";
            out1[1] = strfilename1;

            return out1;
        }

        /// <summary>
        /// PDF产品合格证上传
        /// </summary>
        /// <param name="modfolder"></param>
        /// <param name="FileUpload1"></param>
        /// <param name="strFilename"></param>
        /// <returns></returns>
        public string[] upload_pdf(string modfolder, FileUpload FileUpload1, string strFilename)
        {
            
            string[] out1 = new string[4];

            string strfilename1 = "";
            string extension = "";
            string filenametemp = FileUpload1.FileName;

            int i = filenametemp.LastIndexOf(".");
            if (i < 0)
            {
                out1[0] = "err";
                out1[3] = "请上传后缀名.pdf文件。";
                return out1;
            }

            extension = filenametemp.Substring(i).ToLower();
            // Only a .pdf extension in any letter case is accepted; a name without a dot gets the
            // same error message.
            if (extension != ".pdf")
            {
                out1[0] = "err";
                out1[3] = "请上传后缀名.pdf文件。";
                return out1;
            }

            strfilename1 = strFilename + extension;

            // The PDF goes straight into the module folder, with no l, s or month subfolder.
            string strlpath0 = lspub.filemappath() + modfolder;//uplodfiles
            if (!System.IO.Directory.Exists(strlpath0))
            {
                System.IO.Directory.CreateDirectory(strlpath0);
            }

            string strlpath = strlpath0 + @"\" + strfilename1;
            // Any earlier file with the same name is deleted first so the new upload replaces it.
            if (System.IO.File.Exists(strlpath))
            {
                System.IO.File.Delete(strlpath);
            }

            FileUpload1.SaveAs(strlpath);

            out1[0] = "OK";
            out1[1] = strfilename1;

            return out1;
        }


       

        #endregion

    }
}
