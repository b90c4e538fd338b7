using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI.WebControls;
using CMS.BLL;
using GARTATRO.Model;

namespace Web
{
    /// <summary>
    /// CMS 静态页生成与文件管理。
    /// 模板文件：网站根目录 template\{类型}\{文件名}（类型 index、channel、content、include）。
    /// 生成的静态页：html\index.html（首页）、html\{栏目编码}\index.html（栏目页）、html\content\{页名}.html（内容页），
    /// 上传的栏目/内容图片在 html\images\。模板中的标签见 TagList()。
    /// </summary>
    public partial class CMSClass
    {
        private readonly CMSChannel channelBLL = new CMSChannel();
        private readonly CMSContent contentBLL = new CMSContent();
        private readonly CmsTemplate templateBLL = new CmsTemplate();

        private static string Root
        {
            get { return HttpRuntime.AppDomainAppPath; }
        }

        /// <summary>
        /// 上传图片到 html\images，返回保存的文件名（时间加原扩展名）；没有选文件时为空串。
        /// </summary>
        public string UploadFile(FileUpload fu)
        {
            if (fu == null || !fu.HasFile)
            {
                return string.Empty;
            }
            string dir = Path.Combine(Root, "html", "images");
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            string fileName = DateTime.Now.ToString("yyyyMMddHHmmssfff") + Path.GetExtension(fu.FileName).ToLowerInvariant();
            fu.SaveAs(Path.Combine(dir, fileName));
            return fileName;
        }

        /// <summary>
        /// 删除文件：类型 template 删模板文件 template\{目录}\{文件}；类型 content 删生成的内容页 html\{目录，空为 content}\{文件}。
        /// </summary>
        public void DelFile(string strType, string strDir, string strFileName)
        {
            string dir = string.Equals(strType, "template", StringComparison.Ordinal)
                ? Path.Combine(Root, "template", Safe(strDir))
                : Path.Combine(Root, "html", string.IsNullOrWhiteSpace(strDir) ? "content" : Safe(strDir));
            string path = Path.Combine(dir, Safe(strFileName));
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// 某类模板的文件名列表（如 include 的 head、foot）。
        /// </summary>
        public List<string> GetFileNameList(string strType)
        {
            List<string> list = new List<string>();
            string dir = Path.Combine(Root, "template", Safe(strType));
            if (Directory.Exists(dir))
            {
                foreach (string file in Directory.GetFiles(dir))
                {
                    list.Add(Path.GetFileName(file));
                }
            }
            list.Sort(StringComparer.Ordinal);
            return list;
        }

        /// <summary>
        /// 模板文件内容；文件不存在为空串。
        /// </summary>
        public string GetIncludeFileContent(string strType, string strFileName)
        {
            string path = Path.Combine(Root, "template", Safe(strType), Safe(strFileName));
            return File.Exists(path) ? File.ReadAllText(path, Encoding.UTF8) : string.Empty;
        }

        /// <summary>
        /// 模板标签说明（列 tag、note）。
        /// </summary>
        public DataTable TagList()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("tag");
            dt.Columns.Add("note");
            dt.Rows.Add("{cms:include:文件名}", "插入包含文件（模板管理“包含文件”中的 head、foot 等）");
            dt.Rows.Add("{cms:pagetitle}", "页面标题：内容页为文章的页面标题，栏目页为栏目的页面标题");
            dt.Rows.Add("{cms:keywords}", "页面关键字（tags）");
            dt.Rows.Add("{cms:description}", "页面摘要");
            dt.Rows.Add("{cms:nav}", "导航：首页下一级栏目的链接列表");
            dt.Rows.Add("{cms:position}", "当前位置：首页 > 上级栏目 > 栏目");
            dt.Rows.Add("{cms:channelname}", "当前栏目名称");
            dt.Rows.Add("{cms:channelurl}", "当前栏目页地址");
            dt.Rows.Add("{cms:channelimage}", "当前栏目图片地址");
            dt.Rows.Add("{cms:subchannels}", "当前栏目的下级栏目链接列表");
            dt.Rows.Add("{cms:list}", "当前栏目的文章列表（标题链接与日期）");
            dt.Rows.Add("{cms:list:栏目编码:条数}", "指定栏目最新若干篇文章");
            dt.Rows.Add("{cms:top:条数}", "置顶文章");
            dt.Rows.Add("{cms:recommend:条数}", "推荐文章");
            dt.Rows.Add("{cms:hot:条数}", "热门文章");
            dt.Rows.Add("{cms:title}", "文章标题（内容页）");
            dt.Rows.Add("{cms:content}", "文章正文（内容页）");
            dt.Rows.Add("{cms:date}", "文章发布日期（内容页）");
            dt.Rows.Add("{cms:author}", "文章发布人（内容页）");
            dt.Rows.Add("{cms:image}", "文章图片地址（内容页）");
            dt.Rows.Add("{cms:summary}", "文章摘要（内容页）");
            return dt;
        }

