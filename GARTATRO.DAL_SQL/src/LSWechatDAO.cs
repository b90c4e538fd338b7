using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace GARTATRO.DAL_SQL
{
    /// <summary>
    /// 微信设置 ls_wechat（一行：公众号 appid/appsecret，开放平台 open_appid/open_appsecret，回调域名 domain）
    /// 与微信通知模板 ls_wechatnotice（各模块 modular 各通知类别 category 的模板号 template）
    /// </summary>
    public class LSWechatDAO
    {
        /// <summary>
        /// 表结构（LSInstallDAO.CreateTableLS 依次执行）。
        /// </summary>
        internal static readonly string[] CreateTables =
        {
            "CREATE TABLE [ls_wechat] ([id] int IDENTITY(1,1) PRIMARY KEY, [appid] nvarchar(100) NULL, [appsecret] nvarchar(200) NULL, [open_appid] nvarchar(100) NULL, [open_appsecret] nvarchar(200) NULL, [domain] nvarchar(200) NULL)",
            "CREATE TABLE [ls_wechatnotice] ([id] int IDENTITY(1,1) PRIMARY KEY, [modular] nvarchar(20) NULL, [category] nvarchar(50) NULL, [template] nvarchar(200) NULL)"
        };

        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// 微信设置（第一行；未设置则没有行）。
        /// </summary>
        public DataSetInfo SelectWechat()
        {
            return Fill("LSWechatDAO.cs SelectWechat", "查询微信设置异常。",
                "SELECT TOP 1 id, appid, appsecret, open_appid, open_appsecret, domain FROM ls_wechat ORDER BY id");
        }

        /// <summary>
        /// 保存微信设置：已有一行则修改（两个 secret 留空则不改），否则添加。
        /// </summary>
        public TransitInfo InsWechat(string strAppId, string strAppSecret, string strOpenAppId, string strOpenAppSecret, string strDomain)
        {
            trinfo = new TransitInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "UPDATE ls_wechat SET appid=@appid, open_appid=@open_appid, domain=@domain" +
                        (string.IsNullOrEmpty(strAppSecret) ? "" : ", appsecret=@appsecret") +
                        (string.IsNullOrEmpty(strOpenAppSecret) ? "" : ", open_appsecret=@open_appsecret");
                    cmd.Parameters.AddWithValue("@appid", strAppId ?? string.Empty);
                    cmd.Parameters.AddWithValue("@appsecret", strAppSecret ?? string.Empty);
                    cmd.Parameters.AddWithValue("@open_appid", strOpenAppId ?? string.Empty);
                    cmd.Parameters.AddWithValue("@open_appsecret", strOpenAppSecret ?? string.Empty);
                    cmd.Parameters.AddWithValue("@domain", strDomain ?? string.Empty);
                    conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                    if (trinfo.SuccessRows == 0)
                    {
                        cmd.CommandText = "INSERT INTO ls_wechat (appid, appsecret, open_appid, open_appsecret, domain) VALUES (@appid, @appsecret, @open_appid, @open_appsecret, @domain)";
                        trinfo.SuccessRows = cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSWechatDAO.cs InsWechat", ex.Message);
                trinfo.StrException = "保存微信设置异常。";
            }
            return trinfo;
        }

        /// <summary>
        /// 全部微信通知模板（id 在第 0 列）。
        /// </summary>
        public DataSetInfo SelectWechatNotice()
        {
            return Fill("LSWechatDAO.cs SelectWechatNotice", "查询微信通知模板异常。",
                "SELECT id, modular, category, template FROM ls_wechatnotice ORDER BY modular, category, id");
        }

        /// <summary>
        /// 添加微信通知模板。
        /// </summary>
        public TransitInfo Ins(string strModular, string strCategory, string strTemplate)
        {
            return Execute("LSWechatDAO.cs Ins", "添加微信通知模板异常。",
                "INSERT INTO ls_wechatnotice (modular, category, template) VALUES (@modular, @category, @template)",
                "@modular", strModular, "@category", strCategory, "@template", strTemplate);
        }

        /// <summary>
        /// 删除微信通知模板。
        /// </summary>
        public TransitInfo Del(string strId)
        {
            int nId;
            if (!int.TryParse(strId, out nId))
            {
                return new TransitInfo { StrException = "删除微信通知模板异常。" };
            }
            return Execute("LSWechatDAO.cs Del", "删除微信通知模板异常。", "DELETE FROM ls_wechatnotice WHERE id=@id", "@id", nId);
        }

        private DataSetInfo Fill(string source, string strFail, string sql, params object[] nameValues)
        {
            dsinfo = new DataSetInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = sql;
                    AddParameters(cmd, nameValues);
                    DataSet ds = new DataSet();
                    new SqlDataAdapter(cmd).Fill(ds);
                    dsinfo.Ds = ds;
                    dsinfo.DsRowsCount = ds.Tables[0].Rows.Count;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException(source, ex.Message);
                dsinfo.StrException = strFail;
            }
            return dsinfo;
        }

        private TransitInfo Execute(string source, string strFail, string sql, params object[] nameValues)
        {
            trinfo = new TransitInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = sql;
                    AddParameters(cmd, nameValues);
                    conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                exlog.InsException(source, ex.Message);
                trinfo.StrException = strFail;
            }
            return trinfo;
        }

        private static void AddParameters(SqlCommand cmd, params object[] nameValues)
        {
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
            {
                cmd.Parameters.AddWithValue((string)nameValues[i], nameValues[i + 1] ?? string.Empty);
            }
        }
    }
}
