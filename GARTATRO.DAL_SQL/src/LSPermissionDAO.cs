using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace GARTATRO.DAL_SQL
{
    /// <summary>
    /// 人员的模块管理权限 ls_permission：某人员（staffid、staff）在某模块（role，如 采购、工资）管理某机构（managedepartment，“所有”为全部机构）
    /// </summary>
    public class LSPermissionDAO
    {
        /// <summary>
        /// 表结构（LSInstallDAO.CreateTableLS 依次执行）。A1–A3 为备用列。
        /// </summary>
        internal static readonly string[] CreateTables =
        {
            "CREATE TABLE [ls_permission] ([id] int IDENTITY(1,1) PRIMARY KEY, [staffid] nvarchar(50) NULL, [staff] nvarchar(50) NULL, [role] nvarchar(50) NULL, [managedepartment] nvarchar(100) NULL, [A1] nvarchar(50) NULL, [A2] nvarchar(50) NULL, [A3] nvarchar(50) NULL)"
        };

        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// 某模块的权限；机构为空或“所有”时列出该模块全部权限，否则只列管理该机构的。strKey 非空时按人员编号或姓名筛选。
        /// id 在第 0 列（页面隐藏，据此删除），其后 staffid、staff、role、managedepartment。
        /// </summary>
        public DataSetInfo SelectPermission(string strRole, string strDepartment, string strKey)
        {
            string sql = "SELECT id, staffid, staff, role, managedepartment FROM ls_permission WHERE role=@role";
            List<object> p = new List<object> { "@role", strRole ?? string.Empty };
            if (!LSStaffDAO.IsAll(strDepartment))
            {
                sql += " AND managedepartment=@dep";
                p.Add("@dep"); p.Add(strDepartment.Trim());
            }
            if (!string.IsNullOrWhiteSpace(strKey))
            {
                sql += " AND (staffid=@key OR staff LIKE @like)";
                p.Add("@key"); p.Add(strKey.Trim());
                p.Add("@like"); p.Add("%" + strKey.Trim() + "%");
            }
            sql += " ORDER BY id";
            DataSetInfo dsinfo = new DataSetInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = sql;
                    LSStaffDAO.AddParameters(cmd, p.ToArray());
                    DataSet ds = new DataSet();
                    new SqlDataAdapter(cmd).Fill(ds);
                    dsinfo.Ds = ds;
                    dsinfo.DsRowsCount = ds.Tables[0].Rows.Count;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSPermissionDAO.cs SelectPermission", ex.Message);
                dsinfo.StrException = "查询权限异常。";
            }
            return dsinfo;
        }

        /// <summary>
        /// 同一人员、模块、机构的权限条数。
        /// </summary>
        public int Rows(string strStaffId, string strRole, string strDepartment)
        {
            return Count("SELECT COUNT(*) FROM ls_permission WHERE staffid=@staffid AND role=@role AND managedepartment=@dep",
                "@staffid", strStaffId ?? string.Empty, "@role", strRole ?? string.Empty, "@dep", strDepartment ?? string.Empty);
        }

        /// <summary>
        /// 添加权限。
        /// </summary>
        public TransitInfo Ins(string strStaffId, string strStaffName, string strRole, string strDepartment)
        {
            TransitInfo trinfo = new TransitInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "INSERT INTO ls_permission (staffid, staff, role, managedepartment, A1, A2, A3) VALUES (@staffid, @staff, @role, @dep, N'', N'', N'')";
                    cmd.Parameters.AddWithValue("@staffid", strStaffId ?? string.Empty);
                    cmd.Parameters.AddWithValue("@staff", strStaffName ?? string.Empty);
                    cmd.Parameters.AddWithValue("@role", strRole ?? string.Empty);
                    cmd.Parameters.AddWithValue("@dep", strDepartment ?? string.Empty);
                    conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSPermissionDAO.cs Ins", ex.Message);
                trinfo.StrException = "添加权限异常。";
            }
            return trinfo;
        }

        /// <summary>
        /// 删除一条权限（按 id）。
        /// </summary>
        public TransitInfo Del(string strId)
        {
            TransitInfo trinfo = new TransitInfo();
            int id;
            int.TryParse((strId ?? string.Empty).Trim(), out id);
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "DELETE FROM ls_permission WHERE id=@id";
                    cmd.Parameters.AddWithValue("@id", id);
                    conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSPermissionDAO.cs Del", ex.Message);
                trinfo.StrException = "删除权限异常。";
            }
            return trinfo;
        }

        /// <summary>
        /// 人员是否有某模块的权限；模块为空时看任一模块；strDepartment 非 null 时还须管理该机构。
        /// </summary>
        public bool ExistStaff(string strStaffId, string strRole, string strDepartment)
        {
            if (string.IsNullOrWhiteSpace(strStaffId)) return false;
            string sql = "SELECT COUNT(*) FROM ls_permission WHERE staffid=@staffid";
            List<object> p = new List<object> { "@staffid", strStaffId.Trim() };
            if (!string.IsNullOrEmpty(strRole)) { sql += " AND role=@role"; p.Add("@role"); p.Add(strRole); }
            if (strDepartment != null) { sql += " AND managedepartment=@dep"; p.Add("@dep"); p.Add(strDepartment); }
            return Count(sql, p.ToArray()) > 0;
        }

        /// <summary>
        /// 人员在某模块（为空时任一模块）管理的机构，不重复；含“所有”表示全部机构。
        /// </summary>
        public string[] GetDepartment(string strStaffId, string strRole)
        {
            List<string> list = new List<string>();
            if (string.IsNullOrWhiteSpace(strStaffId)) return list.ToArray();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT managedepartment FROM ls_permission WHERE staffid=@staffid" + (string.IsNullOrEmpty(strRole) ? "" : " AND role=@role") + " ORDER BY id";
                    cmd.Parameters.AddWithValue("@staffid", strStaffId.Trim());
                    if (!string.IsNullOrEmpty(strRole)) cmd.Parameters.AddWithValue("@role", strRole);
                    DataTable dt = new DataTable();
                    new SqlDataAdapter(cmd).Fill(dt);
                    foreach (DataRow row in dt.Rows)
                    {
                        string dep = row[0].ToString().Trim();
                        if (dep.Length > 0 && !list.Contains(dep)) list.Add(dep);
                    }
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSPermissionDAO.cs GetDepartment", ex.Message);
            }
            return list.ToArray();
        }

        private int Count(string sql, params object[] nameValues)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = sql;
                    LSStaffDAO.AddParameters(cmd, nameValues);
                    conn.Open();
                    return Convert.ToInt32(cmd.ExecuteScalar());
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSPermissionDAO.cs Count", ex.Message);
                return 0;
            }
        }
    }
}
