/*
 * Creates the SQL Server tables of the zb data set, with one fixed CREATE TABLE statement for each
 * public method. Each method gets a connection string from LSConfigStringDAO.DecryptLsString and
 * opens its own connection. It then runs its statement, and the using block closes the connection.
 * Failures inside the try are logged through LSExceptionDAO and reported in the returned
 * TransitInfo, not rethrown. The methods share only the trinfo field and can be called in any
 * order. They are not wrapped in one transaction, so tables created before a failure stay in
 * place.
 */
using System;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
using System.Data.SqlClient;

namespace ZB.DAL_SQL
{
    /// <summary>
    /// 对LINEZB的数据库表进行初始创建和维护。
    /// </summary>
    public class ZBInstallDAO
    {
        /// <summary>
        /// Receives a source tag and the exception message for each failure caught by the create
        /// methods. Only ex.Message is passed, so the stack trace is not recorded.
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// Supplies the connection string. Each method calls DecryptLsString anew, once for each
        /// connection it opens.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// Result holder shared by all methods. Each method replaces it with a new TransitInfo at
        /// its start and returns that instance, so later calls do not change an object returned by
        /// an earlier call.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();

        /// <summary>
        /// 创建预算单位表。
        /// </summary>
        /// <returns>
        /// 创建结果简易汇报。
        /// </returns>
        public TransitInfo CreateTableAgency()
        {
            // A fresh TransitInfo keeps a StrException set by an earlier failed call out of this
            // result.
            trinfo = new TransitInfo();
            // DecryptLsString and the SqlConnection constructor run outside the try. An exception
            // from either of them, such as one for a malformed connection string, reaches the
            // caller without being logged. The using block disposes the connection on every return
            // path below.
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // The \r\n\t pieces only lay out the SQL text, and each column piece but the last
                // must end with a comma. IDENTITY(1,1) numbers rows from 1 in steps of 1, so three
                // inserts get ids 1, 2 and 3. Here name may be NULL while code may not.
                command.CommandText = "CREATE TABLE [zb_agency](\r\n\t" +
                                                "[id] [int] IDENTITY(1,1) NOT NULL,\r\n\t" +
                                                "[code] [nvarchar](50) NOT NULL,\r\n\t" +
                                                "[name] [nvarchar](100) NULL) ";
                try
                {
                    // A newly constructed connection is Closed, so Open runs on this path. The
                    // check keeps Open from being called on a connection that is already open.
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // CREATE TABLE throws a SqlException when zb_agency already exists. A second
                    // call therefore ends in the catch block and leaves the existing table as it
                    // is. The row count that ExecuteNonQuery returns is not used, and success
                    // means only that nothing was thrown.
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The fixed tag names the file and method, so each log entry can be traced to
                    // the table that failed.
                    exlog.InsException("ZBInstallDAO.cs CreateTableAgency", ex.Message);
                    // StrException is set only on failure, and the success path leaves the fresh
                    // TransitInfo untouched. Callers tell the two outcomes apart by this field.
                    trinfo.StrException = "创建预算单位表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }


        /// <summary>
        /// 创建预算单位审核人表。
        /// </summary>
        /// <returns>
        /// 创建结果简易汇报。
        /// </returns>
        public TransitInfo CreateTableAgencyChecker()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // Every column of this table is NOT NULL, so each row needs staffid, staffname,
                // agencycode and role. The \r\n without \t before role changes only whitespace in
                // the statement.
                command.CommandText = "CREATE TABLE [zb_agencychecker](\r\n\t" +
                                                "[id] [int] IDENTITY(1,1) NOT NULL,\r\n\t" +
                                                "[staffid] [nvarchar](50) NOT NULL,\r\n\t" +
                                                "[staffname] [nvarchar](50) NOT NULL,\r\n\t" +
                                                "[agencycode] [nvarchar](50) NOT NULL,\r\n" +
                                                "[role] [nvarchar](50) NOT NULL) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Failure takes the same path as in CreateTableAgency: log first, then set the
                    // message, then return. Only the tag and the message text differ.
                    exlog.InsException("ZBInstallDAO.cs CreateTableAgencyChecker", ex.Message);
                    trinfo.StrException = "创建预算单位审核表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }


        /// <summary>
        /// 创建支付方式表。
        /// </summary>
        /// <returns>
        /// 创建结果简易汇报。
        /// </returns>
        public TransitInfo CreateTableDisburseType()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // Same layout as zb_agency except that name is NOT NULL, so inserts must supply
                // both code and name.
                command.CommandText = "CREATE TABLE [zb_disbursetype](\r\n\t" +
                                                "[id] [int] IDENTITY(1,1) NOT NULL,\r\n\t" +
                                                "[code] [nvarchar](50) NOT NULL,\r\n\t" +
                                                "[name] [nvarchar](100) NOT NULL) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    command.ExecuteNonQuery();
                    // Returning inside the try gives the same result as returning after it.
                    // Success returns the unchanged TransitInfo, and the connection is disposed
                    // either way.
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBInstallDAO.cs CreateTableDisburseType", ex.Message);
                    trinfo.StrException = "创建支付方式表异常。";
                    // A repeated install takes this path, because the table already exists.
                    return trinfo;
                }
            }
        }