        /// <summary>
        /// 生成首页 html\index.html（模板：首页栏目所选首页模板，未选用默认首页模板）。成功返回 "OK"。
        /// </summary>
        public string GenerateFileIndex()
        {
            try
            {
                DataRow channel = ChannelRow("index");
                string template = Template("index", channelBLL.GetTemplateChannel("index"));
                WriteHtml(Path.Combine(Root, "html", "index.html"), Render(template, channel, null));
                return "OK";
            }
            catch (Exception ex)
            {
                return "首页生成失败：" + ex.Message;
            }
        }

        /// <summary>
        /// 生成栏目页 html\{栏目编码}\index.html（模板：栏目所选栏目模板，未选用默认栏目模板）。成功返回 "OK"。
        /// </summary>
        public string GenerateFileChannel(string strChannelCode)
        {
            try
            {
                DataRow channel = ChannelRow(strChannelCode);
                if (channel == null)
                {
                    return "栏目不存在。";
                }
                string template = Template("channel", channelBLL.GetTemplateChannel(strChannelCode));
                WriteHtml(Path.Combine(Root, "html", Safe(strChannelCode), "index.html"), Render(template, channel, null));
                return "OK";
            }
            catch (Exception ex)
            {
                return "栏目页生成失败：" + ex.Message;
            }
        }

        /// <summary>
        /// 生成内容页 html\content\{页名}.html（模板：所属栏目所选内容模板，未选用默认内容模板）。成功返回 "OK"。
        /// </summary>
        public string GenerateFileContent(string strId)
        {
            try
            {
                DataTable dt = contentBLL.Select(strId);
                if (dt.Rows.Count == 0)
                {
                    return "内容不存在。";
                }
                DataRow content = dt.Rows[0];
                string channelCode = content["channelcode"].ToString().Trim();
                string template = Template("content", channelBLL.GetTemplateContent(channelCode));
                WriteHtml(ContentPath(content), Render(template, ChannelRow(channelCode), content));
                return "OK";
            }
            catch (Exception ex)
            {
                return "内容页生成失败：" + ex.Message;
            }
        }

        /// <summary>
        /// 模板文件内容：所选模板，未选（或文件不存在）用该类型的默认模板。
        /// </summary>
        private string Template(string strType, string strFileName)
        {
            if (string.IsNullOrWhiteSpace(strFileName) || !File.Exists(Path.Combine(Root, "template", strType, Safe(strFileName))))
            {
                strFileName = templateBLL.GetFileNameDefault(strType);
            }
            return GetIncludeFileContent(strType, strFileName);
        }

