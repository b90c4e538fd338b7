/*
 * Stores and reads device measurement units in the sb_unit table, taking the connection string
 * named "lsstring" from the application configuration. Each method opens its own connection, runs
 * one parameterised command, and reports the outcome through the same shared transitinfo object,
 * except selectUnit, which builds a fresh datasetinfo. On an exception the method logs the message
 * through ls_exception, tagged with its own name, sets nException to 1 and returns at once. In
 * every other case nException stays -1.
 */
using System;
using System.Data;
using GARTATRO.Model;

//程序集手动添加引用
using System.Data.SqlClient;
using System.Configuration;

namespace SB.DAL_SQL
{
    public class sb_unitDAO
    {
        /// <summary>
        /// One transitinfo instance serves every call on this object. Each method resets its fields
        /// and returns this same reference, so a later call overwrites the values an earlier caller
        /// is still holding.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        //私有类
        private GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();

        /// <summary>
        /// 增加
        /// </summary>
        /// <param name="strUnit"></param>
        /// <returns></returns>
        public transitinfo insUnit(string strUnit)
        {
            // The -1 values are the defaults before the command runs. If the command throws,
            // rowsnum stays -1 and only nException changes, to 1.
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection dbConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {

                SqlCommand dbComm = dbConn.CreateCommand();

                dbComm.CommandType = CommandType.Text;
                dbComm.CommandText = @"INSERT INTO sb_unit (unit) VALUES (@unit)";

                // The unit text goes in as a parameter rather than being spliced into the SQL, so
                // quotes inside a unit name need no escaping.
                dbComm.Parameters.AddWithValue("@unit", strUnit);

               
                try
                {
                    if (dbConn.State == ConnectionState.Closed)
                    {
                        dbConn.Open();
                    }
                    // ExecuteNonQuery returns the number of rows inserted, normally 1. That count
                    // is what the caller receives in rowsnum.
                    trinfo.rowsnum = dbComm.ExecuteNonQuery();
                }
                catch (Exception  Exq)
                {
                    //写入日志
                    exlog.insexception("sb_unitDAO.cs insUnit", Exq.Message);
                    // A value of 1 marks failure for the caller. The exception is swallowed here
                    // after it has been logged, so it never propagates.
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="oldstrUnit"></param>
        /// <param name="newstrUnit"></param>
        /// <returns></returns>
        public transitinfo updateUnit(string oldstrUnit, string newstrUnit)
        {
           
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection dbConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {

                SqlCommand dbComm = dbConn.CreateCommand();

                dbComm.CommandType = CommandType.Text;
                // Every row whose unit equals the old text is renamed. If two rows hold the same
                // text, both change and rowsnum is 2. If no row matches, rowsnum is 0 and
                // nException stays -1.
                dbComm.CommandText = @"UPDATE sb_unit SET unit=@newstrUnit where unit=@oldstrUnit";

                dbComm.Parameters.AddWithValue("@newstrUnit", newstrUnit);
                dbComm.Parameters.AddWithValue("@oldstrUnit", oldstrUnit);

                try
                {
                    if (dbConn.State == ConnectionState.Closed)
                    {
                        dbConn.Open();
                    }
                    trinfo.rowsnum = dbComm.ExecuteNonQuery();
                }
                catch (Exception  Exq)
                {
                    //写入日志
                    exlog.insexception("sb_unitDAO.cs updateUnit", Exq.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="strUnit"></param>
        /// <returns></returns>
        public transitinfo delUnit(string strUnit)
        {
            
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection dbConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand dbComm = dbConn.CreateCommand();
                dbComm.CommandType = CommandType.Text;
                // This removes every row with exactly this unit text. When nothing matched,
                // rowsnum is 0, which is not reported as an error.
                dbComm.CommandText = @"DELETE sb_unit where unit=@strUnit";

                dbComm.Parameters.AddWithValue("@strUnit", strUnit);
                try
                {
                    if (dbConn.State == ConnectionState.Closed)
                    {
                        dbConn.Open();
                    }
                    trinfo.rowsnum = dbComm.ExecuteNonQuery();
                }
                catch (Exception  Exq)
                {
                    //写入日志
                    exlog.insexception("sb_unitDAO.cs delUnit", Exq.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="strUnit"></param>
        /// <returns></returns>
        public transitinfo selectconn(string strUnit)
        {
            trinfo.nException = -1;
            // rowscount starts at 0, so a failed query reads as "no matching unit" unless the
            // caller also checks nException.
            trinfo.rowscount = 0;
            using (SqlConnection dbConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand dbComm = dbConn.CreateCommand();
                dbComm.CommandText = @"select count(*) from sb_unit where unit=@strUnit";

                dbComm.Parameters.AddWithValue("@strUnit", strUnit);

                dbComm.CommandType = CommandType.Text;
                try
                {
                    if (dbConn.State == ConnectionState.Closed)
                    {
                        dbConn.Open();
                    }
                    // ExecuteScalar returns the single count(*) value, and Convert.ToInt32 turns
                    // it into the count of rows whose unit equals strUnit. A duplicate check can
                    // test for a result greater than 0.
                    trinfo.rowscount = Convert.ToInt32(dbComm.ExecuteScalar());
                    dbConn.Close();
                }
                catch (Exception  Exq)
                {
                    //写入日志
                    exlog.insexception("sb_unitDAO.cs selectconn", Exq.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 查询有关单位的数据
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectUnit()
        {
            // Unlike the transitinfo field, a new datasetinfo is built on each call, so results
            // from earlier calls are not overwritten.
            datasetinfo dsinfo = new datasetinfo();
            dsinfo.nException = -1;
            using (SqlConnection dbConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                // The rows come back ordered by id, which in practice is the order of insertion if
                // id is an identity column. Only the unit column is returned.
                string sql = @"select unit from [sb_unit]  Order by id";
                SqlDataAdapter da = new SqlDataAdapter(sql, dbConn);
                DataSet ds = new DataSet();
                try
                {
                    // Fill opens and closes the connection itself, so there is no explicit Open
                    // here. The DataSet holds one table, which is empty when sb_unit has no rows.
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception  Exq)
                {
                    //写入日志
                    exlog.insexception("sb_unitDAO.cs selectUnit", Exq.Message);
                    // On failure dsinfo.ds is never assigned, so callers must check nException
                    // before they read ds.
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
    }
}
