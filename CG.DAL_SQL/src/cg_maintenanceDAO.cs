/*
 * Reads and writes rows of the cg_maintenance table, keyed by appiouid, through seven methods: one
 * insert, three lookups, one delete, one field update and one reassignment of managerid and
 * managername. The lookups select by manager and state, by manager and state before a cutoff date,
 * or by appiouid alone. Every method opens its own SqlConnection from the connection string named
 * lsstring after passing it through configstringDAO.Decryplssting, then runs one parameterized
 * statement. Errors raised while executing are logged through exlog.insexception with a method tag
 * and turned into a fixed strException message instead of being thrown. Callers must therefore
 * test strException before reading rowscount, rowsnum or ds.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using GARTATRO.Model;


namespace CG.DAL_SQL
{
    public class cg_maintenanceDAO
    {
        /// <summary>
        /// Result holder for the write methods. Each of them replaces it with a new transitinfo at
        /// entry, so an object returned by an earlier call is not changed by a later one.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Result holder for the three selectMaintenance overloads, replaced at each call. Its ds
        /// is assigned only after Fill succeeds.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Error logger. Each catch block passes it a tag naming the file and method, plus the
        /// exception message.
        /// </summary>
        GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();

        /// <summary>
        /// Supplies Decryplssting, which every method applies to the lsstring connection string
        /// before connecting.
        /// </summary>
        GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();

        #region//插入维保数据
        /// <summary>
        /// 插入维保数据
        /// </summary>
        /// <param name="appiouid"></param>
        /// <param name="title"></param>
        /// <param name="maintenancecom"></param>
        /// <param name="maintenanceenddate"></param>
        /// <param name="maintenancecontacts"></param>
        /// <param name="maintenancetel"></param>
        /// <param name="state"></param>
        /// <param name="strManagerid"></param>
        /// <param name="strManagername"></param>
        /// <returns></returns>
        public transitinfo insMaintenance(string appiouid,string title, string maintenancecom, DateTime maintenanceenddate, string maintenancecontacts, string maintenancetel,
             string state, string strManagerid, string strManagername)
        {
            // On success rowscount holds the affected-row count. On failure it keeps its default
            // value and strException is set.
            trinfo = new transitinfo();
            // The connection and command are built outside the try, so a missing lsstring entry or
            // an exception from Decryplssting reaches the caller instead of being logged. The
            // using block closes the connection on every path, including the early return in the
            // catch.
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlCmd = sqlCon.CreateCommand();
                sqlCmd.CommandType = CommandType.Text;
                // managerdate is not taken from the caller; it is stamped with the application
                // server's local time (DateTime.Now) at call time. title, managerid and
                // managername are written here, and updatemaintenance later leaves them unchanged.
                sqlCmd.CommandText = "INSERT INTO cg_maintenance (appiouid,title,maintenancecom,maintenanceenddate,maintenancecontacts,maintenancetel,state,managerid,managername,managerdate) VALUES (@appiouid,@title,@maintenancecom,@maintenanceenddate,@maintenancecontacts,@maintenancetel,@state,@managerid,@managername,@managerdate)";
                // AddWithValue infers the SQL type from the .NET value, so strings go as nvarchar
                // and the DateTime as datetime. A null string is not converted to DBNull, so it
                // makes ExecuteNonQuery fail into the catch below.
                sqlCmd.Parameters.AddWithValue("@appiouid", appiouid);
                sqlCmd.Parameters.AddWithValue("@title", title);
                sqlCmd.Parameters.AddWithValue("@maintenancecom", maintenancecom);
                sqlCmd.Parameters.AddWithValue("@maintenanceenddate", maintenanceenddate);
                sqlCmd.Parameters.AddWithValue("@maintenancecontacts", maintenancecontacts);
                sqlCmd.Parameters.AddWithValue("@maintenancetel", maintenancetel);
                sqlCmd.Parameters.AddWithValue("@state", state);
                sqlCmd.Parameters.AddWithValue("@managerid", strManagerid);
                sqlCmd.Parameters.AddWithValue("@managername", strManagername);
                sqlCmd.Parameters.AddWithValue("@managerdate", System.DateTime.Now);
                try
                {
                    // Open sits inside the try so that connection failures are logged and reported
                    // the same way as SQL errors.
                    if (sqlCon.State == ConnectionState.Closed)
                        sqlCon.Open();
                    // This method reports through rowscount, whereas updatemaintenance and
                    // UpdateManager fill rowsnum. Callers must read the matching field.
                    trinfo.rowscount = sqlCmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Only ex.Message is logged; the exception type and stack trace are not passed
                    // on.
                    exlog.insexception("cg_maintenanceDAO.cs insMaintenance", ex.Message);
                    // Callers see this fixed text, not the database error.
                    trinfo.strException = "插入维保信息记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        #region//查询维保数据
        /// <summary>
        /// 查询维保数据
        /// </summary>
        /// <param name="strManatger"></param>
        /// <returns></returns>
        public datasetinfo selectMaintenance(string strManatger, string state)
        {
            // Fill opens and closes the connection itself, so no explicit Open is needed here.
            // When no row matches, ds still holds one empty table.
            dsinfo = new datasetinfo();
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlCmd = sqlCon.CreateCommand();
                // maintenanceenddate comes back as text through CONVERT style 23 (yyyy-mm-dd).
                // managerdate is selected twice, raw and as style-20 text (yyyy-mm-dd hh:mi:ss)
                // under the same name. The adapter therefore gives the second copy a suffixed
                // column name such as managerdate1.
                sqlCmd.CommandText = @"select [id]
      ,[appiouid]
      ,[title]
      ,[maintenancecom]
      ,CONVERT(varchar(100),[maintenanceenddate],23) AS maintenanceenddate
      ,[maintenancecontacts]
      ,[maintenancetel]
      ,[state]
      ,[managerid]
      ,[managername]
      ,[managerdate]
  ,CONVERT(varchar(100),[managerdate],20) AS managerdate
from [cg_maintenance] where managerid=@managerid AND state=@state ORDER BY id";
                // strManatger is matched against managerid, and state is compared as an exact
                // string.
                sqlCmd.Parameters.AddWithValue("@managerid", strManatger);
                sqlCmd.Parameters.AddWithValue("@state", state);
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
                    exlog.insexception("cg_maintenanceDAO.cs selectMaintenance", ex.Message);
                    dsinfo.strException = "按条件查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询超期维保数据
        /// </summary>
        /// <param name="strManatger"></param>
        /// <returns></returns>
        public datasetinfo selectMaintenance(string strManatger, string state,DateTime strDate)
        {
            // This overload returns overdue rows: the same manager and state filter plus a strict
            // cutoff. A row whose maintenanceenddate equals strDate is left out; only earlier end
            // dates are returned. Unlike the two-argument overload, all columns come back raw,
            // with dates as datetime values rather than formatted text.
            dsinfo = new datasetinfo();
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlCmd = sqlCon.CreateCommand();
                sqlCmd.CommandText = "select * from [cg_maintenance] where managerid=@managerid AND state=@state AND maintenanceenddate<@strDate ORDER BY id";
                sqlCmd.Parameters.AddWithValue("@managerid", strManatger);
                sqlCmd.Parameters.AddWithValue("@state", state);
                sqlCmd.Parameters.AddWithValue("@strDate", strDate);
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
                    // This is the same log tag as the other two overloads, so log entries do not
                    // tell them apart.
                    exlog.insexception("cg_maintenanceDAO.cs selectMaintenance", ex.Message);
                    dsinfo.strException = "按条件查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询维保数据
        /// </summary>
        /// <param name="appiouid"></param>
        /// <returns></returns>
        public datasetinfo selectMaintenance(string appiouid)
        {
            // Looks up by appiouid alone, ignoring manager and state, and returns all columns raw.
            // Every row carrying that appiouid is returned.
            dsinfo = new datasetinfo();
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlCmd = sqlCon.CreateCommand();
                sqlCmd.CommandText = "select * from [cg_maintenance] where appiouid=@appiouid";
                sqlCmd.Parameters.AddWithValue("@appiouid", appiouid);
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
                    exlog.insexception("cg_maintenanceDAO.cs selectMaintenance", ex.Message);
                    dsinfo.strException = "按条件查询异常。";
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
        public transitinfo delMaintenance(string Iouid)
        {
            // Removes every cg_maintenance row with the given appiouid and puts the count in
            // rowscount. A count of 0 when nothing matched is not reported as an error. Rows in
            // cg_maintenancedetails with the same appiouid are not touched by this statement;
            // cg_maintenancedetailsDAO.delMaintenancedetails removes those.
            trinfo = new transitinfo();
            using (SqlConnection sqlCont = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlCmd = sqlCont.CreateCommand();
                sqlCmd.CommandType = CommandType.Text;
                sqlCmd.CommandText = "DELETE cg_maintenance where appiouid=@appiouid";
                sqlCmd.Parameters.AddWithValue("@appiouid", Iouid);
                try
                {
                    if (sqlCont.State == ConnectionState.Closed)
                        sqlCont.Open();
                    trinfo.rowscount = sqlCmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_maintenanceDAO.cs delMaintenance", ex.Message);
                    trinfo.strException = "删除异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        #region//按主键更新维保数据
        /// <summary>
        /// 按主键更新数据
        /// </summary>
        /// <param name="appiouid"></param>
        /// <param name="maintenancecom"></param>
        /// <param name="maintenanceenddate"></param>
        /// <param name="maintenancecontacts"></param>
        /// <param name="maintenancetel"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public transitinfo updatemaintenance(string appiouid, string maintenancecom, DateTime maintenanceenddate,
            string maintenancecontacts, string maintenancetel, string state
            )
        {
            // Overwrites the editable maintenance fields of every row with the given appiouid.
            // title, managerid, managername and managerdate keep their stored values, so
            // managerdate still reflects the insert time. The affected count goes to rowsnum and
            // is 0 when the appiouid is unknown.
            trinfo = new transitinfo();
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlCmd = sqlCon.CreateCommand();
                sqlCmd.CommandType = CommandType.Text;
                sqlCmd.CommandText = "UPDATE cg_maintenance SET maintenancecom=@maintenancecom,maintenanceenddate=@maintenanceenddate,maintenancecontacts=@maintenancecontacts,maintenancetel=@maintenancetel,state=@state where appiouid=@appiouid";
                sqlCmd.Parameters.AddWithValue("@maintenancecom", maintenancecom);
                sqlCmd.Parameters.AddWithValue("@maintenanceenddate", maintenanceenddate);
                sqlCmd.Parameters.AddWithValue("@maintenancecontacts", maintenancecontacts);
                sqlCmd.Parameters.AddWithValue("@maintenancetel", maintenancetel);
                sqlCmd.Parameters.AddWithValue("@state", state);
                sqlCmd.Parameters.AddWithValue("@appiouid", appiouid);
                try
                {
                    if (sqlCon.State == ConnectionState.Closed)
                        sqlCon.Open();
                    trinfo.rowsnum = sqlCmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_maintenanceDAO.cs updatemaintenance", ex.Message);
                    trinfo.strException = "更新维保数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        #region//修改处理人以及修改处理人姓名
        /// <summary>
        /// 修改处理人以及处理人姓名
        /// </summary>
        /// <param name="strIouid"></param>
        /// <param name="manager"></param>
        /// <param name="managername"></param>
        /// <returns></returns>
        public transitinfo UpdateManager(string strIouid, string manager,string managername)
        {
            // Reassigns every row with the given appiouid by setting only managerid and
            // managername. Because selectMaintenance filters on managerid, those rows afterwards
            // appear in the new manager's listing and no longer in the old one. managerdate is
            // left as it was.
            trinfo = new transitinfo();
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlCmd = sqlCon.CreateCommand();
                sqlCmd.CommandType = CommandType.Text;
                sqlCmd.CommandText = "UPDATE cg_maintenance SET managerid=@managerid,managername=@managername where appiouid=@appiouid";
                sqlCmd.Parameters.AddWithValue("@appiouid", strIouid);
                sqlCmd.Parameters.AddWithValue("@managerid", manager);
                sqlCmd.Parameters.AddWithValue("@managername", managername);
                try
                {
                    if (sqlCon.State == ConnectionState.Closed)
                        sqlCon.Open();
                    trinfo.rowsnum = sqlCmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_maintenanceDAO.cs UpdateManager", ex.Message);
                    trinfo.strException = "修改采购人异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion
    }
}
