/*
 * Stores, lists and removes the entries of the cg_pmdetails table, each linked to a conid. Every
 * method builds its own SqlConnection from the "lsstring" config entry after passing it through
 * ls_configstring.Decryplssting, runs one parameterized command and returns a holder object
 * instead of throwing. Writes return a transitinfo with the row count, and reads return a
 * datasetinfo with a filled DataSet. On any exception, the message is logged through
 * ls_exception.insexception with a method label and a fixed text goes into strException, so
 * callers must test that field before using the count or DataSet.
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
    public class cg_pmdetailsDAO
    {
        /// <summary>
        /// A new transitinfo replaces this field at the start of each write method, so every call
        /// hands back its own object. Between calls the field holds only the latest result.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// A new datasetinfo replaces this field at the start of each read method, so a DataSet
        /// returned earlier is not overwritten by the next query.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Receives a method label and the exception message whenever a command in this class
        /// fails.
        /// </summary>
        GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        /// <summary>
        /// The result of its Decryplssting, not the raw config value, is what every method uses as
        /// the connection string.
        /// </summary>
        GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();
        /// <summary>
        /// 插入一行
        /// </summary>
        /// <param name="strConid"></param>
        /// <param name="strTitle"></param>
        /// <param name="strContents"></param>
        /// <param name="strAttachment"></param>
        /// <param name="strManagerid"></param>
        /// <param name="strManagername"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo insPmdetails(string strConid,string strTitle,string strContents,string strAttachment,string strManagerid,string strManagername)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            // The using block disposes and closes the connection on every exit, including the
            // early return inside the catch.
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand() as SqlCommand;
                sqlcom.CommandType = CommandType.Text;
                sqlcom.CommandText = @"INSERT INTO cg_pmdetails (conid,title,contents,attachment,managerid,managername,managerdate) VALUES (@conid,@title,@contents,@attachment,@managerid,@managername,@managerdate)";
                sqlcom.Parameters.AddWithValue("@conid", strConid);
                sqlcom.Parameters.AddWithValue("@title", strTitle);
                sqlcom.Parameters.AddWithValue("@contents", strContents);
                sqlcom.Parameters.AddWithValue("@attachment", strAttachment);
               
                sqlcom.Parameters.AddWithValue("@managerid", strManagerid);
                sqlcom.Parameters.AddWithValue("@managername", strManagername);
                // managerdate is taken from the local clock of the machine running this code at
                // call time, not from the database server.
                sqlcom.Parameters.AddWithValue("@managerdate", DateTime.Now);
                try
                {
                    // A connection constructed just above is always Closed, so this check always
                    // leads to Open here.
                    if (sqlcon.State == ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }
                    // ExecuteNonQuery returns the affected row count, which is 1 when the
                    // single-row insert succeeds. It is stored in rowsnum, whereas delPmdetails
                    // stores its count in rowscount.
                    trinfo.rowsnum = sqlcom.ExecuteNonQuery();
                }
                catch (Exception err)
                {
                    // The exception is swallowed. The caller sees only strException, and rowsnum
                    // is not assigned on this path.
                    this.exlog.insexception("cg_pmdetailsDAO.cs insPmdetails", err.Message);
                    trinfo.strException = "插入一行记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 按项目合同编号查询
        /// </summary>
        /// <param name="strIouid"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectPmdetails(string strIouid)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand() as SqlCommand;  

                // CONVERT with style 20 turns managerdate into text of the form yyyy-mm-dd
                // hh:mi:ss, so this column reaches the DataSet as a string. Rows come back highest
                // id first.
                sqlcom.CommandText = @"select [id]
      ,[conid]
      ,[title]
      ,[contents]
      ,[attachment]
      ,[managerid]
      ,[managername]
      ,CONVERT(varchar(100),[managerdate],20) AS managerdate  from [cg_pmdetails] where conid=@conid ORDER BY id DESC";
                sqlcom.Parameters.AddWithValue("@conid", strIouid);
                // The adapter is given a command whose connection is still closed. Fill opens it,
                // runs the query and closes it again, which is why the read methods have no
                // explicit Open.
                SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sqlda.SelectCommand = sqlcom;
                try
                {
                    // When no row matches, ds holds a table with zero rows rather than staying
                    // null.
                    sqlda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception err)
                {
                    this.exlog.insexception("cg_pmdetailsDAO.cs selectPmdetails", err.Message);
                    dsinfo.strException = "按查按申请号查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按ID号查询项目进度
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectPmdetails_id(string strId)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand() as SqlCommand;

                // Returns every column with managerdate in its stored form, unlike
                // selectPmdetails, which formats it as text.
                sqlcom.CommandText = @"select * from [cg_pmdetails] where id=@id";
                // strId is sent as a string parameter. If SQL Server cannot compare it with id,
                // the query fails and the catch returns a datasetinfo with ds unset.
                sqlcom.Parameters.AddWithValue("@id", strId);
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
                    this.exlog.insexception("cg_pmdetailsDAO.cs selectPmdetails_id", err.Message);
                    dsinfo.strException = "按Id号查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 删除项目进度
        /// </summary>
        /// <param name="Iouid"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delPmdetails(string Iouid)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand() as SqlCommand;
                sqlcom.CommandType = CommandType.Text;

                // Removes every entry under the conid, not a single one. For example, three
                // entries sharing a conid give rowscount 3, and an unknown conid gives 0 without
                // raising an error.
                sqlcom.CommandText = "DELETE cg_pmdetails where conid=@conid";
                sqlcom.Parameters.AddWithValue("@conid", Iouid);
                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }
                    trinfo.rowscount = sqlcom.ExecuteNonQuery();
                }
                catch (Exception err)
                {
                    this.exlog.insexception("cg_pmdetailsDAO.cs delPmdetails", err.Message);
                    trinfo.strException = "删除异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
