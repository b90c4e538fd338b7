using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace GARTATRO.DAL_SQL
{
    /// <summary>
    /// 机构 ls_department
    /// </summary>
    public class LSDepartmentDAO
    {
        /// <summary>
        /// 表结构（LSInstallDAO.CreateTableLS 依次执行）。
        /// </summary>
        internal static readonly string[] CreateTables =
        {
            "CREATE TABLE [ls_department] ([id] int IDENTITY(1,1) PRIMARY KEY, [department] nvarchar(100) NULL)"
        };

        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// 全部机构，一列 department（第 0 列），按添加次序。出错时返回空表。
        /// </summary>
        public DataTable SelectDepartment()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("department");
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT department FROM ls_department ORDER BY id";
                    DataTable filled = new DataTable();
                    new SqlDataAdapter(cmd).Fill(filled);
                    dt = filled;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSDepartmentDAO.cs SelectDepartment", ex.Message);
            }
            return dt;
        }

        /// <summary>
        /// 全部机构名称。
        /// </summary>
        public string[] GetDepartment()
        {
            DataTable dt = SelectDepartment();
            List<string> list = new List<string>();
            foreach (DataRow row in dt.Rows)
            {
                list.Add(row[0].ToString());
            }
            return list.ToArray();
        }

        /// <summary>
        /// 机构是否存在。
        /// </summary>
        public bool Exist(string strDepartment)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT COUNT(*) FROM ls_department WHERE department=@dep";
                    cmd.Parameters.AddWithValue("@dep", strDepartment ?? string.Empty);
                    conn.Open();
                    return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSDepartmentDAO.cs Exist", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 添加机构。
        /// </summary>
        public TransitInfo Ins(string strDepartment)
        {
            TransitInfo trinfo = new TransitInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "INSERT INTO ls_department (department) VALUES (@dep)";
                    cmd.Parameters.AddWithValue("@dep", strDepartment ?? string.Empty);
                    conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSDepartmentDAO.cs Ins", ex.Message);
                trinfo.StrException = "添加机构异常。";
            }
            return trinfo;
        }

        /// <summary>
        /// 机构改名：同时改人员的所属机构和管理权限的管理机构。
        /// </summary>
        public TransitInfo Up(string strOld, string strNew)
        {
            return Transaction("LSDepartmentDAO.cs Up", "修改机构异常。", strOld, strNew,
                "UPDATE ls_department SET department=@new WHERE department=@old",
                "UPDATE ls_staff SET [所属机构]=@new WHERE [所属机构]=@old",
                "UPDATE ls_permission SET managedepartment=@new WHERE managedepartment=@old");
        }

        /// <summary>
        /// 删除机构：其人员的所属机构改为“未设置”，管理该机构的权限一并删除。
        /// </summary>
        public TransitInfo Del(string strDepartment)
        {
            return Transaction("LSDepartmentDAO.cs Del", "删除机构异常。", strDepartment, "未设置",
                "DELETE FROM ls_department WHERE department=@old",
                "UPDATE ls_staff SET [所属机构]=@new WHERE [所属机构]=@old",
                "DELETE FROM ls_permission WHERE managedepartment=@old");
        }

        /// <summary>
        /// 在一个事务中依次执行；SuccessRows 为第一条语句的行数。
        /// </summary>
        private TransitInfo Transaction(string source, string strError, string strOld, string strNew, params string[] sqls)
        {
            TransitInfo trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlTransaction transaction = null;
                try
                {
                    conn.Open();
                    transaction = conn.BeginTransaction();
                    for (int i = 0; i < sqls.Length; i++)
                    {
                        SqlCommand cmd = conn.CreateCommand();
                        cmd.Transaction = transaction;
                        cmd.CommandText = sqls[i];
                        cmd.Parameters.AddWithValue("@old", strOld ?? string.Empty);
                        cmd.Parameters.AddWithValue("@new", strNew ?? string.Empty);
                        int n = cmd.ExecuteNonQuery();
                        if (i == 0) trinfo.SuccessRows = n;
                    }
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    if (transaction != null)
                    {
                        try { transaction.Rollback(); } catch (Exception) { }
                    }
                    exlog.InsException(source, ex.Message);
                    trinfo.SuccessRows = 0;
                    trinfo.StrException = strError;
                }
            }
            return trinfo;
        }
    }
}
