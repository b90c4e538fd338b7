/*
 * Queries the kh_evaluationset table three ways, each over its own connection and each returning a
 * DataSetInfo. One method lists the distinct evaluationdate values for a given lock value, sorted
 * descending as text. The other two return whole rows for one evaluationdate, with or without the
 * lock filter. On any failure the exception is logged through exlog with a method tag, and the
 * returned object carries only StrException, so callers test that before using Ds. The methods
 * share no state beyond the replaced dsinfo field and may be called in any order.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;

using GARTATRO.Model;
using GARTATRO.DAL_SQL;



namespace KH.DAL_SQL
{
    /*
     * ---------------------本页面涉及到的数据表-------------------
     *考核设置表
     */

     /*
      * ----------------本文件夹下被调用次数最多的两个变量------------------
      * @dsinfo ：数据集信息。
      * @exilog：异常写入日志库。
      * 
      */
    public class KhEvaluationSetDAO
    {
        /// <summary>
        /// Replaced by a new DataSetInfo at the start of every method, so each call returns a fresh
        /// object.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();

        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO= new LSConfigStringDAO();



        /*
         * 基本资料--查询考核考核设置表
         */
        public DataSetInfo SelectEvaluationDateY(string strLock)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // evaluationdate is nvarchar(6), so DESC compares text, and values of equal length
                // are ordered character by character. DISTINCT collapses all rows that share a
                // date into one entry. lock is nullable, and lock = @lock never matches a NULL
                // lock, so such rows are left out.
                command.CommandText = "select distinct evaluationdate from [kh_evaluationset] where lock =@lock order by evaluationdate DESC";
                command.Parameters.AddWithValue("@lock", strLock);
                command.CommandType = CommandType.Text;
                // The adapter runs the parameterised command. Fill opens and closes the connection
                // itself, so no Open call appears.
                SqlDataAdapter da = new SqlDataAdapter
                {
                    SelectCommand = command
                };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectevaluationdate_y", ex.Message);
                    dsinfo.StrException = "查询年度列表异常。";
                    return dsinfo;


                }

            }
            return dsinfo;

        }


        /*
         * 基本资料--查询考核考核设置表
         */
        public DataSetInfo SelectEvaluationDateYear(string strEvaluationdate,string strLock)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                command.CommandText = "select * from [kh_evaluationset] where evaluationdate=@evaluationdate and lock =@lock order by evaluationdate";
                // SqlClient binds parameters by name, so adding @lock before @evaluationdate has
                // no effect on the query.
                command.Parameters.AddWithValue("@lock", strLock);
                command.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);
                command.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter
                {
                    SelectCommand = command
                };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectevaluationdate_year", ex.Message);
                    dsinfo.StrException = "查询考核设置异常。";
                    return dsinfo;
                }

            }
            return dsinfo;

        }

        /*
          * 基本资料--查询考核考核设置表
          */
        public DataSetInfo SelectEvaluationDate(string strEvaluationdate)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // This query has no lock filter, so rows for the date are returned whatever their
                // lock value, including NULL.
                command.CommandText = "select * from [kh_evaluationset] where evaluationdate=@evaluationdate order by evaluationdate";
                command.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);
                command.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter
                {
                    SelectCommand = command
                };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectevaluationdate", ex.Message);
                    dsinfo.StrException = "查询考核设置异常。";
                    return dsinfo;
                }

            }
            return dsinfo;

        }
    }
}
