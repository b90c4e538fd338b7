/*
 * Wraps the sb_losscause table of loss-cause texts with an insert, a delete by text, and a list
 * query. Each method opens its own SQL Server connection from the decrypted connection string and
 * closes it when its using block ends. Insert and delete return a TransitInfo with the affected
 * row count or a fixed error message, and the query returns a DataSetInfo. Every exception is
 * logged through the exception logger with the method's label rather than rethrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
namespace SB.DAL_SQL
{
    /// <summary>
    /// 报损原因数据访问类
    /// 此类中方法影响行数传出。
    /// 插入、删除、更新操作出错，影响行数为0，并传出异常信息;
    /// 查询操作出错程序传出异常信息。
    /// </summary>
    public class SBLossCauseDAO
    {
        /// <summary>
        /// Records the method label and message of each caught exception, keeping the details out
        /// of the returned result.
        /// </summary>
        readonly LSExceptionDAO exlog = new LSExceptionDAO();
        readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// 此方法插入一行报损原因并返回插入行数；
        /// 如果插入出错返回异常信息。
        /// </summary>
        /// <param name="strLosscause"></param>
        /// <returns></returns>
        public TransitInfo InsLosscause(string strLosscause)
        {
            // A new result object per call, so state from an earlier call on this instance does
            // not carry over.
            trinfo = new TransitInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();

                //字符串中的字段名称是根据数据表中的定义的
                myCommand.CommandType = CommandType.Text;
                // Only the cause text is supplied, so id and any other columns take whatever the
                // table provides, and the same text can be inserted twice unless the table forbids
                // it.
                myCommand.CommandText = "INSERT INTO sb_losscause (losscause) VALUES (@losscause)";

                //SqlCommand的参数定义
                myCommand.Parameters.AddWithValue("@losscause", strLosscause);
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
                    // After a failure StrException holds the message and SuccessRows keeps the
                    // value the new TransitInfo gave it.
                    exlog.InsException("SBLossCauseDAO.cs InsLosscause", e.Message);
                    trinfo.StrException = "添加报损原因异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 此方法删除一条报损原因并返回删除行数；
        /// 如果删除出错返回异常信息。
        /// </summary>
        /// <param name="strLosscause"></param>
        /// <returns></returns>
        public TransitInfo DelLossCause(string strLosscause)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                // Matches on the text itself, so every row with exactly this cause is removed; a
                // duplicated cause gives a count above 1, and an unknown one gives 0.
                myCommand.CommandText = "DELETE sb_losscause where losscause=@strLosscause";
                myCommand.Parameters.AddWithValue("@strLosscause", strLosscause);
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
                    exlog.InsException("SBLossCauseDAO.cs DelLossCause", e.Message);
                    trinfo.StrException = "删除报损原因异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 查询出sb_losscause里的所有报损原因并放在dataset中返回。
        /// 查询出错程序返回异常信息。
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectLossCause()
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // Only the losscause column is returned, ordered by id, and Fill opens and closes
                // the connection itself.
                SqlDataAdapter myda = new SqlDataAdapter("select losscause from [sb_losscause]  Order by id", myConnection);
                DataSet Ds = new DataSet();
                try
                {
                    myda.Fill(Ds);
                    dsinfo.Ds = Ds;
                }
                catch (Exception e)
                {
                    exlog.InsException("SBLossCauseDAO.cs SelectLossCause", e.Message);
                    // Ds stays as the new DataSetInfo left it, so callers should check
                    // StrException before reading Ds.
                    dsinfo.StrException = "查询报损原因异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Shared by all methods of this instance and replaced with a new object at the start of
        /// each call.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();
    }
}
