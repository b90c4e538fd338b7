/*
 * Reads and writes the gz_permission table, where each row ties a staff id to a unit category, a
 * module and a permission value. Each public method builds its own SqlConnection from the
 * configured "lsstring" connection string, after passing it through configstringDAO's decryption,
 * and runs one parameterized statement. It returns either a transitinfo carrying row counts or a
 * datasetinfo carrying a filled DataSet. Database errors are not rethrown: they are logged through
 * exlog and replaced by a fixed message in strException, so callers must check that field before
 * trusting the counts or the DataSet. The selectconn overloads only count matching rows, narrowing
 * from staff id alone to staff id, unit category and module.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GZ.DAL_SQL
{
    public class gz_permissionDAO
    {
        /// <summary>
        /// Logger for caught exceptions; each catch passes it a tag naming this file and method
        /// plus the exception message.
        /// </summary>
        private ls_exception exlog=new ls_exception();
        /// <summary>
        /// Result holder for the non-query and count methods; each of them assigns a fresh instance
        /// first, so an object already returned to a caller is not altered by later calls on this
        /// DAO.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Result holder for the DataSet methods, replaced with a fresh instance at the start of
        /// each of them in the same way.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Supplies Decryplssting, applied to the raw configuration value on every call before a
        /// connection is built.
        /// </summary>
        ls_configstring configstringDAO = new ls_configstring();
        /// <summary>
        /// Inserts one permission row from the five values; on success rowsnum holds
        /// ExecuteNonQuery's affected-row count, 1 for this single-row INSERT. The method does no
        /// duplicate check of its own.
        /// </summary>
        public transitinfo inspermission(string strStaffId, string strStaffName, string strIndustry, string strProjectA,string strPermission)
        {
            trinfo = new transitinfo();
            // Connection creation and decryption sit outside the try, so a missing "lsstring"
            // entry or a decryption failure propagates to the caller instead of landing in
            // strException.
            SqlConnection myConn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            SqlCommand myCmd;

            try
            {
                myCmd = myConn.CreateCommand();
                myCmd.CommandType = CommandType.Text;
                myCmd.CommandText = "INSERT INTO gz_permission ([人员编号],[姓名],[单位类别],[模块],[权限]) VALUES (@strStaffId,@strStaffName,@strIndustry,@projectA,@permission)";
                myCmd.Parameters.AddWithValue("@strStaffId", strStaffId);
                myCmd.Parameters.AddWithValue("@strStaffName", strStaffName);
                myCmd.Parameters.AddWithValue("@strIndustry", strIndustry);
                myCmd.Parameters.AddWithValue("@projectA", strProjectA);
                myCmd.Parameters.AddWithValue("@permission", strPermission);
                try
                {
                    // The connection was just created, so it is always closed here and gets
                    // opened.
                    if (myConn.State == ConnectionState.Closed) myConn.Open();
                    trinfo.rowsnum = myCmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_permissionDAO.cs inspermission", ex.Message);
                    trinfo.strException = "添加管理权限异常。";
                    // Returning inside the try still runs the finally below, so the connection is
                    // disposed on the failure path too.
                    return trinfo;
                }
            }
            finally
            {
                if (myConn != null) ((IDisposable)myConn).Dispose();
            }
            return trinfo;
        }
        /// <summary>
        /// Counts rows matching staff id, unit category and module together; rowscount is 0 when
        /// none match.
        /// </summary>
        public transitinfo selectconn(string strStaffId, string strIndustry, string strProjectA)
        {
            trinfo = new transitinfo();
            SqlConnection myConn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            SqlCommand myCmd;
            try
            {
                myCmd = myConn.CreateCommand();
                myCmd.CommandText = "select count(*) from gz_permission where [人员编号]=@strStaffId and [单位类别]=@strIndustry and [模块]=@projectA";
                myCmd.Parameters.AddWithValue("@strStaffId", strStaffId);
                myCmd.Parameters.AddWithValue("@strIndustry", strIndustry);
                myCmd.Parameters.AddWithValue("@projectA", strProjectA);
                myCmd.CommandType = CommandType.Text;
                try
                {
                    if (myConn.State == ConnectionState.Closed) myConn.Open();
                    // count(*) always yields exactly one row, so ExecuteScalar returns a number
                    // for Convert.ToInt32. Example: a staff member with rows for one module under
                    // two unit categories gives 1 here for either category but 2 from the
                    // two-argument overload.
                    trinfo.rowscount = Convert.ToInt32(myCmd.ExecuteScalar());
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_permissionDAO.cs selectconn", ex.Message);
                    trinfo.strException = "查询权限异常。";
                    return trinfo;
                }
            }
            finally
            {
                if (myConn != null) ((IDisposable)myConn).Dispose();
            }
            return trinfo;
        }
        /// <summary>
        /// Same count as above but across all unit categories for the staff id and module.
        /// </summary>
        public transitinfo selectconn(string strStaffId, string strProjectA)
        {
            trinfo = new transitinfo();
            SqlConnection myConn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            SqlCommand myCmd;
            try
            {
                myCmd = myConn.CreateCommand();
                myCmd.CommandText = "select count(*) from gz_permission where [人员编号]=@strStaffId and [模块]=@projectA";
                myCmd.Parameters.AddWithValue("@strStaffId", strStaffId);
                myCmd.Parameters.AddWithValue("@projectA", strProjectA);
                myCmd.CommandType = CommandType.Text;
                try
                {
                    if (myConn.State == ConnectionState.Closed) myConn.Open();
                    trinfo.rowscount = Convert.ToInt32(myCmd.ExecuteScalar());
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_permissionDAO.cs selectconn", ex.Message);
                    trinfo.strException = "查询权限异常。";
                    return trinfo;
                }
            }
            finally
            {
                if (myConn != null) ((IDisposable)myConn).Dispose();
            }
            return trinfo;
        }

        /// <summary>
        /// Counts every row for the staff id; a nonzero rowscount means the person has at least one
        /// permission row in any module.
        /// </summary>
        public transitinfo selectconn(string strStaffId)
        {
            trinfo = new transitinfo();
            SqlConnection myConn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            SqlCommand myCmd;
            try
            {
                myCmd = myConn.CreateCommand();
                myCmd.CommandText = "select count(*) from gz_permission where [人员编号]=@strStaffId";
                myCmd.Parameters.AddWithValue("@strStaffId", strStaffId);
                myCmd.CommandType = CommandType.Text;
                try
                {
                    if (myConn.State == ConnectionState.Closed) myConn.Open();
                    trinfo.rowscount = Convert.ToInt32(myCmd.ExecuteScalar());
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_permissionDAO.cs selectconn", ex.Message);
                    trinfo.strException = "查询权限异常。";
                    return trinfo;
                }
            }
            finally
            {
                if (myConn != null) ((IDisposable)myConn).Dispose();
            }
            return trinfo;
        }


        /// <summary>
        /// Returns the whole table, sorted by staff id, in the first DataTable of ds.
        /// </summary>
        public datasetinfo selectpermission()
        {
            dsinfo = new datasetinfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                string myCom = "select * from [gz_permission]  Order by [人员编号]";
                SqlDataAdapter myAdapter = new SqlDataAdapter(myCom, myConnection);
                DataSet myds = new DataSet();
                try
                {
                    // Fill opens the closed connection itself and closes it afterward; the using
                    // block then disposes it, including when the catch returns early.
                    myAdapter.Fill(myds);
                    dsinfo.ds = myds;
                }
                catch (Exception ex)
                { exlog.insexception("gz_permissionDAO.cs selectpermission", ex.Message); dsinfo.strException = "查询权限异常。"; return dsinfo; }
            }
            return dsinfo;
        }
        /// <summary>
        /// Lists each unit category that has at least one row for the staff id, one row per
        /// category no matter how many modules it covers.
        /// </summary>
        public datasetinfo selectpermission_Industry(string strStaffId)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                string myCom = "select DISTINCT [单位类别] from [gz_permission] WHERE [人员编号]=@strStaffId";
                SqlDataAdapter myAdapter = new SqlDataAdapter(myCom, myConnection);
                // A null id is sent as an empty string so the parameter always carries a value; it
                // then matches only rows whose staff id is empty.
                myAdapter.SelectCommand.Parameters.AddWithValue("@strStaffId", strStaffId ?? string.Empty);
                DataSet myds = new DataSet();
                try
                {
                    myAdapter.Fill(myds);
                    dsinfo.ds = myds;
                }
                catch (Exception ex)
                { exlog.insexception("gz_permissionDAO.cs selectpermission_Industry", ex.Message); dsinfo.strException = "查询权限异常。"; return dsinfo; }
            }
            return dsinfo;
        }
        /// <summary>
        /// Returns at most one row for the staff id; with no ORDER BY, which of several matching
        /// rows comes back is left to SQL Server. An empty DataTable means the staff id has no row.
        /// </summary>
        public datasetinfo selectpermission(string strStaffId)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                string myCom = "select TOP 1 * from [gz_permission] WHERE [人员编号]=@strStaffId";
                SqlDataAdapter myAdapter = new SqlDataAdapter(myCom, myConnection);
                myAdapter.SelectCommand.Parameters.AddWithValue("@strStaffId", strStaffId ?? string.Empty);
                DataSet myds = new DataSet();
                try
                {
                    myAdapter.Fill(myds);
                    dsinfo.ds = myds;
                }
                catch (Exception ex)
                { exlog.insexception("gz_permissionDAO.cs selectpermission", ex.Message); dsinfo.strException = "查询权限异常。"; return dsinfo; }
            }
            return dsinfo;
        }
        /// <summary>
        /// Returns every row for the staff id and module across all unit categories; the command
        /// keeps the default Text command type.
        /// </summary>
        public datasetinfo selectpermission(string strStaffId, string strProjectA)
        {
            dsinfo = new datasetinfo();
            SqlConnection myConn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            SqlDataAdapter myda = new SqlDataAdapter();
            DataSet myds = new DataSet();
            SqlCommand myCmd = myConn.CreateCommand();
            myCmd.CommandText = "select * from [gz_permission]  where [人员编号]=@strStaffId and [模块]=@projectA";
            myCmd.Parameters.AddWithValue("@strStaffId", strStaffId);
            myCmd.Parameters.AddWithValue("@projectA", strProjectA);
            myda.SelectCommand = myCmd;
            try
            {
                // The connection is never opened explicitly; Fill opens it and closes it again
                // around the query.
                myda.Fill(myds);
                dsinfo.ds = myds;
            }
            catch (Exception ex)
            { exlog.insexception("gz_permissionDAO.cs selectpermission", ex.Message); dsinfo.strException = "查询权限异常。"; return dsinfo; }
            return dsinfo;
        }
        /// <summary>
        /// Deletes the row whose id equals strId; rowsnum is 1 when that row existed and 0 when no
        /// row had that id, which is not reported as an error.
        /// </summary>
        public transitinfo delPermission(string strId)
        {
            trinfo = new transitinfo();
            SqlConnection myConn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            SqlCommand myCmd;
            try
            {
                myCmd = myConn.CreateCommand();
                myCmd.CommandText = "DELETE gz_permission WHERE id=@id";
                myCmd.Parameters.AddWithValue("id", strId);
                try
                {
                    if (myConn.State == ConnectionState.Closed) myConn.Open();
                    trinfo.rowsnum = myCmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The message set below differs from the insert and query messages, so
                    // strException shows which kind of operation failed.
                    exlog.insexception("gz_permissionDAO.cs delPermission", ex.Message);
                    trinfo.strException = "删除权限设置异常。";
                    return trinfo;
                }
            }
            finally
            {
                if (myConn != null) ((IDisposable)myConn).Dispose();
            }
            return trinfo;
        }

    }
}
