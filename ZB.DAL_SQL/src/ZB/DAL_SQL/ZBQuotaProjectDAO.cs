/*
 * Reads and writes rows of the zb_quotaproject table in SQL Server, found either by identity id or
 * by the iouid string. Each public method opens its own connection from the string returned by
 * configstringDAO.DecryptLsString, runs one parameterised command, and disposes the connection
 * when it leaves. Write methods return a TransitInfo and year or iouid queries return a
 * DataSetInfo; on an exception they log the message through exlog and put a Chinese error text in
 * StrException rather than throwing. Ins yields the new identity, which GetIouId can map to the
 * iouid that Update, Del and SelectIouId use.
 */
using System;
using System.Linq;
using GARTATRO.Model;
using System.Data;
using System.Data.SqlClient;

namespace ZB.DAL_SQL
{
    public class ZBQuotaProjectDAO
    {
        /// <summary>
        /// Shared result holder; Ins, Update and Del replace it with a fresh TransitInfo at the
        /// start of each call, so no earlier status leaks into the next result.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Shared result holder that Select and SelectIouId likewise replace at the start of each
        /// call.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Failure sink: every catch block records a label naming this file and method plus the
        /// exception message here.
        /// </summary>
        private readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();
        //读取字符串配置
        private readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();
        /// <summary>
        /// 插入申请
        /// </summary>
        /// <returns>返回状态消息</returns>
        public TransitInfo Ins(string Years, string Iouid, string Title,decimal Money, string Note, string ManagerId, string Manager)
        {
            // A new object for each call keeps RowId and StrException from an earlier insert out
            // of this result.
            trinfo = new TransitInfo();
            // The using block disposes the connection on every path, including the early return
            // from the catch block below.
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand dcmd = sqlconn.CreateCommand();
                dcmd.CommandType = CommandType.Text;

                // The batch inserts the row and then selects SCOPE_IDENTITY(), so one
                // ExecuteScalar call both writes and returns the new id.
                dcmd.CommandText = @"INSERT INTO [zb_quotaproject] (                    
                    [years]
                   ,[iouid]
                   ,[title]
                   ,[money]                   
                   ,[note]
                   ,[managerid]
                   ,[manager]
                   ,[apptime]) VALUES (
                    @years
                   ,@iouid
                   ,@title
                   ,@money
                   ,@note
                   ,@managerid
                   ,@manager
                   ,@apptime); SELECT SCOPE_IDENTITY()";
                // Years is passed as a string, so SQL Server converts it to the column's type.
                dcmd.Parameters.AddWithValue("@years", (Object)Years);
                dcmd.Parameters.AddWithValue("@iouid", (Object)Iouid);
                dcmd.Parameters.AddWithValue("@title", (Object)Title);
                dcmd.Parameters.AddWithValue("@money", (Object)Money);              
                dcmd.Parameters.AddWithValue("@note", (Object)Note);
                dcmd.Parameters.AddWithValue("@managerid", (Object)ManagerId);
                dcmd.Parameters.AddWithValue("@manager", (Object)Manager);
                // The application time is taken from the web server's local clock, not from the
                // database.
                dcmd.Parameters.AddWithValue("@apptime", (Object)DateTime.Now);

                try
                {
                    // The connection is new in this block, so it is always closed here and gets
                    // opened.
                    if (sqlconn.State == ConnectionState.Closed) sqlconn.Open();

                    object result = dcmd.ExecuteScalar();
                    // SCOPE_IDENTITY comes back as a decimal, so an identity of 42 becomes RowId
                    // "42".
                    if (result != null) trinfo.RowId = result.ToString();
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBQuotaProjectDAO.cs Ins", ex.Message);
                    // Callers detect failure through StrException; RowId is left unset in this
                    // case.
                    trinfo.StrException = "插入指标项目异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 取流水号
        /// </summary>
        /// <param name="Id">标识列号</param>
        /// <returns>流水号</returns>
        public string GetIouId(string Id)
        {
            // Empty is returned when no row has that id or when the query fails.
            string IouId = string.Empty;

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand dcmd = sqlconn.CreateCommand();
                dcmd.CommandType = CommandType.Text;
                // Looks up the iouid by identity id, for example the RowId that Ins returned.
                dcmd.CommandText = @"SELECT iouid FROM zb_quotaproject where id=@id";

                dcmd.Parameters.AddWithValue("@id", (Object)Id);
                try
                {
                    if (sqlconn.State == ConnectionState.Closed) sqlconn.Open();
                    object result = dcmd.ExecuteScalar();
                    // ExecuteScalar reads only the first column of the first row, so a missing id
                    // leaves IouId empty.
                    if (result != null) IouId = result.ToString();
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBQuotaProjectDAO.cs GetIouId", ex.Message);
                }
            }
            return IouId;
        }

