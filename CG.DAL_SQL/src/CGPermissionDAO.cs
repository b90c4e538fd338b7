/*
 * Reads and writes rows of cg_permissioncategories, each tying a staff id and name to a role, a
 * rank, a managed department and an integer quota. Every method opens its own SqlConnection from
 * LSConfigStringDAO and runs one parameterized statement. Most methods log errors through
 * LSExceptionDAO and return a default instead of throwing. The exceptions are ExistStaff and Rank,
 * which open the connection before their try blocks. Many queries treat a managedepartment of '所有'
 * as matching any department. Several methods assemble their WHERE text from optional filters
 * while still binding every parameter.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
using System.Text;

namespace CG.DAL_SQL
{
    public class CGPermissionDAO
    {
        /// <summary>
        /// Supplies the format provider passed to Convert.ToInt16 in RowsC. The other count methods
        /// convert without it.
        /// </summary>
        private readonly CultureHelper mg = new CultureHelper();
        /// <summary>
        /// trinfo and dsinfo are each replaced at the start of every call that returns them. The
        /// object returned is the one the field holds until the next such call.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO ConfigStringDAO = new LSConfigStringDAO();
        /// <summary>
        /// Adds one permission row. Quota is stored from an int here and is compared against the
        /// decimal Count in the three-argument SelectPermission. On failure, StrException carries a
        /// fixed message and SuccessRows keeps its initial value.
        /// </summary>
        public TransitInfo Ins(string StaffId, string Staff, string Rank, string Role, string Department, int Quota)
        {
            trinfo = new TransitInfo();
            using (SqlConnection cn = new System.Data.SqlClient.SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "INSERT INTO cg_permissioncategories (staffid,staff,rank,role,managedepartment,quota) VALUES (@staffid,@staff,@rank,@role,@managedepartment,@quota)";
                cmd.Parameters.AddWithValue("@staffid", StaffId);
                cmd.Parameters.AddWithValue("@staff", Staff);
                cmd.Parameters.AddWithValue("@rank", Rank);
                cmd.Parameters.AddWithValue("@role", Role);
                cmd.Parameters.AddWithValue("@managedepartment", Department);
                cmd.Parameters.AddWithValue("@quota", Quota);
                try
                {
                    if (cn.State == System.Data.ConnectionState.Closed) { cn.Open(); }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("CGPermissionDAO.cs Ins", e.Message);
                    trinfo.StrException = "添加权限异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Deletes by row id and reports the affected count in SuccessRows. An id with no row gives
        /// 0 and no message.
        /// </summary>
        public TransitInfo Del(string Id)
        {
            trinfo = new TransitInfo();
            using (SqlConnection cn = new System.Data.SqlClient.SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "DELETE cg_permissioncategories where id=@id";
                cmd.Parameters.AddWithValue("@id", Id);
                try
                {
                    if (cn.State == System.Data.ConnectionState.Closed) { cn.Open(); }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("CGPermissionDAO.cs Del", e.Message);
                    trinfo.StrException = "删除权限异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Counts rows with both the given rank and role, across all staff and departments.
        /// Convert.ToInt16 limits the result to 32767. A larger count throws, is caught and logged,
        /// and 0 is returned, which is the same result as a database error.
        /// </summary>
        public int RowsC(string Rank, string Role)
        {
            int i = 0;
            using (SqlConnection cn = new System.Data.SqlClient.SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandText = "select count(*) from cg_permissioncategories where rank=@rank AND role=@role";
                cmd.Parameters.AddWithValue("@role", Role);
                cmd.Parameters.AddWithValue("@rank", Rank);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (cn.State == System.Data.ConnectionState.Closed) { cn.Open(); }
                    i = Convert.ToInt16(cmd.ExecuteScalar(), mg.Cu());
                }
                catch (Exception e)
                {
                    exlog.InsException("CGPermissionDAO.cs RowsC", e.Message);
                }
            }
            return i;
        }

        /// <summary>
        /// Returns every row of one role in ascending rank. If the query fails, it returns an empty
        /// table with no columns.
        /// </summary>
        public DataTable SelectPermission(string Role)
        {
            DataTable dt = new DataTable();            
            using (SqlConnection cn = new System.Data.SqlClient.SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandText = "select * from [cg_permissioncategories] WHERE role =@role Order by rank";
                cmd.Parameters.AddWithValue("@role", Role);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = cmd };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception e)
                {
                    exlog.InsException("CGPermissionDAO.cs SelectPermission", e.Message);
                }
            }
            return dt;
        }

        /// <summary>
        /// Removes every row of this staff id in this role, across all departments. Unlike the
        /// other Del overload, it returns nothing, so a failure shows only in the exception log.
        /// </summary>
        public void Del(string StaffId,string Role)
        {
            using (SqlConnection cn = new System.Data.SqlClient.SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "DELETE cg_permissioncategories where staffid=@staffid AND role=@role";
                cmd.Parameters.AddWithValue("@staffid", StaffId);
                cmd.Parameters.AddWithValue("@role", Role);
                try
                {
                    if (cn.State == System.Data.ConnectionState.Closed) { cn.Open(); }
                    cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("CGPermissionDAO.cs Del", e.Message);
                }
            }
        }

        /// <summary>
        /// If Department is exactly '所有' (ordinal comparison), no department clause is added and
        /// every row of the role is returned. Otherwise, only rows managing that department or '所有'
        /// are returned, highest rank first. Example: Department 'A' matches rows for 'A' and '所有'
        /// but not for 'B'.
        /// </summary>
        public DataTable SelectPermission(string Role, string Department)
        {
            string str = string.Empty;
            if (!string.Equals(Department, "所有", StringComparison.Ordinal))  //不分管所有部门
            {
                str = " AND (managedepartment=@managedepartment OR managedepartment='所有') ";
            }
            DataTable dt = new DataTable();
            using (SqlConnection cn = new System.Data.SqlClient.SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                // Only the fixed clause text is concatenated into the SQL. Role and Department
                // still go in as parameters.
                cmd.CommandText = "select * from [cg_permissioncategories] WHERE role =@role " + str + " Order by rank desc";
                cmd.Parameters.AddWithValue("@role", Role);
                // This parameter is bound even when the clause above was left out; the command
                // text then simply does not use it.
                cmd.Parameters.AddWithValue("@managedepartment", Department);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = cmd };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception e)
                {
                    exlog.InsException("CGPermissionDAO.cs SelectPermission", e.Message);
                }
            }
            return dt;
        }

        /// <summary>
        /// Runs the same query as the two-argument SelectPermission. Only the tag written to the
        /// exception log differs.
        /// </summary>
        public DataTable GetPermission(string Role,string Department)
        {
            DataTable dt = new DataTable();
            string str = string.Empty;
            if (!string.Equals(Department, "所有", StringComparison.Ordinal))  //不分管所有部门
            {
                str = " AND (managedepartment=@managedepartment OR managedepartment='所有') ";
            }            
            
            using (SqlConnection cn = new System.Data.SqlClient.SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandText = "select * from [cg_permissioncategories] WHERE role =@role " + str + " Order by rank desc";
                cmd.Parameters.AddWithValue("@role", Role);
                cmd.Parameters.AddWithValue("@managedepartment", Department);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = cmd };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception e)
                {
                    exlog.InsException("CGPermissionDAO.cs GetPermission", e.Message);
                }
            }
            return dt;
        }

        /// <summary>
        /// Unlike the other overloads, the department must match exactly, with no '所有' fallback,
        /// and only rows whose quota is at most Count are returned. Example: Count 5000 keeps
        /// quotas of 3000 and 5000 and drops 8000. The whole DataSet is returned in Ds. On failure,
        /// Ds is not set and StrException holds a fixed message.
        /// </summary>
        public DataSetInfo SelectPermission(string Role, string Department, decimal Count)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection cn = new System.Data.SqlClient.SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandText = "select * from [cg_permissioncategories] WHERE role =@role AND managedepartment=@managedepartment AND quota<=@quota Order by rank desc";
                cmd.Parameters.AddWithValue("@role", Role);
                cmd.Parameters.AddWithValue("@managedepartment", Department);
                cmd.Parameters.AddWithValue("@quota", Count);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = cmd };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception e)
                {
                    exlog.InsException("CGPermissionDAO.cs SelectPermission", e.Message);
                    dsinfo.StrException = "查询权限异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Returns the rows for one staff id in one role, in ascending rank. On failure it returns
        /// an empty table with no columns.
        /// </summary>
        public DataTable SelectPermissionStaff(string StaffId, string Role)
        {
            DataTable dt = new DataTable();
            using (SqlConnection cn = new System.Data.SqlClient.SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandText = "select * from [cg_permissioncategories] WHERE role=@role AND staffid =@staffid Order by rank";
                cmd.Parameters.AddWithValue("@role", Role);
                cmd.Parameters.AddWithValue("@staffid", StaffId);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = cmd };
                DataSet ds = new System.Data.DataSet();
                try
                {
                    da.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception e)
                {
                    exlog.InsException("CGPermissionDAO.cs SelectPermissionStaff", e.Message);                   
                }
            }
            return dt;
        }

        /// <summary>
        /// Returns the rows for one staff id across every role, in ascending rank, wrapped in a
        /// DataSetInfo so that a failure is reported through StrException instead of an empty
        /// table.
        /// </summary>
        public DataSetInfo SelectStaff(string StaffId)
        {            
            dsinfo = new DataSetInfo();
            using (SqlConnection cn = new System.Data.SqlClient.SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandText = "select * from [cg_permissioncategories] WHERE staffid =@staffid Order by rank";
                cmd.Parameters.AddWithValue("@staffid", StaffId);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = cmd };
                DataSet ds = new System.Data.DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception e)
                {
                    exlog.InsException("CGPermissionDAO.cs SelectPermissionStaff", e.Message);
                    dsinfo.StrException = "查询权限异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        #region ExistStaff

        /// <summary>
        /// Counts a staff id's rows. The count is limited to one role only when Role has
        /// non-whitespace text; a null, empty or blank Role counts across all roles. Returns 0 on
        /// error.
        /// </summary>
        public int Rows(string Staffid, string Role)
        {
            string _str = string.Empty;
            if (!string.IsNullOrWhiteSpace(Role))
            {
                _str = " AND role=@role ";
            }
            int _rows = 0;
            using (SqlConnection cn = new System.Data.SqlClient.SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                // Only the fixed clause text is appended to the SQL, and @role is bound whether or
                // not that clause is present.
                cmd.CommandText = "select COUNT(*) from [cg_permissioncategories] WHERE staffid =@staffid " + _str;
                cmd.Parameters.AddWithValue("@role", Role);
                cmd.Parameters.AddWithValue("@staffid", Staffid);
                try
                {
                    if (cn.State == System.Data.ConnectionState.Closed) { cn.Open(); }
                    object _objRows = cmd.ExecuteScalar();
                    if (_objRows != null)
                    {
                        _rows = Convert.ToInt16(_objRows);
                    }
                    cn.Close();
                }
                catch (Exception e)
                {
                    exlog.InsException("CGPermissionDAO.cs Rows", e.Message);
                    return _rows;
                }
            }
            return _rows;
        }
        /// <summary>
        /// Returns true when the staff id has at least one row, limited to the given role when Role
        /// is non-blank. Returns false when the query itself fails.
        /// </summary>
        public bool ExistStaff(string StaffId, string Role)
        {
            string _str = string.Empty;
            if (!string.IsNullOrWhiteSpace(Role))
            {
                _str = " AND role=@role ";
            }
            bool _boo = false;
            using (SqlConnection cn = new System.Data.SqlClient.SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandText = "select COUNT(*) from [cg_permissioncategories] WHERE staffid =@staffid " + _str;
                cmd.Parameters.AddWithValue("@role", Role);
                cmd.Parameters.AddWithValue("@staffid", StaffId);
                // The connection is opened before the try, so a failure to open is not caught here
                // and reaches the caller instead of producing false.
                if (cn.State == System.Data.ConnectionState.Closed) { cn.Open(); }
                try
                {
                    object _objRows = cmd.ExecuteScalar();
                    if (_objRows != null && Convert.ToInt16(_objRows) > 0)
                    {
                        _boo = true;
                    }
                    cn.Close();
                }
                catch (Exception e)
                {
                    exlog.InsException("CGPermissionDAO.cs ExistStaff", e.Message);
                }
            }
            return _boo;
        }

        /// <summary>
        /// The department condition is always present and accepts the given department or '所有'.
        /// Staff id and role narrow the count only when they are non-blank. Example: a blank
        /// StaffId, Role R and Department A give true if anyone holds R for A or for '所有'.
        /// </summary>
        public bool ExistStaff(string StaffId, string Role, string Department)
        {
            string _str = "";
            if (!string.IsNullOrWhiteSpace(Role))
            {
                _str = " AND  role=@role";
            }
            string _sub = "";
            if (!string.IsNullOrWhiteSpace(StaffId))
            {
                _sub = " AND staffid=@staffid";
            }
            bool _boo = false;
            using (SqlConnection cn = new System.Data.SqlClient.SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();                
                cmd.CommandText = "select  COUNT(*) from [cg_permissioncategories] WHERE (managedepartment=@department OR managedepartment='所有') " + _sub + _str;
                cmd.Parameters.AddWithValue("@role", Role);
                cmd.Parameters.AddWithValue("@staffid", StaffId);
                cmd.Parameters.AddWithValue("@department", Department);
                // As in the two-argument overload, an open failure sits outside the try and
                // propagates to the caller.
                if (cn.State == System.Data.ConnectionState.Closed) { cn.Open(); }
                try
                {
                    object _obj = cmd.ExecuteScalar();
                    if (_obj != null && Convert.ToInt16(_obj) > 0)
                    {
                        _boo = true;
                    }
                    cn.Close();
                }
                catch (Exception e)
                {
                    exlog.InsException("CGPermissionDAO.cs ExistStaff", e.Message);
                }
            }
            return _boo;
        }
        #endregion

        /// <summary>
        /// Returns the rank of a row matching the same optional filters as the three-argument
        /// ExistStaff, or -1 when no row matches.
        /// </summary>
        public int Rank(string StaffId, string Role, string Department)
        {
            int _int = -1;
            string _str = string.Empty;
            if (!string.IsNullOrWhiteSpace(Role))
            {
                _str = " AND  role=@role";
            }
            string _sub = "";
            if (!string.IsNullOrWhiteSpace(StaffId))
            {
                _sub = " AND staffid=@staffid";
            }
            using (SqlConnection cn = new System.Data.SqlClient.SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandText = "select rank from [cg_permissioncategories] WHERE (managedepartment=@department OR managedepartment='所有') "+_sub+_str;
                cmd.Parameters.AddWithValue("@role", Role);
                cmd.Parameters.AddWithValue("@staffid", StaffId);
                cmd.Parameters.AddWithValue("@department", Department);
                // Opened outside the try, so a connection failure propagates to the caller instead
                // of returning -1.
                if (cn.State == System.Data.ConnectionState.Closed) { cn.Open(); }
                try
                {
                    // ExecuteScalar reads the first column of the first row. There is no ORDER BY,
                    // so when several rows match, the database decides which row's rank comes
                    // back.
                    object _obj = cmd.ExecuteScalar();
                    // No matching row gives null and keeps -1. A NULL rank, or a value
                    // Convert.ToInt16 cannot turn into a 16-bit number, throws; the catch logs it
                    // and -1 is returned.
                    if (_obj != null)
                    {
                        _int = Convert.ToInt16(_obj);
                    }
                    cn.Close();
                }
                catch (Exception e)
                {
                    exlog.InsException("CGPermissionDAO.cs Rank", e.Message);
                }
            }
            return _int;
        }
        //用于修改权限
        public int RowsA(string StaffId, string Role, string Department)
        {
            int _int = 0;
            using (SqlConnection cn = new System.Data.SqlClient.SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                // All three conditions are exact matches. Here a row managing '所有' is not counted
                // for a specific department, unlike in RowsB and ExistStaff.
                cmd.CommandText = "select COUNT(*) from [cg_permissioncategories] WHERE staffid=@staffid AND role=@role AND managedepartment=@department";
                cmd.Parameters.AddWithValue("@role", Role);
                cmd.Parameters.AddWithValue("@staffid", StaffId);
                cmd.Parameters.AddWithValue("@department", Department);
                try
                {
                    if (cn.State == System.Data.ConnectionState.Closed) { cn.Open(); }
                    object _obj = cmd.ExecuteScalar();
                    if (_obj != null)
                    {
                        _int = Convert.ToInt16(_obj);
                    }
                    cn.Close();
                }
                catch (Exception e)
                {
                    exlog.InsException("CGPermissionDAO.cs RowsA", e.Message);
                    return _int;
                }
            }
            return _int;
        }

        //用于修改额度
        public int RowsB(string Rank, string Role, string Department)
        {
            int _int = 0;
            using (SqlConnection cn = new System.Data.SqlClient.SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                // Rank and role must match exactly, while the department also accepts '所有'. A
                // query error returns 0, the same as a real count of zero.
                cmd.CommandText = "select COUNT(*) from [cg_permissioncategories] WHERE rank=@rank AND role=@role AND (managedepartment=@department OR managedepartment='所有')";
                cmd.Parameters.AddWithValue("@role", Role);
                cmd.Parameters.AddWithValue("@rank", Rank);
                cmd.Parameters.AddWithValue("@department", Department);
                try
                {
                    if (cn.State == System.Data.ConnectionState.Closed) { cn.Open(); }
                    object _obj = cmd.ExecuteScalar();
                    if (_obj != null)
                    {
                        _int = Convert.ToInt16(_obj);
                    }
                    cn.Close();
                }
                catch (Exception e)
                {
                    exlog.InsException("CGPermissionDAO.cs RowsB", e.Message);
                    return _int;
                }
            }
            return _int;
        }

        //按角色、部门或者用户id查询权限表
        public DataSetInfo SelectPermission(string StaffId, string Role, string Department)
        {
            // The first clause is always present, as either the given role or a fixed list of five
            // role names, so every later piece can begin with AND. Department '所有' skips the
            // department clause. Example: an empty Role, StaffId S and Department A return S's
            // rows in any of the five roles that manage A or '所有'.
            StringBuilder _subStr = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(Role))
            {
                _subStr.Append(" role=@role ");
            }
            else
            {
                _subStr.Append(" (role='采购' OR role='申请' OR role='竞争性采购' OR role='合同' OR role='财务') ");
            }
            if (!string.IsNullOrWhiteSpace(StaffId))
            {
                _subStr.Append(" AND staffid=@staffid ");
            }
            if (!string.Equals(Department, "所有", StringComparison.Ordinal))  //不分管所有部门
            {
                _subStr.Append(" AND (managedepartment=@department OR managedepartment='所有') ");
            }
            dsinfo = new DataSetInfo();
            using (SqlConnection cn = new System.Data.SqlClient.SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                // Results are sorted by role and then by rank, both descending. Every parameter is
                // bound even when its clause was not appended.
                cmd.CommandText = "select * from [cg_permissioncategories] WHERE " + _subStr.ToString() + " Order by role DESC,rank DESC";
                cmd.Parameters.AddWithValue("@role", Role);
                cmd.Parameters.AddWithValue("@staffid", StaffId);
                cmd.Parameters.AddWithValue("@department", Department);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = cmd };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception e)
                {
                    exlog.InsException("CGPermissionDAO.cs SelectPermission", e.Message);
                    dsinfo.StrException = "查询权限异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Built the same way as the three-argument SelectPermission, with two differences: a blank
        /// Role uses a different fixed list of five role names, and there is no department filter
        /// at all.
        /// </summary>
        public DataSetInfo SelectPermissionG(string StaffId, string Role)
        {
            StringBuilder _subStr = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(Role))
            {
                _subStr.Append(" role=@role ");
            }
            else
            {
                _subStr.Append(" (role='财务管理' OR role='财务监督' OR role='合同管理' OR role='竞争性采购管理' OR role='申请管理') ");
            }
            if (!string.IsNullOrWhiteSpace(StaffId))
            {
                _subStr.Append(" AND staffid=@staffid ");
            }
            dsinfo = new DataSetInfo();
            using (SqlConnection cn = new System.Data.SqlClient.SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandText = "select * from [cg_permissioncategories] WHERE " + _subStr.ToString() + " Order by role DESC,rank DESC";
                cmd.Parameters.AddWithValue("@role", Role);
                cmd.Parameters.AddWithValue("@staffid", StaffId);                
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = cmd };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception e)
                {
                    exlog.InsException("CGPermissionDAO.cs SelectPermissionG", e.Message);
                    dsinfo.StrException = "查询权限异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        //按用户id查询其分管部门
        public DataSetInfo SelectPermissionDep(string StaffId)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection cn = new System.Data.SqlClient.SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();                
                // DISTINCT collapses departments repeated across a staff member's roles. The
                // result may include the literal '所有' when such a row exists.
                cmd.CommandText = "select DISTINCT managedepartment from [cg_permissioncategories] WHERE staffid =@staffid";
                cmd.Parameters.AddWithValue("@staffid", StaffId);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = cmd };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception e)
                {
                    exlog.InsException("CGPermissionDAO.cs SelectPermissionDep", e.Message);
                    dsinfo.StrException = "按条件查询权限表异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Sets the same quota on every row of the role, for all staff and departments. SuccessRows
        /// reports how many rows changed, which is 0 if the role has none.
        /// </summary>
        public TransitInfo Up(string Role, int Quota)
        {
            trinfo = new TransitInfo();
            using (SqlConnection cn = new System.Data.SqlClient.SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE cg_permissioncategories SET quota=@quota where role=@role";
                cmd.Parameters.AddWithValue("@quota", Quota);
                cmd.Parameters.AddWithValue("@role", Role);
                try
                {
                    if (cn.State == System.Data.ConnectionState.Closed) { cn.Open(); }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("CGPermissionDAO.cs Up", e.Message);
                    trinfo.StrException = "修改指定角色所有额度异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
