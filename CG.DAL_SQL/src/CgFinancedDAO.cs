/*
 * Keeps a list of unit names in cg_financed and lets callers add one, delete by name, count
 * matches and list all. Rows returns how many rows carry a name, which lets a caller see whether a
 * unit already exists before adding it. Each method opens and disposes its own connection from
 * configstringDAO.DecryptLsString. Failures are logged through exlog.InsException and surface as
 * StrException or a 0 count.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 单位设置
    /// </summary>
    public class CgFinancedDAO
    {
        /// <summary>
        /// 实例化各辅助类
        /// </summary>
        private readonly CultureHelper cultureHelper = new CultureHelper();

        /// <summary>
        /// 定义局部变量
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Replaced by each call to Select, so the returned object belongs to that call.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();

        /// <summary>
        /// 实例化异常类
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();

        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();


        /// <summary>
        /// 单位
        /// </summary>
        public TransitInfo InsDepartment(string Department)
        {
            trinfo = new TransitInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cm = cn.CreateCommand();
                cm.CommandType = CommandType.Text;
                // No uniqueness check happens here, so adding the same name twice creates two rows
                // unless the table itself forbids it.
                cm.CommandText = "INSERT INTO cg_financed (department) VALUES (@department)";
                cm.Parameters.AddWithValue("@department", Department);
                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    // SuccessRows is 1 after a normal insert.
                    trinfo.SuccessRows = cm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgFinancedDAO.cs InsDepartment", ex.Message);
                    trinfo.StrException = "添加单位异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 删除单位
        /// </summary>
        public TransitInfo DelDepartment(string Department)
        {
            trinfo = new TransitInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cm = cn.CreateCommand();
                cm.CommandType = CommandType.Text;
                // Deletes by name rather than id, so every row with that name goes. SuccessRows
                // gives the count, for example 2 if the name was added twice.
                cm.CommandText = "DELETE cg_financed where department=@department";
                cm.Parameters.AddWithValue("@department", Department);
                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    trinfo.SuccessRows = cm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgFinancedDAO.cs DelDepartment", ex.Message);
                    trinfo.StrException = "删除计量单位异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 查询行数
        /// </summary>
        public int Rows(string Department)
        {
            int Rows = 0;
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cm = cn.CreateCommand();
                cm.CommandText = "select count(*) from cg_financed where department=@department";
                cm.Parameters.AddWithValue("@department", Department);
                cm.CommandType = CommandType.Text;
                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    // Convert.ToInt16 narrows the count to a short, using the culture from
                    // cultureHelper.Cu. A count above 32767 throws OverflowException, which the
                    // catch logs before 0 is returned.
                    Rows = Convert.ToInt16(cm.ExecuteScalar(), cultureHelper.Cu());
                }
                catch (Exception ex)
                {
                    // Any failure leaves Rows at 0, the same as no such unit.
                    exlog.InsException("CgFinancedDAO.cs Rows", ex.Message);
                }
            }
            return Rows;
        }

        /// <summary>
        /// 查询单位
        /// </summary>
        public DataSetInfo Select()
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // Fill opens and closes the connection passed to the adapter, so no Open appears.
                // Rows come back ordered by id, with only the department column.
                SqlDataAdapter da = new SqlDataAdapter("select department from [cg_financed] Order by id", cn);
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    // Logged under the tag SelectDepartment; Ds stays unset, so callers check
                    // StrException first.
                    exlog.InsException("CgFinancedDAO.cs SelectDepartment", ex.Message);
                    dsinfo.StrException = "查询单位异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
    }
}
