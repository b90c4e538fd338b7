/*
 * Reads and writes rows of the dev_class table, where each row belongs to a project through
 * projectid and is placed within that project by xuhao. Every method opens its own SqlConnection
 * from the string returned by LSConfigStringDAO.DecryptLsString and runs one parameterized
 * command. Errors do not reach the caller as exceptions from inside the try blocks. Each one is
 * logged through LSExceptionDAO.InsException with a method tag and the exception message. Ins then
 * returns an empty id, the update and delete methods return a TransitInfo with StrException set,
 * and the queries return a DataSetInfo with StrException set. Insert returns the new identity as a
 * string, so a caller can act on the new row right away.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace DEV.DAL_SQL
{
    public class DevClassDAO
    {
        /// <summary>
        /// Supplies the connection string, decrypted each time a method builds a new connection.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// Every write method assigns a fresh TransitInfo here before running, so the object
        /// returned carries only that call's row count and error text.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// The query methods reset this the same way, so a returned DataSetInfo never holds a
        /// DataSet or message from an earlier call.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Receives the method tag and exception message from every catch block in this class.
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();

        /// <summary>
        /// 插入方法
        /// </summary>
        /// <param name="ProjectId"></param>
        /// <param name="Xuhao"></param>
        /// <param name="ClassName"></param>
        /// <param name="ClassFunction"></param>
        /// <param name="ClassInput"></param>
        /// <param name="ClassOutputType"></param>
        /// <param name="ClassOutput"></param>
        /// <param name="Err"></param>
        /// <returns></returns>
        public string Ins(string ProjectId, int Xuhao, string ClassName, string ClassFunction, string ClassInput,
            string ClassOutputType, string ClassOutput, string Err)
        {
            // Stays empty when the insert throws or no identity comes back, so callers can treat
            // an empty string as failure.
            string id = string.Empty;

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // The batch inserts and then selects SCOPE_IDENTITY(), so one ExecuteScalar round
                // trip returns the identity created by this insert in this scope, not one produced
                // elsewhere such as by a trigger.
                cmd.CommandText = @"INSERT INTO dev_class (
                   [projectid]
                   ,[xuhao]
                   ,[classname]
                   ,[classfunction]
                   ,[classinput]
                   ,[classoutputtype]
                   ,[classoutput]
                   ,[err]) 
                    VALUES (
                    @projectid
                   ,@xuhao
                   ,@classname
                   ,@classfunction
                   ,@classinput
                   ,@classoutputtype
                   ,@classoutput
                   ,@err);
                    SELECT SCOPE_IDENTITY()";
                cmd.Parameters.AddWithValue("@projectid", ProjectId);
                cmd.Parameters.AddWithValue("@xuhao", Xuhao);
                cmd.Parameters.AddWithValue("@classname", ClassName);
                cmd.Parameters.AddWithValue("@classfunction", ClassFunction);
                cmd.Parameters.AddWithValue("@classinput", ClassInput);
                cmd.Parameters.AddWithValue("@classoutputtype", ClassOutputType);
                cmd.Parameters.AddWithValue("@classoutput", ClassOutput);
                cmd.Parameters.AddWithValue("@err", Err);

                try
                {
                    // The connection is opened inside the try, so a failure to connect is logged
                    // and the method still returns an empty id instead of throwing.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    object obj = cmd.ExecuteScalar();
                    if (obj != null && obj != DBNull.Value)
                    {
                        // SCOPE_IDENTITY() comes back as a decimal, so it is converted to int
                        // before formatting; for example 42M becomes "42".
                        id = Convert.ToInt32(obj).ToString();
                    }
                }
                catch (Exception ex) { exlog.InsException("DevClassDAO.cs Ins", ex.Message); }
            }

            return id;
        }
        /// <summary>
        /// 修改信息
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="ClassName"></param>
        /// <param name="ClassFunction"></param>
        /// <param name="ClassInput"></param>
        /// <param name="ClassOutputType"></param>
        /// <param name="ClassOutput"></param>
        /// <param name="Err"></param>
        /// <returns></returns>
        public TransitInfo Up(string Id, string ClassName, string ClassFunction, string ClassInput,
            string ClassOutputType, string ClassOutput, string Err)
        {
            // Only the descriptive columns are written below; projectid and xuhao keep their
            // values, and order is changed through the Up(int, string) overload.
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = @"UPDATE dev_class SET 
                    [classname]=@classname
                   ,[classfunction]=@classfunction
                   ,[classinput]=@classinput
                   ,[classoutputtype]=@classoutputtype
                   ,[classoutput]=@classoutput
                   ,[err]=@err
                    WHERE id=@id ";
                cmd.Parameters.AddWithValue("@id", Id);
                cmd.Parameters.AddWithValue("@classname", ClassName);
                cmd.Parameters.AddWithValue("@classfunction", ClassFunction);
                cmd.Parameters.AddWithValue("@classinput", ClassInput);
                cmd.Parameters.AddWithValue("@classoutputtype", ClassOutputType);
                cmd.Parameters.AddWithValue("@classoutput", ClassOutput);
                cmd.Parameters.AddWithValue("@err", Err);
                // Open runs before the try, so a connection failure here propagates to the caller
                // rather than being logged and turned into StrException.
                if (conn.State == ConnectionState.Closed) { conn.Open(); }
                try
                {
                    // Holds the number of rows changed: 1 for an existing id, 0 when no row has
                    // that id.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex) { exlog.InsException("DevClassDAO.ds Up", ex.Message); trinfo.StrException = "修改内容异常。"; }

            }

            return trinfo;
        }
        /// <summary>
        /// 查询所有信息
        /// </summary>
        /// <param name="ProjectId"></param>
        /// <returns></returns>
        public DataSetInfo SelectList(string ProjectId)
        {
            dsinfo = new DataSetInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Sorting by xuhao returns the project's classes in their stored display order.
                cmd.CommandText = "select * from [dev_class] where [projectid]= @projectid Order by xuhao";
                cmd.Parameters.AddWithValue("@projectid", ProjectId);
                // SqlDataAdapter.Fill opens a closed connection itself and closes it again, so no
                // explicit Open is needed in the query methods.
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = cmd };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    // Ds is set only after a successful Fill; on failure only StrException is
                    // filled in.
                    dsinfo.Ds = ds;
                }
                catch (Exception ex) { exlog.InsException("DevClassDAO.cs SelectList", ex.Message); dsinfo.StrException = "查询列表异常。"; }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询单个信息
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public DataSetInfo Select(string Id)
        {
            dsinfo = new DataSetInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Matches on the identity column, so the first table of the DataSet has zero or
                // one row.
                cmd.CommandText = "select * from [dev_class] where id =@id ";
                cmd.Parameters.AddWithValue("@id", Id);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = cmd };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex) { exlog.InsException("DevClassDAO.cs Select", ex.Message); dsinfo.StrException = "查询内容异常。"; }
            }
            return dsinfo;
        }
        /// <summary>
        /// 修改排序
        /// </summary>
        /// <param name="Xuhao"></param>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TransitInfo Up(int Xuhao, string Id)
        {
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Changes only the sort position of one class; the Up overloads are told apart by
                // their parameter types.
                cmd.CommandText = "UPDATE dev_class SET xuhao=@xuhao WHERE id=@id ";
                cmd.Parameters.AddWithValue("@xuhao", Xuhao);
                cmd.Parameters.AddWithValue("@id", Id);
                // As in the other Up overload, a failure to open here is thrown to the caller, not
                // logged.
                if (conn.State == ConnectionState.Closed) { conn.Open(); }
                try
                {
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex) { exlog.InsException("DevClassDAO.cs UpXuhao", ex.Message); trinfo.StrException = "修改排序异常。"; }

            }

            return trinfo;
        }
        /// <summary>
        /// 删除方法
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TransitInfo DelId(string Id)
        {
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // DELETE without FROM is valid T-SQL; SuccessRows is 0 when the id does not exist.
                cmd.CommandText = "DELETE dev_class WHERE id=@id";
                cmd.Parameters.AddWithValue("@id", Id);
                if (conn.State == ConnectionState.Closed) { conn.Open(); }
                try
                {
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex) { exlog.InsException("CmsContent.ds DelId", ex.Message); trinfo.StrException = "删除异常。"; }

            }

            return trinfo;
        }

    }
}
