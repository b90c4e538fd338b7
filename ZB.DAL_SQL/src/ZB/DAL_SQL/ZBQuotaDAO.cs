/*
 * Stores, changes and reads quota rows in zb_quota. Each method builds one SqlConnection from the
 * string that ConfigstringDAO returns and runs one text command against it. The insert, the two
 * updates and the delete return a TransitInfo carrying the affected row count. Queries return a
 * DataSetInfo around a filled DataSet, a bare DataTable, or a single number. Most queries build
 * their WHERE clause by appending fixed SQL fragments, leaving one out when its argument equals a
 * Chinese "all" literal, while the filter values themselves go in as parameters. The paged queries
 * have matching Rows overloads that count with the same filters, and errors raised while a command
 * runs are logged through Exlog rather than thrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

using GARTATRO.DAL_SQL;
using GARTATRO.Model;



namespace ZB.DAL_SQL
{
    /// <summary>
    /// Data access for the zb_quota table, where each row is the quota amount given to one budget
    /// unit for one project (iouid) and year. Every method opens its own connection and disposes it
    /// before returning. Failures are logged through Exlog and are not rethrown. Methods returning
    /// TransitInfo or DataSetInfo report a failure through StrException. Methods returning a number
    /// or a DataTable fall back to 0 or an empty table.
    /// </summary>
    public class ZBQuotaDAO
    {
        #region --- 属性区 ---

        /// <summary>
        /// Supplies the paging clause that SelectA and the paged Select add to the end of their
        /// SQL.
        /// </summary>
        readonly LSPublicClassDAO LSPCDAO = new LSPublicClassDAO();
        /// <summary>
        /// Result holder for the write methods. Each write method first replaces it with a new
        /// TransitInfo and then returns that same instance, so a caller that keeps an earlier
        /// result does not see it change.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Result holder for the query methods that return DataSetInfo. Each of them assigns a new
        /// instance before querying, so Ds and StrException always belong to the current call.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();

        /// <summary>
        /// Every catch block in this class passes a tag naming the file and operation, together
        /// with the exception message, to InsException.
        /// </summary>
        readonly LSExceptionDAO Exlog = new LSExceptionDAO();
        /// <summary>
        /// DecryptLsString is called once per method, and its value is used as the connection
        /// string for that method's SqlConnection.
        /// </summary>
        readonly LSConfigStringDAO ConfigstringDAO = new LSConfigStringDAO();
        #endregion


        #region --- 添加 ---

        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="Years"></param>
        /// <param name="IouId"></param>
        /// <param name="AgencyCode"></param>
        /// <param name="Agency"></param>
        /// <param name="Money"></param>
        /// <param name="DisburseTypeCode"></param>
        /// <param name="EconomicCategoryCode"></param>
        /// <param name="FunctionalCategoryCode"></param>
        /// <param name="FundCategoryCode"></param>
        /// <param name="Note"></param>
        /// <param name="ManagerId"></param>
        /// <param name="Manager"></param>
        /// <returns></returns>
        public TransitInfo InsertQuota(int Years, string IouId, string AgencyCode, string Agency, decimal Money, string DisburseTypeCode,
            string EconomicCategoryCode, string FunctionalCategoryCode, string FundCategoryCode, string Note, string ManagerId, string Manager)
        {
            // A fresh result object per call, so SuccessRows or StrException from an earlier call
            // never carry over into this one.
            trinfo = new TransitInfo();

            // The using block disposes the connection on every path out, including the early
            // return from the catch below.
            using (SqlConnection Con = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                // CreateCommand binds the command to Con, so no separate Connection assignment is
                // needed.
                SqlCommand Cmd = Con.CreateCommand();
                Cmd.CommandType = CommandType.Text;
                // remain is written along with money because a new quota starts with nothing
                // spent.
                Cmd.CommandText = @"INSERT INTO zb_quota (                    
                    [years]
                   ,[iouid]
                   ,[agencycode]
                   ,[agency]
                   ,[money]
                   ,[remain]
                   ,[disbursetypecode]
                   ,[economiccategorycode]
                   ,[functionalcategorycode]
                   ,[fundcategorycode]
                   ,[note]
                   ,[managerid]
                   ,[manager]
                   ,[apptime]) VALUES (
                    @years
                   ,@iouid
                   ,@agencycode
                   ,@agency
                   ,@money
                   ,@remain
                   ,@disbursetypecode
                   ,@economiccategorycode
                   ,@functionalcategorycode
                   ,@fundcategorycode
                   ,@note
                   ,@managerid
                   ,@manager
                   ,@apptime)";
                // Years is sent here as an int. The query methods further down pass years as a
                // string and leave the conversion to SQL Server.
                Cmd.Parameters.AddWithValue("@years", Years);
                // AddWithValue infers the SQL type from each .NET value. A null string leaves its
                // parameter without a value, so SQL Server rejects the insert, and the catch below
                // reports it through StrException.
                Cmd.Parameters.AddWithValue("@iouid", IouId);
                Cmd.Parameters.AddWithValue("@agencycode", AgencyCode);
                Cmd.Parameters.AddWithValue("@agency", Agency);
                // Money goes in as a decimal, so it keeps its exact scale. The same value is then
                // reused for remain below.
                Cmd.Parameters.AddWithValue("@money", Money);
                // remain is set to the full amount, so a new row starts with remain equal to
                // money. Later spending lowers it through Update(Id, Remain).
                Cmd.Parameters.AddWithValue("@remain", Money);
                Cmd.Parameters.AddWithValue("@disbursetypecode", DisburseTypeCode);
                Cmd.Parameters.AddWithValue("@economiccategorycode", EconomicCategoryCode);
                Cmd.Parameters.AddWithValue("@functionalcategorycode", FunctionalCategoryCode);
                Cmd.Parameters.AddWithValue("@fundcategorycode", FundCategoryCode);
                Cmd.Parameters.AddWithValue("@note", Note);
                Cmd.Parameters.AddWithValue("@managerid", ManagerId);
                Cmd.Parameters.AddWithValue("@manager", Manager);
                // apptime is stamped from the application server clock, not the database clock.
                // The date-range queries below filter on this column.
                Cmd.Parameters.AddWithValue("@apptime", DateTime.Now);

                // Open sits inside the try, so a failure to reach the server is logged and
                // reported the same way as a failing INSERT.
                try
                {
                    // A newly constructed connection is Closed, so this test passes here. It only
                    // prevents a second Open.
                    if (Con.State == ConnectionState.Closed)
                    {
                        Con.Open();
                    }

                    // SuccessRows is 1 when the row was inserted. On failure it keeps its default
                    // and StrException is set instead.
                    trinfo.SuccessRows = Cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The tag lets a log entry be traced back to this insert.
                    Exlog.InsException("ZBQuotaDAO.cs Ins", ex.Message);
                    // A non-null StrException is how callers tell a failed insert apart from a
                    // successful one. SuccessRows stays at its default in that case.
                    trinfo.StrException = "插入指标异常。";
                    // Returning inside the using still disposes the connection.
                    return trinfo;
                }
            }

            // Reached only when ExecuteNonQuery finished. SuccessRows then holds the count it
            // returned.
            return trinfo;
        }
        #endregion

        #region --- 修改 ---

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="DisburseTypeCode"></param>
        /// <param name="EconomicCategoryCode"></param>
        /// <param name="FunctionalCategoryCode"></param>
        /// <param name="FundCategoryCode"></param>
        /// <param name="Money"></param>
        /// <param name="Note"></param>
        /// <returns></returns>
        public TransitInfo Update(string Id, string DisburseTypeCode, string EconomicCategoryCode,
         string FunctionalCategoryCode, string FundCategoryCode, string Money, string Note)
        {
            // A new TransitInfo, so a StrException left by an earlier failed call does not show up
            // in this result.
            trinfo = new TransitInfo();
            using (SqlConnection Con = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = Con.CreateCommand();
                Cmd.CommandType = CommandType.Text;
                // Only the category codes, money and note change; ZBQuota.Update then sets remain
                // through Update(Id, Remain).
                Cmd.CommandText = @"UPDATE zb_quota SET 
                    [disbursetypecode]=@disbursetypecode
                   ,[economiccategorycode]=@economiccategorycode
                   ,[functionalcategorycode]=@functionalcategorycode
                   ,[fundcategorycode]=@fundcategorycode
                   ,[money] =@money
                   ,[note] = @note
                    where id=@id";
                // Id arrives as a string and is compared with the id column inside the WHERE. If
                // it matches no row, nothing changes and no error is raised.
                Cmd.Parameters.AddWithValue("@id", Id);
                Cmd.Parameters.AddWithValue("@disbursetypecode", DisburseTypeCode);
                Cmd.Parameters.AddWithValue("@economiccategorycode", EconomicCategoryCode);
                Cmd.Parameters.AddWithValue("@functionalcategorycode", FunctionalCategoryCode);
                Cmd.Parameters.AddWithValue("@fundcategorycode", FundCategoryCode);
                // Money is passed as a string and left for SQL Server to convert. Text that won't
                // convert makes the update fail, which is caught and reported through
                // StrException.
                Cmd.Parameters.AddWithValue("@money", Money);
                // Note replaces the stored note in full. A null here leaves the parameter without
                // a value, and the update fails into the catch.
                Cmd.Parameters.AddWithValue("@note", Note);

                try
                {
                    if (Con.State == ConnectionState.Closed)
                    {
                        Con.Open();
                    }

                    // SuccessRows is 0 when no row has this id. That is not treated as an error.
                    trinfo.SuccessRows = Cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Both Update overloads log under this same tag, so the log text alone does
                    // not show which one failed.
                    Exlog.InsException("ZBQuotaDAO.cs UPDATE", ex.Message);
                    // The message means the quota update failed. Callers check StrException for
                    // null to know whether the update went through.
                    trinfo.StrException = "修改指标异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="Remain"></param>
        /// <returns></returns>
        public TransitInfo Update(string Id, decimal Remain)
        {
            // A new result object for this call, separate from any earlier Update result.
            trinfo = new TransitInfo();
            using (SqlConnection Con = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = Con.CreateCommand();
                Cmd.CommandType = CommandType.Text;
                // Sets only the remaining balance. The allotted money is untouched.
                Cmd.CommandText = @"UPDATE zb_quota SET 
                    [remain]=@remain
                    where id=@id";
                // Id is matched against the id column in the same way as in the other Update
                // overload.
                Cmd.Parameters.AddWithValue("@id", Id);
                // Remain is written as given. Nothing here compares it with money, so any decimal
                // value, zero or negative included, is stored.
                Cmd.Parameters.AddWithValue("@remain", Remain);

                try
                {
                    if (Con.State == ConnectionState.Closed)
                    {
                        Con.Open();
                    }

                    // SuccessRows is 1 for a matching id and 0 when no row has that id. Neither
                    // case sets StrException.
                    trinfo.SuccessRows = Cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Exlog.InsException("ZBQuotaDAO.cs UPDATE", ex.Message);
                    // The message means the balance update failed. It differs from the other
                    // overload's message, so callers can tell the two apart.
                    trinfo.StrException = "修改余额异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion


        #region --- 删除 ---

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TransitInfo Del(string Id)
        {
            // A new TransitInfo per call, so the SuccessRows of an earlier delete does not leak
            // into this one.
            trinfo = new TransitInfo();

            // The connection is disposed on both the success path and the early-return path.
            using (SqlConnection Con = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = Con.CreateCommand();
                Cmd.CommandType = CommandType.Text;
                // Deletes exactly the row with this id. SuccessRows is 0 when no row matches.
                Cmd.CommandText = @"DELETE FROM zb_quota where id=@id";
                // Id is sent as text for the equality test in the DELETE.
                Cmd.Parameters.AddWithValue("@id", Id);

                try
                {
                    if (Con.State == ConnectionState.Closed)
                    {
                        Con.Open();
                    }

                    // A count of 0 means the id was not found. The method treats that as success.
                    trinfo.SuccessRows = Cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Logged with the Del tag. The caller sees only the fixed message set next.
                    Exlog.InsException("ZBQuotaDAO.cs Del", ex.Message);
                    trinfo.StrException = "删除指标异常。";
                    // The early return hands back the same trinfo instance, with StrException set
                    // and SuccessRows left at its default.
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion


        #region --- 金额 ---

        /// <summary>
        /// Returns the allotted money of one quota row. The result is 0 when the id matches no row,
        /// and also when the query fails, because the exception is only logged.
        /// </summary>
        public decimal Money(string Id)
        {
            // Starts at 0, so both a missing row and a failed query end up returning 0.
            decimal Money = 0.00M;

            // The connection string comes from the same DecryptLsString call used by every other
            // method here.
            using (SqlConnection Con = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = Con.CreateCommand();
                Cmd.CommandType = CommandType.Text;

                Cmd.CommandText = @"SELECT money FROM zb_quota where id=@id";
                // Id is matched exactly against the id column.
                Cmd.Parameters.AddWithValue("@id", Id);

                try
                {
                    if (Con.State == ConnectionState.Closed)
                    {
                        Con.Open();
                    }
                    // ExecuteScalar reads only the first column of the first returned row.
                    object Result = Cmd.ExecuteScalar();
                    // ExecuteScalar returns null when no row matches. Only then is the value
                    // skipped. A DBNull money would turn into an empty string, make Convert throw,
                    // and fall back to 0 through the catch.
                    if (Result != null)
                    {
                        // ToString and Convert.ToDecimal both use the current culture, so a stored
                        // 1234.50 goes through the text form and comes back as the same decimal.
                        Money = Convert.ToDecimal(Result.ToString());
                    }

                }
                catch (Exception ex)
                {
                    // Only logged. The caller cannot tell a failure from a real amount of 0.
                    Exlog.InsException("ZBQuotaDAO.cs Money", ex.Message);
                }
            }
            return Money;
        }
        #endregion


        #region --- 查询区 ---

        /// <summary>
        /// 通用的查詢
        /// </summary>
        /// <param name="IouId"></param>
        /// <param name="AgencyCode"></param>
        /// <returns></returns>
        public DataSetInfo Select(string IouId, string AgencyCode)
        {
            // Empty means no extra condition. The query then filters on iouid alone.
            string strWhere = string.Empty;
            // The literal "所有" means no agency filter. Any other value is matched exactly against
            // agencycode.
            if (AgencyCode != "所有")
            {
                // The fragment starts and ends with a space, so it can be placed straight between
                // the iouid condition and ORDER BY.
                strWhere = " AND zb_quota.agencycode=@agencycode ";
            }
            // Replaced per call, so neither Ds nor StrException from an earlier query carries
            // over.
            dsinfo = new DataSetInfo();

            // The connection is opened and closed by Fill below, not by an explicit Open.
            using (SqlConnection Con = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = Con.CreateCommand();
                Cmd.CommandType = CommandType.Text;

                // Left joins keep a quota row even when its code has no match in a category table;
                // that name column is then NULL. Rows come out ordered by agencycode.
                Cmd.CommandText = @"select 
                     zb_quota.*
                    ,zb_disbursetype.name as disbursetype
                    ,zb_economiccategory.name as economiccategory
                    ,zb_functionalcategory.name as functionalcategory
                    ,zb_fundcategory.name as fundcategory
                     from [zb_quota] 
                     left join zb_disbursetype ON zb_quota.disbursetypecode=zb_disbursetype.code 
                     left join zb_economiccategory ON zb_quota.economiccategorycode=zb_economiccategory.code 
                     left join zb_functionalcategory ON zb_quota.functionalcategorycode=zb_functionalcategory.code 
                     left join zb_fundcategory ON zb_quota.fundcategorycode=zb_fundcategory.code 
                     WHERE zb_quota.iouid=@iouid " + strWhere + " Order by zb_quota.agencycode";

                // IouId is always applied. This method has no sentinel for "all projects".
                Cmd.Parameters.AddWithValue("@iouid", IouId);
                // Added even when the agency clause is left out. SQL Server ignores parameters the
                // statement does not reference, so this is harmless.
                Cmd.Parameters.AddWithValue("@agencycode", AgencyCode);

                // With only SelectCommand set, the adapter does nothing but read.
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = Cmd;
                DataSet ds = new DataSet();

                try
                {
                    // Fill opens a closed connection, reads, and closes it again, putting the rows
                    // in ds.Tables[0].
                    sda.Fill(ds);
                    // Ds is set only after a successful Fill. On failure it keeps its default.
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    // Logged under the generic Select tag, which several query methods in this
                    // class share.
                    Exlog.InsException("ZBQuotaDAO.cs Select", ex.Message);
                    // The message means the query on the agency allocation table failed.
                    dsinfo.StrException = "查询预算单位分配表异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 得到不重复的单位分配单位
        /// </summary>
        /// <param name="IouId"></param>
        /// <returns></returns>
        public DataSetInfo SelectDisAgency(string IouId)
        {
            // A new result per call for this query.
            dsinfo = new DataSetInfo();

            using (SqlConnection Con = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = Con.CreateCommand();
                Cmd.CommandType = CommandType.Text;

                // DISTINCT works on the pair of columns. An agency code stored under two different
                // agency names gives two rows, one for each name.
                Cmd.CommandText = @"select distinct agencycode,agency from [zb_quota] WHERE iouid=@iouid Order by agencycode";
                // Only rows for this one project are considered.
                Cmd.Parameters.AddWithValue("@iouid", IouId);

                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = Cmd;
                DataSet ds = new DataSet();

                try
                {
                    // An iouid with no rows gives an empty table, not an error.
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    // The tag names this method, unlike the shared Select tag.
                    Exlog.InsException("ZBQuotaDAO.cs SelectDisAgency", ex.Message);
                    // The message means the lookup of distinct agency names failed.
                    dsinfo.StrException = "查询不重复的预算单位名称异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询所有结果
        /// </summary>
        /// <param name="Years"></param>
        /// <param name="Agency"></param>
        /// <param name="DisburseType"></param>
        /// <param name="EconomicCategory"></param>
        /// <param name="FunctionalCategory"></param>
        /// <param name="FundCategory"></param>
        /// <param name="DateStar"></param>
        /// <param name="DateEnd"></param>
        /// <param name="Iouid"></param>
        /// <returns></returns>
        public DataSetInfo SelectAll(string Years, string Agency, string DisburseType, string EconomicCategory, string FunctionalCategory,
            string FundCategory, DateTime DateStar, DateTime DateEnd, string Iouid)
        {
            // Each strWhere string stays empty unless its argument differs from the matching "all"
            // literal below.
            string strWhereAgency = string.Empty;
            string strWhereDis = string.Empty;
            string strWhereEco = string.Empty;
            string strWhereFunt = string.Empty;
            string strWhereFund = string.Empty;
            string strWhereIouid = string.Empty;

            // Each sentinel string must match what the caller sends exactly. A mismatch silently
            // turns "all" into a filter that matches nothing.
            if (!string.Equals(Agency, "所有预算单位"))
            {
                // The clause compares agencycode even though the argument is called Agency, so
                // callers pass a code, or the sentinel to skip the filter.
                strWhereAgency = " AND zb_quota.agencycode=@agencycode ";
            }
            // Same pattern for the disbursement type. Its sentinel is a different literal from the
            // agency one.
            if (!string.Equals(DisburseType, "所有支付方式"))
            {
                // Each fragment begins with " AND ", because the base WHERE already holds the year
                // and date conditions.
                strWhereDis = " AND zb_quota.disbursetypecode=@disbursetypecode ";
            }
            // Sentinel for the economic category filter.
            if (!string.Equals(EconomicCategory, "所有经济分类"))
            {
                strWhereEco = " AND zb_quota.economiccategorycode=@economiccategorycode ";
            }
            // Sentinel for the functional category filter.
            if (!string.Equals(FunctionalCategory, "所有功能分类"))
            {
                strWhereFunt = " AND zb_quota.functionalcategorycode=@functionalcategorycode ";
            }
            // Sentinel for the fund category filter.
            if (!string.Equals(FundCategory, "所有资金性质"))
            {
                strWhereFund = " AND zb_quota.fundcategorycode=@fundcategorycode ";
            }
            // The project filter has its own sentinel. When it applies, its fragment goes right
            // after the date range in the final SQL.
            if (!string.Equals(Iouid, "所有项目"))
            {
                strWhereIouid = " AND zb_quota.iouid=@iouid ";
            }
            // Assigned after the clauses are built. None of the string work above can fail on
            // non-null input.
            dsinfo = new DataSetInfo();

            // A separate connection for this query, disposed at the end of the using.
            using (SqlConnection Con = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = Con.CreateCommand();
                Cmd.CommandType = CommandType.Text;

                // The constant '0' columns give every row used, remain and ratio columns. This
                // query fills them only with the string '0'; it does not read zb_quota.remain.
                Cmd.CommandText = @"select 
                     zb_quota.id
                    ,zb_quota.years
                    ,zb_quota.agencycode
                    ,zb_quota.agency
                    ,zb_quota.iouid
                    ,zb_quotaproject.title
                    ,zb_quota.note
                    ,zb_quotaproject.money AS allmoney
                    ,zb_quota.money
                    ,zb_quota.disbursetypecode
                    ,zb_quota.economiccategorycode
                    ,zb_quota.functionalcategorycode
                    ,zb_quota.fundcategorycode
                    ,zb_disbursetype.name as disbursetype
                    ,zb_economiccategory.name as economiccategory
                    ,zb_functionalcategory.name as functionalcategory
                    ,zb_fundcategory.name as fundcategory
                    ,'0' AS used
                    ,'0' AS remain
                    ,'0' AS ratio
                    ,zb_quota.apptime
                    ,zb_quota.manager
                     from [zb_quota] 
                     left join zb_quotaproject ON zb_quota.iouid=zb_quotaproject.iouid 
                     left join zb_disbursetype ON zb_quota.disbursetypecode=zb_disbursetype.code 
                     left join zb_economiccategory ON zb_quota.economiccategorycode=zb_economiccategory.code 
                     left join zb_functionalcategory ON zb_quota.functionalcategorycode=zb_functionalcategory.code 
                     left join zb_fundcategory ON zb_quota.fundcategorycode=zb_fundcategory.code 
                     WHERE zb_quota.years=@years AND zb_quota.apptime>=@DateStar AND zb_quota.apptime<=@DateEnd "
                     + strWhereIouid + strWhereAgency + strWhereDis + strWhereEco + strWhereFunt + strWhereFund
                     + " Order by zb_quota.apptime desc";

                // All filter parameters are always added. Only the ones whose clause was appended
                // are used by the statement.
                Cmd.Parameters.AddWithValue("@years", Years);
                // When Agency is the sentinel, @agencycode holds that literal but goes unused,
                // because its clause was left out.
                Cmd.Parameters.AddWithValue("@agencycode", Agency);
                Cmd.Parameters.AddWithValue("@disbursetypecode", DisburseType);
                Cmd.Parameters.AddWithValue("@economiccategorycode", EconomicCategory);
                Cmd.Parameters.AddWithValue("@functionalcategorycode", FunctionalCategory);
                Cmd.Parameters.AddWithValue("@fundcategorycode", FundCategory);
                // DateStar is compared as given, time of day included. A start of 00:00 on day S
                // takes in every row stamped on S.
                Cmd.Parameters.AddWithValue("@DateStar", DateStar);
                // The end date is moved one day forward so that rows stamped at any time on the
                // end day are included. For example, an end of day D at 00:00 becomes D+1 at
                // 00:00, and a row at 17:30 on D then passes apptime<=@DateEnd.
                Cmd.Parameters.AddWithValue("@DateEnd", DateEnd.AddDays(1));
                // Iouid is bound under @iouid whether or not the project clause was appended.
                Cmd.Parameters.AddWithValue("@iouid", Iouid);

                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = Cmd;
                DataSet ds = new DataSet();

                try
                {
                    // Fill leaves the connection in the state it found it, so the using only
                    // disposes it.
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    // Shares the Select tag with the other listing queries.
                    Exlog.InsException("ZBQuotaDAO.cs Select", ex.Message);
                    // The message means the allocation detail query failed.
                    dsinfo.StrException = "查询指标分配明细异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询所有管辖权范围进行
        /// </summary>
        /// <param name="Years"></param>
        /// <param name="ArrAgencyCode"></param>
        /// <param name="DisburseType"></param>
        /// <param name="EconomicCategory"></param>
        /// <param name="FunctionalCategory"></param>
        /// <param name="FundCategory"></param>
        /// <param name="DateStar"></param>
        /// <param name="DateEnd"></param>
        /// <param name="PageNum"></param>
        /// <param name="PageRows"></param>
        /// <returns></returns>
        public DataSetInfo SelectA(string Years, string[] ArrAgencyCode, string DisburseType, string EconomicCategory, string FunctionalCategory,
            string FundCategory, DateTime DateStar, DateTime DateEnd, int PageNum, int PageRows)
        {
            // Only the four category filters have sentinels here. The agency filter comes from the
            // array instead.
            string strWhereDis = string.Empty;
            string strWhereEco = string.Empty;
            string strWhereFunt = string.Empty;
            string strWhereFund = string.Empty;

            // The agency OR group is always appended, so SelectA has no "all agencies" case. It
            // returns only rows whose agencycode is in the array.
            StringBuilder sbAc = new StringBuilder();
            // Opens the bracket that keeps the OR terms together, so they do not mix with the
            // surrounding AND conditions.
            sbAc.Append(" AND ( ");
            // The loop builds the OR chain for all but the last code; the last term closes the
            // bracket. Three codes give " AND ( agencycode=@ac0 OR agencycode=@ac1 OR
            // agencycode=@ac2) ". The array must hold at least one code for @ac0 to exist.
            for (int i = 0; i < ArrAgencyCode.Length - 1; i++)
            {
                // With two codes the loop runs once and writes "zb_quota.agencycode=@ac0 OR". The
                // line after the loop then adds the @ac1 term and the closing bracket.
                sbAc.Append(" zb_quota.agencycode=@ac" + i + " OR ");
            }
            // An empty array makes this term "@ac-1", which refers to an undeclared @ac, so Fill
            // throws and StrException is set. A null array throws at .Length before any try, and
            // that exception reaches the caller.
            sbAc.Append(" zb_quota.agencycode=@ac" + (ArrAgencyCode.Length - 1) + ") ");

            // The category sentinels are the same literals used by SelectAll and the paged Select.
            if (!string.Equals(DisburseType, "所有支付方式"))
            {
                strWhereDis = " AND zb_quota.disbursetypecode=@disbursetypecode ";
            }
            if (!string.Equals(EconomicCategory, "所有经济分类"))
            {
                strWhereEco = " AND zb_quota.economiccategorycode=@economiccategorycode ";
            }
            if (!string.Equals(FunctionalCategory, "所有功能分类"))
            {
                strWhereFunt = " AND zb_quota.functionalcategorycode=@functionalcategorycode ";
            }
            if (!string.Equals(FundCategory, "所有资金性质"))
            {
                strWhereFund = " AND zb_quota.fundcategorycode=@fundcategorycode ";
            }

            // A new DataSetInfo, created after all the string building is done.
            dsinfo = new DataSetInfo();

            // Fill opens and closes this connection. The using disposes it.
            using (SqlConnection Con = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = Con.CreateCommand();
                Cmd.CommandType = CommandType.Text;

                // The column list matches SelectAll. The Paging text goes right after "Order by
                // zb_quota.apptime desc ", so whatever it returns must be valid SQL in that
                // position.
                Cmd.CommandText = @"select zb_quota.id
                    ,zb_quota.years
                    ,zb_quota.agencycode
                    ,zb_quota.agency
                    ,zb_quota.iouid
                    ,zb_quotaproject.title
                    ,zb_quota.note
                    ,zb_quotaproject.money AS allmoney
                    ,zb_quota.money
                    ,zb_quota.disbursetypecode
                    ,zb_quota.economiccategorycode
                    ,zb_quota.functionalcategorycode
                    ,zb_quota.fundcategorycode
                    ,zb_disbursetype.name as disbursetype
                    ,zb_economiccategory.name as economiccategory
                    ,zb_functionalcategory.name as functionalcategory
                    ,zb_fundcategory.name as fundcategory
                    ,'0' AS used
                    ,'0' AS remain
                    ,'0' AS ratio
                    ,zb_quota.apptime
                    ,zb_quota.manager
                     from [zb_quota] 
                     left join zb_quotaproject ON zb_quota.iouid=zb_quotaproject.iouid 
                     left join zb_disbursetype ON zb_quota.disbursetypecode=zb_disbursetype.code 
                     left join zb_economiccategory ON zb_quota.economiccategorycode=zb_economiccategory.code 
                     left join zb_functionalcategory ON zb_quota.functionalcategorycode=zb_functionalcategory.code 
                     left join zb_fundcategory ON zb_quota.fundcategorycode=zb_fundcategory.code 
                     WHERE zb_quota.years=@years AND zb_quota.apptime>=@DateStar AND zb_quota.apptime<=@DateEnd "
                     + sbAc.ToString() + strWhereDis + strWhereEco + strWhereFunt + strWhereFund +
                    " Order by zb_quota.apptime desc " + LSPCDAO.Paging(PageNum, PageRows);

                // One parameter for each placeholder in the OR chain, with the same index. A null
                // code is sent as an empty string so the parameter still has a value.
                for (int i = 0; i < ArrAgencyCode.Length; i++)
                {
                    // Because of ??, a null entry matches only rows whose agencycode is an empty
                    // string.
                    Cmd.Parameters.AddWithValue("@ac" + i, ArrAgencyCode[i] ?? string.Empty);
                }
                // Years is sent as a string and compared with the years column.
                Cmd.Parameters.AddWithValue("@years", Years);
                Cmd.Parameters.AddWithValue("@disbursetypecode", DisburseType);
                Cmd.Parameters.AddWithValue("@economiccategorycode", EconomicCategory);
                Cmd.Parameters.AddWithValue("@functionalcategorycode", FunctionalCategory);
                Cmd.Parameters.AddWithValue("@fundcategorycode", FundCategory);
                Cmd.Parameters.AddWithValue("@DateStar", DateStar);
                // The same one-day extension as the count in Rows(string[], …), so the total there
                // matches the rows paged here.
                Cmd.Parameters.AddWithValue("@DateEnd", DateEnd.AddDays(1));

                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = Cmd;
                DataSet ds = new DataSet();

                try
                {
                    // If the Paging text produces invalid SQL, it fails here and is reported
                    // through StrException.
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    // Logged under the shared Select tag.
                    Exlog.InsException("ZBQuotaDAO.cs Select", ex.Message);
                    // The same message as SelectAll, so callers cannot tell from the text alone
                    // which query failed.
                    dsinfo.StrException = "查询指标分配明细异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询IDList
        /// </summary>
        /// <param name="IdList"></param>
        /// <returns></returns>
        public DataSetInfo Select(string[] IdList)
        {
            // sb gathers one equality test per id.
            StringBuilder sb = new StringBuilder();
            // Each id adds " zb_quota.id=@idN OR ". After Trim, the last two characters are the
            // dangling "OR", and they are cut off. Two ids give "zb_quota.id=@id0 OR
            // zb_quota.id=@id1".
            for (int i = 0; i < IdList.Length; i++)
            {
                sb.Append(" zb_quota.id=@id" + i + " OR ");
            }

            // Trim drops the leading space and the space after the last OR, so the text ends in
            // "OR".
            string query = sb.ToString().Trim();
            // Protects Substring on very short text. For an empty list the text is empty and this
            // step is skipped.
            if (query.Length >= 2)
            {
                // With one id, "zb_quota.id=@id0 OR" becomes "zb_quota.id=@id0 ". The kept space
                // separates it from ORDER BY.
                query = query.Substring(0, query.Length - 2);
            }
            // With an empty IdList no WHERE is added, and the query returns every row of zb_quota.
            if (!string.IsNullOrWhiteSpace(query))
            {
                // WHERE is added only when at least one test was built.
                query = " WHERE " + query;
            }

            // A new DataSetInfo for this lookup.
            dsinfo = new DataSetInfo();

            using (SqlConnection Con = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = Con.CreateCommand();
                Cmd.CommandType = CommandType.Text;

                // The column list adds the project title and the four category names to
                // zb_quota.*. Rows come out oldest apptime first.
                Cmd.CommandText = @"select 
                     zb_quota.*
                    ,zb_quotaproject.title
                    ,zb_disbursetype.name as disbursetype
                    ,zb_economiccategory.name as economiccategory
                    ,zb_functionalcategory.name as functionalcategory
                    ,zb_fundcategory.name as fundcategory
                     from [zb_quota] 
                     left join zb_quotaproject ON zb_quota.iouid=zb_quotaproject.iouid 
                     left join zb_disbursetype ON zb_quota.disbursetypecode=zb_disbursetype.code 
                     left join zb_economiccategory ON zb_quota.economiccategorycode=zb_economiccategory.code 
                     left join zb_functionalcategory ON zb_quota.functionalcategorycode=zb_functionalcategory.code 
                     left join zb_fundcategory ON zb_quota.fundcategorycode=zb_fundcategory.code " + query +
                     " Order by zb_quota.apptime";

                // The parameter indexes must match the @idN names built above.
                for (int i = 0; i < IdList.Length; i++)
                {
                    // A null entry is sent as an empty string, so its parameter still has a value.
                    Cmd.Parameters.AddWithValue("@id" + i, IdList[i] ?? string.Empty);
                }

                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = Cmd;
                DataSet ds = new DataSet();

                try
                {
                    // Ids that match nothing are simply missing from the result. No error is
                    // raised.
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    // Logged under the shared Select tag.
                    Exlog.InsException("ZBQuotaDAO.cs Select", ex.Message);
                    dsinfo.StrException = "查询指标分配明细异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <param name="Id"></param>
        /// <returns></returns>
        public DataSetInfo SelectId(string Id)
        {
            // A new result for the single-row lookup.
            dsinfo = new DataSetInfo();

            using (SqlConnection Con = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = Con.CreateCommand();
                Cmd.CommandType = CommandType.Text;

                // The left join keeps the quota row when no project has its iouid. Title is then
                // NULL.
                Cmd.CommandText = @"select zb_quota.*,zb_quotaproject.title
                from [zb_quota]
                 left join zb_quotaproject ON zb_quota.iouid=zb_quotaproject.iouid 
                WHERE zb_quota.id=@id ";
                // An id that matches nothing gives a table with no rows.
                Cmd.Parameters.AddWithValue("@id", Id);

                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = Cmd;
                DataSet ds = new DataSet();

                try
                {
                    // Fill opens and closes the connection itself.
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    // Logged under the SelectId tag.
                    Exlog.InsException("ZBQuotaDAO.cs SelectId", ex.Message);
                    dsinfo.StrException = "查询指标分配表异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 得到项目名称字典
        /// </summary>
        /// <param name="Years"></param>
        /// <param name="AgencyCode"></param>
        /// <returns></returns>
        public DataSetInfo SelectQuotaProject(string Years, string AgencyCode)
        {
            // A new result per call.
            dsinfo = new DataSetInfo();

            using (SqlConnection Con = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = Con.CreateCommand();
                Cmd.CommandType = CommandType.Text;

                // remain>0 keeps only quotas that still have a balance, so a quota spent down to
                // exactly 0 is left out. Rows are ordered by iouid.
                Cmd.CommandText = @"select 
                     zb_quota.*,zb_quotaproject.title                    
                     from [zb_quota] 
                     left join zb_quotaproject ON zb_quota.iouid=zb_quotaproject.iouid 
                     WHERE zb_quota.agencycode=@agencycode AND zb_quota.years=@years AND remain>0 Order by zb_quota.iouid";

                // AgencyCode has no sentinel here and is always matched exactly.
                Cmd.Parameters.AddWithValue("@agencycode", AgencyCode);
                // Years is passed as a string, as in the other queries.
                Cmd.Parameters.AddWithValue("@years", Years);

                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = Cmd;
                DataSet ds = new DataSet();

                try
                {
                    // An agency with no quota left gives an empty table.
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    // Logged under this method's own tag.
                    Exlog.InsException("ZBQuotaDAO.cs SelectQuotaProject", ex.Message);
                    dsinfo.StrException = "查询指标项目异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 得到项目名称字典
        /// </summary>
        /// <param name="Years"></param>
        /// <param name="AgencyCode"></param>
        /// <returns></returns>
        public DataSetInfo SelectQuotaProjectA(string Years, string AgencyCode)
        {
            // A new result per call.
            dsinfo = new DataSetInfo();

            using (SqlConnection Con = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = Con.CreateCommand();
                Cmd.CommandType = CommandType.Text;

                // Unlike SelectQuotaProject, there is no remain filter, and DISTINCT on iouid and
                // title lists each project once, whether or not any balance is left.
                Cmd.CommandText = @"select 
                     distinct zb_quota.iouid,zb_quotaproject.title                    
                     from [zb_quota] 
                     left join zb_quotaproject ON zb_quota.iouid=zb_quotaproject.iouid 
                     WHERE zb_quota.agencycode=@agencycode AND zb_quota.years=@years Order by zb_quota.iouid";

                // An exact agency match, with no sentinel.
                Cmd.Parameters.AddWithValue("@agencycode", AgencyCode);
                Cmd.Parameters.AddWithValue("@years", Years);

                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = Cmd;
                DataSet ds = new DataSet();

                try
                {
                    // Fill opens and closes the connection.
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    // Logged under this method's own tag.
                    Exlog.InsException("ZBQuotaDAO.cs SelectQuotaProjectA", ex.Message);
                    dsinfo.StrException = "查询指标项目异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询指标
        /// </summary>
        /// <param name="Years"></param>
        /// <param name="Aqency"></param>
        /// <param name="IouId"></param>
        /// <returns></returns>
        public DataSetInfo SelectQuota(string Years, string Aqency, string IouId)
        {
            // Empty unless IouId names a project.
            string strWhereIou = string.Empty;
            // Here both Aqency and IouId use the plain literal "所有" as "no filter", not the longer
            // literals used by the other queries.
            if (!string.Equals(IouId, "所有"))
            {
                // Applied only when IouId is something other than the literal "所有".
                strWhereIou = " AND zb_quota.iouid=@iouid ";
            }

            string strWhereAc = string.Empty;
            if (!string.Equals(Aqency, "所有"))
            {
                // Aqency is compared with agencycode, so callers pass a code.
                strWhereAc = " AND zb_quota.agencycode=@agencycode ";
            }

            // A new result per call.
            dsinfo = new DataSetInfo();

            using (SqlConnection Con = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = Con.CreateCommand();
                Cmd.CommandType = CommandType.Text;

                // allmoney is the project's money, beside each row's own money. The fragments
                // appended to the base string end in a space, so "Order by" joins them correctly.
                // Rows come out in descending id order.
                Cmd.CommandText = @"select zb_quota.*
                    ,zb_quotaproject.title as title
                    ,zb_quotaproject.money AS allmoney
                    ,zb_disbursetype.name as disbursetype
                    ,zb_economiccategory.name as economiccategory
                    ,zb_functionalcategory.name as functionalcategory
                    ,zb_fundcategory.name as fundcategory
                    from [zb_quota] 
                    left join zb_quotaproject ON zb_quota.iouid=zb_quotaproject.iouid                     
                    left join zb_disbursetype ON zb_quota.disbursetypecode=zb_disbursetype.code 
                    left join zb_economiccategory ON zb_quota.economiccategorycode=zb_economiccategory.code 
                    left join zb_functionalcategory ON zb_quota.functionalcategorycode=zb_functionalcategory.code 
                    left join zb_fundcategory ON zb_quota.fundcategorycode=zb_fundcategory.code 
                    WHERE zb_quota.years=@years " + strWhereAc + strWhereIou + "Order by zb_quota.id desc";

                // Years is always applied. This method has no sentinel for the year.
                Cmd.Parameters.AddWithValue("@years", Years);
                // When Aqency is the sentinel, this parameter is bound but unused.
                Cmd.Parameters.AddWithValue("@agencycode", Aqency);
                Cmd.Parameters.AddWithValue("@iouid", IouId);

                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = Cmd;
                DataSet ds = new DataSet();

                try
                {
                    // Fill opens and closes the connection.
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    // Logged under the SelectQuota tag.
                    Exlog.InsException("ZBQuotaDAO.cs SelectQuota", ex.Message);
                    dsinfo.StrException = "查询指标分配异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        /// <param name="IouId"></param>
        /// <returns></returns>
        public decimal Sum(string IouId)
        {
            // Stays 0 when no row matches or the query fails.
            decimal Sum = 0.00M;

            using (SqlConnection Con = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = Con.CreateCommand();
                Cmd.CommandType = CommandType.Text;

                // Adds money across every row of the project, for all agencies and all years.
                Cmd.CommandText = @"SELECT SUM(money) FROM zb_quota where iouid=@iouid";
                // Only the project id narrows the total.
                Cmd.Parameters.AddWithValue("@iouid", IouId);

                try
                {
                    // An explicit Open is needed here, because ExecuteScalar does not open the
                    // connection itself.
                    if (Con.State == ConnectionState.Closed)
                    {
                        Con.Open();
                    }
                    // SUM with no GROUP BY returns exactly one row, so Result holds that value,
                    // which may be DBNull.
                    object Result = Cmd.ExecuteScalar();
                    Result.ToString();
                    // SUM over no matching rows yields DBNull. Its ToString is empty, so the total
                    // stays 0.
                    if (!string.IsNullOrWhiteSpace(Result.ToString()))
                    {
                        // The text is parsed back with the current culture, the same one ToString
                        // used.
                        Sum = Convert.ToDecimal(Result.ToString());
                    }
                }
                catch (Exception ex)
                {
                    // Logged only. A failed sum reads as 0.
                    Exlog.InsException("ZBQuotaDAO.cs Sum", ex.Message);
                }
            }
            return Sum;
        }
        #endregion

        #region --- 计算行数量 ---

        /// <summary>
        /// 所有管辖权限范围统计行数
        /// </summary>
        /// <param name="Years"></param>
        /// <param name="ArrAgencyCode"></param>
        /// <param name="DisburseType"></param>
        /// <param name="EconomicCategory"></param>
        /// <param name="FunctionalCategory"></param>
        /// <param name="FundCategory"></param>
        /// <param name="DateStar"></param>
        /// <param name="DateEnd"></param>
        /// <returns></returns>
        public int Rows(string Years, string[] ArrAgencyCode, string DisburseType, string EconomicCategory,
            string FunctionalCategory, string FundCategory, DateTime DateStar, DateTime DateEnd)
        {
            // Stays 0 when the count fails.
            int Count = 0;
            string strWhereDis = string.Empty;
            string strWhereEco = string.Empty;
            string strWhereFunt = string.Empty;
            string strWhereFund = string.Empty;

            // Built the same way as in SelectA. The two must stay in step, or the page count will
            // not match the paged rows.
            StringBuilder sb = new StringBuilder();
            sb.Append(" AND ( ");
            for (int i = 0; i < ArrAgencyCode.Length - 1; i++)
            {
                sb.Append(" zb_quota.agencycode=@ac" + i + " OR ");
            }
            // An empty array gives "@ac-1" here as well, and the count then fails into the catch.
            sb.Append(" zb_quota.agencycode=@ac" + (ArrAgencyCode.Length - 1) + ") ");

            // The category sentinels match the ones in SelectA.
            if (!string.Equals(DisburseType, "所有支付方式"))
            {
                strWhereDis = " AND zb_quota.disbursetypecode=@disbursetypecode ";
            }
            if (!string.Equals(EconomicCategory, "所有经济分类"))
            {
                strWhereEco = " AND zb_quota.economiccategorycode=@economiccategorycode ";
            }
            if (!string.Equals(FunctionalCategory, "所有功能分类"))
            {
                strWhereFunt = " AND zb_quota.functionalcategorycode=@functionalcategorycode ";
            }
            if (!string.Equals(FundCategory, "所有资金性质"))
            {
                strWhereFund = " AND zb_quota.fundcategorycode=@fundcategorycode ";
            }

            // One connection for the count, disposed at the end of the using.
            using (SqlConnection Con = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = Con.CreateCommand();
                Cmd.CommandType = CommandType.Text;

                // The joins are kept so the FROM and WHERE match the paged query the count goes
                // with.
                Cmd.CommandText = @"SELECT COUNT(*) FROM zb_quota 
                     left join zb_quotaproject ON zb_quota.iouid=zb_quotaproject.iouid 
                     left join zb_disbursetype ON zb_quota.disbursetypecode=zb_disbursetype.code 
                     left join zb_economiccategory ON zb_quota.economiccategorycode=zb_economiccategory.code 
                     left join zb_functionalcategory ON zb_quota.functionalcategorycode=zb_functionalcategory.code 
                     left join zb_fundcategory ON zb_quota.fundcategorycode=zb_fundcategory.code 
                     WHERE zb_quota.years=@years AND zb_quota.apptime>=@DateStar AND zb_quota.apptime<=@DateEnd " + sb.ToString() +
                      strWhereDis + strWhereEco + strWhereFunt + strWhereFund;

                // One parameter for each @acN in the OR group, with nulls sent as empty strings,
                // the same as SelectA.
                for (int i = 0; i < ArrAgencyCode.Length; i++)
                {
                    Cmd.Parameters.AddWithValue("@ac" + i, ArrAgencyCode[i] ?? string.Empty);
                }
                Cmd.Parameters.AddWithValue("@years", Years);
                Cmd.Parameters.AddWithValue("@disbursetypecode", DisburseType);
                Cmd.Parameters.AddWithValue("@economiccategorycode", EconomicCategory);
                Cmd.Parameters.AddWithValue("@functionalcategorycode", FunctionalCategory);
                Cmd.Parameters.AddWithValue("@fundcategorycode", FundCategory);
                Cmd.Parameters.AddWithValue("@DateStar", DateStar);
                // The same end-of-day extension as SelectA, so both cover the same date range.
                Cmd.Parameters.AddWithValue("@DateEnd", DateEnd.AddDays(1));

                try
                {
                    if (Con.State == ConnectionState.Closed)
                    {
                        Con.Open();
                    }
                    // COUNT(*) returns exactly one row, so result holds an integer.
                    object result = Cmd.ExecuteScalar();
                    result.ToString();
                    // The emptiness test mirrors Sum. A COUNT result is never empty, so the
                    // conversion always runs.
                    if (!string.IsNullOrWhiteSpace(result.ToString()))
                    {
                        // Returns 0 when the query fails, because the exception is only logged.
                        Count = Convert.ToInt32(result.ToString());
                    }
                }
                catch (Exception ex)
                {
                    // Both Rows overloads share this tag.
                    Exlog.InsException("ZBQuotaDAO.cs Rows", ex.Message);
                }
            }
            return Count;
        }

        /// <summary>
        /// 后台进行统计个数
        /// </summary>
        /// <param name="Years"></param>
        /// <param name="Agency"></param>
        /// <param name="DisburseType"></param>
        /// <param name="EconomicCategory"></param>
        /// <param name="FunctionalCategory"></param>
        /// <param name="FundCategory"></param>
        /// <param name="DateStar"></param>
        /// <param name="DateEnd"></param>
        /// <param name="Iouid"></param>
        /// <returns></returns>
        public int Rows(string Years, string Agency, string DisburseType, string EconomicCategory, string FunctionalCategory,
            string FundCategory, DateTime DateStar, DateTime DateEnd, string Iouid)
        {
            // Stays 0 when the count fails.
            int Count = 0;
            string strWhereAgency = string.Empty;
            string strWhereDis = string.Empty;
            string strWhereEco = string.Empty;
            string strWhereFunt = string.Empty;
            string strWhereFund = string.Empty;
            string strWhereIouid = string.Empty;

            // Uses the same sentinels as SelectAll and the paged Select, so the count follows the
            // same filters.
            if (!string.Equals(Agency, "所有预算单位"))
            {
                strWhereAgency = " AND zb_quota.agencycode=@agencycode ";
            }
            if (!string.Equals(DisburseType, "所有支付方式"))
            {
                strWhereDis = " AND zb_quota.disbursetypecode=@disbursetypecode ";
            }
            if (!string.Equals(EconomicCategory, "所有经济分类"))
            {
                strWhereEco = " AND zb_quota.economiccategorycode=@economiccategorycode ";
            }
            if (!string.Equals(FunctionalCategory, "所有功能分类"))
            {
                strWhereFunt = " AND zb_quota.functionalcategorycode=@functionalcategorycode ";
            }
            if (!string.Equals(FundCategory, "所有资金性质"))
            {
                strWhereFund = " AND zb_quota.fundcategorycode=@fundcategorycode ";
            }
            // The project sentinel, as in SelectAll.
            if (!string.Equals(Iouid, "所有项目"))
            {
                strWhereIouid = " AND zb_quota.iouid=@iouid ";
            }

            // The connection for this count, disposed at the end of the using.
            using (SqlConnection Con = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = Con.CreateCommand();
                Cmd.CommandType = CommandType.Text;

                // The left joins are the same as in the paged Select. If a join matched several
                // lookup rows, one quota row would be counted once per match, just as it would
                // appear once per match in the pages.
                Cmd.CommandText = @"SELECT COUNT(*)  from [zb_quota] 
                     left join zb_quotaproject ON zb_quota.iouid=zb_quotaproject.iouid 
                     left join zb_disbursetype ON zb_quota.disbursetypecode=zb_disbursetype.code 
                     left join zb_economiccategory ON zb_quota.economiccategorycode=zb_economiccategory.code 
                     left join zb_functionalcategory ON zb_quota.functionalcategorycode=zb_functionalcategory.code 
                     left join zb_fundcategory ON zb_quota.fundcategorycode=zb_fundcategory.code 
                     WHERE zb_quota.years=@years AND zb_quota.apptime>=@DateStar AND zb_quota.apptime<=@DateEnd " + strWhereIouid
                     + strWhereAgency + strWhereDis + strWhereEco + strWhereFunt + strWhereFund;

                // Every parameter is bound, including those whose clause was left out.
                Cmd.Parameters.AddWithValue("@years", Years);
                Cmd.Parameters.AddWithValue("@agencycode", Agency);
                Cmd.Parameters.AddWithValue("@disbursetypecode", DisburseType);
                Cmd.Parameters.AddWithValue("@economiccategorycode", EconomicCategory);
                Cmd.Parameters.AddWithValue("@functionalcategorycode", FunctionalCategory);
                Cmd.Parameters.AddWithValue("@fundcategorycode", FundCategory);
                Cmd.Parameters.AddWithValue("@DateStar", DateStar);
                // The same one-day extension as the paged Select.
                Cmd.Parameters.AddWithValue("@DateEnd", DateEnd.AddDays(1));
                Cmd.Parameters.AddWithValue("@iouid", Iouid);

                try
                {
                    if (Con.State == ConnectionState.Closed)
                    {
                        Con.Open();
                    }
                    // COUNT(*) returns one row, so result holds an integer.
                    object result = Cmd.ExecuteScalar();
                    result.ToString();
                    if (!string.IsNullOrWhiteSpace(result.ToString()))
                    {
                        // Convert.ToInt32 parses the count's text form.
                        Count = Convert.ToInt32(result.ToString());
                    }
                }
                catch (Exception ex)
                {
                    // Logged under the shared Rows tag.
                    Exlog.InsException("ZBQuotaDAO.cs Rows", ex.Message);
                }
            }
            return Count;
        }


        #endregion



        #region --- 分页查询区 ---

        /// <summary>
        /// 查询所有结果分页
        /// </summary>
        /// <param name="Years"></param>
        /// <param name="Agency"></param>
        /// <param name="DisburseType"></param>
        /// <param name="EconomicCategory"></param>
        /// <param name="FunctionalCategory"></param>
        /// <param name="FundCategory"></param>
        /// <param name="DateStar"></param>
        /// <param name="DateEnd"></param>
        /// <param name="Iouid"></param>
        /// <param name="PageNum"></param>
        /// <param name="PageRows"></param>
        /// <returns></returns>
        public DataSetInfo Select(string Years, string Agency, string DisburseType, string EconomicCategory, string FunctionalCategory,
            string FundCategory, DateTime DateStar, DateTime DateEnd, string Iouid, int PageNum, int PageRows)
        {
            // The filters and sentinels are the same as in SelectAll.
            string strWhereAgency = string.Empty;
            string strWhereDis = string.Empty;
            string strWhereEco = string.Empty;
            string strWhereFunt = string.Empty;
            string strWhereFund = string.Empty;
            string strWhereIouid = string.Empty;

            // Agency is matched against agencycode when it is not the sentinel.
            if (!string.Equals(Agency, "所有预算单位"))
            {
                strWhereAgency = " AND zb_quota.agencycode=@agencycode ";
            }
            if (!string.Equals(DisburseType, "所有支付方式"))
            {
                strWhereDis = " AND zb_quota.disbursetypecode=@disbursetypecode ";
            }
            if (!string.Equals(EconomicCategory, "所有经济分类"))
            {
                strWhereEco = " AND zb_quota.economiccategorycode=@economiccategorycode ";
            }
            if (!string.Equals(FunctionalCategory, "所有功能分类"))
            {
                strWhereFunt = " AND zb_quota.functionalcategorycode=@functionalcategorycode ";
            }
            if (!string.Equals(FundCategory, "所有资金性质"))
            {
                strWhereFund = " AND zb_quota.fundcategorycode=@fundcategorycode ";
            }
            // The project sentinel, as in SelectAll.
            if (!string.Equals(Iouid, "所有项目"))
            {
                strWhereIouid = " AND zb_quota.iouid=@iouid ";
            }
            // A new result per page request.
            dsinfo = new DataSetInfo();

            using (SqlConnection Con = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = Con.CreateCommand();
                Cmd.CommandType = CommandType.Text;

                // This is SelectAll with the Paging text added after the ORDER BY. The Rows
                // overload that takes the same filters gives the unpaged total.
                Cmd.CommandText = @"select 
                     zb_quota.id
                    ,zb_quota.years
                    ,zb_quota.agencycode
                    ,zb_quota.agency
                    ,zb_quota.iouid
                    ,zb_quotaproject.title
                    ,zb_quota.note
                    ,zb_quotaproject.money AS allmoney
                    ,zb_quota.money
                    ,zb_quota.disbursetypecode
                    ,zb_quota.economiccategorycode
                    ,zb_quota.functionalcategorycode
                    ,zb_quota.fundcategorycode
                    ,zb_disbursetype.name as disbursetype
                    ,zb_economiccategory.name as economiccategory
                    ,zb_functionalcategory.name as functionalcategory
                    ,zb_fundcategory.name as fundcategory
                    ,'0' AS used
                    ,'0' AS remain
                    ,'0' AS ratio
                    ,zb_quota.apptime
                    ,zb_quota.manager
                     from [zb_quota] 
                     left join zb_quotaproject ON zb_quota.iouid=zb_quotaproject.iouid 
                     left join zb_disbursetype ON zb_quota.disbursetypecode=zb_disbursetype.code 
                     left join zb_economiccategory ON zb_quota.economiccategorycode=zb_economiccategory.code 
                     left join zb_functionalcategory ON zb_quota.functionalcategorycode=zb_functionalcategory.code 
                     left join zb_fundcategory ON zb_quota.fundcategorycode=zb_fundcategory.code 
                     WHERE zb_quota.years=@years AND zb_quota.apptime>=@DateStar AND zb_quota.apptime<=@DateEnd "
                     + strWhereIouid + strWhereAgency + strWhereDis + strWhereEco + strWhereFunt + strWhereFund +
                     " Order by zb_quota.apptime desc " + LSPCDAO.Paging(PageNum, PageRows);

                // Every filter parameter is bound, and only those named in the SQL are used.
                Cmd.Parameters.AddWithValue("@years", Years);
                Cmd.Parameters.AddWithValue("@agencycode", Agency);
                Cmd.Parameters.AddWithValue("@disbursetypecode", DisburseType);
                Cmd.Parameters.AddWithValue("@economiccategorycode", EconomicCategory);
                Cmd.Parameters.AddWithValue("@functionalcategorycode", FunctionalCategory);
                Cmd.Parameters.AddWithValue("@fundcategorycode", FundCategory);
                Cmd.Parameters.AddWithValue("@DateStar", DateStar);
                // The same end-date extension as the matching Rows overload, so the total and the
                // pages agree.
                Cmd.Parameters.AddWithValue("@DateEnd", DateEnd.AddDays(1));
                Cmd.Parameters.AddWithValue("@iouid", Iouid);

                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = Cmd;
                DataSet ds = new DataSet();

                try
                {
                    // An invalid Paging text or bad argument fails here and is reported through
                    // StrException.
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    Exlog.InsException("ZBQuotaDAO.cs Select", ex.Message);
                    // The message means the paged detail query failed. It differs from the unpaged
                    // message.
                    dsinfo.StrException = "查询指标分配明细分页异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 得到所有总和
        /// </summary>
        /// <param name="Years"></param>
        /// <param name="DateStar"></param>
        /// <param name="DateEnd"></param>
        /// <param name="DisburseType"></param>
        /// <param name="EconomicCategory"></param>
        /// <param name="FunctionalCategory"></param>
        /// <param name="FundCategory"></param>
        /// <returns></returns>
        public DataTable SelectAllSum(string Years, DateTime DateStar, DateTime DateEnd, string DisburseType,
            string EconomicCategory, string FunctionalCategory, string FundCategory)
        {
            // Only the four category filters apply here. This method has no agency or project
            // filter.
            string strWhereDis = string.Empty;
            string strWhereEco = string.Empty;
            string strWhereFunt = string.Empty;
            string strWhereFund = string.Empty;

            // The same category sentinels as the other queries.
            if (!string.Equals(DisburseType, "所有支付方式"))
            {
                strWhereDis = " AND zb_quota.disbursetypecode=@disbursetypecode ";
            }
            if (!string.Equals(EconomicCategory, "所有经济分类"))
            {
                strWhereEco = " AND zb_quota.economiccategorycode=@economiccategorycode ";
            }
            if (!string.Equals(FunctionalCategory, "所有功能分类"))
            {
                strWhereFunt = " AND zb_quota.functionalcategorycode=@functionalcategorycode ";
            }
            if (!string.Equals(FundCategory, "所有资金性质"))
            {
                strWhereFund = " AND zb_quota.fundcategorycode=@fundcategorycode ";
            }

            // Created first, so the method has a table to return on every path.
            DataTable dt = new DataTable();

            using (SqlConnection Con = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = Con.CreateCommand();
                Cmd.CommandType = CommandType.Text;

                // Grouping is by both agencycode and agency, so one code stored under two names
                // gives two total rows. total_money sums money within each group. The '0' columns
                // are filled only with that string. No join is needed, because only zb_quota
                // columns are read.
                Cmd.CommandText = @"select                    
                    zb_quota.agencycode
                    ,zb_quota.agency                 
                    ,SUM(zb_quota.money) AS total_money                
                    ,'0' AS used
                    ,'0' AS remain
                    ,'0' AS ratio
                    from [zb_quota]                     
                    WHERE zb_quota.years=@years 
                    AND zb_quota.apptime>=@DateStar 
                    AND zb_quota.apptime<=@DateEnd " + strWhereDis + strWhereEco + strWhereFunt + strWhereFund +
                    @" GROUP BY zb_quota.agencycode, zb_quota.agency ORDER BY zb_quota.agencycode";

                // Years is bound as a string.
                Cmd.Parameters.AddWithValue("@years", Years);
                Cmd.Parameters.AddWithValue("@DateStar", DateStar);
                // The one-day extension makes the range include rows stamped on the end date.
                Cmd.Parameters.AddWithValue("@DateEnd", DateEnd.AddDays(1));
                Cmd.Parameters.AddWithValue("@disbursetypecode", DisburseType);
                Cmd.Parameters.AddWithValue("@economiccategorycode", EconomicCategory);
                Cmd.Parameters.AddWithValue("@functionalcategorycode", FunctionalCategory);
                Cmd.Parameters.AddWithValue("@fundcategorycode", FundCategory);

                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = Cmd;
                DataSet ds = new DataSet();

                try
                {
                    // Fill opens and closes the connection.
                    sda.Fill(ds);
                    // The table is replaced only when the fill succeeds. On failure the caller
                    // gets the empty table created above.
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    // Logged under the SelectAllSum tag.
                    Exlog.InsException("ZBQuotaDAO.cs SelectAllSum", ex.Message);
                }
            }
            return dt;
        }

        /// <summary>
        /// 得到有关的项目
        /// </summary>
        /// <param name="Years"></param>
        /// <param name="Agency"></param>
        /// <param name="DisburseType"></param>
        /// <param name="EconomicCategory"></param>
        /// <param name="FunctionalCategory"></param>
        /// <param name="FundCategory"></param>
        /// <returns></returns>
        public DataTable Select(string Years, string Agency, string DisburseType, string EconomicCategory,
            string FunctionalCategory, string FundCategory)
        {
            // Has the agency and category sentinels, but no date range and no project filter.
            string strWhereAgency = string.Empty;
            string strWhereDis = string.Empty;
            string strWhereEco = string.Empty;
            string strWhereFunt = string.Empty;
            string strWhereFund = string.Empty;

            // Agency is matched against agencycode unless it is the sentinel.
            if (!string.Equals(Agency, "所有预算单位"))
            {
                strWhereAgency = " AND zb_quota.agencycode=@agencycode ";
            }
            if (!string.Equals(DisburseType, "所有支付方式"))
            {
                strWhereDis = " AND zb_quota.disbursetypecode=@disbursetypecode ";
            }
            if (!string.Equals(EconomicCategory, "所有经济分类"))
            {
                strWhereEco = " AND zb_quota.economiccategorycode=@economiccategorycode ";
            }
            if (!string.Equals(FunctionalCategory, "所有功能分类"))
            {
                strWhereFunt = " AND zb_quota.functionalcategorycode=@functionalcategorycode ";
            }
            if (!string.Equals(FundCategory, "所有资金性质"))
            {
                strWhereFund = " AND zb_quota.fundcategorycode=@fundcategorycode ";
            }

            // Created first, so a table is returned even when Fill fails.
            DataTable dt = new DataTable();

            using (SqlConnection Con = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = Con.CreateCommand();
                Cmd.CommandType = CommandType.Text;

                // Covers every row of the year that passes the filters, whatever its apptime.
                // DISTINCT gives one row per iouid and title, in descending iouid order.
                Cmd.CommandText = @"select DISTINCT
                     zb_quota.iouid
                    ,zb_quotaproject.title                 
                     from [zb_quota] 
                     left join zb_quotaproject ON zb_quota.iouid=zb_quotaproject.iouid                     
                     WHERE zb_quota.years=@years " + strWhereAgency + strWhereDis + strWhereEco + strWhereFunt + strWhereFund +
                 " Order by zb_quota.iouid desc";

                // Years is bound as a string.
                Cmd.Parameters.AddWithValue("@years", Years);
                Cmd.Parameters.AddWithValue("@agencycode", Agency);
                Cmd.Parameters.AddWithValue("@disbursetypecode", DisburseType);
                Cmd.Parameters.AddWithValue("@economiccategorycode", EconomicCategory);
                Cmd.Parameters.AddWithValue("@functionalcategorycode", FunctionalCategory);
                Cmd.Parameters.AddWithValue("@fundcategorycode", FundCategory);

                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = Cmd;
                DataSet ds = new DataSet();

                try
                {
                    // Fill opens and closes the connection.
                    sda.Fill(ds);
                    // On failure the empty table created above is returned, and the error is only
                    // logged.
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    // Logged under the shared Select tag.
                    Exlog.InsException("ZBQuotaDAO.cs Select", ex.Message);
                }
            }
            return dt;
        }
        #endregion
    }
}