        /// <summary>
        /// 创建经济分类表。
        /// </summary>
        /// <returns>
        /// 创建结果简易汇报。
        /// </returns>
        public TransitInfo CreateTableEconomicCategory()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // Same three-column shape as zb_disbursetype: an identity id plus a required code
                // and name.
                command.CommandText = "CREATE TABLE [zb_economiccategory](\r\n\t" +
                                                    "[id] [int] IDENTITY(1,1) NOT NULL,\r\n\t" +
                                                    "[code] [nvarchar](50) NOT NULL,\r\n\t" +
                                                    "[name] [nvarchar](100) NOT NULL) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // As in the other methods, a failure here is caught below, logged under this
                    // method's tag and reported with its own message.
                    command.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBInstallDAO.cs CreateTableEconomicCategory", ex.Message);
                    trinfo.StrException = "创建经济分类表异常。";
                    return trinfo;
                }
            }
        }


        /// <summary>
        /// 创建功能分类表。
        /// </summary>
        /// <returns>
        /// 创建结果简易汇报。
        /// </returns>
        public TransitInfo CreateTableFunctionalCategory()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // Same three-column shape as zb_economiccategory, with code and name both
                // required.
                command.CommandText = "CREATE TABLE [zb_functionalcategory](\r\n\t" +
                                                    "[id] [int] IDENTITY(1,1) NOT NULL,\r\n\t" +
                                                    "[code] [nvarchar](50) NOT NULL,\r\n\t" +
                                                    "[name] [nvarchar](100) NOT NULL) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    command.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBInstallDAO.cs CreateTableFunctionalCategory", ex.Message);
                    trinfo.StrException = "创建功能分类表异常。";
                    return trinfo;
                }
            }
        }


        /// <summary>
        /// 创建资金性质表。
        /// </summary>
        /// <returns>
        /// 创建结果简易汇报。
        /// </returns>
        public TransitInfo CreateTableFundCategory()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // Same three-column shape as the other category tables, with code and name both
                // required.
                command.CommandText = "CREATE TABLE [zb_fundcategory](\r\n\t" +
                                                    "[id] [int] IDENTITY(1,1) NOT NULL,\r\n\t" +
                                                    "[code] [nvarchar](50) NOT NULL,\r\n\t" +
                                                    "[name] [nvarchar](100) NOT NULL) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    command.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBInstallDAO.cs CreateTableFundCategory", ex.Message);
                    trinfo.StrException = "创建资金性质表异常。";
                    return trinfo;
                }
            }
        }

        /// <summary>
        /// 创建指标分配明细表。
        /// </summary>
        /// <returns>
        /// 创建结果简易汇报。
        /// </returns>
        public TransitInfo CreateTableQuota()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // Each row needs years, iouid, agencycode, agency and money, and the remaining
                // columns may be NULL. The four columns ending in code are plain nvarchar(50)
                // values. Their names match the disburse-type and category tables created above,
                // but the statement declares no foreign keys, so the database does not check them
                // against those tables. money and remain are float, SQL Server's approximate
                // floating-point type.
                command.CommandText = "CREATE TABLE [zb_quota](\r\n\t" +
                                                "[id] [int] IDENTITY(1,1) NOT NULL,\r\n\t" +
                                                "[years] [int] NOT NULL,\r\n\t" +
                                                "[iouid] [nvarchar](50) NOT NULL,\r\n\t" +
                                                "[agencycode] [nvarchar](50) NOT NULL,\r\n" +
                                                "[agency] [nvarchar](50) NOT NULL,\r\n\t" +
                                                "[money] [float] NOT NULL,\r\n\t" +
                                                "[remain] [float] NULL,\r\n\t" +
                                                "[disbursetypecode] [nvarchar](50) NULL,\r\n\t" +
                                                "[economiccategorycode] [nvarchar](50) NULL,\r\n\t" +
                                                "[functionalcategorycode] [nvarchar](50) NULL,\r\n\t" +
                                                "[fundcategorycode] [nvarchar](50) NULL,\r\n\t" +
                                                "[note] [nvarchar](200) NULL,\r\n\t" +
                                                "[managerid] [nvarchar](50) NULL,\r\n\t" +
                                                "[manager] [nvarchar](50) NULL,\r\n\t" +
                                                "[apptime] [datetime] NULL,\r\n\t" +
                                                "[checkstate] [nvarchar](50) NULL,\r\n\t" +
                                                "[checkerid] [nvarchar](50) NULL,\r\n\t" +
                                                "[checker] [nvarchar](50) NULL,\r\n\t" +
                                                "[checkdate] [datetime] NULL) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // Success leaves the shared result without StrException, and the return after
                    // the catch hands it back.
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBInstallDAO.cs CreateTableQuota", ex.Message);
                    trinfo.StrException = "创建指标分配明细表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }


        /// <summary>
        /// 创建指标项目表。
        /// </summary>
        /// <returns>
        /// 创建结果简易汇报。
        /// </returns>
        public TransitInfo CreateTableQuotaProject()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // A project row holds a year, an iouid, a title and an amount, all required. Note,
                // manager fields and apptime are optional. Unlike zb_quota, this table has no
                // agency, category or check columns.
                command.CommandText = "CREATE TABLE [zb_quotaproject](\r\n\t" +
                                                "[id] [int] IDENTITY(1,1) NOT NULL,\r\n\t" +
                                                "[years] [int] NOT NULL,\r\n\t" +
                                                "[iouid] [nvarchar](50) NOT NULL,\r\n\t" +
                                                "[title] [nvarchar](100) NOT NULL,\r\n\t" +
                                                "[money] [float] NOT NULL,\r\n\t" +
                                                "[note] [nvarchar](200) NULL,\r\n\t" +
                                                "[managerid] [nvarchar](50) NULL,\r\n\t" +
                                                "[manager] [nvarchar](50) NULL,\r\n\t" +
                                                "[apptime] [datetime] NULL) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // If zb_quotaproject already exists, this throws and the catch reports the
                    // failure for this table only. Tables made by other calls are not affected.
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBInstallDAO.cs CreateTableQuotaProject", ex.Message);
                    trinfo.StrException = "创建指标项目表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }


        /// <summary>
        /// 创建指标使用表。
        /// </summary>
        /// <returns>
        /// 创建结果简易汇报。
        /// </returns>
        public TransitInfo CreateTableQuotaUse()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // A usage row requires agencycode, agency, years, iouid, quotaid and money, while
                // the category codes and the manager and check fields may be NULL. quotaid is
                // stored as nvarchar(50), not as int like the identity ids, and no foreign key is
                // declared for it.
                command.CommandText = "CREATE TABLE [zb_quotause](\r\n\t" +
                                                "[id] [int] IDENTITY(1,1) NOT NULL,\r\n\t" +
                                                "[agencycode] [nvarchar](50) NOT NULL,\r\n" +
                                                "[agency] [nvarchar](50) NOT NULL,\r\n\t" +
                                                "[years] [int] NOT NULL,\r\n\t" +
                                                "[iouid] [nvarchar](50) NOT NULL,\r\n\t" +
                                                "[quotaid] [nvarchar](50) NOT NULL,\r\n" +
                                                "[disbursetypecode] [nvarchar](50) NULL,\r\n\t" +
                                                "[economiccategorycode] [nvarchar](50) NULL,\r\n\t" +
                                                "[functionalcategorycode] [nvarchar](50) NULL,\r\n\t" +
                                                "[fundcategorycode] [nvarchar](50) NULL,\r\n\t" +
                                                "[money] [float] NOT NULL,\r\n\t" +
                                                "[note] [nvarchar](200) NULL,\r\n\t" +
                                                "[managerid] [nvarchar](50) NULL,\r\n\t" +
                                                "[manager] [nvarchar](50) NULL,\r\n\t" +
                                                "[apptime] [datetime] NULL,\r\n\t" +
                                                "[checkstate] [nvarchar](50) NULL,\r\n\t" +
                                                "[checkerid] [nvarchar](50) NULL,\r\n\t" +
                                                "[checker] [nvarchar](50) NULL,\r\n\t" +
                                                "[checkdate] [datetime] NULL) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // Running this while zb_quotause exists throws, and the catch below handles
                    // it. A repeated install therefore reports 创建指标使用表异常。 and leaves the existing
                    // table unchanged.
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBInstallDAO.cs CreateTableQuotaUse", ex.Message);
                    // This message is the only failure detail the caller receives. The SQL error
                    // text goes to the exception log alone.
                    trinfo.StrException = "创建指标使用表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }


    }
}
