/*
 * Reads and writes rows of the ys_department table, which pairs each institution name with a
 * checker id and checker name. Every method builds its own SqlConnection from the "lsstring"
 * connection string after passing it through configstringDAO.Decryplssting, then runs one
 * parameterized statement. Writes report the affected row count in a transitinfo, and reads return
 * the rows in a datasetinfo. On any exception the message goes to exlog.insexception and a fixed
 * message is placed in strException instead of the exception being thrown, so callers must check
 * that field.
 */
using GARTATRO.DAL_SQL;
using System;
using System.Data.SqlClient;
using System.Linq;
using GARTATRO.Model;

namespace YS.DAL_SQL
{
    public class ys_departmentDAO
    {
        /// <summary>
        /// trinfo and dsinfo are replaced with fresh objects at the start of each method, so a
        /// result returned by one call is not changed by a later call on the same instance.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        ls_exception exlog = new ls_exception();
        ls_configstring configstringDAO = new ls_configstring();


        /// <summary>
        /// 新增所属机构
        /// </summary>
        public transitinfo insdepartment(string department, string checkerid, string checkername)
        {
            trinfo = new transitinfo();
            // The using block disposes the connection on every path, including the returns inside
            // try and catch.
            using (SqlConnection dbconn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = dbconn.CreateCommand();
                mycmd.CommandType = System.Data.CommandType.Text;
                mycmd.CommandText = "INSERT INTO ys_department (department,checkerid,checkername) VALUES (@department,@checkerid,@checkername)";

                // A null argument is added as a plain null rather than DBNull.Value, which
                // SqlClient treats as a missing parameter, so the insert then throws and ends in
                // the catch block.
                mycmd.Parameters.AddWithValue("@department", department);
                mycmd.Parameters.AddWithValue("@checkerid", checkerid);
                mycmd.Parameters.AddWithValue("@checkername", checkername);


                try
                {
                    if (dbconn.State == System.Data.ConnectionState.Closed)
                    { dbconn.Open(); }
                    // rowsnum is 1 after a successful insert; nothing here looks for an existing
                    // row with the same department, so adding a name twice leaves two rows.
                    trinfo.rowsnum = mycmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_departmentDAO.cs insdepartment", ex.Message);
                    trinfo.strException = "添加所属机构异常。";
                    return trinfo;
                }
            }
        }
        /// <summary>
        /// 查询全部机构
        /// </summary>
        public datasetinfo selectdepartment()
        {
            dsinfo = new datasetinfo();
            using (SqlConnection dbconn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = dbconn.CreateCommand();
                // Fill opens and closes the connection itself when it finds it closed, which is
                // why the select methods never call Open; rows come back sorted by department
                // name.
                mycmd.CommandText = "select * from [ys_department] Order by department";
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = mycmd;
                System.Data.DataSet myds = new System.Data.DataSet();
                try
                {
                    // When nothing matches, the DataSet still receives a table, but with zero
                    // rows, so callers should test the row count rather than the table count.
                    sda.Fill(myds);
                    dsinfo.ds = myds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_departmentDAO.cs selectdepartment", ex.Message);
                    dsinfo.strException = "查询机构异常。";
                    return dsinfo;
                }
            }
        }
        /// <summary>
        /// 查询自己负责的机构
        /// </summary>
        public datasetinfo selectdepartment(string checkerid)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection dbconn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = dbconn.CreateCommand();
                // Only rows whose checkerid equals the argument are returned; for example, a
                // checker listed for two institutions gets both rows, ordered by department.
                mycmd.CommandText = "select * from [ys_department] where checkerid=@checkerid Order by department";
                mycmd.Parameters.AddWithValue("@checkerid", checkerid);

                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = mycmd;
                System.Data.DataSet myds = new System.Data.DataSet();
                try
                {
                    sda.Fill(myds);
                    dsinfo.ds = myds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_departmentDAO.cs selectdepartment", ex.Message);
                    dsinfo.strException = "查询机构异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// Deletes every row whose department equals the argument, so duplicates of one name are
        /// all removed at once; rowsnum then counts them, and it is 0 when the name is absent.
        /// </summary>
        public transitinfo delDepartment(string department)
        {
            trinfo = new transitinfo();
            using (SqlConnection dbconn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = dbconn.CreateCommand();
                mycmd.CommandType = System.Data.CommandType.Text;
                mycmd.CommandText = "DELETE ys_department where department=@department";
                mycmd.Parameters.AddWithValue("@department", department);

                try
                {
                    if (dbconn.State == System.Data.ConnectionState.Closed)
                    { dbconn.Open(); }
                    trinfo.rowsnum = mycmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_departmentDAO.cs delDepartment", ex.Message);
                    trinfo.strException = "删除机构异常。";
                    return trinfo;
                }
            }
        }
    }
}
