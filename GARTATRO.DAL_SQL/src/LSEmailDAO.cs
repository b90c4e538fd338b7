using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace GARTATRO.DAL_SQL
{
    /// <summary>
    /// 邮件设置 ls_email（一行）：发信地址 emailname、SMTP 账号 username/passwd、SMTP 服务器 smtpname:smtpport、
    /// 发信人名称 emailsign，以及每日测试邮件的收件地址 testemail、内容 testnote、时间 testtime（HH:mm）。
    /// </summary>
    public class LSEmailDAO
    {
        /// <summary>
        /// 表结构（LSInstallDAO.CreateTableLS 依次执行）。
        /// </summary>
        internal static readonly string[] CreateTables =
        {
            "CREATE TABLE [ls_email] ([id] int IDENTITY(1,1) PRIMARY KEY, [emailname] nvarchar(100) NULL, [username] nvarchar(100) NULL, [passwd] nvarchar(200) NULL, [smtpname] nvarchar(100) NULL, [smtpport] nvarchar(10) NULL, [emailsign] nvarchar(100) NULL, [testemail] nvarchar(100) NULL, [testnote] nvarchar(500) NULL, [testtime] nvarchar(10) NULL)"
        };

        /// <summary>
        /// 新装时的一行空设置（页面只修改这一行）。
        /// </summary>
        internal static readonly string[] DefaultRows =
        {
            "INSERT INTO [ls_email] ([emailname], [username], [passwd], [smtpname], [smtpport], [emailsign], [testemail], [testnote], [testtime]) VALUES (N'', N'', N'', N'', N'25', N'', N'', N'', N'')"
        };

        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// 邮件设置（第一行）。
        /// </summary>
        public DataSetInfo SelectEmailSet()
        {
            dsinfo = new DataSetInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlDataAdapter da = new SqlDataAdapter("SELECT TOP 1 id, emailname, username, passwd, smtpname, smtpport, emailsign, testemail, testnote, testtime FROM ls_email ORDER BY id", conn);
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                    dsinfo.DsRowsCount = ds.Tables[0].Rows.Count;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSEmailDAO.cs SelectEmailSet", ex.Message);
                dsinfo.StrException = "查询邮件设置异常。";
            }
            return dsinfo;
        }

        /// <summary>
        /// 修改邮件设置（密码留空则不改）；还没有设置行时添加一行。
        /// </summary>
        public TransitInfo UpdateEmailSet(string strEmailName, string strUserName, string strPasswd, string strSmtpName, string strSmtpPort, string strEmailSign, string strTestEmail, string strTestNote, string strTestTime)
        {
            trinfo = new TransitInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "UPDATE ls_email SET emailname=@emailname, username=@username, " +
                        (string.IsNullOrEmpty(strPasswd) ? "" : "passwd=@passwd, ") +
                        "smtpname=@smtpname, smtpport=@smtpport, emailsign=@emailsign, testemail=@testemail, testnote=@testnote, testtime=@testtime";
                    cmd.Parameters.AddWithValue("@emailname", strEmailName ?? string.Empty);
                    cmd.Parameters.AddWithValue("@username", strUserName ?? string.Empty);
                    cmd.Parameters.AddWithValue("@passwd", strPasswd ?? string.Empty);
                    cmd.Parameters.AddWithValue("@smtpname", strSmtpName ?? string.Empty);
                    cmd.Parameters.AddWithValue("@smtpport", strSmtpPort ?? string.Empty);
                    cmd.Parameters.AddWithValue("@emailsign", strEmailSign ?? string.Empty);
                    cmd.Parameters.AddWithValue("@testemail", strTestEmail ?? string.Empty);
                    cmd.Parameters.AddWithValue("@testnote", strTestNote ?? string.Empty);
                    cmd.Parameters.AddWithValue("@testtime", strTestTime ?? string.Empty);
                    conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                    if (trinfo.SuccessRows == 0)
                    {
                        cmd.CommandText = "INSERT INTO ls_email (emailname, username, passwd, smtpname, smtpport, emailsign, testemail, testnote, testtime) " +
                            "VALUES (@emailname, @username, @passwd, @smtpname, @smtpport, @emailsign, @testemail, @testnote, @testtime)";
                        trinfo.SuccessRows = cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSEmailDAO.cs UpdateEmailSet", ex.Message);
                trinfo.StrException = "修改邮件设置异常。";
            }
            return trinfo;
        }
    }
}
