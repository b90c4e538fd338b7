/*
 * Stores departments in ys_department, each paired with a checker's id and name. Rows are added
 * with InsDepartment and deleted by department name. They can be read all at once or only those
 * for one checkerid, both sorted by department name. Each method opens a fresh connection from
 * configstringDAO.DecryptLsString(). A failure during execution goes to exlog with a location tag,
 * and the caller receives a fixed message in StrException.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace YS.DAL_SQL
{
    public class YsDepartmentDAO
    {
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();

        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// 添加所属机构，
        /// </summary>
        /// <returns></returns>
        public TransitInfo InsDepartment(string department, string checkerid, string checkername)
        {
            // A fresh TransitInfo keeps SuccessRows or StrException left by an earlier call on
            // this instance out of this result.
            trinfo = new TransitInfo();
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "INSERT INTO ys_department (department,checkerid,checkername) VALUES (@department,@checkerid,@checkername)";
                cmd.Parameters.AddWithValue("@department", department);
                cmd.Parameters.AddWithValue("@checkerid", checkerid);
                // All three columns are NOT NULL in the table from
                // YsInstallDAO.CreateTableDepartment. A null argument therefore makes the insert
                // fail, and the method returns through the catch branch.
                cmd.Parameters.AddWithValue("@checkername", checkername);
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("ys_departmentDAO.cs insdepartment", ex.Message);
                    trinfo.StrException = "添加所属机构异常。";
                    return trinfo;
                }
            }
        }

        /// <summary>
        /// 查询机构
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectDepartment()
        {
            dsinfo = new DataSetInfo();
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [ys_department] Order by department";
                var da = new SqlDataAdapter() { SelectCommand = cmd };
                var ds = new DataSet();
                try
                {
                    // Fill opens the connection when it finds it closed and closes it afterwards,
                    // so no Open call is made.
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("ys_departmentDAO.cs selectdepartment", ex.Message);
                    dsinfo.StrException = "查询机构异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// Runs the same query as SelectDepartment() but narrowed to one checker. A checkerid with
        /// no departments yields an empty table, not an error.
        /// </summary>
        public DataSetInfo SelectDepartment( string checkerid)
        {
            dsinfo = new DataSetInfo();
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = conn.CreateCommand();
                // Ordering by department keeps the filtered list in the same order as the full
                // list.
                cmd.CommandText = "select * from [ys_department] where checkerid=@checkerid Order by department";
                cmd.Parameters.AddWithValue("@checkerid", checkerid);
                var da = new SqlDataAdapter() { SelectCommand = cmd };
                var ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    // This uses the same log tag and message as the unfiltered overload, so the
                    // log entry alone does not show which query failed.
                    exlog.InsException("ys_departmentDAO.cs selectdepartment", ex.Message);
                    dsinfo.StrException = "查询机构异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// 删除机构
        /// </summary>
        /// <returns></returns>
        public TransitInfo DelDepartment(string department)
        {
            trinfo = new TransitInfo();
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // department is not unique in the table definition, so every row with this name is
                // deleted together with its checker data. SuccessRows gives the number removed.
                cmd.CommandText = "DELETE ys_department where department=@department";
                cmd.Parameters.AddWithValue("@department", department);
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("ys_departmentDAO.cs delDepartment", ex.Message);
                    trinfo.StrException = "删除机构异常。";
                    return trinfo;
                }
            }
        }

    }//cls
}//ns
