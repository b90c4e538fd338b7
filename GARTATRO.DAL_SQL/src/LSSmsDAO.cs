using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace GARTATRO.DAL_SQL
{
    /// <summary>
    /// 短信服务商账号 ls_smslist 与短信通知模板 ls_smsnotice
    /// </summary>
    public class LSSmsDAO
    {
        /// <summary>
        /// 表结构（LSInstallDAO.CreateTableLS 依次执行）。
        /// ls_smslist：每个服务商一行（smsname 为服务商名称，userid/passwd 为账号，channel 为通用模板号，sign 为签名），status 为 'T' 的一行是启用的服务商。
        /// ls_smsnotice：各模块（modular）各通知类别（category）在某服务商（smsname）的模板与签名。
        /// </summary>
        internal static readonly string[] CreateTables =
        {
            "CREATE TABLE [ls_smslist] ([id] int IDENTITY(1,1) PRIMARY KEY, [smsname] nvarchar(50) NULL, [userid] nvarchar(100) NULL, [passwd] nvarchar(200) NULL, [status] nvarchar(10) NULL, [channel] nvarchar(100) NULL, [sign] nvarchar(100) NULL)",
            "CREATE TABLE [ls_smsnotice] ([id] int IDENTITY(1,1) PRIMARY KEY, [modular] nvarchar(20) NULL, [category] nvarchar(50) NULL, [smsname] nvarchar(50) NULL, [template] nvarchar(500) NULL, [smssign] nvarchar(100) NULL)"
        };

        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// 某状态（'T' 为启用）的服务商名称；没有则为空串。
        /// </summary>
        public string GetSmsName(string strStatus)
        {
            return GetSmsValue("smsname", strStatus);
        }

        /// <summary>
        /// 某状态（'T' 为启用）的服务商签名；没有则为空串。
        /// </summary>
        public string GetSign(string strStatus)
        {
            return GetSmsValue("sign", strStatus);
        }

        private string GetSmsValue(string strColumn, string strStatus)
        {
            string str = string.Empty;
            if (strColumn != "smsname" && strColumn != "sign")
            {
                return str;
            }
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT TOP 1 " + strColumn + " FROM ls_smslist WHERE status=@status ORDER BY id";
                    cmd.Parameters.AddWithValue("@status", strStatus ?? string.Empty);
                    conn.Open();
                    object o = cmd.ExecuteScalar();
                    if (o != null && o != DBNull.Value)
                    {
                        str = o.ToString().Trim();
                    }
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSSmsDAO.cs GetSmsValue", ex.Message);
            }
            return str;
        }

        /// <summary>
        /// 某服务商的账号设置。
        /// </summary>
        public DataSetInfo SelectSmsSet(string strSmsName)
        {
            return Fill("LSSmsDAO.cs SelectSmsSet", "查询短信设置异常。",
                "SELECT id, smsname, userid, passwd, status, channel, sign FROM ls_smslist WHERE smsname=@smsname", "@smsname", strSmsName);
        }

        /// <summary>
        /// 某状态（'T' 为启用）的服务商账号设置。
        /// </summary>
        public DataSetInfo SelectSmsSetStatus(string strStatus)
        {
            return Fill("LSSmsDAO.cs SelectSmsSetStatus", "查询短信设置异常。",
                "SELECT id, smsname, userid, passwd, status, channel, sign FROM ls_smslist WHERE status=@status ORDER BY id", "@status", strStatus);
        }

        /// <summary>
        /// 修改服务商账号（按 smsname；密码留空则不改）。启用（status 'T'）一个服务商时，其余服务商停用。
        /// </summary>
        public TransitInfo UpdateSmsSet(string strUserId, string strPasswd, string strStatus, string strChannel, string strSign, string strSmsName)
        {
            return SaveSmsSet(false, strUserId, strPasswd, strStatus, strChannel, strSign, strSmsName);
        }

        /// <summary>
        /// 添加服务商账号。启用（status 'T'）一个服务商时，其余服务商停用。
        /// </summary>
        public TransitInfo InsSms(string strUserId, string strPasswd, string strStatus, string strChannel, string strSign, string strSmsName)
        {
            return SaveSmsSet(true, strUserId, strPasswd, strStatus, strChannel, strSign, strSmsName);
        }

        private TransitInfo SaveSmsSet(bool bInsert, string strUserId, string strPasswd, string strStatus, string strChannel, string strSign, string strSmsName)
        {
            trinfo = new TransitInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    if (bInsert)
                    {
                        cmd.CommandText = "INSERT INTO ls_smslist (smsname, userid, passwd, status, channel, sign) VALUES (@smsname, @userid, @passwd, @status, @channel, @sign)";
                    }
                    else if (string.IsNullOrEmpty(strPasswd))
                    {
                        cmd.CommandText = "UPDATE ls_smslist SET userid=@userid, status=@status, channel=@channel, sign=@sign WHERE smsname=@smsname";
                    }
                    else
                    {
                        cmd.CommandText = "UPDATE ls_smslist SET userid=@userid, passwd=@passwd, status=@status, channel=@channel, sign=@sign WHERE smsname=@smsname";
                    }
                    AddParameters(cmd, "@smsname", strSmsName, "@userid", strUserId, "@passwd", strPasswd, "@status", strStatus, "@channel", strChannel, "@sign", strSign);
                    conn.Open();
                    SqlTransaction transaction = conn.BeginTransaction();
                    try
                    {
                        cmd.Transaction = transaction;
                        trinfo.SuccessRows = cmd.ExecuteNonQuery();
                        if (strStatus == "T")
                        {
                            SqlCommand cmdOff = conn.CreateCommand();
                            cmdOff.Transaction = transaction;
                            cmdOff.CommandText = "UPDATE ls_smslist SET status='' WHERE smsname<>@smsname";
                            cmdOff.Parameters.AddWithValue("@smsname", strSmsName ?? string.Empty);
                            cmdOff.ExecuteNonQuery();
                        }
                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSSmsDAO.cs SaveSmsSet", ex.Message);
                trinfo.StrException = "保存短信设置异常。";
            }
            return trinfo;
        }

        /// <summary>
        /// 添加短信通知模板。
        /// </summary>
        public TransitInfo InsSmsNotice(string strModular, string strCategory, string strSmsName, string strTemplate, string strSign)
        {
            return Execute("LSSmsDAO.cs InsSmsNotice", "添加短信通知模板异常。",
                "INSERT INTO ls_smsnotice (modular, category, smsname, template, smssign) VALUES (@modular, @category, @smsname, @template, @smssign)",
                "@modular", strModular, "@category", strCategory, "@smsname", strSmsName, "@template", strTemplate, "@smssign", strSign);
        }

        /// <summary>
        /// 全部短信通知模板（id 在第 0 列）。
        /// </summary>
        public DataSetInfo SelectSmsNotice()
        {
            return Fill("LSSmsDAO.cs SelectSmsNotice", "查询短信通知模板异常。",
                "SELECT id, modular, category, smsname, template, smssign FROM ls_smsnotice ORDER BY modular, category, id");
        }

        /// <summary>
        /// 某通知类别在启用的服务商下的模板（smsname, template, smssign），新添加的在前。
        /// </summary>
        public DataSetInfo SelectSmsNotice(string strCategory)
        {
            return Fill("LSSmsDAO.cs SelectSmsNotice(category)", "查询短信通知模板异常。",
                "SELECT id, modular, category, smsname, template, smssign FROM ls_smsnotice WHERE category=@category AND smsname IN (SELECT smsname FROM ls_smslist WHERE status='T') ORDER BY id DESC",
                "@category", strCategory);
        }

        /// <summary>
        /// 删除短信通知模板。
        /// </summary>
        public TransitInfo DelSmsNotice(int nId)
        {
            return Execute("LSSmsDAO.cs DelSmsNotice", "删除短信通知模板异常。", "DELETE FROM ls_smsnotice WHERE id=@id", "@id", nId);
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
