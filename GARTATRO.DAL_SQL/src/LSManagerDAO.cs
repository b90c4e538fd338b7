using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace GARTATRO.DAL_SQL
{
    /// <summary>
    /// 管理员 ls_managers、管理员等级 ls_managerrank、管理员的模块等级 ls_managerrankmap、管理员日志 ls_managerlog
    /// </summary>
    public class LSManagerDAO
    {
        /// <summary>
        /// 表结构（LSInstallDAO.CreateTableLS 依次执行）。
        /// ls_managers 的列按旧版按位置插入的次序：managersloginname, password, managersname, shenfenzheng, rank（超级管理员或空）, zhuangtai（正常/禁用/锁定）。
        /// ls_managerrank 为各模块安装时登记的等级名称（如 设备管理员）；ls_managerrankmap 为某管理员拥有的模块等级；
        /// ls_managerlog 记登录成功、密码错误、帐号锁定、密码重置等事件，连续的“密码错误”即登录错误次数。
        /// </summary>
        internal static readonly string[] CreateTables =
        {
            "CREATE TABLE [ls_managers] ([id] int IDENTITY(1,1) PRIMARY KEY, [managersloginname] nvarchar(50) NULL, [password] nvarchar(100) NULL, [managersname] nvarchar(50) NULL, [shenfenzheng] nvarchar(50) NULL, [rank] nvarchar(50) NULL, [zhuangtai] nvarchar(10) NULL DEFAULT N'正常')",
            "CREATE TABLE [ls_managerrank] ([id] int IDENTITY(1,1) PRIMARY KEY, [rank] nvarchar(50) NULL)",
            "CREATE TABLE [ls_managerrankmap] ([id] int IDENTITY(1,1) PRIMARY KEY, [managersloginname] nvarchar(50) NULL, [rank] nvarchar(50) NULL)",
            "CREATE TABLE [ls_managerlog] ([id] int IDENTITY(1,1) PRIMARY KEY, [managersloginname] nvarchar(50) NULL, [logtime] datetime NULL, [logip] nvarchar(50) NULL, [logevent] nvarchar(50) NULL)"
        };

        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// 管理员的列（不含密码）；id 在第 0 列（列表隐藏），登录名在第 1 列。
        /// </summary>
        private const string ListColumns = "id, managersloginname, managersname, shenfenzheng, [rank], zhuangtai";

        #region 查询

        /// <summary>
        /// 登录校验所需的信息：id、managersname、password、rank、zhuangtai。
        /// </summary>
        public DataSetInfo GetLoginInfo(string strLogin)
        {
            return Query("LSManagerDAO.cs GetLoginInfo", "查询管理员异常。",
                "SELECT id, managersname, [password], [rank], zhuangtai FROM ls_managers WHERE managersloginname=@login",
                "@login", strLogin ?? string.Empty);
        }

        /// <summary>
        /// 全部管理员（不含密码），按 id。
        /// </summary>
        public DataSetInfo SelectManagerStaff()
        {
            return Query("LSManagerDAO.cs SelectManagerStaff", "查询管理员异常。", "SELECT " + ListColumns + " FROM ls_managers ORDER BY id");
        }

        /// <summary>
        /// 按登录名查询管理员（不含密码）。
        /// </summary>
        public DataSetInfo SelectManagerLoginName(string strLogin)
        {
            return Query("LSManagerDAO.cs SelectManagerLoginName", "查询管理员异常。",
                "SELECT " + ListColumns + " FROM ls_managers WHERE managersloginname=@login", "@login", strLogin ?? string.Empty);
        }

        /// <summary>
        /// 帐号状态正常、拥有某等级的管理员：超级管理员看 rank 列，模块管理员看 ls_managerrankmap。
        /// </summary>
        public DataSetInfo SelectRank(string strRank)
        {
            return Query("LSManagerDAO.cs SelectRank", "查询管理员异常。",
                "SELECT " + ListColumns + " FROM ls_managers WHERE zhuangtai=N'正常' AND ([rank]=@rank OR managersloginname IN (SELECT managersloginname FROM ls_managerrankmap WHERE [rank]=@rank)) ORDER BY id",
                "@rank", strRank ?? string.Empty);
        }

        /// <summary>
        /// 某管理员的模块等级（如 设备管理员）。
        /// </summary>
        public string[] SelectRankArr(string strLogin)
        {
            DataSetInfo info = Query("LSManagerDAO.cs SelectRankArr", "查询管理员等级异常。",
                "SELECT [rank] FROM ls_managerrankmap WHERE managersloginname=@login ORDER BY id", "@login", strLogin ?? string.Empty);
            return Column(info);
        }

        /// <summary>
        /// 拥有某模块等级的管理员登录名。
        /// </summary>
        public string[] SelectRankM(string strRank)
        {
            DataSetInfo info = Query("LSManagerDAO.cs SelectRankM", "查询管理员异常。",
                "SELECT managersloginname FROM ls_managers WHERE [rank]=@rank OR managersloginname IN (SELECT managersloginname FROM ls_managerrankmap WHERE [rank]=@rank) ORDER BY id",
                "@rank", strRank ?? string.Empty);
            return Column(info);
        }

        /// <summary>
        /// 按登录名取 id，没有则返回空字符串。
        /// </summary>
        public string GetId(string strLogin)
        {
            object obj = Scalar("LSManagerDAO.cs GetId", "SELECT id FROM ls_managers WHERE managersloginname=@login", "@login", strLogin ?? string.Empty);
            return obj == null ? string.Empty : obj.ToString();
        }

        /// <summary>
        /// 管理员日志分页（新的在前），DsRowsCount 为总条数。
        /// </summary>
        public DataSetInfo SelectManagerLog(int nPage, int nRows)
        {
            if (nRows < 1) nRows = 20;
            if (nPage < 1) nPage = 1;
            int nStar = (nPage - 1) * nRows;
            DataSetInfo dsinfo = new DataSetInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT TOP " + nRows.ToString() + " managersloginname AS [登录名], CONVERT(varchar(100), logtime, 20) AS [时间], logip AS [IP], logevent AS [事件] FROM ls_managerlog" +
                        " WHERE id NOT IN (SELECT TOP " + nStar.ToString() + " id FROM ls_managerlog ORDER BY id DESC) ORDER BY id DESC";
                    SqlCommand cmdCount = conn.CreateCommand();
                    cmdCount.CommandText = "SELECT COUNT(*) FROM ls_managerlog";
                    DataSet ds = new DataSet();
                    new SqlDataAdapter(cmd).Fill(ds);
                    conn.Open();
                    dsinfo.DsRowsCount = Convert.ToInt32(cmdCount.ExecuteScalar());
                    dsinfo.Ds = ds;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSManagerDAO.cs SelectManagerLog", ex.Message);
                dsinfo.StrException = "查询管理员日志异常。";
            }
            return dsinfo;
        }

        /// <summary>
        /// 某管理员最近的日志事件（新的在前），最多 nTop 条。
        /// </summary>
        public string[] SelectLastEvents(string strLogin, int nTop)
        {
            if (nTop < 1) nTop = 1;
            DataSetInfo info = Query("LSManagerDAO.cs SelectLastEvents", "查询管理员日志异常。",
                "SELECT TOP " + nTop.ToString() + " logevent FROM ls_managerlog WHERE managersloginname=@login ORDER BY id DESC", "@login", strLogin ?? string.Empty);
            return Column(info);
        }

        /// <summary>
        /// 系统设置 ls_information 中的整数项（logerrnum 密码错误次数、managerlognum 管理员日志保留天数），读不到时返回 nDefault。
        /// </summary>
        public int GetInformation(string strColumn, int nDefault)
        {
            if (strColumn != "logerrnum" && strColumn != "managerlognum") return nDefault;
            object obj = Scalar("LSManagerDAO.cs GetInformation", "SELECT " + strColumn + " FROM ls_information");
            int n;
            if (obj != null && int.TryParse(obj.ToString().Trim(), out n)) return n;
            return nDefault;
        }

        #endregion

        #region 修改

        /// <summary>
        /// 写一条管理员日志。strTime 读不成时间时用当前时间。
        /// </summary>
        public TransitInfo InsManagerLog(string strLogin, string strTime, string strIp, string strEvent)
        {
            DateTime dt;
            if (!DateTime.TryParse(strTime, out dt)) dt = DateTime.Now;
            return Execute("LSManagerDAO.cs InsManagerLog", "写入管理员日志异常。",
                "INSERT INTO ls_managerlog (managersloginname, logtime, logip, logevent) VALUES (@login, @time, @ip, @event)",
                "@login", strLogin ?? string.Empty, "@time", dt, "@ip", strIp ?? string.Empty, "@event", strEvent ?? string.Empty);
        }

        /// <summary>
        /// 删除某管理员 nDays 天以前的日志。
        /// </summary>
        public TransitInfo ClearManagerLog(string strLogin, int nDays)
        {
            return Execute("LSManagerDAO.cs ClearManagerLog", "清理管理员日志异常。",
                "DELETE FROM ls_managerlog WHERE managersloginname=@login AND logtime<@time",
                "@login", strLogin ?? string.Empty, "@time", DateTime.Now.Date.AddDays(-nDays));
        }

        /// <summary>
        /// 添加管理员；登录名已存在时 RowsCount 为 1，不添加。
        /// </summary>
        public TransitInfo InsManager(string strLogin, string strPsd, string strName, string strIdNo, string strRank, string strZhuangtai)
        {
            TransitInfo trinfo = new TransitInfo();
            if (!string.IsNullOrEmpty(GetId(strLogin)))
            {
                trinfo.RowsCount = 1;
                trinfo.StrException = "登录名已经存在。";
                return trinfo;
            }
            return Execute("LSManagerDAO.cs InsManager", "添加管理员异常。",
                "INSERT INTO ls_managers (managersloginname, [password], managersname, shenfenzheng, [rank], zhuangtai) VALUES (@login, @psd, @name, @idno, @rank, @zt)",
                "@login", strLogin ?? string.Empty, "@psd", strPsd ?? string.Empty, "@name", strName ?? string.Empty, "@idno", strIdNo ?? string.Empty,
                "@rank", strRank ?? string.Empty, "@zt", string.IsNullOrWhiteSpace(strZhuangtai) ? "正常" : strZhuangtai);
        }

        /// <summary>
        /// 修改管理员信息（按 id）。
        /// </summary>
        public TransitInfo UpdateManager(string strId, string strLogin, string strName, string strIdNo, string strRank, string strZhuangtai)
        {
            int id;
            int.TryParse((strId ?? string.Empty).Trim(), out id);
            return Execute("LSManagerDAO.cs UpdateManager", "修改管理员异常。",
                "UPDATE ls_managers SET managersloginname=@login, managersname=@name, shenfenzheng=@idno, [rank]=@rank, zhuangtai=@zt WHERE id=@id",
                "@login", strLogin ?? string.Empty, "@name", strName ?? string.Empty, "@idno", strIdNo ?? string.Empty,
                "@rank", strRank ?? string.Empty, "@zt", strZhuangtai ?? string.Empty, "@id", id);
        }

        /// <summary>
        /// 修改密码（按 id）。
        /// </summary>
        public TransitInfo UpdateManager(string strId, string strPsd)
        {
            int id;
            int.TryParse((strId ?? string.Empty).Trim(), out id);
            return Execute("LSManagerDAO.cs UpdateManager(psd)", "修改密码异常。",
                "UPDATE ls_managers SET [password]=@psd WHERE id=@id", "@psd", strPsd ?? string.Empty, "@id", id);
        }

        /// <summary>
        /// 设置帐号状态（按登录名）。
        /// </summary>
        public TransitInfo SetZhuangtai(string strLogin, string strZhuangtai)
        {
            return Execute("LSManagerDAO.cs SetZhuangtai", "修改管理员异常。",
                "UPDATE ls_managers SET zhuangtai=@zt WHERE managersloginname=@login", "@zt", strZhuangtai ?? string.Empty, "@login", strLogin ?? string.Empty);
        }

        /// <summary>
        /// 删除管理员（按登录名）。
        /// </summary>
        public TransitInfo DelManager(string strLogin)
        {
            return Execute("LSManagerDAO.cs DelManager", "删除管理员异常。",
                "DELETE FROM ls_managers WHERE managersloginname=@login", "@login", strLogin ?? string.Empty);
        }

        /// <summary>
        /// 删除某管理员的全部模块等级。
        /// </summary>
        public TransitInfo DelRank(string strLogin)
        {
            return Execute("LSManagerDAO.cs DelRank", "删除管理员等级异常。",
                "DELETE FROM ls_managerrankmap WHERE managersloginname=@login", "@login", strLogin ?? string.Empty);
        }

        /// <summary>
        /// 给某管理员添加模块等级（“超级管理员”与空值不记）。
        /// </summary>
        public TransitInfo InsRank(string strLogin, string[] arrRank)
        {
            TransitInfo trinfo = new TransitInfo();
            if (arrRank == null) return trinfo;
            foreach (string rank in arrRank)
            {
                if (string.IsNullOrWhiteSpace(rank) || rank == "超级管理员") continue;
                TransitInfo one = Execute("LSManagerDAO.cs InsRank", "添加管理员等级异常。",
                    "INSERT INTO ls_managerrankmap (managersloginname, [rank]) VALUES (@login, @rank)", "@login", strLogin ?? string.Empty, "@rank", rank.Trim());
                if (one.StrException != null) return one;
                trinfo.SuccessRows += one.SuccessRows;
            }
            return trinfo;
        }

        #endregion

        #region 内部

        private static string[] Column(DataSetInfo info)
        {
            List<string> list = new List<string>();
            if (info.StrException == null)
            {
                foreach (DataRow row in info.Ds.Tables[0].Rows)
                {
                    list.Add(row[0].ToString().Trim());
                }
            }
            return list.ToArray();
        }

        private DataSetInfo Query(string source, string strError, string sql, params object[] nameValues)
        {
            DataSetInfo dsinfo = new DataSetInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = sql;
                    LSStaffDAO.AddParameters(cmd, nameValues);
                    DataSet ds = new DataSet();
                    new SqlDataAdapter(cmd).Fill(ds);
                    dsinfo.Ds = ds;
                    dsinfo.DsRowsCount = ds.Tables[0].Rows.Count;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException(source, ex.Message);
                dsinfo.StrException = strError;
            }
            return dsinfo;
        }

        private TransitInfo Execute(string source, string strError, string sql, params object[] nameValues)
        {
            TransitInfo trinfo = new TransitInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = sql;
                    LSStaffDAO.AddParameters(cmd, nameValues);
                    conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                exlog.InsException(source, ex.Message);
                trinfo.StrException = strError;
            }
            return trinfo;
        }

        private object Scalar(string source, string sql, params object[] nameValues)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = sql;
                    LSStaffDAO.AddParameters(cmd, nameValues);
                    conn.Open();
                    object obj = cmd.ExecuteScalar();
                    return obj == DBNull.Value ? null : obj;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException(source, ex.Message);
                return null;
            }
        }

        #endregion
    }
}
