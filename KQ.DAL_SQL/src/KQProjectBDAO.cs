/*
 * Reads and edits the kq_project_b list, whose rows pair an order number [序号] with a field name
 * [字段名称]. Every method opens its own SqlConnection from the string returned by
 * configstringDAO.DecryptLsString() and runs one parameterised statement. The outcome goes back in
 * a fresh result object: rows or counts on success, StrException on failure. Any exception is
 * logged through exlog under a method tag and is not rethrown, so callers must check StrException.
 * Rows, Up and Del all match on field name, not on the number.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;


namespace KQ.DAL_SQL

{
    public class KQProjectBDAO
    {
        /// <summary>
        /// Select replaces this with a new DataSetInfo before use, so an object handed out by an
        /// earlier call is not touched by a later one.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Each write or count method replaces this at entry, so a result returned earlier keeps
        /// its own values.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// Its DecryptLsString() result is the connection string for every SqlConnection built in
        /// this class.
        /// </summary>
        readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        //查询字段列表
        public DataSetInfo Select()
        {
            dsinfo = new DataSetInfo();
            // The using block disposes the connection on every path, including the early return
            // from the catch.
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand mycmd = myconn.CreateCommand();
                // The ORDER BY makes the rows come back sorted by the caller-supplied [序号], not by
                // insertion order.
                mycmd.CommandText = "select * from kq_project_b ORDER BY [序号]";
                SqlDataAdapter myda = new SqlDataAdapter
                {
                    SelectCommand = mycmd
                };
                DataSet myds = new DataSet();
                try
                {
                    // Fill opens the closed connection itself and closes it again, so no explicit
                    // Open is needed here.
                    myda.Fill(myds);
                }
                catch (Exception errormsg)
                {
                    // The tag string is only a label for the log entry; the exception is swallowed
                    // and the caller learns of it from StrException with Ds left unset.
                    exlog.InsException("kq_projectB_DAO.cs selectFieldList", errormsg.Message);
                    dsinfo.StrException = "查询字段列表异常。";
                    return dsinfo;
                }
                dsinfo.Ds = myds;
                return dsinfo;
            }
        }

        //添加字段
        public TransitInfo Ins(int nid, String strField)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand mycmd = myconn.CreateCommand();
                // The table has no identity column, so the caller must choose [序号]; nothing here
                // stops two rows from sharing a number or a name.
                mycmd.CommandText = "INSERT INTO kq_project_b ([序号],[字段名称]) VALUES (@nid,@strField)";
                mycmd.Parameters.AddWithValue("@nid", nid);
                mycmd.Parameters.AddWithValue("@strField", strField);
                try
                {
                    // A newly built connection is always Closed, so this branch opens it.
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    // ExecuteNonQuery returns the affected-row count, which is 1 after a
                    // successful insert.
                    trinfo.SuccessRows = mycmd.ExecuteNonQuery();
                }
                catch (Exception errormsg)
                {
                    exlog.InsException("kq_projectB_DAO.cs insField", errormsg.Message);
                    trinfo.StrException = "添加字段异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        //查询字段行数
        public TransitInfo Rows(String strField)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand mycmd = myconn.CreateCommand();
                // Counts exact matches on the field name. A result of 0 means the name is absent,
                // and 2 means it appears twice.
                mycmd.CommandText = "select count(*) from kq_project_b where  [字段名称]=@strField";
                mycmd.Parameters.AddWithValue("@strField", strField);
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    // COUNT(*) comes back boxed as an int, and Convert.ToInt32 unboxes it into
                    // RowsCount.
                    trinfo.RowsCount = Convert.ToInt32(mycmd.ExecuteScalar());
                }
                catch (Exception errormsg)
                {
                    exlog.InsException("kq_projectB_DAO.cs selectFieldrows", errormsg.Message);
                    trinfo.StrException = "查询字段异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        //修改字段
        public TransitInfo Up(String strOldField, String strNewField)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand mycmd = myconn.CreateCommand();
                // Renames every row that carries the old name, not just one. If no row matches,
                // SuccessRows becomes 0 and StrException stays unset.
                mycmd.CommandText = "UPDATE kq_project_b SET [字段名称]=@strNewField WHERE [字段名称] = @strOldField ";
                mycmd.Parameters.AddWithValue("@strOldField", strOldField);
                mycmd.Parameters.AddWithValue("@strNewField", strNewField);
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    trinfo.SuccessRows = mycmd.ExecuteNonQuery();
                }
                catch (Exception errormsg)
                {
                    exlog.InsException("kq_projectB_DAO.cs updateField", errormsg.Message);
                    trinfo.StrException = "修改字段异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        //删除字段
        public TransitInfo Del(String strField)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand mycmd = myconn.CreateCommand();
                // Deletes every row with this name. SuccessRows reports how many went, so 0 means
                // nothing matched.
                mycmd.CommandText = "DELETE  kq_project_b  WHERE  [字段名称] = @strField ";
                mycmd.Parameters.AddWithValue("@strField", strField);
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    trinfo.SuccessRows = mycmd.ExecuteNonQuery();
                }
                catch (Exception errormsg)
                {
                    exlog.InsException("kq_projectB_DAO.cs delField", errormsg.Message);
                    trinfo.StrException = "删除字段异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

    }
}
