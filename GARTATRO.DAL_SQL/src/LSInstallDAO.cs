using System;
using System.Data.SqlClient;
using System.Reflection;
using System.Text.RegularExpressions;
using GARTATRO.Model;

namespace GARTATRO.DAL_SQL
{
    /// <summary>
    /// 安装：测试连接，建立管理中心（ls_*）的全部数据表及默认数据，示例人员，重设管理员 admin 的密码。
    /// 各表的结构由拥有该表的 DAO 在 CreateTables 中给出；需要默认数据的 DAO 另有 DefaultRows（不带参数的 INSERT）。
    /// </summary>
    public class LSInstallDAO
    {
        /// <summary>
        /// 拥有 ls_* 表的 DAO，按建表顺序。
        /// </summary>
        private static readonly Type[] TableOwners =
        {
            typeof(LSSystemDAO), typeof(LSCodeDAO),
            typeof(LSStaffDAO), typeof(LSManagerDAO), typeof(LSDepartmentDAO), typeof(LSPermissionDAO),
            typeof(LSNoticeDAO), typeof(LSGuestbookDAO), typeof(LSMessageTypeDAO), typeof(LSSmsDAO), typeof(LSEmailDAO), typeof(LSWechatDAO)
        };

        private static readonly Regex TableName = new Regex(@"^\s*CREATE\s+TABLE\s+\[?(?:dbo\]?\.\[?)?([^\]\s(]+)\]?", RegexOptions.IgnoreCase);

        private TransitInfo trinfo = new TransitInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        private readonly LSPublicClassDAO publicDAO = new LSPublicClassDAO();
        private readonly LSManagerDAO managerDAO = new LSManagerDAO();
        private readonly LSStaffDAO staffDAO = new LSStaffDAO();
        private readonly LSDepartmentDAO departmentDAO = new LSDepartmentDAO();

        /// <summary>
        /// 某 DAO 的 CreateTables 或 DefaultRows；DefaultRows 只有需要默认数据的 DAO 才有，没有时为空。
        /// </summary>
        private static string[] Statements(Type owner, string strField)
        {
            FieldInfo field = owner.GetField(strField, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            if (field == null)
            {
                if (strField == "CreateTables")
                {
                    throw new InvalidOperationException(owner.Name + " 没有 CreateTables。");
                }
                return new string[0];
            }
            return (string[])field.GetValue(null) ?? new string[0];
        }

        /// <summary>
        /// 测试数据库连接
        /// </summary>
        public TransitInfo TestConn()
        {
            trinfo = new TransitInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    conn.Open();
                    trinfo.SuccessRows = 1;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSInstallDAO.cs TestConn", ex.Message);
                trinfo.StrException = "数据库连接异常。";
            }
            return trinfo;
        }

        /// <summary>
        /// 删除表
        /// </summary>
        /// <param name="strTableName">表名</param>
        public TransitInfo DelTable(string strTableName)
        {
            return publicDAO.DelTable(strTableName);
        }

        /// <summary>
        /// 建立管理中心的全部数据表（已有的先删除，数据清空），写入默认数据与管理员 admin。
        /// </summary>
        /// <param name="strAdminPassword">admin 的密码（Password.PasswordM 的结果）</param>
        public TransitInfo CreateTableLS(string strAdminPassword)
        {
            trinfo = new TransitInfo();
            string step = string.Empty;
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    conn.Open();
                    foreach (Type owner in TableOwners)
                    {
                        foreach (string create in Statements(owner, "CreateTables"))
                        {
                            string table = TableName.Match(create).Groups[1].Value;
                            step = table;
                            if (table.Length > 0 && publicDAO.ExistTable(table))
                            {
                                new SqlCommand("DROP TABLE " + LSPublicClassDAO.QuoteName(table), conn).ExecuteNonQuery();
                            }
                            new SqlCommand(create, conn).ExecuteNonQuery();
                        }
                    }
                    foreach (Type owner in TableOwners)
                    {
                        step = owner.Name + " DefaultRows";
                        foreach (string insert in Statements(owner, "DefaultRows"))
                        {
                            new SqlCommand(insert, conn).ExecuteNonQuery();
                        }
                    }
                }
                step = "admin";
                trinfo = managerDAO.InsManager("admin", strAdminPassword, "管理员", "1234567890", "超级管理员", "正常");
                if (trinfo.StrException == null)
                {
                    trinfo.SuccessRows = 1;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSInstallDAO.cs CreateTableLS " + step, ex.Message);
                trinfo.StrException = "创建管理中心数据表异常。";
            }
            return trinfo;
        }

        /// <summary>
        /// 示例人员：123 张飞、999 刘备，都在“办公室”（须在首次登录时改密码）。
        /// </summary>
        /// <param name="strPassword123">123 的密码（Password.Psd 的结果）</param>
        /// <param name="strPassword999">999 的密码（Password.Psd 的结果）</param>
        public TransitInfo InsExample(string strPassword123, string strPassword999)
        {
            trinfo = new TransitInfo();
            if (!departmentDAO.Exist("办公室"))
            {
                trinfo = departmentDAO.Ins("办公室");
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = staffDAO.Ins("123", "123", strPassword123, "", "张飞", "办公室", "无", "", "");
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = staffDAO.Ins("999", "999", strPassword999, "", "刘备", "办公室", "无", "", "");
            return trinfo;
        }

        /// <summary>
        /// 重设管理员 admin：密码设为给定值，超级管理员、正常，记一条“密码重置”日志（此前的密码错误不再计数）；没有 admin 时添加。
        /// </summary>
        /// <param name="strAdminPassword">admin 的密码（Password.PasswordM 的结果）</param>
        public TransitInfo ManagerSet(string strAdminPassword)
        {
            trinfo = new TransitInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "UPDATE ls_managers SET [password]=@password, [rank]=N'超级管理员', zhuangtai=N'正常' WHERE managersloginname=N'admin'";
                    cmd.Parameters.AddWithValue("@password", strAdminPassword ?? string.Empty);
                    conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSInstallDAO.cs ManagerSet", ex.Message);
                trinfo.StrException = "重设管理员密码异常。";
                return trinfo;
            }
            if (trinfo.SuccessRows == 0)
            {
                trinfo = managerDAO.InsManager("admin", strAdminPassword, "管理员", "1234567890", "超级管理员", "正常");
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            managerDAO.InsManagerLog("admin", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture), "", "密码重置");
            return trinfo;
        }
    }
}
