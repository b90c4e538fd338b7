/*
 * Records and reads the management level each staff member holds, stored as rows of staffid, staff
 * and staffcategory in the wx_repairman table. Each method opens its own connection from the
 * decrypted "lsstring" connection string and runs one parameterized statement or query. Results
 * come back through transitinfo for row counts or datasetinfo for a filled DataSet. Database
 * errors are logged through ls_exception and turned into strException on the returned object
 * rather than thrown, so callers check that field first.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace WX.DAL_SQL
{
    /// <summary>
    /// Data access for staff management levels, with the same field layout and error handling as
    /// wx_repairdetailsDAO.
    /// </summary>
    public class wx_repairmanDAO
    {
        /// <summary>
        /// Replaced with a new object at the start of each write call, so a returned result
        /// reflects only that call; dsinfo below is handled the same way for reads.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Receives a "file method" tag and the exception message from each catch block.
        /// </summary>
        ls_exception exlog = new ls_exception();
        ls_configstring configstringDAO = new ls_configstring();

        /// <summary>
        /// 添加管理员人员的管理级别
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <param name="strStaff"></param>
        /// <param name="strStaffcategory"></param>
        /// <returns></returns>
        public transitinfo insStaffcategory(string strStaffid, string strStaff, string strStaffcategory)
        {
            trinfo = new transitinfo();
            //1表示后台管理；2表示报修处理；3表示员工
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cm = cn.CreateCommand();
                cm.CommandType = CommandType.Text;
                // Nothing checks for an existing row for this staff id, so a second call adds
                // another row, and selectRepairman then returns both, ordered by id.
                cm.CommandText = "INSERT INTO wx_repairman (staffid,staff,staffcategory) VALUES (@staffid,@staff,@staffcategory)";
                cm.Parameters.AddWithValue("@staffid", strStaffid);
                cm.Parameters.AddWithValue("@staff", strStaff);
                // The category is stored as the string given; values outside the levels listed
                // above are not rejected here.
                cm.Parameters.AddWithValue("@staffcategory", strStaffcategory);
                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();

                    }
                    // rowsnum is 1 when the row is added.
                    trinfo.rowsnum = cm.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairmanDAO.cs insStaffcategory", ex.Message);
                    trinfo.strException = "添加员工到管理级别表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// 根据员工编号删除管理级别表中相关信息
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public transitinfo delStaffid(string strStaffid)
        {
            trinfo = new transitinfo();

            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cm = cn.CreateCommand();
                cm.CommandType = CommandType.Text;
                // Removes every level row for the staff id; rowsnum is 0 when the id has none,
                // which is not treated as an error.
                cm.CommandText = "DELETE wx_repairman where staffid=@staffid";
                cm.Parameters.AddWithValue("@staffid", strStaffid);
                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();

                    }
                    trinfo.rowsnum = cm.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    // Failures are logged under the tag "wx_repairDAO.cs delid", so search the log
                    // for that text rather than this class and method name.
                    exlog.insexception("wx_repairDAO.cs delid", ex.Message);
                    trinfo.strException = "在管理级别表中删除员工异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 查员工的管理级别
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public datasetinfo selectRepairman(string strStaffid)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cm = cn.CreateCommand();
                // One staff id can hold several rows, so callers get all of them ordered by id; an
                // unknown id yields an empty table.
                cm.CommandText = "select * from [wx_repairman] WHERE staffid=@staffid  Order by id";
                cm.Parameters.AddWithValue("@staffid", strStaffid);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cm;
                DataSet ds = new DataSet();
                try
                {
                    // Fill opens and closes the connection itself, so no explicit Open is needed.
                    da.Fill(ds);

                    dsinfo.ds = ds;

                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairmanDAO.cs selectRepairman", ex.Message);
                    dsinfo.strException = "查员工的管理级别异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按管理级别查询员工
        /// </summary>
        /// <param name="strStaffcategory"></param>
        /// <returns></returns>
        public datasetinfo selectRepairman_category(string strStaffcategory)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cm = cn.CreateCommand();
                // Lists every staff member holding the given level, for example '2' for repair
                // handling under the codes noted in insStaffcategory.
                cm.CommandText = "select * from [wx_repairman] WHERE staffcategory =@staffcategory Order by id";
                cm.Parameters.AddWithValue("@staffcategory", strStaffcategory);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cm;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);

                    dsinfo.ds = ds;

                }
                catch (Exception ex)
                {
                    // This method and the parameterless overload log under the selectRepairman tag
                    // and return a repair-record query message, so all three reads share one log
                    // tag.
                    exlog.insexception("wx_repairmanDAO.cs selectRepairman", ex.Message);
                    dsinfo.strException = "查询报修记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 员工管理级别表
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectRepairman_category()
        {
            dsinfo = new datasetinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cm = cn.CreateCommand();
                // No filter: returns the whole table, every staff member with every level row,
                // ordered by id.
                cm.CommandText = "select * from [wx_repairman] Order by id";
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cm;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);

                    dsinfo.ds = ds;

                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairmanDAO.cs selectRepairman", ex.Message);
                    dsinfo.strException = "查询报修记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
    }
}
