/*
 * Reads and writes rows of the cg_permissioncategories table, each tying a staff id to a rank,
 * role, managed department and integer quota. Every method opens its own connection from the
 * decrypted "lsstring" connection string, runs one parameterized statement, and returns either a
 * transitinfo carrying a row count or a datasetinfo carrying a filled DataSet. No method throws on
 * a database error: it logs the message through exlog, sets strException on the returned wrapper
 * and returns early, so callers must check strException before trusting counts or data. Several
 * queries also match rows whose managedepartment is the literal '所有', whatever department is
 * passed in. The trinfo and dsinfo fields are replaced at the start of each call, so one instance
 * should not serve two calls at the same time.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 财务权限设置
    /// </summary>
    public class cgPermissionDAO
    {
        /// <summary>
        /// Used only in SelectStaffConn, where mg.cu() is passed as the format provider to
        /// Convert.ToInt32.
        /// </summary>
        mg mg = new mg();
        /// <summary>
        /// Shared result holder for the insert, delete, count and update methods; each of them
        /// assigns a new instance first, so a returned object stays valid only until this field is
        /// reassigned by the next call on the same instance.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Shared result holder for every query method; reassigned at the start of each one, just
        /// like trinfo.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Every catch block passes it a method label and ex.Message only, so the stack trace and
        /// inner exceptions are not recorded.
        /// </summary>
        ls_exception exlog = new ls_exception();
        /// <summary>
        /// Its Decryplssting is applied to the configured connection string on every call; nothing
        /// is cached between calls.
        /// </summary>
        ls_configstring configstringDAO = new ls_configstring();

        /// <summary>
        /// 插入权限类别
        /// </summary>
        public transitinfo insPermissioncategories(string strStaffid, string strStaff, string strRank, string strRole, string strDepartment,int nQuota)
        {
            // A fresh object keeps a count or error text from an earlier call from leaking into
            // this result.
            trinfo = new transitinfo();
            // The using block closes the connection on the normal path and also on the early
            // return from the catch.
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Nothing here checks for duplicates; SelectStaffConn counts rows with the same
                // staffid, rank, role and managedepartment and can be called first. The id column
                // that delPermissioncategories deletes by is not in this column list.
                cmd.CommandText = "INSERT INTO cg_permissioncategories (staffid,staff,rank,role,managedepartment,quota) VALUES (@staffid,@staff,@rank,@role,@managedepartment,@quota)";

                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                cmd.Parameters.AddWithValue("@staff", strStaff);
                cmd.Parameters.AddWithValue("@rank", strRank);
                cmd.Parameters.AddWithValue("@role", strRole);
                cmd.Parameters.AddWithValue("@managedepartment", strDepartment);
                cmd.Parameters.AddWithValue("@quota", nQuota);
                try
                {
                    // The connection was created just above, so it is always Closed at this point
                    // and Open always runs.
                    if (conn.State == ConnectionState.Closed)//原来没有开启
                    { conn.Open(); }
                    // The insert stores its affected-row count (1 on success) in rowscount, while
                    // the delete and update methods use rowsnum, so callers must read the field
                    // that matches the method.
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The label names the method, so log entries from this method can be told
                    // apart.
                    exlog.insexception("cg_permissioncategoriesDAO.cs insPermissioncategories", ex.Message);
                    trinfo.strException = "插入类别权限异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 删除权限
        /// </summary>
        public transitinfo delPermissioncategories(string strId)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // The id is bound as a string parameter and SQL Server converts it to compare with
                // the id column; an id that matches no row deletes nothing and leaves rowsnum at 0
                // without setting strException.
                cmd.CommandText = "DELETE cg_permissioncategories where id=@id";
                cmd.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (conn.State == ConnectionState.Closed)//原来没有开启
                    { conn.Open(); }
                    // Stored in rowsnum, not rowscount as in the insert.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_permissioncategoriesDAO.cs delPermissioncategories", ex.Message);
                    trinfo.strException = "删除权限异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 查询该员工类别权限是否存在
        /// </summary>
        public transitinfo SelectStaffConn(string strStaffid, string strRole, string strRank, string strDepartment)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Matches all four values exactly; quota is not compared, so an existing row with
                // the same four values but a different quota still counts. A result of 0 means the
                // combination is absent.
                cmd.CommandText = "select count(*) from cg_permissioncategories where staffid=@staffid AND rank=@rank AND role=@role AND managedepartment=@managedepartment  ";
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                cmd.Parameters.AddWithValue("@role", strRole);
                cmd.Parameters.AddWithValue("@rank", strRank);
                cmd.Parameters.AddWithValue("@managedepartment", strDepartment);
                // Setting CommandType after the parameters makes no difference, since nothing runs
                // until ExecuteScalar.
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed)//原来没有开启
                    { conn.Open(); }
                    // count(*) always returns a single value, even when no row matches, so
                    // ExecuteScalar yields a number here; the count goes into rowscount, the same
                    // field the insert fills.
                    trinfo.rowscount = Convert.ToInt32(cmd.ExecuteScalar(), mg.cu());
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_permissioncategoriesDAO.cs selectconn", ex.Message);
                    trinfo.strException = "查询权限异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 按条件查询权限表
        /// </summary>
        public datasetinfo selectPermission(string strRole)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Sorted by rank ascending, while the two- and three-argument overloads and
                // selectPermissionA sort the same rows descending.
                cmd.CommandText = "select * from [cg_permissioncategories] WHERE role =@role Order by rank";
                cmd.Parameters.AddWithValue("@role", strRole);
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    // SqlDataAdapter.Fill opens and closes the connection itself, which is why the
                    // query methods never call Open. The rows land in ds.Tables[0], which is empty
                    // when nothing matches.
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_permissioncategoriesDAO.cs selectPermission", ex.Message);
                    dsinfo.strException = "查询权限异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按条件查询权限表
        /// </summary>
        public datasetinfo selectPermission(string strRole, string strDepartment)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // For department D this returns the role's rows for D together with its '所有' rows,
                // highest rank first; a department with no rows of its own still gets the '所有'
                // rows.
                cmd.CommandText = "select * from [cg_permissioncategories] WHERE role =@role AND (managedepartment=@managedepartment OR managedepartment='所有')  Order by rank desc";
                cmd.Parameters.AddWithValue("@role", strRole);
                cmd.Parameters.AddWithValue("@managedepartment", strDepartment);
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_permissioncategoriesDAO.cs selectPermission", ex.Message);
                    dsinfo.strException = "查询权限异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按条件查询权限表,赋予全部权限，可查看所有机构数据
        /// </summary>
        public datasetinfo selectPermissionA(string strRole)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Same filter as the one-argument selectPermission but sorted descending, and with
                // no department condition, so rows for every department are returned.
                cmd.CommandText = "select * from [cg_permissioncategories] WHERE role =@role Order by rank desc";
                cmd.Parameters.AddWithValue("@role", strRole);
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    // Logs under the label "selectPermission", as all three selectPermission
                    // overloads do, so log entries cannot tell these four methods apart.
                    exlog.insexception("cg_permissioncategoriesDAO.cs selectPermission", ex.Message);
                    dsinfo.strException = "查询权限异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按条件查询权限表
        /// </summary>
        public datasetinfo selectPermission(string strRole,string strDepartment,double dCount)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Unlike the two-argument overload, only the exact department matches here and
                // '所有' rows are not included. With dCount 5000, rows with quota 3000 and 5000 come
                // back but not 8000.
                cmd.CommandText = "select * from [cg_permissioncategories] WHERE role =@role AND managedepartment=@managedepartment AND quota<=@quota Order by rank desc";
                cmd.Parameters.AddWithValue("@role", strRole);
                cmd.Parameters.AddWithValue("@managedepartment", strDepartment);
                // A double passed to AddWithValue is sent as SQL float; quota values are stored as
                // int, so SQL Server converts for the comparison and a fractional dCount such as
                // 4999.5 excludes a 5000 quota.
                cmd.Parameters.AddWithValue("@quota", dCount);
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_permissioncategoriesDAO.cs selectPermission", ex.Message);
                    dsinfo.strException = "查询权限异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按条件确定审批人
        /// </summary>
        public datasetinfo selectPermissionStaff(string strStaffid,string strRole)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // All departments of this staff member for one role, lowest rank first.
                cmd.CommandText = "select * from [cg_permissioncategories] WHERE role=@role AND staffid =@staffid Order by rank";
                cmd.Parameters.AddWithValue("@role", strRole);
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_permissioncategoriesDAO.cs selectPermission_staff", ex.Message);
                    dsinfo.strException = "查询权限异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按条件确定审批人
        /// </summary>
        public datasetinfo selectPermissionStaff(string strStaffid)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Every row for the staff member across all roles and departments, in ascending
                // rank order.
                cmd.CommandText = "select * from [cg_permissioncategories] WHERE staffid =@staffid Order by rank";
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_permissioncategoriesDAO.cs selectPermission_staff", ex.Message);
                    dsinfo.strException = "查询权限异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按条件确定审批人
        /// </summary>
        public datasetinfo selectPermissionStaff(string strStaffid, string strRole, string strDepartment)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The per-staff form of the two-argument selectPermission: the department must
                // match or be '所有', and the sort is ascending rather than descending.
                cmd.CommandText = "select * from [cg_permissioncategories] WHERE  role=@role AND staffid=@staffid AND (managedepartment=@managedepartment OR managedepartment='所有')  Order by rank";
                cmd.Parameters.AddWithValue("@role", strRole);
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                cmd.Parameters.AddWithValue("@managedepartment", strDepartment);
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_permissioncategoriesDAO.cs selectPermission_staff", ex.Message);
                    dsinfo.strException = "查询权限异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按条件确定审批人,赋予全部权限，可查看所有机构数据
        /// </summary>
        public datasetinfo selectPermissionStaffA(string strStaffid, string strDepartment)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Same as the three-argument selectPermissionStaff but with no role filter, so
                // rows of any role for that staff member and department (or '所有') are returned.
                cmd.CommandText = "select * from [cg_permissioncategories] WHERE staffid=@staffid AND (managedepartment=@managedepartment OR managedepartment='所有') Order by rank";
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                cmd.Parameters.AddWithValue("@managedepartment", strDepartment);
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_permissioncategoriesDAO.cs selectPermission_staff", ex.Message);
                    dsinfo.strException = "查询权限异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按条件确定可查看的机构
        /// </summary>
        public datasetinfo selectPermission_staff(string strStaffid)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Returns one column, one row per distinct managedepartment; if the staff member
                // has a '所有' row, that literal appears as one of the values for the caller to
                // handle.
                cmd.CommandText = "select DISTINCT managedepartment from [cg_permissioncategories] WHERE staffid =@staffid";
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_permissioncategoriesDAO.cs selectPermission_staff", ex.Message);
                    // This error text differs from the other query methods, even though the log
                    // label is the same one the selectPermissionStaff overloads use.
                    dsinfo.strException = "按条件查询权限表异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按条件确定审批人进行查询
        /// </summary>
        public datasetinfo selectPermissionAllStaff(string strStaffid,string Department)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Keeps only the two roles '财务' and '财务管理', each limited to the given department
                // or '所有'. The single @managedepartment parameter is referenced four times, which
                // SQL Server allows for a named parameter. With no ORDER BY, row order is whatever
                // the server returns.
                cmd.CommandText = "select * from [cg_permissioncategories] WHERE  staffid =@staffid AND ((role='财务' AND (managedepartment='所有' OR managedepartment=@managedepartment)) OR (role='财务管理' AND (managedepartment='所有' OR managedepartment=@managedepartment)))";
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                cmd.Parameters.AddWithValue("@managedepartment", Department);
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_permissioncategoriesDAO.cs selectPermissionAllStaff", ex.Message);
                    dsinfo.strException = "按机构确定人员异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 修改指定角色的额度
        /// </summary>
        public transitinfo updateQuota(string strRole, int nQuota)
        {
            // Starts from a new transitinfo, so no count or error text from an earlier call
            // carries over into this result.
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Changes the quota on every row of the role, across all staff and departments,
                // not just one entry. rowsnum reports how many rows changed, and is 0 when the
                // role has no rows.
                cmd.CommandText = "UPDATE cg_permissioncategories SET quota=@quota where role=@role";
                cmd.Parameters.AddWithValue("@quota", nQuota);
                cmd.Parameters.AddWithValue("@role", strRole);
                try
                {
                    if (conn.State == ConnectionState.Closed)//原来没有开启
                    { conn.Open(); }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Only ex.Message is logged; on failure rowsnum stays as the new transitinfo
                    // left it.
                    exlog.insexception("cg_permissioncategoriesDAO.cs updateQuota", ex.Message);
                    trinfo.strException = "修改指定角色所有额度异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }


}
