using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace GARTATRO.DAL_SQL
{
    /// <summary>
    /// 系统设置 ls_information（只有一行）与异常日志 ls_exception。
    /// </summary>
    public class LSSystemDAO
    {
        /// <summary>
        /// 表结构（LSInstallDAO.CreateTableLS 依次执行）。
        /// ls_information：单位、电话、邮箱、备案号，密码错误次数 logerrnum，人员/管理员登录日志保留天数，
        /// 上传目录 yanzheng，密码强度 passwordstrength（1-4），登录页样式 defaultstyle_w（"0"-"3"），
        /// IC 客户端起止 IP（12 位数字），临时文件清理日期 updatetime。
        /// </summary>
        internal static readonly string[] CreateTables =
        {
            "CREATE TABLE [ls_information] ([id] int IDENTITY(1,1) PRIMARY KEY, [department] nvarchar(100) NULL DEFAULT N'', [tel] nvarchar(50) NULL DEFAULT N'', [email] nvarchar(100) NULL DEFAULT N'', [beian] nvarchar(100) NULL DEFAULT N'', [logerrnum] int NULL DEFAULT 5, [stafflognum] int NULL DEFAULT 180, [managerlognum] int NULL DEFAULT 180, [yanzheng] nvarchar(100) NULL DEFAULT N'upload', [passwordstrength] int NULL DEFAULT 1, [defaultstyle_w] nvarchar(10) NULL DEFAULT N'0', [icclientstar] nvarchar(20) NULL DEFAULT N'', [icclientend] nvarchar(20) NULL DEFAULT N'', [updatetime] datetime NULL, [A1] nvarchar(50) NULL, [A2] nvarchar(50) NULL)",
            "CREATE TABLE [ls_exception] ([id] int IDENTITY(1,1) PRIMARY KEY, [exceptionsource] nvarchar(200) NULL, [exceptionmessage] nvarchar(max) NULL, [exceptiontime] datetime NULL)"
        };

        /// <summary>
        /// 新装时的系统设置行。
        /// </summary>
        internal static readonly string[] DefaultRows =
        {
            "INSERT INTO [ls_information] ([department], [tel], [email], [beian], [logerrnum], [stafflognum], [managerlognum], [yanzheng], [passwordstrength], [defaultstyle_w], [icclientstar], [icclientend]) VALUES (N'', N'', N'', N'', 5, 180, 180, N'upload', 1, N'0', N'', N'')"
        };

        private readonly Mg mg = new Mg();
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// 系统设置（ls_information 的一行）
        /// </summary>
        public DataSetInfo SelectInformation()
        {
            dsinfo = new DataSetInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlDataAdapter da = new SqlDataAdapter("SELECT TOP 1 * FROM ls_information ORDER BY id", conn);
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                    dsinfo.DsRowsCount = ds.Tables[0].Rows.Count;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSSystemDAO.cs SelectInformation", ex.Message);
                dsinfo.StrException = "查询系统设置异常。";
            }
            return dsinfo;
        }

        /// <summary>
        /// 读取 ls_information 的一个字段，没有记录或出错时为 null。
        /// </summary>
        /// <param name="strField">字段名（本类内的常量）</param>
        private string GetInformation(string strField)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT TOP 1 [" + strField + "] FROM ls_information ORDER BY id";
                    conn.Open();
                    object obj = cmd.ExecuteScalar();
                    return obj == null || obj == DBNull.Value ? null : Convert.ToString(obj, mg.Cu());
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSSystemDAO.cs GetInformation", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 修改系统设置
        /// </summary>
        /// <param name="strDepartment">单位</param>
        /// <param name="strTel">电话</param>
        /// <param name="strEmail">邮箱</param>
        /// <param name="strBeian">备案号</param>
        /// <param name="strLogErrNum">密码错误次数</param>
        /// <param name="strStaffLogNum">人员登录日志保留天数</param>
        /// <param name="strManagerLogNum">管理员登录日志保留天数</param>
        /// <param name="strDirectory">上传目录</param>
        /// <param name="strDefaultStyle">登录页样式</param>
        /// <param name="strA1">备用</param>
        /// <param name="strA2">备用</param>
        /// <param name="strPasswordStrength">密码强度</param>
        public TransitInfo Up(string strDepartment, string strTel, string strEmail, string strBeian, string strLogErrNum, string strStaffLogNum,
            string strManagerLogNum, string strDirectory, string strDefaultStyle, string strA1, string strA2, string strPasswordStrength)
        {
            trinfo = new TransitInfo();
            int nLogErrNum, nStaffLogNum, nManagerLogNum, nPasswordStrength;
            try
            {
                nLogErrNum = Convert.ToInt32(strLogErrNum, mg.Cu());
                nStaffLogNum = Convert.ToInt32(strStaffLogNum, mg.Cu());
                nManagerLogNum = Convert.ToInt32(strManagerLogNum, mg.Cu());
                nPasswordStrength = Convert.ToInt32(string.IsNullOrWhiteSpace(strPasswordStrength) ? "1" : strPasswordStrength, mg.Cu());
            }
            catch (Exception ex)
            {
                exlog.InsException("LSSystemDAO.cs Up", ex.Message);
                trinfo.StrException = "次数须填写数字。";
                return trinfo;
            }
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "UPDATE ls_information SET department=@department, tel=@tel, email=@email, beian=@beian, logerrnum=@logerrnum, stafflognum=@stafflognum, "
                        + "managerlognum=@managerlognum, yanzheng=@yanzheng, defaultstyle_w=@defaultstyle_w, A1=@A1, A2=@A2, passwordstrength=@passwordstrength";
                    cmd.Parameters.AddWithValue("@department", strDepartment ?? string.Empty);
                    cmd.Parameters.AddWithValue("@tel", strTel ?? string.Empty);
                    cmd.Parameters.AddWithValue("@email", strEmail ?? string.Empty);
                    cmd.Parameters.AddWithValue("@beian", strBeian ?? string.Empty);
                    cmd.Parameters.AddWithValue("@logerrnum", nLogErrNum);
                    cmd.Parameters.AddWithValue("@stafflognum", nStaffLogNum);
                    cmd.Parameters.AddWithValue("@managerlognum", nManagerLogNum);
                    cmd.Parameters.AddWithValue("@yanzheng", string.IsNullOrWhiteSpace(strDirectory) ? "upload" : strDirectory);
                    cmd.Parameters.AddWithValue("@defaultstyle_w", strDefaultStyle ?? "0");
                    cmd.Parameters.AddWithValue("@A1", strA1 ?? string.Empty);
                    cmd.Parameters.AddWithValue("@A2", strA2 ?? string.Empty);
                    cmd.Parameters.AddWithValue("@passwordstrength", nPasswordStrength);
                    conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSSystemDAO.cs Up", ex.Message);
                trinfo.StrException = "修改系统设置异常。";
            }
            return trinfo;
        }

        /// <summary>
        /// 修改 IC 客户端起止 IP（12 位数字形式）
        /// </summary>
        /// <param name="strIcStar">起始 IP</param>
        /// <param name="strIcEnd">终止 IP</param>
        public TransitInfo UpIc(string strIcStar, string strIcEnd)
        {
            trinfo = new TransitInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "UPDATE ls_information SET icclientstar=@icclientstar, icclientend=@icclientend";
                    cmd.Parameters.AddWithValue("@icclientstar", strIcStar ?? string.Empty);
                    cmd.Parameters.AddWithValue("@icclientend", strIcEnd ?? string.Empty);
                    conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSSystemDAO.cs UpIc", ex.Message);
                trinfo.StrException = "修改IC客户端地址异常。";
            }
            return trinfo;
        }

        /// <summary>
        /// 密码强度要求，未设置时为 1
        /// </summary>
        public int PasswordStrength()
        {
            string str = GetInformation("passwordstrength");
            int n;
            return int.TryParse(str, out n) ? n : 1;
        }

        /// <summary>
        /// 登录页样式 "0"-"3"，未设置时为 "0"
        /// </summary>
        public string GetDefaultStyle()
        {
            string str = GetInformation("defaultstyle_w");
            return string.IsNullOrWhiteSpace(str) ? "0" : str.Trim();
        }

        /// <summary>
        /// 上传目录名，未设置时为 "upload"
        /// </summary>
        public string SelectDirectory()
        {
            string str = GetInformation("yanzheng");
            return string.IsNullOrWhiteSpace(str) ? "upload" : str.Trim();
        }

        /// <summary>
        /// IC 客户端起止 IP，未设置时为空串
        /// </summary>
        public string[] SelectIcClient()
        {
            return new[] { GetInformation("icclientstar") ?? string.Empty, GetInformation("icclientend") ?? string.Empty };
        }

        /// <summary>
        /// 上次清理临时文件的时间，未清理过为空串
        /// </summary>
        public string SelectUpdateTime()
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT TOP 1 updatetime FROM ls_information ORDER BY id";
                    conn.Open();
                    object obj = cmd.ExecuteScalar();
                    return obj == null || obj == DBNull.Value ? string.Empty : Convert.ToDateTime(obj, mg.Cu()).ToString("yyyy-MM-dd HH:mm:ss", mg.Cu());
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSSystemDAO.cs SelectUpdateTime", ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// 记下清理临时文件的时间（现在）
        /// </summary>
        public TransitInfo UdateTime()
        {
            trinfo = new TransitInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "UPDATE ls_information SET updatetime=@updatetime";
                    cmd.Parameters.AddWithValue("@updatetime", DateTime.Now);
                    conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSSystemDAO.cs UdateTime", ex.Message);
                trinfo.StrException = "记录清理时间异常。";
            }
            return trinfo;
        }

        /// <summary>
        /// 异常日志，新的在前
        /// </summary>
        public DataSetInfo SelectException()
        {
            dsinfo = new DataSetInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlDataAdapter da = new SqlDataAdapter("SELECT exceptionsource, exceptionmessage, exceptiontime FROM ls_exception ORDER BY id DESC", conn);
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                    dsinfo.DsRowsCount = ds.Tables[0].Rows.Count;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSSystemDAO.cs SelectException", ex.Message);
                dsinfo.StrException = "查询异常日志异常。";
            }
            return dsinfo;
        }

        /// <summary>
        /// 删除早于某时间的异常日志
        /// </summary>
        /// <param name="dtBefore">此时间以前的删除</param>
        public TransitInfo DelException(DateTime dtBefore)
        {
            trinfo = new TransitInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "DELETE FROM ls_exception WHERE exceptiontime<@time";
                    cmd.Parameters.AddWithValue("@time", dtBefore);
                    conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSSystemDAO.cs DelException", ex.Message);
                trinfo.StrException = "清理异常日志异常。";
            }
            return trinfo;
        }

        /// <summary>
        /// 备份数据库到数据库服务器上的文件
        /// </summary>
        /// <param name="strFile">备份文件的完整路径</param>
        public TransitInfo DataBack(string strFile)
        {
            trinfo = new TransitInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "BACKUP DATABASE @database TO DISK=@file WITH INIT";
                    cmd.CommandTimeout = 600;
                    conn.Open();
                    cmd.Parameters.AddWithValue("@database", conn.Database);
                    cmd.Parameters.AddWithValue("@file", strFile ?? string.Empty);
                    cmd.ExecuteNonQuery();
                    trinfo.SuccessRows = 1;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSSystemDAO.cs DataBack", ex.Message);
                trinfo.StrException = "备份数据库异常。";
            }
            return trinfo;
        }
    }
}