        /// <summary>
        /// 修改指标项目
        /// </summary>
        /// <returns>返回状态消息</returns>
        public TransitInfo Update( string IouId, string Title, decimal Money, string Note)
        {
            // Reset so that SuccessRows and StrException describe only this update.
            trinfo = new TransitInfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand dcmd = sqlconn.CreateCommand();
                dcmd.CommandType = CommandType.Text;

                // Title, money and note are overwritten for every row whose iouid matches; years,
                // manager and apptime are not changed.
                dcmd.CommandText = @"UPDATE zb_quotaproject SET 
                    [title] = @title
                  ,[money] =@money
                  ,[note] = @note
                    where iouid=@iouid";
                dcmd.Parameters.AddWithValue("@iouid", (Object)IouId);
                dcmd.Parameters.AddWithValue("@title", (Object)Title);
                dcmd.Parameters.AddWithValue("@money", (Object)Money);
                dcmd.Parameters.AddWithValue("@note", (Object)Note);               

                try
                {
                    if (sqlconn.State == ConnectionState.Closed) sqlconn.Open();

                    // Holds the number of matched rows, so 0 means no row had that iouid.
                    trinfo.SuccessRows = dcmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBQuotaProjectDAO.cs UPDATE", ex.Message);
                    // On failure SuccessRows is not set here, so callers should check StrException
                    // first.
                    trinfo.StrException = "修改指标项目异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 删除行
        /// </summary>
        /// <param name="IouId">流水号</param>
        /// <returns>状态对象</returns>
        public TransitInfo Del(string IouId)
        {
            // Reset so that the result reflects only this delete.
            trinfo = new TransitInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand dcmd = sqlconn.CreateCommand();
                dcmd.CommandType = CommandType.Text;
                // Deletes every row with this iouid, not a single row chosen by identity.
                dcmd.CommandText = @"DELETE FROM zb_quotaproject where iouid=@iouid";

                dcmd.Parameters.AddWithValue("@iouid", (Object)IouId);
                try
                {
                    if (sqlconn.State == ConnectionState.Closed) sqlconn.Open();

                    // 0 means nothing matched; a value above 1 means several rows shared the
                    // iouid.
                    trinfo.SuccessRows = dcmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBQuotaProjectDAO.cs Del", ex.Message);
                    trinfo.StrException = "删除指标项目异常。";
                    return trinfo;
                }

            }
            return trinfo;
        }


        public string[] GetYears()
        {
            // Stays null if the fill or the conversion throws, and is replaced by an empty array
            // at the end.
            string[] years = null;
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand dcmd = sqlconn.CreateCommand();
                dcmd.CommandType = CommandType.Text;
                // DISTINCT with ORDER BY gives each year once in ascending order, for example rows
                // for 2023, 2024 and 2023 yield 2023 and 2024.
                dcmd.CommandText = @"select distinct years from [zb_quotaproject]  Order by years";
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = dcmd;
                DataSet dsa = new DataSet();
                try
                {
                    // Fill opens and closes the connection itself, so no explicit Open is needed.
                    sda.Fill(dsa);
                    // The years column is read as int; if a value is null or of another type, the
                    // cast throws and the catch below handles it.
                    years = dsa.Tables[0].AsEnumerable().Select(d => d.Field<int>("years").ToString()).ToArray<string>();
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBQuotaProjectDAO.cs GetYears", ex.Message);
                }
            }
            // Callers always get an array, so a failed or empty query gives zero elements instead
            // of null.
            if (years == null) years = new string[] { };
            return years;
        }

        /// <summary>
        /// 按年度查询
        /// </summary>
        /// <param name="Years">年度</param>
        /// <returns>数据集对象</returns>
        public DataSetInfo Select(string Years)
        {
            // A fresh DataSetInfo, so Ds is only set by a successful fill.
            dsinfo = new DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand dcmd = sqlconn.CreateCommand();
                dcmd.CommandType = CommandType.Text;
                // Sorted by id descending, so the most recently inserted rows come first.
                dcmd.CommandText = @"select * from [zb_quotaproject] WHERE years=@years Order by id desc";

                dcmd.Parameters.AddWithValue("@years", (Object)Years);

                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = dcmd;
                DataSet dsa = new DataSet();
                try
                {
                    sda.Fill(dsa);
                    // An unknown year still gives a DataSet with one empty table, not an error.
                    dsinfo.Ds = dsa;
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBQuotaProjectDAO.cs Select", ex.Message);
                    // On failure Ds is not assigned here, so callers should read StrException
                    // before using Ds.
                    dsinfo.StrException = "查询资金项目异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// 按流水号查询
        /// </summary>
        /// <param name="IouId">流水号</param>
        /// <returns>数据集对象</returns>
        public DataSetInfo SelectIouId(string IouId)
        {
            // Reset so that Ds and StrException come only from this lookup.
            dsinfo = new DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand dcmd = sqlconn.CreateCommand();
                dcmd.CommandType = CommandType.Text;
                // Returns every row with this iouid, so duplicates all appear in the table.
                dcmd.CommandText = @"select * from [zb_quotaproject] WHERE iouid=@iouid";

                dcmd.Parameters.AddWithValue("@iouid", (Object)IouId);

                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = dcmd;
                DataSet dsa = new DataSet();
                try
                {
                    sda.Fill(dsa);
                    // A missing iouid yields an empty table rather than an error.
                    dsinfo.Ds = dsa;
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBQuotaProjectDAO.cs SelectIouId", ex.Message);
                    dsinfo.StrException = "查询资金项目异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        // 查询项目表最大流水号数据
        public string GetIouid()
        {
            // Empty is returned when no row has a non-empty iouid or when the query fails.
            string IouId = "";

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand dcmd = sqlconn.CreateCommand();
                dcmd.CommandType = CommandType.Text;
                // Rows with an empty iouid are skipped, and the highest id wins, so this returns
                // the iouid of the newest row that has one.
                dcmd.CommandText = @"select Top 1 iouid,id from [zb_quotaproject] where iouid !='' order by id desc";

                try
                {
                    if (sqlconn.State == ConnectionState.Closed) sqlconn.Open();
                    // ExecuteScalar takes only the first column, iouid; the id column serves only
                    // for ordering.
                    object result = dcmd.ExecuteScalar();
                    if (result != null) IouId = result.ToString();
                }
                catch (Exception ex)
                {
                    // The failure is only logged, so callers see the same empty string as for a
                    // table with no iouid.
                    exlog.InsException("ZBQuotaProjectDAO.cs GetIouid", ex.Message);
                }
            }
            return IouId;
        }
    }
}
