using System;
using System.Data;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 公共方法：系统名称、记录数、表与字段维护、分页、DataTable 检索与分页、金额大写、加密配置串等。
    /// </summary>
    public class LSPublic
    {
        private readonly Mg mg = new Mg();
        private TransitInfo trinfo = new TransitInfo();
        private readonly LSPublicClassDAO publicclassDAO = new LSPublicClassDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        private readonly LSOA01 OA01BLL = new LSOA01();

        #region 系统名称与版本

        /// <summary>
        /// 系统名称：只授权一个模块时为该模块的系统名称，否则为“数据管理系统”（登录后进入 /navigation/yw）。
        /// </summary>
        public string ProjectName()
        {
            string[] components = OA01BLL.ComponentsBL();
            if (components.Length == 2)
            {
                switch (components[1])
                {
                    case "gz": return "工资查询系统";
                    case "sb": return "设备借还系统";
                    case "wx": return "网络报修系统";
                    case "kq": return "网络考勤系统";
                    case "rl": return "人力资源管理系统";
                    case "kh": return "考核管理系统";
                    case "dc": return "问卷调查系统";
                    case "cg": return "采购管理系统";
                    case "sy": return "授课管理系统";
                    case "ys": return "文印管理系统";
                }
            }
            return "数据管理系统";
        }

        /// <summary>
        /// 程序版本（Ver）；不含许可证信息。
        /// </summary>
        public LSOA01info LSOA01Ver()
        {
            return new LSOA01info { Company = string.Empty, StaffNum = "0", StaffNumA = string.Empty, EndDate = string.Empty, Ver = "1.0" };
        }

        /// <summary>
        /// 版权文字
        /// </summary>
        public string Banquan()
        {
            return " 版权所有";
        }

        #endregion

        #region 配置串加密

        /// <summary>
        /// 加密数据库连接串（写入 web.config 的 lsstring）
        /// </summary>
        public string EncryptLsString(string strConnectionString)
        {
            return configstringDAO.EncryptLsString(strConnectionString ?? string.Empty);
        }

        /// <summary>
        /// 加密数据加密密码（写入 web.config 的 crystring）
        /// </summary>
        public string EncryptPassString(string strPassString)
        {
            return configstringDAO.EncryptPassString(strPassString ?? string.Empty);
        }

        #endregion

        #region 表与记录

        /// <summary>
        /// 表是否存在
        /// </summary>
        public bool Tables(string strTableName)
        {
            return publicclassDAO.ExistTable(strTableName);
        }

        /// <summary>
        /// 删除表（不存在的跳过）；遇到删除失败即返回
        /// </summary>
        public TransitInfo DelTable(params string[] arrTableName)
        {
            trinfo = new TransitInfo();
            foreach (string table in arrTableName ?? new string[0])
            {
                if (publicclassDAO.ExistTable(table))
                {
                    trinfo = publicclassDAO.DelTable(table);
                    if (trinfo.StrException != null)
                    {
                        return trinfo;
                    }
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 表的记录数
        /// </summary>
        public int Rows(string strTableName)
        {
            return publicclassDAO.Rows(strTableName);
        }

        /// <summary>
        /// 某字段等于某值的记录数
        /// </summary>
        public int Rows(string strTableName, string strField, string strValue)
        {
            return publicclassDAO.Rows(strTableName, strField, strValue);
        }

        /// <summary>
        /// 某字段是否存在某值
        /// </summary>
        public bool ExistValue(string strTableName, string strField, string strValue)
        {
            return publicclassDAO.ExistValue(strTableName, strField, strValue);
        }

        #endregion

        #region 字段

        /// <summary>
        /// 字段是否存在
        /// </summary>
        public bool ExistProject(string strTableName, string strField)
        {
            return publicclassDAO.ExistProject(strTableName, strField);
        }

        /// <summary>
        /// 添加字段
        /// </summary>
        /// <param name="strTableName">表名</param>
        /// <param name="strFieldDefinition">字段定义，如 "[名称] nvarchar(50)"</param>
        public TransitInfo InsField(string strTableName, string strFieldDefinition)
        {
            return publicclassDAO.InsField(strTableName, strFieldDefinition);
        }

        /// <summary>
        /// 设置字段默认值（已有空值一并填上）
        /// </summary>
        public TransitInfo SetFieldDefault(string strTableName, string strField, string strDefault)
        {
            return publicclassDAO.SetFieldDefault(strTableName, strField, strDefault);
        }

        /// <summary>
        /// 删除字段
        /// </summary>
        public TransitInfo DelField(string strTableName, string strField)
        {
            return publicclassDAO.DelField(strTableName, strField);
        }

        /// <summary>
        /// 字段改名
        /// </summary>
        public TransitInfo RenameField(string strTableName, string strOldField, string strNewField)
        {
            return publicclassDAO.RenameField(strTableName, strOldField, strNewField);
        }

        /// <summary>
        /// 字段不存在时添加，并设默认值；已存在时不做（SuccessRows 为 0）。
        /// </summary>
        /// <param name="strTableName">表名</param>
        /// <param name="strField">字段名</param>
        /// <param name="strType">类型，如 "nvarchar(50)"</param>
        /// <param name="strDefault">默认值</param>
        public TransitInfo AddField(string strTableName, string strField, string strType, string strDefault)
        {
            if (publicclassDAO.ExistProject(strTableName, strField))
            {
                return new TransitInfo();
            }
            trinfo = publicclassDAO.InsField(strTableName, LSPublicClassDAO.QuoteName(strField) + " " + strType + " NULL");
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            return publicclassDAO.SetFieldDefault(strTableName, strField, strDefault);
        }

        /// <summary>
        /// 表中可为空的字段（建表后添加的自定义字段）
        /// </summary>
        public string[] GetIsNullField(string strTableName)
        {
            return publicclassDAO.GetIsNullField(strTableName);
        }

        #endregion

        #region 分页

        /// <summary>
        /// 分页导航 HTML：首页、上一页、页码、下一页、末页及共几条。
        /// 链接为 strPageFile?{strQuery}Page=n，strQuery 为空或以 "&amp;" 结尾的已编码查询串。
        /// </summary>
        /// <param name="nTotal">总记录数</param>
        /// <param name="nRows">每页行数</param>
        /// <param name="nPage">当前页，从 1 开始</param>
        /// <param name="strPageFile">页面文件名</param>
        /// <param name="strQuery">其他查询参数</param>
        public string Allowpage(int nTotal, int nRows, int nPage, string strPageFile, string strQuery)
        {
            if (nRows < 1)
            {
                nRows = 1;
            }
            int pages = Math.Max(1, (nTotal + nRows - 1) / nRows);
            nPage = Math.Min(Math.Max(1, nPage), pages);
            string url = (strPageFile ?? string.Empty) + "?" + (strQuery ?? string.Empty) + "Page=";

            StringBuilder sb = new StringBuilder();
            sb.Append("<div class=\"allowpage\">");
            sb.Append(PageLink(url, 1, "首页", nPage > 1));
            sb.Append(PageLink(url, nPage - 1, "上一页", nPage > 1));
            int first = Math.Max(1, nPage - 4);
            int last = Math.Min(pages, first + 9);
            first = Math.Max(1, last - 9);
            for (int i = first; i <= last; i++)
            {
                if (i == nPage)
                {
                    sb.Append("<span class=\"current\">" + i.ToString(mg.Cu()) + "</span> ");
                }
                else
                {
                    sb.Append(PageLink(url, i, i.ToString(mg.Cu()), true));
                }
            }
            sb.Append(PageLink(url, nPage + 1, "下一页", nPage < pages));
            sb.Append(PageLink(url, pages, "末页", nPage < pages));
            sb.Append("<span>共" + nTotal.ToString(mg.Cu()) + "条，第" + nPage.ToString(mg.Cu()) + "/" + pages.ToString(mg.Cu()) + "页</span>");
            sb.Append("</div>");
            return sb.ToString();
        }

        private string PageLink(string strUrl, int nPage, string strText, bool bEnabled)
        {
            if (!bEnabled)
            {
                return "<span class=\"disabled\">" + strText + "</span> ";
            }
            return "<a href=\"" + HttpUtility.HtmlAttributeEncode(strUrl + nPage.ToString(mg.Cu())) + "\">" + strText + "</a> ";
        }

        /// <summary>
        /// 某页第一行之前的行数（用于 TOP 分页）；页码超过末页时取末页。
        /// </summary>
        /// <param name="nTotal">总记录数</param>
        /// <param name="nRows">每页行数</param>
        /// <param name="nPage">页码，从 1 开始</param>
        public int GetStarRows(int nTotal, int nRows, int nPage)
        {
            if (nRows < 1 || nPage < 1)
            {
                return 0;
            }
            int pages = Math.Max(1, (nTotal + nRows - 1) / nRows);
            return (Math.Min(nPage, pages) - 1) * nRows;
        }

        /// <summary>
        /// 按某列倒序排列后取一页；nRows 小于 1 时返回排序后的全部行。
        /// </summary>
        /// <param name="dt">数据表</param>
        /// <param name="strSortField">排序列</param>
        /// <param name="nPage">页码，从 1 开始</param>
        /// <param name="nRows">每页行数</param>
        public DataTable DtPage(DataTable dt, string strSortField, int nPage, int nRows)
        {
            if (dt == null)
            {
                return new DataTable();
            }
            DataView dv = new DataView(dt);
            if (!string.IsNullOrEmpty(strSortField) && dt.Columns.Contains(strSortField))
            {
                dv.Sort = "[" + strSortField + "] DESC";
            }
            DataTable sorted = dv.ToTable();
            if (nRows < 1)
            {
                return sorted;
            }
            DataTable result = sorted.Clone();
            int start = (Math.Max(1, nPage) - 1) * nRows;
            for (int i = start; i < sorted.Rows.Count && i < start + nRows; i++)
            {
                result.ImportRow(sorted.Rows[i]);
            }
            return result;
        }

        #endregion

        #region DataTable 检索

        /// <summary>
        /// 任一列包含关键字的行（不分大小写）；关键字为空时返回原表。
        /// </summary>
        /// <param name="dt">数据表</param>
        /// <param name="strKey">关键字</param>
        public DataTable DtSearch(DataTable dt, string strKey)
        {
            if (dt == null)
            {
                return new DataTable();
            }
            if (string.IsNullOrWhiteSpace(strKey))
            {
                return dt;
            }
            string key = strKey.Trim();
            DataTable result = dt.Clone();
            foreach (DataRow row in dt.Rows)
            {
                if (row.ItemArray.Any(v => v != null && Convert.ToString(v, mg.Cu()).IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0))
                {
                    result.ImportRow(row);
                }
            }
            return result;
        }

        #endregion

        #region IP

        /// <summary>
        /// IPv4 地址转成 12 位数字（每段 3 位），不是 IPv4 地址时为 -1。
        /// </summary>
        internal static long IpToNumber(string strIp)
        {
            string[] parts = (strIp ?? string.Empty).Trim().Split('.');
            if (parts.Length != 4)
            {
                return -1;
            }
            long n = 0;
            foreach (string part in parts)
            {
                int b;
                if (!int.TryParse(part, NumberStyles.None, CultureInfo.InvariantCulture, out b) || b > 255)
                {
                    return -1;
                }
                n = n * 1000 + b;
            }
            return n;
        }

        /// <summary>
        /// IP 是否在列表的某个范围内（列 ipstar、ipend，12 位数字）
        /// </summary>
        /// <param name="strIp">IP 地址</param>
        /// <param name="dtIpList">IP 范围表</param>
        public bool IPInList(string strIp, DataTable dtIpList)
        {
            long ip = IpToNumber(strIp);
            if (ip < 0 || dtIpList == null || !dtIpList.Columns.Contains("ipstar") || !dtIpList.Columns.Contains("ipend"))
            {
                return false;
            }
            foreach (DataRow row in dtIpList.Rows)
            {
                long star, end;
                if (long.TryParse(row["ipstar"].ToString().Trim(), out star) && long.TryParse(row["ipend"].ToString().Trim(), out end)
                    && ip >= Math.Min(star, end) && ip <= Math.Max(star, end))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region 文件

        /// <summary>
        /// 清空文件夹（删除其中的文件与子文件夹，保留文件夹本身）；删不掉的（正在使用）跳过。
        /// </summary>
        /// <param name="strPath">文件夹路径</param>
        public void DelFile(string strPath)
        {
            if (string.IsNullOrWhiteSpace(strPath) || !Directory.Exists(strPath))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(strPath))
            {
                try
                {
                    File.Delete(file);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
            foreach (string dir in Directory.GetDirectories(strPath))
            {
                try
                {
                    Directory.Delete(dir, true);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }

        /// <summary>
        /// 允许上传的文件类型：txt/doc/docx/xls/xlsx/ppt/pptx/pdf/jpg/gif/png
        /// </summary>
        /// <param name="strFileName">文件名</param>
        public bool InFileList(string strFileName)
        {
            string[] allowed = { ".txt", ".doc", ".docx", ".xls", ".xlsx", ".ppt", ".pptx", ".pdf", ".jpg", ".gif", ".png" };
            string ext = Path.GetExtension(strFileName ?? string.Empty).ToLowerInvariant();
            return allowed.Contains(ext);
        }

        /// <summary>
        /// 扩展名对应的图片格式，未知的按 jpg
        /// </summary>
        /// <param name="strExt">扩展名，如 ".png"</param>
        public ImageFormat GetImageFormat(string strExt)
        {
            switch ((strExt ?? string.Empty).Trim().TrimStart('.').ToLowerInvariant())
            {
                case "gif":
                    return ImageFormat.Gif;
                case "png":
                    return ImageFormat.Png;
                case "bmp":
                    return ImageFormat.Bmp;
                default:
                    return ImageFormat.Jpeg;
            }
        }

        #endregion

        #region 金额大写

        private static readonly string[] Digits = { "零", "壹", "贰", "叁", "肆", "伍", "陆", "柒", "捌", "玖" };

        /// <summary>
        /// 金额转人民币大写，如 1005.5 → 壹仟零伍元伍角整；不是数字时为空串。
        /// </summary>
        /// <param name="strMoney">金额</param>
        public string NumtoChinese(string strMoney)
        {
            decimal money;
            if (!decimal.TryParse((strMoney ?? string.Empty).Trim().Replace(",", ""), NumberStyles.Number, CultureInfo.InvariantCulture, out money))
            {
                return string.Empty;
            }
            money = Math.Round(money, 2, MidpointRounding.AwayFromZero);
            string sign = money < 0 ? "负" : string.Empty;
            money = Math.Abs(money);
            if (money >= 1000000000000m)
            {
                return string.Empty;
            }
            long yuan = (long)Math.Floor(money);
            int cents = (int)((money - yuan) * 100);
            int jiao = cents / 10;
            int fen = cents % 10;
            if (yuan == 0 && cents == 0)
            {
                return "零元整";
            }

            StringBuilder sb = new StringBuilder(sign);
            if (yuan > 0)
            {
                sb.Append(IntegerToChinese(yuan)).Append("元");
            }
            if (jiao > 0)
            {
                sb.Append(Digits[jiao]).Append("角");
            }
            else if (yuan > 0 && fen > 0)
            {
                sb.Append("零");
            }
            if (fen > 0)
            {
                sb.Append(Digits[fen]).Append("分");
            }
            else
            {
                sb.Append("整");
            }
            return sb.ToString();
        }

        /// <summary>
        /// 整数（小于一万亿）的大写，按亿、万、个三节
        /// </summary>
        private static string IntegerToChinese(long n)
        {
            int[] groups = { (int)(n / 100000000), (int)(n / 10000 % 10000), (int)(n % 10000) };
            string[] units = { "亿", "万", string.Empty };
            StringBuilder sb = new StringBuilder();
            bool zero = false;
            for (int i = 0; i < groups.Length; i++)
            {
                int g = groups[i];
                if (g == 0)
                {
                    zero = sb.Length > 0;
                    continue;
                }
                if (sb.Length > 0 && (zero || g < 1000))
                {
                    sb.Append("零");
                }
                zero = false;
                sb.Append(GroupToChinese(g)).Append(units[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// 0-9999 的大写（仟佰拾个），中间的零只写一个
        /// </summary>
        private static string GroupToChinese(int g)
        {
            string[] units = { "仟", "佰", "拾", string.Empty };
            int[] d = { g / 1000, g / 100 % 10, g / 10 % 10, g % 10 };
            StringBuilder sb = new StringBuilder();
            bool zero = false;
            for (int i = 0; i < 4; i++)
            {
                if (d[i] == 0)
                {
                    zero = sb.Length > 0;
                    continue;
                }
                if (zero)
                {
                    sb.Append("零");
                    zero = false;
                }
                sb.Append(Digits[d[i]]).Append(units[i]);
            }
            return sb.ToString();
        }

        #endregion
    }
}