        private DataRow ChannelRow(string strChannelCode)
        {
            DataSetInfo dsinfo = channelBLL.SelectChannel();
            if (dsinfo.StrException != null)
            {
                throw new InvalidOperationException(dsinfo.StrException);
            }
            foreach (DataRow row in dsinfo.Ds.Tables[0].Rows)
            {
                if (string.Equals(row["channelcode"].ToString().Trim(), strChannelCode, StringComparison.Ordinal))
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// 替换模板标签；包含文件先插入（包含文件里的标签也替换）。
        /// </summary>
        private string Render(string template, DataRow channel, DataRow content)
        {
            string html = Regex.Replace(template ?? string.Empty, @"\{cms:include:([^}]+)\}", m => GetIncludeFileContent("include", m.Groups[1].Value.Trim()));
            return Regex.Replace(html, @"\{cms:([a-z]+)(?::([^}:]*))?(?::([^}]*))?\}", m => Tag(m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value, channel, content, m.Value));
        }

        private string Tag(string name, string arg1, string arg2, DataRow channel, DataRow content, string original)
        {
            switch (name)
            {
                case "pagetitle":
                    return Enc(content != null ? Field(content, "pagetitle") : First(Field(channel, "pagetitle"), Field(channel, "channelname")));
                case "keywords":
                    return Enc(Field(content ?? channel, "tags"));
                case "description":
                    return Enc(Field(content ?? channel, "summary"));
                case "nav":
                    return ChannelLinks("index");
                case "position":
                    return Position(channel);
                case "channelname":
                    return Enc(Field(channel, "channelname"));
                case "channelurl":
                    return ChannelUrl(Field(channel, "channelcode"));
                case "channelimage":
                    return ImageUrl(Field(channel, "image"));
                case "subchannels":
                    return ChannelLinks(Field(channel, "channelcode"));
                case "list":
                    return string.IsNullOrEmpty(arg1) ? ContentLinks(Field(channel, "channelcode"), 0, null) : ContentLinks(arg1, Count(arg2), null);
                case "top":
                    return ContentLinks(null, Count(arg1), "istop");
                case "recommend":
                    return ContentLinks(null, Count(arg1), "isrecommend");
                case "hot":
                    return ContentLinks(null, Count(arg1), "ishot");
                case "title":
                    return Enc(Field(content, "title"));
                case "content":
                    // cms/LContent 的编辑器（/js/editor.js）把正文 URL 编码后存入（与通知公告相同），此处还原为 HTML。
                    return HttpUtility.UrlDecode(Field(content, "content"));
                case "date":
                    return content != null && content["adddate"] != DBNull.Value ? Convert.ToDateTime(content["adddate"]).ToString("yyyy-MM-dd") : string.Empty;
                case "author":
                    return Enc(Field(content, "addusername"));
                case "image":
                    return ImageUrl(Field(content, "image"));
                case "summary":
                    return Enc(Field(content, "summary"));
                default:
                    return original;
            }
        }

        /// <summary>
        /// 下级栏目链接列表。
        /// </summary>
        private string ChannelLinks(string strParent)
        {
            StringBuilder sb = new StringBuilder("<ul>");
            DataSetInfo dsinfo = channelBLL.SelectChannelManager(strParent);
            if (dsinfo.StrException == null)
            {
                foreach (DataRow row in dsinfo.Ds.Tables[0].Rows)
                {
                    sb.Append("<li><a href=\"").Append(ChannelUrl(Field(row, "channelcode"))).Append("\">").Append(Enc(Field(row, "channelname"))).Append("</a></li>");
                }
            }
            return sb.Append("</ul>").ToString();
        }

        /// <summary>
        /// 文章链接列表：某栏目（strChannelCode），或全部文章中标记为置顶/推荐/热门的（strFlag 为列名）；nCount 为 0 不限条数。
        /// </summary>
        private string ContentLinks(string strChannelCode, int nCount, string strFlag)
        {
            DataSetInfo dsinfo = strChannelCode != null ? contentBLL.SelectList(strChannelCode) : contentBLL.Select();
            StringBuilder sb = new StringBuilder("<ul>");
            if (dsinfo.StrException == null)
            {
                DataView dv = dsinfo.Ds.Tables[0].DefaultView;
                if (strFlag != null)
                {
                    dv.RowFilter = strFlag + " = 'T'";
                    dv.Sort = "adddate DESC";
                }
                int n = 0;
                foreach (DataRowView row in dv)
                {
                    if (nCount > 0 && n++ >= nCount)
                    {
                        break;
                    }
                    string date = row["adddate"] != DBNull.Value ? Convert.ToDateTime(row["adddate"]).ToString("yyyy-MM-dd") : string.Empty;
                    sb.Append("<li><a href=\"").Append(ContentUrl(row.Row)).Append("\">").Append(Enc(Field(row.Row, "title"))).Append("</a> <span>").Append(date).Append("</span></li>");
                }
            }
            return sb.Append("</ul>").ToString();
        }

        private string Position(DataRow channel)
        {
            StringBuilder sb = new StringBuilder("<a href=\"/html/index.html\">首页</a>");
            string code = Field(channel, "channelcode");
            if (channel == null || string.Equals(code, "index", StringComparison.Ordinal))
            {
                return sb.ToString();
            }
            string[] parent = channelBLL.Getparent(code);
            if (parent != null && parent.Length > 1 && !string.IsNullOrWhiteSpace(parent[0]) && !string.Equals(parent[0], "index", StringComparison.Ordinal))
            {
                sb.Append(" &gt; <a href=\"").Append(ChannelUrl(parent[0])).Append("\">").Append(Enc(parent[1])).Append("</a>");
            }
            return sb.Append(" &gt; <a href=\"").Append(ChannelUrl(code)).Append("\">").Append(Enc(Field(channel, "channelname"))).Append("</a>").ToString();
        }

        private static string ChannelUrl(string strChannelCode)
        {
            return string.Equals(strChannelCode, "index", StringComparison.Ordinal) || string.IsNullOrEmpty(strChannelCode)
                ? "/html/index.html"
                : "/html/" + HttpUtility.UrlPathEncode(strChannelCode) + "/index.html";
        }

        private static string ContentUrl(DataRow content)
        {
            string dir = Field(content, "directory");
            return "/html/" + (string.IsNullOrWhiteSpace(dir) ? "content" : HttpUtility.UrlPathEncode(dir)) + "/" + Field(content, "pagename") + ".html";
        }

        private static string ContentPath(DataRow content)
        {
            string dir = Field(content, "directory");
            string pagename = Field(content, "pagename");
            if (string.IsNullOrWhiteSpace(pagename))
            {
                pagename = Field(content, "id");
            }
            return Path.Combine(Root, "html", string.IsNullOrWhiteSpace(dir) ? "content" : Safe(dir), Safe(pagename) + ".html");
        }

        private static string ImageUrl(string strFileName)
        {
            return string.IsNullOrWhiteSpace(strFileName) ? string.Empty : "/html/images/" + HttpUtility.UrlPathEncode(strFileName);
        }

        private static void WriteHtml(string path, string html)
        {
            string dir = Path.GetDirectoryName(path);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllText(path, html, new UTF8Encoding(false));
        }

        private static string Field(DataRow row, string column)
        {
            return row != null && row.Table.Columns.Contains(column) ? row[column].ToString().Trim() : string.Empty;
        }

        private static string First(string a, string b)
        {
            return string.IsNullOrWhiteSpace(a) ? b : a;
        }

        private static int Count(string s)
        {
            int n;
            return int.TryParse(s, out n) && n > 0 ? n : 10;
        }

        private static string Enc(string s)
        {
            return HttpUtility.HtmlEncode(s);
        }

        /// <summary>
        /// 只取文件名部分，防止路径跳出目录。
        /// </summary>
        private static string Safe(string s)
        {
            return Path.GetFileName((s ?? string.Empty).Replace('\\', '/'));
        }
    }
}
