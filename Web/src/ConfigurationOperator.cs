using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Web;
using System.Xml;

namespace Web
{
    /// <summary>
    /// 修改网站 web.config 的 connectionStrings（安装向导写入加密的 lsstring 与 crystring）。
    /// 直接编辑网站根目录下的 web.config 文件（Mono 下 WebConfigurationManager 写配置不可靠）；保存后 ASP.NET 重新加载配置。
    /// </summary>
    public class ConfigurationOperator
    {
        private readonly string configPath;
        private readonly Dictionary<string, string> connectionStrings = new Dictionary<string, string>();

        public ConfigurationOperator()
        {
            configPath = Path.Combine(HttpRuntime.AppDomainAppPath, "web.config");
        }

        /// <summary>
        /// 设置连接串（Save 时写入）
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="value">连接串</param>
        public void SetConnectionString(string name, string value)
        {
            connectionStrings[name] = value ?? string.Empty;
        }

        /// <summary>
        /// 写入 web.config：有同名项则修改，没有则添加
        /// </summary>
        public void Save()
        {
            XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
            doc.Load(configPath);
            XmlElement configuration = doc.DocumentElement;
            XmlElement section = configuration.SelectSingleNode("connectionStrings") as XmlElement;
            if (section == null)
            {
                section = doc.CreateElement("connectionStrings");
                configuration.PrependChild(section);
            }
            foreach (KeyValuePair<string, string> item in connectionStrings)
            {
                XmlElement add = null;
                foreach (XmlNode node in section.SelectNodes("add"))
                {
                    XmlElement element = (XmlElement)node;
                    if (element.GetAttribute("name") == item.Key)
                    {
                        add = element;
                        break;
                    }
                }
                if (add == null)
                {
                    add = doc.CreateElement("add");
                    add.SetAttribute("name", item.Key);
                    section.AppendChild(add);
                }
                add.SetAttribute("connectionString", item.Value);
            }
            doc.Save(configPath);
            ConfigurationManager.RefreshSection("connectionStrings");
        }
    }
}

namespace LS.Common
{
    /// <summary>
    /// 旧版名称（install/default.3 用 LS.Common.ConfigurationOperator）
    /// </summary>
    public class ConfigurationOperator : Web.ConfigurationOperator
    {
    }
}
