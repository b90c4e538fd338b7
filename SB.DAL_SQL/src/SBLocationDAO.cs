/*
 * Wraps the sb_location table, which holds location names keyed by a location id. Each method
 * opens its own SQL Server connection from the decrypted connection string, runs one parameterized
 * statement or query, and closes the connection when its using block ends. Insert and delete
 * report through a TransitInfo, the full-table query through a DataSetInfo, and the two lookups
 * through a plain string. Every failure is caught and logged with the method's label and the
 * exception message, then returned as a fixed Chinese message or an empty result instead of being
 * rethrown. The trinfo and dsinfo fields are shared across calls and replaced at the start of each
 * one.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
namespace SB.DAL_SQL
{
    /// <summary>
    /// 存放地点数据访问类
    /// 此类中方法影响行数传出。
    /// 插入、删除、更新操作出错，影响行数为0，并传出异常信息;
    /// 查询操作出错程序传出异常信息。
    /// </summary>
    public class SBLocationDAO
    {
        /// <summary>
        /// Writes each caught exception's message together with a file-and-method label, so callers
        /// only see the short message placed in StrException.
        /// </summary>
        readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// Supplies the decrypted connection string, which is fetched again for every connection
        /// the methods create.
        /// </summary>
        readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// 此方法插入一行存放地点信息并返回插入行数；
        /// 如果插入出错返回异常信息。
        /// </summary>
        /// <param name="strLocation"></param>
        /// <param name="strLocationid"></param>
        /// <returns></returns>
        public TransitInfo Ins(string strLocation, string strLocationid)
        {
            // A fresh result per call keeps an earlier call's SuccessRows or StrException from
            // carrying into this one; the object returned is the one built here, even though later
            // calls reassign the field.
            trinfo = new TransitInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();

                //字符串中的字段名称是根据数据表中的定义的
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "INSERT INTO sb_location (locationname,locationid) VALUES (@locationname,@locationid)";

                //SqlCommand的参数定义
                myCommand.Parameters.AddWithValue("@locationname", strLocation);
                myCommand.Parameters.AddWithValue("@locationid", strLocationid);
                try
                {
                    // The connection was just created, so it is always Closed here and Open always
                    // runs.
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    // ExecuteNonQuery gives the number of rows inserted, which is 1 for a
                    // successful single-row insert.
                    trinfo.SuccessRows = myCommand.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    // On any failure, such as a lost connection or a constraint violation,
                    // SuccessRows keeps the value the new TransitInfo gave it and only
                    // StrException signals the error.
                    exlog.InsException("SBLocationDAO.cs Ins", e.Message);
                    trinfo.StrException = "插入存放地点异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Deletes every row whose locationid equals the argument; SuccessRows is 0 when no row
        /// matches and greater than 1 if the id occurs more than once.
        /// </summary>
        public TransitInfo Del(string strLocationid)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();

                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "DELETE sb_location where locationid=@locationid";
                myCommand.Parameters.AddWithValue("@locationid", strLocationid);
                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    trinfo.SuccessRows = myCommand.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("SBLocationDAO.cs Del", e.Message);
                    trinfo.StrException = "删除存放地点异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 查询出sb_location里的所有数据并放在dataset中返回。
        /// 查询出错程序返回异常信息。
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectLocation()
        {

            dsinfo = new DataSetInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // No explicit Open is needed because Fill opens the closed connection itself and
                // closes it again afterwards.
                SqlDataAdapter myda = new SqlDataAdapter("select * from [sb_location]  Order by locationid", myConnection);

                DataSet Ds = new DataSet();
                try
                {
                    myda.Fill(Ds);
                    dsinfo.Ds = Ds;
                }
                catch (Exception e)
                {
                    exlog.InsException("SBLocationDAO.cs SelectLocation", e.Message);
                    dsinfo.StrException = "查询存放地点异常。";
                    // On failure Ds stays as the new DataSetInfo left it, so callers should check
                    // StrException before using Ds.
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Returns the name for a location id, or an empty string when no row matches, the name is
        /// NULL, or the query fails, so these three cases look the same to the caller.
        /// </summary>
        public string GetLocation(string strLocationid)
        {
            string strReturn = string.Empty;
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandText = "select locationname from sb_location  where locationid=@locationid";
                myCommand.Parameters.AddWithValue("@locationid", strLocationid);
                myCommand.CommandType = CommandType.Text;
                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    // ExecuteScalar reads the first column of the first row; it yields null when
                    // no row matches, and DBNull for a NULL name, whose ToString is an empty
                    // string.
                    object obj = myCommand.ExecuteScalar();
                    if (obj != null)
                    {
                        strReturn = obj.ToString();
                    }
                }
                catch (Exception e)
                {
                    exlog.InsException("SBLocationDAO.cs GetLocation", e.Message);
                    return strReturn;
                }
            }
            return strReturn;
        }
        /// <summary>
        /// Reverse of GetLocation: if several rows share the name, only the id from the first row
        /// returned is given back, and the database picks that row because the query has no ORDER
        /// BY.
        /// </summary>
        public string GetLocationId(string Location)
        {
            string strReturn = string.Empty;
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandText = "select locationid from sb_location where locationname=@locationname";
                myCommand.Parameters.AddWithValue("@locationname", Location);
                myCommand.CommandType = CommandType.Text;
                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    object obj = myCommand.ExecuteScalar();
                    if (obj != null)
                    {
                        strReturn = obj.ToString();
                    }
                }
                catch (Exception e)
                {
                    exlog.InsException("SBLocationDAO.cs GetLocationId", e.Message);
                    // Errors are only logged, and the caller gets the empty string just as for an
                    // unknown name.
                    return strReturn;
                }
            }
            return strReturn;
        }
        /// <summary>
        /// Result holders shared by all methods of this instance; each call assigns a new object
        /// before using them.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();
    }
}
