/*
 * Records acceptance checks in the cg_pmcheck table and reads, updates and deletes them by row id
 * or by the appiouid key. The same key value is used as appiouid in cg_application and cg_pmcheck
 * and as conid in cg_contract and cg_pmlist. Because of that, Ins can stamp one state onto all
 * four tables in a single transaction, while InsBulu writes only the check row. Every method
 * builds its own SqlConnection from the decrypted connection string inside a using block. Caught
 * failures go through exlog and come back as an empty, zero or StrException result; a connection
 * opened outside a try can still throw to the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace CG.DAL_SQL
{
    public class CGPmCheckDAO
    {
        /// <summary>
        /// Shared result holder. Up, UpState and Del each assign a fresh TransitInfo before using
        /// it, so an object returned by one call is not changed by a later call.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Sink for caught exceptions. Each catch passes a tag naming the file and method, plus the
        /// exception message only.
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// Supplies the connection string through DecryptLsString, called once per method to build
        /// a new SqlConnection.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// Inserts a check row and, in the same transaction, sets State on the matching
        /// cg_application, cg_contract and cg_pmlist rows and writes ContractEndDate as the
        /// contract's enddate. Returns the new cg_pmcheck identity as a string, for example "42",
        /// or an empty string when a statement fails and all four changes are rolled back. Iouid is
        /// bound as appiouid for the check and application, and as conid for the contract and list.
        /// </summary>
        public string Ins(string Iouid, string ConName, string Attachment, string ProjectChange, decimal FinalPrice, DateTime CheckDate, string State, string ManagerId, string ManagerName, DateTime ContractEndDate)
        {
            string Subject = string.Empty;
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // SELECT SCOPE_IDENTITY after the insert returns the identity generated in this
                // batch, so the caller gets the new row's id without a second query.
                cmd.CommandText = @"INSERT INTO cg_pmcheck (
                    [appiouid]
                   ,[conname]
                   ,[attachment]
                   ,[projectchange]
                   ,[finalprice]
                   ,[checkdate]
                   ,[state]
                   ,[managerid]
                   ,[managername]
                   ,[managerdate]) VALUES (
                    @appiouid
                   ,@conname
                   ,@attachment
                   ,@projectchange
                   ,@finalprice
                   ,@checkdate
                   ,@state
                   ,@managerid
                   ,@managername
                   ,@managerdate); SELECT SCOPE_IDENTITY()";

                cmd.Parameters.AddWithValue("@appiouid", Iouid);
                cmd.Parameters.AddWithValue("@conname", ConName);
                cmd.Parameters.AddWithValue("@attachment", Attachment);
                cmd.Parameters.AddWithValue("@projectchange", ProjectChange);
                cmd.Parameters.AddWithValue("@finalprice", FinalPrice);
                cmd.Parameters.AddWithValue("@checkdate", CheckDate);
                cmd.Parameters.AddWithValue("@state", State);
                cmd.Parameters.AddWithValue("@managerid", ManagerId);
                cmd.Parameters.AddWithValue("@managername", ManagerName);
                // managerdate comes from the application server clock at call time, not from a
                // caller argument.
                cmd.Parameters.AddWithValue("@managerdate", DateTime.Now);

                // The three UPDATE commands are created on the same connection so they can join
                // the transaction started below. A key with no matching row updates zero rows
                // without raising an error, so the insert is still committed.
                SqlCommand cmd_app = myconn.CreateCommand();
                cmd_app.CommandType = CommandType.Text;
                cmd_app.CommandText = "UPDATE cg_application SET state=@state where appiouid=@appiouid";
                cmd_app.Parameters.AddWithValue("@appiouid", Iouid);
                cmd_app.Parameters.AddWithValue("@state", State);

                SqlCommand cmd_con = myconn.CreateCommand();
                cmd_con.CommandType = CommandType.Text;
                cmd_con.CommandText = "UPDATE cg_contract SET state=@state,enddate=@enddate where conid=@conid";
                cmd_con.Parameters.AddWithValue("@conid", Iouid);
                cmd_con.Parameters.AddWithValue("@state", State);
                cmd_con.Parameters.AddWithValue("@enddate", ContractEndDate);

                SqlCommand cmd_lis = myconn.CreateCommand();
                cmd_lis.CommandType = CommandType.Text;
                cmd_lis.CommandText = "UPDATE cg_pmlist SET state=@state where conid=@conid";
                cmd_lis.Parameters.AddWithValue("@conid", Iouid);
                cmd_lis.Parameters.AddWithValue("@state", State);

                // Open and BeginTransaction sit outside the try, so a connection failure reaches
                // the caller as an exception rather than as an empty result.
                if (myconn.State == ConnectionState.Closed)
                {
                    myconn.Open();
                }
                SqlTransaction tran = myconn.BeginTransaction();
                try
                {
                    // Every command must carry the transaction explicitly, because SqlClient
                    // refuses to execute a command without one on a connection that has a pending
                    // local transaction.
                    cmd.Transaction = tran;
                    cmd_app.Transaction = tran;
                    cmd_con.Transaction = tran;
                    cmd_lis.Transaction = tran;
                    // The insert runs first. If any later UPDATE throws, the rollback also removes
                    // the inserted check row.
                    object val = cmd.ExecuteScalar();
                    int count_app = cmd_app.ExecuteNonQuery();
                    int count_con = cmd_con.ExecuteNonQuery();
                    int count_lis = cmd_lis.ExecuteNonQuery();

                    // When SCOPE_IDENTITY is NULL, ExecuteScalar yields DBNull, whose ToString is
                    // empty, so the whitespace test leaves Subject empty.
                    if (val != null && !string.IsNullOrWhiteSpace(val.ToString()))
                    {
                        Subject = val.ToString();
                    }
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    // Rollback undoes all four statements. The error is only logged, and the
                    // method still returns normally with an empty Subject.
                    tran.Rollback();
                    exlog.InsException("CGPmCheckDAO.cs Ins", ex.Message);
                }
            }
            return Subject;
        }
        /// <summary>
        /// Inserts only the cg_pmcheck row and returns its identity as a string, or an empty string
        /// on failure. It uses no transaction, makes no change to cg_application, cg_contract or
        /// cg_pmlist, and takes no contract end date.
        /// </summary>
        public string InsBulu(string Iouid, string ConName, string Attachment, string ProjectChange, decimal FinalPrice, DateTime CheckDate, string State, string ManagerId, string ManagerName)
        {
            string Subject = string.Empty;
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"INSERT INTO cg_pmcheck (
                    [appiouid]
                   ,[conname]
                   ,[attachment]
                   ,[projectchange]
                   ,[finalprice]
                   ,[checkdate]
                   ,[state]
                   ,[managerid]
                   ,[managername]
                   ,[managerdate]) VALUES (
                    @appiouid
                   ,@conname
                   ,@attachment
                   ,@projectchange
                   ,@finalprice
                   ,@checkdate
                   ,@state
                   ,@managerid
                   ,@managername
                   ,@managerdate); SELECT SCOPE_IDENTITY()";

                cmd.Parameters.AddWithValue("@appiouid", Iouid);
                cmd.Parameters.AddWithValue("@conname", ConName);
                cmd.Parameters.AddWithValue("@attachment", Attachment);
                cmd.Parameters.AddWithValue("@projectchange", ProjectChange);
                cmd.Parameters.AddWithValue("@finalprice", FinalPrice);
                cmd.Parameters.AddWithValue("@checkdate", CheckDate);
                cmd.Parameters.AddWithValue("@state", State);
                cmd.Parameters.AddWithValue("@managerid", ManagerId);
                cmd.Parameters.AddWithValue("@managername", ManagerName);
                cmd.Parameters.AddWithValue("@managerdate", DateTime.Now);

                // The connection is opened outside the try, so an open failure propagates to the
                // caller.
                if (myconn.State == ConnectionState.Closed)
                {
                    myconn.Open();
                }
                try
                {
                    object val = cmd.ExecuteScalar();
                    if (val != null && !string.IsNullOrWhiteSpace(val.ToString()))
                    {
                        Subject = val.ToString();
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPmCheckDAO.cs Ins", ex.Message);
                }
            }
            return Subject;
        }

        /// <summary>
        /// Replaces the attachment of the check row whose id matches. SuccessRows is 0 when no row
        /// has that id. On failure, StrException carries a fixed message and SuccessRows is left
        /// unset.
        /// </summary>
        public TransitInfo Up(string Attachment, string Id)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE cg_pmcheck SET attachment=@attachment where id=@id";
                cmd.Parameters.AddWithValue("@attachment", Attachment);
                cmd.Parameters.AddWithValue("@id", Id);
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPmCheckDAO.cs Up", ex.Message);
                    trinfo.StrException = "修改异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        /// <summary>
        /// Changes state only in cg_pmcheck, for every row with the given appiouid, and leaves the
        /// other three tables untouched. SuccessRows reports how many rows changed.
        /// </summary>
        public TransitInfo UpState(string State, string Iouid)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE cg_pmcheck SET state=@state where appiouid=@appiouid";
                cmd.Parameters.AddWithValue("@state", State);
                cmd.Parameters.AddWithValue("@appiouid", Iouid);
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPmCheckDAO.cs UpState", ex.Message);
                    trinfo.StrException = "修改异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        /// <summary>
        /// Returns all check rows for one appiouid. checkdate is formatted with style 23 as
        /// yyyy-mm-dd and managerdate with style 20 as yyyy-mm-dd hh:mi:ss, so both come back as
        /// text. An unknown key gives a table with columns but no rows; a failure gives an empty
        /// DataTable with no columns.
        /// </summary>
        public DataTable SelecPmCheckIouid(string Iouid)
        {
            DataTable dt = new DataTable();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                cmd.CommandText = @"select [id]
                  ,[appiouid]
                  ,[conname]
                  ,[attachment]
                  ,[projectchange]
                  ,[finalprice]
                  ,CONVERT(varchar(100),[checkdate],23) AS checkdate 
                  ,[state]
                  ,[managerid]
                  ,[managername]
                  ,CONVERT(varchar(100),[managerdate],20) AS managerdate from [cg_pmcheck] where appiouid=@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", Iouid);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    // Fill opens and closes the connection itself, which is why no explicit Open
                    // appears here.
                    da.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPmCheckDAO.cs SelecPmCheckIouid", ex.Message);
                }
            }
            return dt;
        }
        /// <summary>
        /// Reads finalprice from the first check row for the key, and returns 0 when no row exists.
        /// </summary>
        public decimal GetFinalPrice(string Iouid)
        {
            decimal Final = new decimal();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                cmd.CommandText = "select [finalprice] from [cg_pmcheck] where appiouid=@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", Iouid);
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    object obj = cmd.ExecuteScalar();
                    // A NULL finalprice arrives as DBNull, which passes this check but makes
                    // Convert.ToDecimal throw. That exception is logged and the method returns 0
                    // as well.
                    if (obj != null)
                    {
                        Final = Convert.ToDecimal(obj);
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPmCheckDAO.cs GetFinalPrice", ex.Message);
                }
            }
            return Final;
        }
        /// <summary>
        /// Returns the state of the first matching check row. It returns an empty string when there
        /// is no row, when the column is NULL (DBNull converts to empty) or when the query fails.
        /// </summary>
        public string GetState(string Iouid)
        {
            string state = string.Empty;
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                cmd.CommandText = "select [state] from [cg_pmcheck] where appiouid=@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", Iouid);
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    object obj = cmd.ExecuteScalar();
                    if (obj != null)
                    {
                        state = obj.ToString();
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPmCheckDAO.cs GetState", ex.Message);
                }
            }
            return state;
        }

        /// <summary>
        /// Deletes every cg_pmcheck row for the key and nothing else, so state already written to
        /// the other tables by Ins stays as it is. SuccessRows gives the number of rows removed.
        /// </summary>
        public TransitInfo Del(string Iouid)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "DELETE cg_pmcheck where appiouid=@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", Iouid);
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPmCheckDAO.cs Del", ex.Message);
                    trinfo.StrException = "删除验收异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
    }
}
