/*
 * Maintains cg_pmlist, where each row pairs a conid with a name, a state and a manager, and offers
 * lookups by manager and state or by conid. The write methods (insPmlist, delPmlist,
 * updatecontract) open a connection, run one parameterized statement and report the
 * ExecuteNonQuery count in a transitinfo. The read methods fill a DataSet through SqlDataAdapter
 * and return it in a datasetinfo. Each method builds its own connection from the "lsstring" entry
 * passed through Decryplssting and disposes it on exit. Failures never propagate: the message is
 * logged through ls_exception and a fixed text is placed in strException, which callers must check
 * first.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;
using System.Data.Sql;

using GARTATRO.Model;
using GARTATRO.DAL_SQL;


namespace CG.DAL_SQL
{
    public class cg_pmlistDAO
    {
        /// <summary>
        /// Replaced by a new transitinfo at the start of insPmlist, delPmlist and updatecontract,
        /// so the object a caller receives is not reused by the next call.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Replaced by a new datasetinfo at the start of each select method, for the same reason.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();
        /// <summary>
        /// 插入一行
        /// </summary>
        /// <param name="strConid"></param>
        /// <param name="strConname"></param>
        /// <param name="strState"></param>
        /// <param name="strManagerid"></param>
        /// <param name="strManagername"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo insPmlist(string strConid,string strConname,string strState,string strManagerid,string strManagername)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            // Disposing the connection at the end of the using block also closes it on the
            // early-return path in the catch.
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand() as SqlCommand;
                sqlcom.CommandType = CommandType.Text;
                sqlcom.CommandText = @"INSERT INTO cg_pmlist (conid,conname,state,managerid,managername,managerdate) VALUES (@conid,@conname,@state,@managerid,@managername,@managerdate)";
                sqlcom.Parameters.AddWithValue("@conid", strConid);
                sqlcom.Parameters.AddWithValue("@conname", strConname);
                sqlcom.Parameters.AddWithValue("@state",strState);
                sqlcom.Parameters.AddWithValue("@managerid", strManagerid);
                sqlcom.Parameters.AddWithValue("@managername", strManagername);
                // managerdate comes from this machine's local clock. selectPmlist and
                // selectPmlist_state sort on it, so their rows follow insertion time as measured
                // by that clock.
                sqlcom.Parameters.AddWithValue("@managerdate", DateTime.Now);
                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }
                    // The insert affects one row on success, so rowscount becomes 1.
                    // updatecontract reports its count through rowsnum instead.
                    trinfo.rowscount = sqlcom.ExecuteNonQuery();
                }
                catch (Exception err)
                {
                    // The exception is swallowed. rowscount is not assigned on this path, and
                    // strException carries the fixed message.
                    this.exlog.insexception("cg_pmlistDAO.cs insPmlist", err.Message);
                    trinfo.strException = "插入一行项目记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 查询工程
        /// </summary>
        /// <param name="strManatger"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectPmlist(string strManatger,string strState)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand() as SqlCommand;

                // Keeps rows for the given manager and state whose conid has no cg_pmcheck entry
                // (matched on appiouid) and whose conid has a cg_contract row with checkstate
                // equal to the literal shown. Results are ordered oldest managerdate first.
                // Because the query uses NOT IN, a single NULL appiouid in cg_pmcheck makes that
                // test unknown for every row, and the result is empty. Several matching
                // cg_contract rows for one conid still yield each cg_pmlist row only once, since
                // IN does not duplicate rows.
                sqlcom.CommandText = @"select cg_pmlist.* from [cg_pmlist] where cg_pmlist.managerid=@managerid AND cg_pmlist.state=@state AND cg_pmlist.conid NOT IN (SELECT cg_pmcheck.appiouid from cg_pmcheck ) AND cg_pmlist.conid IN (SELECT cg_contract.conid from cg_contract where cg_contract.checkstate='是') ORDER BY cg_pmlist.managerdate";
                // The argument strManatger is bound to @managerid and compared with managerid by
                // exact equality.
                sqlcom.Parameters.AddWithValue("@managerid", strManatger);
                sqlcom.Parameters.AddWithValue("@state", strState);
                SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sqlda.SelectCommand = sqlcom;
                try
                {
                    // Fill opens and closes the connection itself, which is why this read path has
                    // no Open call. When nothing matches, the result is a table with zero rows.
                    sqlda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception err)
                {
                    this.exlog.insexception("cg_pmlistDAO.cs selectPmlist", err.Message);
                    dsinfo.strException = "按条件查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;

        }
        /// <summary>
        /// Applies the same manager and state filter as selectPmlist but without the cg_pmcheck and
        /// cg_contract conditions. For the same arguments, it therefore returns every row
        /// selectPmlist returns, plus any rows those conditions exclude.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectPmlist_state(string strManatger, string strState)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // CommandType defaults to Text for SqlCommand, so leaving it unset behaves the
                // same as in the write methods that set it.
                SqlCommand sqlcom = sqlcon.CreateCommand() as SqlCommand;

                sqlcom.CommandText = @"select * from [cg_pmlist] where managerid=@managerid AND state=@state ORDER BY managerdate";
                sqlcom.Parameters.AddWithValue("@managerid", strManatger);
                sqlcom.Parameters.AddWithValue("@state", strState);
                SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sqlda.SelectCommand = sqlcom;
                try
                {
                    // Any failure here, including a bad connection string, goes to the catch and
                    // comes back as strException rather than an exception.
                    sqlda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception err)
                {
                    this.exlog.insexception("cg_pmlistDAO.cs selectPmlist_state", err.Message);
                    dsinfo.strException = "按条件查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;

        }
        /// <summary>
        /// 查询工程
        /// </summary>
        /// <param name="Iouid"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo SelectPmlist(string Iouid)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand() as SqlCommand;

                // CONVERT style 20 formats managerdate as yyyy-mm-dd hh:mi:ss text. The column
                // therefore differs from the raw managerdate returned by selectPmlist and
                // selectPmlist_state.
                sqlcom.CommandText = @"select [id]
      ,[conid]
      ,[conname]
      ,[state]
      ,[managerid]
      ,[managername]
      ,CONVERT(varchar(100),[managerdate],20) AS managerdate from [cg_pmlist] where conid=@conid";
                // insPmlist does not check for an existing conid, so this can return several rows
                // for one conid. Their order is not guaranteed because the query has no ORDER BY.
                sqlcom.Parameters.AddWithValue("@conid", Iouid);
                SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sqlda.SelectCommand = sqlcom;
                try
                {
                    sqlda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception err)
                {
                    this.exlog.insexception("cg_pmlistDAO.cs SelectPmlist", err.Message);
                    dsinfo.strException = "按条件查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;

        }
        /// <summary>
        /// 删除项目
        /// </summary>
        /// <param name="Iouid"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delPmlist(string Iouid)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand() as SqlCommand;
                sqlcom.CommandType = CommandType.Text;

                // Deletes every cg_pmlist row for the conid and touches only this table. Entries
                // in cg_pmdetails for the same conid are removed separately through
                // cg_pmdetailsDAO.delPmdetails.
                sqlcom.CommandText = "DELETE cg_pmlist where conid=@conid";
                sqlcom.Parameters.AddWithValue("@conid", Iouid);
                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }
                    // rowscount is 0 when the conid is unknown, and that case is not reported as
                    // an error.
                    trinfo.rowscount = sqlcom.ExecuteNonQuery();
                }
                catch (Exception err)
                {
                    this.exlog.insexception("cg_pmlistDAO.cs delPmlist", err.Message);
                    trinfo.strException = "删除异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 修改审核状态
        /// </summary>
        /// <param name="strIouid"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updatecontract(string strIouid, string strState)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand() as SqlCommand;
                sqlcom.CommandType = CommandType.Text;
                // Sets state on every row with the conid. The new value decides whether
                // selectPmlist and selectPmlist_state return those rows, since both filter on
                // state equality.
                sqlcom.CommandText = @"UPDATE cg_pmlist SET state=@state where conid=@conid";
                sqlcom.Parameters.AddWithValue("@conid", strIouid);
                sqlcom.Parameters.AddWithValue("@state", strState);
                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }
                    // Here the count goes to rowsnum. A value of 0 means no row had that conid.
                    trinfo.rowsnum = sqlcom.ExecuteNonQuery();
                }
                catch (Exception err)
                {
                    this.exlog.insexception("cg_contractDAO.cs updatecontract", err.Message);
                    trinfo.strException = "修改审核状态异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
