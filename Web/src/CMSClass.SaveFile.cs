using System.IO;
using System.Text;
using System.Web;

namespace Web
{
    /// <summary>
    /// CMS 的模板与包含文件：网站根目录下 template\{类型}\{文件名}（类型如 index、channel、content、include）。
    /// </summary>
    public partial class CMSClass
    {
        /// <summary>
        /// 保存模板文件（UTF-8），文件夹不存在时建立；安装时以空内容建立首页、栏目、内容三个默认模板。
        /// </summary>
        /// <param name="strType">模板类型</param>
        /// <param name="strFileName">文件名</param>
        /// <param name="strContent">文件内容</param>
        public void SaveFile(string strType, string strFileName, string strContent)
        {
            string dir = Path.Combine(HttpRuntime.AppDomainAppPath, "template", Path.GetFileName(strType ?? string.Empty));
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllText(Path.Combine(dir, Path.GetFileName(strFileName ?? string.Empty)), strContent ?? string.Empty, new UTF8Encoding(false));
        }
    }
}
