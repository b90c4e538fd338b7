/*
 * Reads and writes rows of the cg_applist table, which holds the line items of a purchase
 * application keyed by appid. Each method opens its own SqlConnection and runs one parameterized
 * statement: an insert, a select by appid, a delete by id or by appid, or an update of the fact
 * columns. The connection string comes from the "lsstring" configuration entry after it passes
 * through configstringDAO.Decryplssting. Failures are not thrown to the caller. They are logged
 * through exlog.insexception and reported by setting strException on the returned transitinfo or
 * datasetinfo.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
namespace CG.DAL_SQL
{
    public class cg_applistDAO
    {
        /// <summary>
        /// dsinfo and trinfo are instance fields shared by all methods. Each method assigns a new
        /// object to the field before doing any work and returns that object, so a result already
        /// handed to a caller is not modified by a later call.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        ls_exception exlog = new ls_exception();
        /// <summary>
        /// Used only to process the configured connection string before each SqlConnection is
        /// built.
        /// </summary>
        ls_configstring configstringDAO = new ls_configstring();

        /// <summary>
        /// Inserts one line item and returns a transitinfo. On success rowsnum holds the
        /// ExecuteNonQuery count, normally 1. On failure strException is set and rowsnum is left
        /// unset.
        /// </summary>
        public transitinfo insapplist(string appid, string project, double number, double price, string unit, double total, string user)
        {
            trinfo = new transitinfo();
          
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;

                // Column names are bracketed because USER is a reserved word in T-SQL. The id
                // column is not inserted, so its value comes from the table.
                cmd.CommandText = @"INSERT INTO cg_applist
                    ([appid]
                   ,[project]
                   ,[number]
                   ,[price]
                   ,[unit]
                   ,[total]
                   ,[user]) VALUES
                   (@appid
                   ,@project
                   ,@number
                   ,@price
                   ,@unit
                   ,@total
                   ,@user)";
                   
                cmd.Parameters.AddWithValue("@appid", appid);
                cmd.Parameters.AddWithValue("@project", project);
                // AddWithValue infers the SQL type from the CLR type, so the double arguments go
                // out as float and the strings as nvarchar.
                cmd.Parameters.AddWithValue("@number", number);
                cmd.Parameters.AddWithValue("@price", price);
                cmd.Parameters.AddWithValue("@unit", unit);
                cmd.Parameters.AddWithValue("@total", total);
                cmd.Parameters.AddWithValue("@user", user); 

                try
                {
                    // The connection is newly created inside the using block, so it is always
                    // closed at this point and is opened here.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (System.Exception ex)
                {
                   
                    // The exception message is logged with the file and method name, and the
                    // caller gets only a fixed message in strException.
                    exlog.insexception("cg_applistDAO.cs insapplist", ex.Message);
                    trinfo.strException = "添加采购申请明细异常。";
                    return trinfo;
                }
             }
            return trinfo;
        }

        /// <summary>
        /// Returns every cg_applist row whose appid equals the argument, in one table of dsinfo.ds.
        /// No match gives an empty table, not an error. The ORDER BY is absent, so row order is not
        /// guaranteed.
        /// </summary>
        public datasetinfo selectApplist(string appid)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [cg_applist] where appid=@appid";
                cmd.Parameters.AddWithValue("@appid", appid);

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet dset = new DataSet();
                da.SelectCommand = cmd;

                try
                {
                    // The connection is never opened explicitly here because SqlDataAdapter.Fill
                    // opens a closed connection itself and closes it again afterwards.
                    da.Fill(dset);
                    dsinfo.ds = dset;

                }
                catch (System.Exception ex)
                {
                    
                    exlog.insexception("cg_applistDAO.cs selectApplist", ex.Message);
                    dsinfo.strException = "查询采购申请明细异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Deletes the single row whose id matches strId. The string is sent as nvarchar and
        /// converted by SQL Server, so a non-numeric id against a numeric column fails and lands in
        /// the catch block. An unmatched id gives rowsnum 0.
        /// </summary>
        public transitinfo delapplist(string strId)
        {
            trinfo = new transitinfo();
           
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // DELETE without FROM is valid T-SQL shorthand for DELETE FROM.
                cmd.CommandText = "DELETE cg_applist where id=@id";
                cmd.Parameters.AddWithValue("@id", strId);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (System.Exception ex)
                {
                    
                    // This catch block does not return early, but it reaches the same return
                    // below, so the result is the same as in the other methods.
                    exlog.insexception("cg_applistDAO.cs delapplist", ex.Message);
                    trinfo.strException = "删除异常。";
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Deletes every line item of one application by matching appid against Iouid. For an
        /// application with three lines, rowsnum is 3.
        /// </summary>
        public transitinfo delApplistIouid(string Iouid)
        {
            trinfo = new transitinfo();
            
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "DELETE cg_applist where appid=@appid";
                cmd.Parameters.AddWithValue("@appid", Iouid);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (System.Exception ex)
                {
                    
                    exlog.insexception("cg_applistDAO.cs delApplistIouid", ex.Message);
                    trinfo.strException = "删除采购清单异常。";
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Records the actual purchase for one line item, identified by id, in the fact columns and
        /// the state column. The original requested columns written by insapplist are left
        /// unchanged.
        /// </summary>
        public transitinfo updatefact(string strId,string factproject, double factnumber, double factprice, string factunit, double facttotal, string state)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"UPDATE cg_applist SET 
                   [factproject] = @factproject
                  ,[factnumber] = @factnumber
                  ,[factprice] = @factprice
                  ,[factunit] = @factunit
                  ,[facttotal] = @facttotal
                  ,[state] = @state
                  ,[factdatetime] = @factdatetime   
                    where [id]=@id";

                cmd.Parameters.AddWithValue("@factproject", factproject);
                cmd.Parameters.AddWithValue("@factnumber", factnumber);
                cmd.Parameters.AddWithValue("@factprice", factprice);
                cmd.Parameters.AddWithValue("@factunit", factunit);
                cmd.Parameters.AddWithValue("@facttotal", facttotal);
                cmd.Parameters.AddWithValue("@state", state);
                // The timestamp is taken from the application server's local clock at call time,
                // not from the database server.
                cmd.Parameters.AddWithValue("@factdatetime", DateTime.Now);
                cmd.Parameters.AddWithValue("@id", strId);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // This method reports its count in rowscount, while the insert and delete
                    // methods of this class use rowsnum, so callers must read the matching field.
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (System.Exception ex)
                {
                    
                    exlog.insexception("cg_applistDAO.cs updatefact", ex.Message);
                    trinfo.strException = "更新实际采购清单异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

    }
}
