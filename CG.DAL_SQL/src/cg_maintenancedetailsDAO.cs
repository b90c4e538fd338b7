/*
 * Keeps a log of entries in cg_maintenancedetails (title, contents, attachment, handler,
 * timestamp) tied to a cg_maintenance record through a shared appiouid. One method appends an
 * entry, two read entries back by appiouid or by id, and one deletes all entries for an appiouid.
 * Like cg_maintenanceDAO, each method opens its own connection from the lsstring connection string
 * after configstringDAO.Decryplssting and runs one parameterized statement. On an execution error
 * it logs ex.Message through exlog and sets a fixed strException instead of throwing.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using GARTATRO.Model;


namespace CG.DAL_SQL
{
    public class cg_maintenancedetailsDAO
    {
        /// <summary>
        /// Replaced by a new transitinfo at the start of each write method. insMaintenancedetails
        /// fills rowsnum, while delMaintenancedetails fills rowscount.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Replaced at the start of each read method; its ds is assigned only after Fill succeeds.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();

        GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();

        #region//插入操作记录
        /// <summary>
        /// 插入操作记录
        /// </summary>
        /// <param name="appiouid"></param>
        /// <param name="strTitle"></param>
        /// <param name="strContents"></param>
        /// <param name="strAttachment"></param>
        /// <param name="strManagerid"></param>
        /// <param name="strManagername"></param>
        /// <returns></returns>
        public transitinfo insMaintenancedetails(string appiouid, string strTitle, string strContents,
          string strAttachment, string strManagerid, string strManagername)
        {
            // Appends one entry, with managerdate stamped from DateTime.Now here rather than
            // supplied by the caller. strAttachment is stored exactly as given. A null argument is
            // not sent as DBNull, so execution fails and the method returns with strException set.
            trinfo = new transitinfo();
            // The connection is built outside the try, so configuration or Decryplssting errors
            // reach the caller unlogged.
            using (SqlConnection sqlCont = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlCmd = sqlCont.CreateCommand();
                sqlCmd.CommandType = CommandType.Text;
                sqlCmd.CommandText = "INSERT INTO cg_maintenancedetails (appiouid,title,contents,attachment,managerid,managername,managerdate) VALUES (@appiouid,@title,@contents,@attachment,@managerid,@managername,@managerdate)";
                sqlCmd.Parameters.AddWithValue("@appiouid", appiouid);
                sqlCmd.Parameters.AddWithValue("@title", strTitle);
                sqlCmd.Parameters.AddWithValue("@contents", strContents);
                sqlCmd.Parameters.AddWithValue("@attachment", strAttachment);
                sqlCmd.Parameters.AddWithValue("@managerid", strManagerid);
                sqlCmd.Parameters.AddWithValue("@managername", strManagername);
                sqlCmd.Parameters.AddWithValue("@managerdate", System.DateTime.Now);
                try
                {
                    // Open is inside the try, so connection failures follow the same logging path
                    // as SQL errors.
                    if (sqlCont.State == ConnectionState.Closed)
                        sqlCont.Open();
                    trinfo.rowsnum = sqlCmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_maintenancedetailsDAO.cs insMaintenancedetails", ex.Message);
                    trinfo.strException = "插入一行记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        #region//查询操作记录
        /// <summary>
        /// 查询操作记录
        /// </summary>
        /// <param name="strIouid"></param>
        /// <returns></returns>
        public datasetinfo selectMaintenancedetails(string strIouid)
        {
            // Returns all entries for an appiouid with the highest id first. managerdate comes
            // back as style-20 text (yyyy-mm-dd hh:mi:ss) rather than a datetime. No match yields
            // an empty table, not an error.
            dsinfo = new datasetinfo();
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlCmd = sqlCon.CreateCommand();
                sqlCmd.CommandText = @"select [id]
      ,[appiouid]
      ,[title]
      ,[contents]
      ,[attachment]
      ,[managerid]
      ,[managername]
      ,CONVERT(varchar(100),[managerdate],20) AS managerdate
from [cg_maintenancedetails] where appiouid=@appiouid ORDER BY id DESC";
                sqlCmd.Parameters.AddWithValue("@appiouid", strIouid);
                SqlDataAdapter sqlAdapter = new SqlDataAdapter();
                DataSet dsout = new DataSet();
                sqlAdapter.SelectCommand = sqlCmd;
                try
                {
                    sqlAdapter.Fill(dsout);
                    dsinfo.ds = dsout;
                    
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_maintenancedetailsDAO.cs selectMaintenancedetails", ex.Message);
                    dsinfo.strException = "按查按申请号查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按Id查询操作记录
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public datasetinfo selectMaintenancedetails_id(string strId)
        {
            // Fetches entries by id with all columns raw, so managerdate is a datetime here,
            // unlike in selectMaintenancedetails. strId is bound as a string parameter and
            // compared against id by the server.
            dsinfo = new datasetinfo();
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlCmd = sqlCon.CreateCommand();
                sqlCmd.CommandText = "select * from [cg_maintenancedetails] where id=@id";
                sqlCmd.Parameters.AddWithValue("@id", strId);
                SqlDataAdapter sqlAdapter = new SqlDataAdapter();
                DataSet dsout = new DataSet();
                sqlAdapter.SelectCommand = sqlCmd;
                try
                {
                    sqlAdapter.Fill(dsout);
                    dsinfo.ds = dsout;

                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_maintenancedetailsDAO.cs selectMaintenancedetails_id", ex.Message);
                    dsinfo.strException = "按Id号查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        #endregion

        #region//删除数据
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="Iouid"></param>
        /// <returns></returns>
        public transitinfo delMaintenancedetails(string Iouid)
        {
            // Deletes every entry carrying the given appiouid; rowscount is 0 if there were none.
            // The matching cg_maintenance row is not removed by this call.
            trinfo = new transitinfo();
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlCmd = sqlCon.CreateCommand();
                sqlCmd.CommandType = CommandType.Text;
                sqlCmd.CommandText = "DELETE cg_maintenancedetails where appiouid=@appiouid";
                sqlCmd.Parameters.AddWithValue("@appiouid", Iouid);
                try
                {
                    if (sqlCon.State == ConnectionState.Closed)
                        sqlCon.Open();
                    trinfo.rowscount = sqlCmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_maintenancedetailsDAO.cs delMaintenancedetails", ex.Message);
                    trinfo.strException = "删除异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion
    }
}
