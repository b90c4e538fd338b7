/*
 * Builds the SQL Server tables for an equipment stock and lending system, plus one settings row
 * and two later columns on the loss table. Each public method decrypts the connection string,
 * opens its own connection and runs one fixed statement, or two in AddLossFinalchecker. It then
 * reports through a TransitInfo held in the shared trinfo field. No method reads another's result,
 * so the caller chooses the order, with two exceptions. InsSystem inserts into sb_system, so
 * CreateTableSystem must have run first. AddLossFinalchecker alters sb_loss, so CreateTableLoss
 * must come before it.
 */
using System.Data.SqlClient;
using System;
namespace SB.DAL_SQL
{
    /// <summary>
    /// Creates the schema for the equipment tables, one table per method, each over its own
    /// connection. No method throws: a failure is written to the exception log, and the returned
    /// TransitInfo carries a message in StrException. A successful call returns an object whose
    /// StrException was never set. No CREATE TABLE checks whether the table already exists, so
    /// running the install a second time reports every table as failed.
    /// </summary>
    public class SBInstallDAO
    {
        /// <summary>
        /// Each CreateTable method replaces this shared field with a new instance and returns it.
        /// The result of one call is therefore separate from the next, but one DAO instance should
        /// not be used from several threads at once, because the calls overwrite the same field.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Only the exception message is logged, not the stack trace. The location string passed
        /// with it is the file name plus the method name, so keep it in step if a method is
        /// renamed.
        /// </summary>
        private readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();
        /// <summary>
        /// The connection string is decrypted again on every call, not cached. Any decryption
        /// failure happens outside the try blocks below.
        /// </summary>
        private readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();
        /// <summary>
        /// 创建设备类别表。
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo CreateTableCategories()
        {
            // Resetting the field first keeps a failure message from an earlier call out of this
            // result. The object returned below is the one created here.
            trinfo = new GARTATRO.Model.TransitInfo();
            // The using block disposes the connection on every path, including the early return
            // from the catch block.
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // CreateCommand binds the command to conn, so it runs over the connection opened
                // inside the try. The statement text is fixed and takes no parameters.
                SqlCommand cmd = conn.CreateCommand();
                // A category row needs a name, a number and a type. A1 to A3 are nullable
                // 50-character spare columns, and each table created in this class has them.
                // IDENTITY (1,1) numbers rows from 1, so the first insert gets id 1, the next id
                // 2, and so on.
                cmd.CommandText = "CREATE TABLE sb_categories("
                    + "[id] [int] IDENTITY (1,1) not null  primary key, "
                    + "[categories] [nvarchar] (50) not null,"
                    + "[number] [nvarchar] (50) not null ,"
                    + "[type] [nvarchar] (50) not null ,"
                    + "[A1] [nvarchar] (50) null,"
                    + "[A2] [nvarchar] (50) null,"
                    + "[A3] [nvarchar] (50) null)";
                // All work that talks to the server sits inside this try. An unreachable server, a
                // rejected login and a failed statement therefore all end in the same catch branch
                // with the same message.
                try
                {
                    // The connection was just constructed, so it is always Closed here and Open
                    // always runs. The check only matters if the connection is ever shared.
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        // Open is where a wrong server name or a missing database in the decrypted
                        // string surfaces. It is reported here exactly like a failed CREATE TABLE.
                        conn.Open();
                    }
                    // CREATE TABLE returns no rows. Any SQL error, such as the table already
                    // existing or the login lacking rights, lands in the catch block and is not
                    // rethrown.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The log call comes before the message is set. If logging itself throws, that
                    // exception leaves the method and the caller gets no TransitInfo.
                    exlog.InsException("SBInstallDAO.cs CreateTableCategories", ex.Message);
                    // This text is what the caller shows or checks. An empty or unset StrException
                    // is the only sign of success.
                    trinfo.StrException = "创建类别表异常。";
                    // Returning from inside the using block still disposes conn. The object
                    // returned is the same one the final return would give, now carrying the
                    // message.
                    return trinfo;
                }
            }
            // This is reached only when Open and ExecuteNonQuery both completed, so StrException
            // still holds whatever the new instance started with.
            return trinfo;
        }
        /// <summary>
        /// 创建保存位置表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo CreateTableLocation()
        {
            // A fresh result object per call means checking StrException after this call reflects
            // only sb_location.
            trinfo = new GARTATRO.Model.TransitInfo();
            // Each method has its own connection, so one failed table does not stop the caller
            // from going on to the next method.
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // locationid is a required text code separate from the numeric identity id.
                // Nothing declares it unique, so two locations may share a code.
                cmd.CommandText = "CREATE TABLE sb_location (" +
                    "[id] [int] IDENTITY (1,1) not null  primary key, " +
                    "[locationname] [nvarchar] (50) not null," +
                    "[locationid] [nvarchar] (50) not null ," +
                    "[A1] [nvarchar] (50) null," +
                    "[A2] [nvarchar] (50) null," +
                    "[A3] [nvarchar] (50) null)";
                // Same pattern as the other methods: open if closed, run the DDL, and turn any
                // exception into a message.
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // ExecuteNonQuery returns -1 for DDL, and the result is ignored. Success is
                    // judged only by the absence of an exception.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The location tag names this method, so log entries can be traced to the
                    // table that failed.
                    exlog.InsException("SBInstallDAO.cs CreateTableLocation", ex.Message);
                    // Each method sets its own message text, which lets the caller tell which
                    // table failed.
                    trinfo.StrException = "创建保存位置表异常。";
                    return trinfo;
                }
            }
            // Success path: the returned object carries no message.
            return trinfo;
        }
        /// <summary>
        /// 创建使用位置表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo CreateTableLocationUser()
        {
            // The reset matters because the caller may check this result right after a failed call
            // to another method.
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // The command is created before the try, but building it does not contact the
                // server, so nothing here fails over the network.
                SqlCommand cmd = conn.CreateCommand();
                // Unlike most tables here, sb_locationuser declares no primary key, and every
                // column except id accepts NULL. The database therefore does not prevent duplicate
                // location and manager rows.
                cmd.CommandText = "CREATE TABLE [sb_locationuser] (" +
                    "[id] [int] IDENTITY(1,1) NOT NULL," +
                    "[locationid] [nvarchar](50) NULL," +
                    "[location] [nvarchar](50) NULL," +
                    "[managerid] [nvarchar](50) NULL," +
                    "[manager] [nvarchar](50) NULL," +
                    "[A1] [nvarchar](50) NULL," +
                    "[A2] [nvarchar](50) NULL," +
                    "[A3] [nvarchar](50) NULL)";
                // From here on, the flow matches the other CreateTable methods.
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // Without a primary key, SQL Server stores this table as a heap. IDENTITY
                    // still numbers rows from 1 but does not stop a row from repeating another's
                    // values.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The log entry records only the message text under this method's tag.
                    exlog.InsException("SBInstallDAO.cs CreateTableLocationUser", ex.Message);
                    // The caller sees this text in place of a success result. Logging has already
                    // happened by this point.
                    trinfo.StrException = "创建使用位置表异常。";
                    return trinfo;
                }
            }
            // Success leaves StrException untouched on the new object.
            return trinfo;
        }
        /// <summary>
        /// Creates the table of loss causes. Each row holds one cause text of up to 50 characters.
        /// </summary>
        public GARTATRO.Model.TransitInfo CreateTableLossCause()
        {
            // A new result object, so a message from an earlier method does not carry over.
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // The text is assigned before the try. A typo in the SQL shows up only when
                // ExecuteNonQuery runs and is then caught like any other error.
                SqlCommand cmd = conn.CreateCommand();
                // The losscause values here are free text. sb_loss.losscause stores the text
                // itself and declares no foreign key, so renaming a cause does not update existing
                // loss records.
                cmd.CommandText = "CREATE TABLE sb_losscause " +
                    "([id] [int] IDENTITY (1,1) not null  primary key, " +
                    "[losscause] [nvarchar] (50) not null ," +
                    "[A1] [nvarchar] (50) null," +
                    "[A2] [nvarchar] (50) null," +
                    "[A3] [nvarchar] (50) null)";
                // Open and execute are guarded together, so a failure in either returns the
                // loss-cause message.
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // On success, sb_losscause exists but is empty. Causes are added elsewhere as
                    // rows.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The tag must match the method name for the log to point at this method.
                    exlog.InsException("SBInstallDAO.cs CreateTableLossCause", ex.Message);
                    // The caller receives this text in place of throwing.
                    trinfo.StrException = "创建报损原因表异常。";
                    return trinfo;
                }
            }
            // Success path with no message set.
            return trinfo;
        }
        /// <summary> 
        /// 创建计量单位表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo CreateTableUnit()
        {
            // The reset keeps this result independent of the previous method's outcome.
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // The command shares conn, so it uses the login and database from the decrypted
                // string.
                SqlCommand cmd = conn.CreateCommand();
                // A unit row holds one required name of up to 50 characters. The unit columns in
                // sb_storage, sb_inventory and sb_testing are also 50-character text, so a longer
                // name cannot be stored in any of them.
                cmd.CommandText = "CREATE TABLE sb_unit(" +
                    "[id] [int] IDENTITY (1,1) not null  primary key, " +
                    "[unit] [nvarchar] (50) not null ," +
                    "[A1] [nvarchar] (50) null," +
                    "[A2] [nvarchar] (50) null," +
                    "[A3] [nvarchar] (50) null)";
                // Standard guarded open and execute. A failure yields the unit-table message.
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // No existence check is made first. Running this against a database that
                    // already has sb_unit ends in the catch.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The error text is logged under this method's tag.
                    exlog.InsException("SBInstallDAO.cs CreateTableUnit", ex.Message);
                    trinfo.StrException = "创建计量单位表异常。";
                    return trinfo;
                }
            }
            // Reached only after the table was created.
            return trinfo;
        }
       /// <summary>
       /// 创建系统参数表。
       /// </summary>
       /// <returns></returns>
        public GARTATRO.Model.TransitInfo CreateTableSystem()
        {
            // Starts a clean result for the settings-table step.
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // The command is bound to conn. Its text is the full column list of sb_system.
                SqlCommand cmd = conn.CreateCommand();
                // sb_system holds the system settings. InsSystem writes the default row and must
                // run after this method, because it inserts into this table.
                cmd.CommandText = "CREATE TABLE sb_system(" +
                    "[id] [int] IDENTITY (1,1) not null  primary key," +
                    "[predate] [int] null," +
                    "[uppredate] [datetime] null," +
                    "[returndateway] [nvarchar] (50) null," +
                    "[lenddays] [int] null," +
                    "[retrundate] [datetime] null,"+
                    "[devicecharnumber] [int] not null," +
                    "[A1] [nvarchar] (50) null," +
                    "[A2] [nvarchar] (50) null," +
                    "[A3] [nvarchar] (50) null)";
                // devicecharnumber is the only NOT NULL setting column, so any insert into
                // sb_system must supply it. InsSystem gives it 5.
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // After success, sb_system exists with no rows. InsSystem fills in the first
                    // settings row.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Logged under this method's tag. The caller learns only the fixed message
                    // below.
                    exlog.InsException("SBInstallDAO.cs CreateTableSystem", ex.Message);
                    // Without this table, a later InsSystem fails as well, with its own message.
                    trinfo.StrException = "创建系统表异常。";
                    return trinfo;
                }
            }
            // Success leaves StrException unset.
            return trinfo;
        }
        /// <summary>
        /// 写入系统参数表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo InsSystem()
        {
            // Unlike the CreateTable methods, this method does not start a new TransitInfo. It
            // reuses whatever the field holds from the previous call, which can include an earlier
            // StrException.
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // The int columns predate, lenddays and devicecharnumber receive quoted literals.
                // SQL Server converts '3', '30' and '5' to the integers 3, 30 and 5 on insert.
                // returndateway is nvarchar and stores its literal text unchanged.
                SqlCommand cmd = conn.CreateCommand();
                // Running this method twice inserts a second settings row, because nothing in
                // sb_system enforces a single row.
                cmd.CommandText = "INSERT INTO sb_system(predate,uppredate,returndateway,lenddays,retrundate,devicecharnumber) " +
                    "VALUES ('3',@uppredate,'lenddays','30',@retrundate,'5')";
                // Both date settings start as the local time of the installing machine. The
                // parameter type is inferred from the DateTime value.
                cmd.Parameters.AddWithValue("@uppredate", System.DateTime.Now);
                // DateTime.Now is read once per parameter, so the two stored times can differ
                // slightly.
                cmd.Parameters.AddWithValue("@retrundate", System.DateTime.Now);
                // Guarded like the CREATE methods, but any error here is an INSERT error, for
                // example a missing sb_system table.
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // In a newly created sb_system, this row gets id 1 because IDENTITY starts at
                    // 1. A second run adds id 2.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The log tag names this method.
                    exlog.InsException("SBInstallDAO.cs InsSystem", ex.Message);
                    // The message is written onto the reused field object, overwriting any text
                    // left there by the previous call.
                    trinfo.StrException = "向系统表中写入数据异常";
                    return trinfo;
                }
            }
            // The caller gets the field as the previous call left it. For example, if
            // CreateTableSystem reported a message because the table already existed, a successful
            // insert here still returns that earlier message.
            return trinfo;
        }
        /// <summary>
        /// 创建“员工等级”表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo CreateTableCheckerGrade()
        {
            // Fresh result object for the grade-table step.
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // The command is bound to the per-call connection, as in the other methods.
                SqlCommand cmd = conn.CreateCommand();
                // Every column in sb_checkergrade is nullable, so a grade row can exist without a
                // staff number.
                cmd.CommandText = "CREATE TABLE sb_checkergrade(" +
                    "[id] [int] IDENTITY (1,1) not null  primary key," +
                    "[staffnumber] [nvarchar] (50) null,"+
                    "[staffname] [nvarchar] (50) null," +
                    "[checkergrade] [nvarchar] (50) null," +
                    "[A1] [nvarchar] (50) null," +
                    "[A2] [nvarchar] (50) null," +
                    "[A3] [nvarchar] (50) null)";
                // Guarded open and execute. Any error becomes the grade-table message.
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // On success, sb_checkergrade is empty. Nothing here links staffnumber to
                    // other tables.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The error detail goes only to the log. The caller sees the fixed text.
                    exlog.InsException("SBInstallDAO.cs CreateTableCheckerGrade", ex.Message);
                    trinfo.StrException = "创建员工等级表异常。";
                    return trinfo;
                }
            }
            // Success path with no message.
            return trinfo;
        }
        /// <summary>
        /// 创建借用表。
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo CreateTableLend()
        {
            // The reset means the caller's check reflects only sb_lend.
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // Bound to conn. The text below is the widest CREATE in the class after
                // sb_warehousing.
                SqlCommand cmd = conn.CreateCommand();
                // sb_lend records each loan. Its id is what sb_return.lendid and
                // sb_lenddatechange.lendid hold, although no foreign key is declared for either.
                cmd.CommandText = "CREATE TABLE sb_lend(" +
                    "[id] [int] IDENTITY (1,1) not null  primary key," +
                    "[iouid] [nvarchar] (50) null," +
                    "[devicenumber] [nvarchar] (50) not null," +
                    "[devicename] [nvarchar] (50) not null," +
                    "[categories] [nvarchar] (50) not null," +
                    "[type] [nvarchar] (50) null," +
                    "[configuration] [nvarchar] (200) null," + 
                    "[unit] [nvarchar] (50) null," +
                    "[lendnumber] [int] not null," +
                    "[lenderid] [nvarchar] (50) not null," +
                    "[lender] [nvarchar] (50) not null," +
                    "[lendnote] [nvarchar] (200) null," +
                    "[lenddate] [datetime] not null," +
                    "[plansreturndate] [datetime] null, " +  //计划归还日期不用为not null，因为xml文件中存在空值
                    "[devicestate] [nvarchar] (50) not null,"+
                    "[returnnumber] [int] null,"+
                    "[manager] [nvarchar] (50) null,"+
                    "[locationid] [nvarchar] (50) null,"+
                    "[A1] [nvarchar] (50) null," +
                    "[A2] [nvarchar] (50) null," +
                    "[A3] [nvarchar] (50) null)";
                // Guarded open and execute, as elsewhere.
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // The device, borrower, lend count, lend date and device state are required,
                    // while returnnumber and plansreturndate may be NULL. A new loan can therefore
                    // be stored before any return or planned date is known.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Logged under this method's tag.
                    exlog.InsException("SBInstallDAO.cs CreateTableLend", ex.Message);
                    // This is the text the caller sees when sb_lend could not be created.
                    trinfo.StrException = "创建借用表异常。";
                    return trinfo;
                }
            }
            // Reached only after the CREATE completed.
            return trinfo;
        }
        /// <summary>
        /// 创建领用表。
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo CreateTableGet()
        {
            // Fresh result object for the sb_get step.
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // Bound to the same per-call connection pattern.
                SqlCommand cmd = conn.CreateCommand();
                // sb_get records items taken for use rather than lent. It has no return columns,
                // unlike sb_lend.
                cmd.CommandText = "CREATE TABLE sb_get ( "+
                    "[id] [int] IDENTITY (1,1) not null  primary key,"+
                    "[iouid] [nvarchar] (50) null," +
                    "[devicenumber] [nvarchar] (50) not null,"+
                    "[devicename] [nvarchar] (50) not null,"+
                    "[categories] [nvarchar] (50) not null," +
                    "[type] [nvarchar] (50) null," +
                    "[configuration] [nvarchar] (200) null," +
                    "[unit] [nvarchar] (50) null," +
                    "[getnumber] [int] not null," +
                    "[geterid] [nvarchar] (50) not null,"+
                    "[geter] [nvarchar] (50) not null,"+
                    "[getnote] [nvarchar] (200) null,"+
                    "[getdate] [datetime] not null,"+
                    "[devicestate] [nvarchar] (50) not null," +
                    "[manager] [nvarchar] (50) null,"+
                    "[A1] [nvarchar] (50) null," +
                    "[A2] [nvarchar] (50) null," +
                    "[A3] [nvarchar] (50) null)";
                // Guarded open and execute. A failure returns the sb_get message.
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // getnumber, geterid, geter, getdate and devicestate are required.
                    // configuration allows 200 characters, like the matching column in sb_lend.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The log tag names this method.
                    exlog.InsException("SBInstallDAO.cs CreateTableGet", ex.Message);
                    // Caller-visible message for this table.
                    trinfo.StrException = "创建领用表异常。";
                    return trinfo;
                }
            }
            // Success path with no message set.
            return trinfo;
        }
        /// <summary>
        /// 创建报损表。
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo CreateTableLoss()
        {
            // Fresh result object for the sb_loss step.
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // Bound to conn. The column list below is what AddLossFinalchecker later extends.
                SqlCommand cmd = conn.CreateCommand();
                // sb_loss records write-off requests. They carry an applicant step, a manager
                // decision and a checker decision, each with its own nullable note and time, so a
                // row can exist before any decision is made.
                cmd.CommandText = "CREATE TABLE sb_loss("+
                    "[id] [int] IDENTITY (1,1) not null  primary key,"+
                    "[devicenumber] [nvarchar] (50) not null,"+
                    "[devicename] [nvarchar] (50) not null,"+
                    "[categories] [nvarchar] (50) not null,"+
                    "[type] [nvarchar] (50) null,"+
                    "[configuration] [nvarchar] (200) null," +
                    "[unit] [nvarchar] (50) null," +
                    "[lossnumber] [int] not null,"+
                    "[losscause] [nvarchar] (50) not null,"+
                    "[lossnote] [nvarchar] (200) null,"+
                    "[applicantkinds] [nvarchar] (50) not null,"+
                    "[lossapplicantid] [nvarchar] (50) null,"+
                    "[lossapplicant] [nvarchar] (50) null,"+
                    "[applicanttime] [datetime] null,"+
                    "[manager] [nvarchar] (50) null,"+
                    "[managerdecided] [nvarchar] (50) null,"+
                    "[managernote] [nvarchar] (200) null,"+
                    "[managertime] [datetime] null,"+
                    "[checker] [nvarchar] (50) null,"+
                    "[checkdecided] [nvarchar] (50) null,"+
                    "[checknote] [nvarchar] (200) null,"+
                    "[checktime] [datetime] null,"+
                    "[originaldataid] [int] null,"+
                    "[A1] [nvarchar] (50) null," +
                    "[A2] [nvarchar] (50) null," +
                    "[A3] [nvarchar] (50) null)";
                // Guarded open and execute, as in the other methods.
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // Among the applicant fields, only applicantkinds is required. originaldataid
                    // is a nullable int with no declared foreign key, so the database does not
                    // check what it refers to.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Logged under this method's tag.
                    exlog.InsException("SBInstallDAO.cs CreateTableLoss", ex.Message);
                    // The same message text appears in AddLossFinalchecker, so a caller that gets
                    // it cannot tell from the text alone which of the two steps failed.
                    trinfo.StrException = "创建报损表异常。";
                    return trinfo;
                }
            }
            // Success path with no message set.
            return trinfo;
        }
        /// <summary>
        /// 创建归还表。
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo CreateTableReturn()
        {
            // Fresh result object for the sb_return step.
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // The command is bound to the per-call connection.
                SqlCommand cmd = conn.CreateCommand();
                // lendid is nullable, so a return row need not point at a loan. returnnumber,
                // lenderid, lender and returndate are required. receiptid is free text of up to 50
                // characters.
                cmd.CommandText = "CREATE TABLE sb_return(" +
                    "[id] [int] IDENTITY (1,1) not null  primary key," +
                    "[lendid] [int] null," +
                    "[devicenumber] [nvarchar] (50) not null," +
                    "[devicename] [nvarchar] (50) not null," +
                    "[categories] [nvarchar] (50) not null," +
                    "[type] [nvarchar] (50) null," +
                    "[configuration] [nvarchar] (200) null," + 
                    "[unit] [nvarchar] (50) null," +
                    "[returnnumber] [int] not null," +
                    "[returnnote] [nvarchar] (200) null," +
                    "[lenderid] [nvarchar] (50) not null," +
                    "[lender] [nvarchar] (50) not null," +
                    "[returnstate] [nvarchar] (50) null," +
                    "[returndate] [datetime] not null," +
                    "[manager] [nvarchar] (50) null," +
                    "[receiptid] [nvarchar] (50) null,"+
                    "[A1] [nvarchar] (50) null," +
                    "[A2] [nvarchar] (50) null," +
                    "[A3] [nvarchar] (50) null)";
                // Guarded open and execute.
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // On success, sb_return exists and is empty.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The log tag names this method.
                    exlog.InsException("SBInstallDAO.cs CreateTableReturn", ex.Message);
                    // Caller-visible message for this table.
                    trinfo.StrException = "创建归还表异常。";
                    return trinfo;
                }
            }
            // Reached only after the CREATE completed.
            return trinfo;
        }
        /// <summary>
        /// 创建设备库存表。
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo CreateTableStorage()
        {
            // Fresh result object for the sb_storage step.
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // Bound to conn like the other commands.
                SqlCommand cmd = conn.CreateCommand();
                // sb_storage holds current stock in actualinventory. The initial quantity is kept
                // separately in sb_warehousing.initialinventory.
                cmd.CommandText = "CREATE TABLE sb_storage("+
                    "[id] [int] IDENTITY (1,1) not null  primary key,"+
                    "[devicenumber] [nvarchar] (50) not null,"+
                    "[devicename] [nvarchar] (50) not null,"+
                    "[categories] [nvarchar] (50) not null,"+
                    "[type] [nvarchar] (50) null,"+
                    "[configuration] [nvarchar] (200) null," +
                    "[picurl] [nvarchar] (200) null," +
                    "[testingdays] [int] not null,"+
                    "[unit] [nvarchar] (50) not null,"+
                    "[actualinventory] [int] not null,"+
                    "[sn] [nvarchar] (50) null,"+
                    "[unitprice] [float] null,"+
                    "[location] [nvarchar] (50) null,"+
                    "[state] [nvarchar] (50) not null," +
                    "[A1] [nvarchar] (50) null," +
                    "[A2] [nvarchar] (50) null," +
                    "[A3] [nvarchar] (50) null)";
                // Guarded open and execute. A failure returns the stock-table message.
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // Here unit, testingdays, actualinventory and state are required, whereas
                    // sb_warehousing allows unit to be NULL. A row copied across without a unit is
                    // rejected by this table. unitprice is float, so prices are stored as
                    // approximate binary values.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The log tag names this method.
                    exlog.InsException("SBInstallDAO.cs CreateTableStorage", ex.Message);
                    // Caller-visible message for this table.
                    trinfo.StrException = "创建库存表异常。";
                    return trinfo;
                }
            }
            // Success path with no message set.
            return trinfo;
        }
        /// <summary>
        /// 创建检测表。
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo CreateTableTesting()
        {
            // Fresh result object for the sb_testing step.
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // The command is bound to the per-call connection.
                SqlCommand cmd = conn.CreateCommand();
                // Every column in sb_testing is required except A1 to A3. testresults allows only
                // 10 characters, so under default settings a longer value makes an INSERT fail
                // with a truncation error.
                cmd.CommandText = "CREATE TABLE sb_testing ("+
                    "[id] [int] IDENTITY (1,1) not null  primary key,"+
                    "[devicenumber] [nvarchar] (50) not null," +
                    "[testnumber] [int] not null," +
                    "[unit] [nvarchar] (50) not null,"+
                    "[testingtime] [datetime]  not null,"+
                    "[testresults] [nvarchar] (10) not null,"+
                    "[testerid] [nvarchar] (50) not null,"+
                    "[tester] [nvarchar] (50) not null," +
                    "[A1] [nvarchar] (50) null," +
                    "[A2] [nvarchar] (50) null," +
                    "[A3] [nvarchar] (50) null)";
                // Guarded open and execute.
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // On success, the table is empty. Each test is added later as one row.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The log tag names this method.
                    exlog.InsException("SBInstallDAO.cs CreateTableTesting", ex.Message);
                    // Caller-visible message for this table.
                    trinfo.StrException = "创建检测表异常。";
                    return trinfo;
                }
            }
            // Reached only after the CREATE completed.
            return trinfo;
        }
        /// <summary>
        /// 创建设备入库表。
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo CreateTableWarehousing()
        {
            // Fresh result object for the sb_warehousing step.
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // Bound to conn. This statement builds the widest table in the class.
                SqlCommand cmd = conn.CreateCommand();
                // sb_warehousing records each intake. Its audit columns, auditernumber, auditer
                // and audited, are nullable so that a row can be stored before it is audited.
                cmd.CommandText = "CREATE TABLE sb_warehousing ("+
                    "[id] [int] IDENTITY (1,1) not null primary key,"+
                    "[devicenumber] [nvarchar] (50) not null,"+
                    "[devicename] [nvarchar] (50) not null,"+
                    "[categories] [nvarchar] (50) not null,"+
                    "[type] [nvarchar] (50) null,"+
                    "[configuration] [nvarchar] (200) null," +
                    "[picurl] [nvarchar] (200) null," +
                    "[testingdays] [int] not null,"+
                    "[testingtime] [datetime] null,"+
                    "[unit] [nvarchar] (50) null,"+
                    "[initialinventory] [int] not null,"+
                    "[sn] [nvarchar] (50) null,"+
                    "[unitprice] [float] null,"+
                    "[supplier] [nvarchar] (50) null,"+
                    "[transactor] [nvarchar] (50) null,"+
                    "[producers] [nvarchar] (50) null,"+
                    "[invoice] [nvarchar] (50) null,"+
                    "[accountingdocumentsid] [nvarchar] (50) null," +
                    "[warrantydate] [datetime] null,"+
                    "[manager] [nvarchar] (50) null,"+
                    "[auditernumber] [nvarchar] (50) null,"+
                    "[auditer] [nvarchar] (50) null,"+
                    "[audited] [nvarchar] (10) null,"+
                    "[intostoragetime] [datetime] not null,"+
                    "[location] [nvarchar] (50) null,"+
                    "[state] [nvarchar] (50) not null," +
                    "[A1] [nvarchar] (50) null," +
                    "[A2] [nvarchar] (50) null," +
                    "[A3] [nvarchar] (50) null )";
                // Guarded open and execute, as elsewhere.
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // testingdays is required while testingtime may be NULL, so an intake can
                    // state a test interval before any test time exists. intostoragetime and state
                    // are also required.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The log tag names this method.
                    exlog.InsException("SBInstallDAO.cs CreateTableWarehousing", ex.Message);
                    // Caller-visible message for this table.
                    trinfo.StrException = "创建入库表异常。";
                    return trinfo;
                }
            }
            // Success path with no message set.
            return trinfo;
        }
        /// <summary>
        /// 创建设备借用延期表。
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo CreateTableLendDateChange()
        {
            // Fresh result object for the sb_lenddatechange step.
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // The command is bound to the per-call connection.
                SqlCommand cmd = conn.CreateCommand();
                // Each row is one request to move the planned return date of a loan. lendid and
                // the new date are required. ratify, manager and ratifydate stay NULL until the
                // request is decided.
                cmd.CommandText = "CREATE TABLE sb_lenddatechange("+
                    "[id] [int] IDENTITY (1,1) not null  primary key,"+
                    "[lendid] [int] not null, "+
                    "[plansreturndate_new] [datetime] not null,"+
                    "[claimerid] [nvarchar] (50) not null,"+
                    "[claimer] [nvarchar] (50) not null,"+
                    "[claimdate] [datetime] not null,"+
                    "[ratify] [nvarchar] (10) null,"+
                    "[manager] [nvarchar] (50) null,"+
                    "[ratifydate] [datetime]  null," +
                    "[A1] [nvarchar] (50) null," +
                    "[A2] [nvarchar] (50) null," +
                    "[A3] [nvarchar] (50) null)";
                // Guarded open and execute.
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // Besides lendid and the new date, the claimer's id, name and claim date are
                    // required. ratify allows up to 10 characters.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The log tag names this method.
                    exlog.InsException("SBInstallDAO.cs CreateTableLendDateChange", ex.Message);
                    // Caller-visible message for this table.
                    trinfo.StrException = "创建借用延期表异常。";
                    return trinfo;
                }
            }
            // Reached only after the CREATE completed.
            return trinfo;
        }
        /// <summary>
        /// 创建库存修改表。
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo CreateTableStorageEdit()
        {
            // Fresh result object for the sb_storageedit step.
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // Bound to conn like the others.
                SqlCommand cmd = conn.CreateCommand();
                // Each row logs one field change to a stock item, keeping the old and new text
                // with up to 500 characters each. The checked columns are filled later and may
                // stay NULL.
                cmd.CommandText = "CREATE TABLE sb_storageedit("+
                    "[id] [int] IDENTITY (1,1) not null  primary key,"+
                    "[devicenumber] [nvarchar] (50) not null,"+
                    "[project][nvarchar] (50) not null,"+
                    "[projectcontentold] [nvarchar] (500) null,"+
                    "[projectcontentnew] [nvarchar] (500) null,"+
                    "[manager] [nvarchar] (50) not null,"+
                    "[edittime] [datetime] not null,"+
                    "[checked] [nvarchar] (100) null,"+
                    "[checkederid] [nvarchar] (50) null,"+
                    "[checkedername] [nvarchar] (50) null,"+
                    "[checkedtime] [datetime] null," +
                    "[A1] [nvarchar] (50) null," +
                    "[A2] [nvarchar] (50) null," +
                    "[A3] [nvarchar] (50) null)";
                // Guarded open and execute.
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // Here manager and edittime are required, so each logged change names who made
                    // it and when. checked allows up to 100 characters.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The log tag names this method.
                    exlog.InsException("SBInstallDAO.cs CreateTableStorageEdit", ex.Message);
                    // Caller-visible message for this table.
                    trinfo.StrException = "创建库存修改表异常。";
                    return trinfo;
                }
            }
            // Success path with no message set.
            return trinfo;
        }
        /// <summary>
        /// 创建权限表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo CreateTablePermission()
        {
            // Fresh result object for the sb_permission step.
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // The command is bound to the per-call connection.
                SqlCommand cmd = conn.CreateCommand();
                // sb_permission grants a category to a staff member by id and name. No uniqueness
                // is declared, so the same grant can be stored twice.
                cmd.CommandText = "CREATE TABLE sb_permission(" +
                    "[id] [int] IDENTITY (1,1) not null  primary key, " +
                    "[categories] [nvarchar] (50) not null,"+
                    "[staffid] [nvarchar] (50) not null ,"+
                    "[staffname] [nvarchar] (50) not null ,"+
                    "[A1] [nvarchar] (50) null,"+
                    "[A2] [nvarchar] (50) null,"+
                    "[A3] [nvarchar] (50) null)";
                // Guarded open and execute.
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // On success, sb_permission is empty, so no staff member holds any category
                    // until rows are added.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The log tag names this method.
                    exlog.InsException("SBInstallDAO.cs CreateTablePermission", ex.Message);
                    // Caller-visible message for this table.
                    trinfo.StrException = "创建权限表异常。";
                    return trinfo;
                }
            }
            // Reached only after the CREATE completed.
            return trinfo;
        }
        /// <summary>
        /// 创建设备盘点表; "sn" is temporary null，also can be not null.
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo CreateTableInventory()
        {
            // Fresh result object for the sb_inventory step.
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // Bound to conn like the others.
                SqlCommand cmd = conn.CreateCommand();
                // sb_inventory declares no primary key on id, unlike the other stock tables.
                cmd.CommandText = "CREATE TABLE sb_inventory ("+
                    "[id] [int] IDENTITY(1,1) NOT NULL,"+
                    "[inventorydate][date] NULL,"+
                    "[devicenumber] [nvarchar] (50) NOT NULL,"+
                    "[devicename] [nvarchar] (50) NOT NULL,"+
                    "[categories] [nvarchar] (50) NOT NULL,"+
                    "[type] [nvarchar] (50) NULL,"+
                    "[configuration] [nvarchar] (200) NULL," + 
                    "[unit] [nvarchar] (50) NOT NULL,"+
                    "[actualinventory] [int] NOT NULL,"+
                    "[sn] [nvarchar] (50) NULL,"+
                    "[location] [nvarchar] (50) NULL,"+
                    "[state] [nvarchar] (50) NOT NULL,"+
                    "[checknumber] [int] NULL,"+
                    "[checker] [nvarchar] (50) NULL,"+
                    "[checktime] [datetime] NULL,"+
                    "[inventorystate] [nvarchar] (50) NULL,"+
                    "[remarks] [nvarchar] (100) NULL,"+
                    "[A1] [nvarchar] (50) NULL," +
                    "[A2] [nvarchar] (50) NULL," +
                    "[A3] [nvarchar] (50) NULL,)";
                // Guarded open and execute.
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // inventorydate uses the date type and keeps no time of day, while checktime
                    // is datetime and keeps both. The check columns stay NULL until a count is
                    // recorded.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The log tag names this method.
                    exlog.InsException("SBInstallDAO.cs CreateTableInventory", ex.Message);
                    // Caller-visible message for this table.
                    trinfo.StrException = "创建盘点表异常。";
                    return trinfo;
                }
            }
            // Success path with no message set.
            return trinfo;
        }
        /// <summary>
        /// 创建备用T1表。
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo CreateTableT1()
        {
            // Fresh result object for the sb_t1 step.
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // The command is bound to the per-call connection.
                SqlCommand cmd = conn.CreateCommand();
                // sb_t1 and sb_t2 are general-purpose tables with twelve nullable 50-character
                // text columns. Their columns carry no meaning in this schema.
                cmd.CommandText = "CREATE TABLE sb_t1(" +
                    "[id] [int] IDENTITY (1,1) not null primary key, " +
                    "[A1] [nvarchar] (50) null," +
                    "[A2] [nvarchar] (50) null," +
                    "[A3] [nvarchar] (50) null," +
                    "[A4] [nvarchar] (50) null," +
                    "[A5] [nvarchar] (50) null," +
                    "[A6] [nvarchar] (50) null, " +
                    "[A7] [nvarchar] (50) null," +
                    "[A8] [nvarchar] (50) null," +
                    "[A9] [nvarchar] (50) null," +
                    "[A10] [nvarchar] (50) null," +
                    "[A11] [nvarchar] (50) null," +
                    "[A12] [nvarchar] (50) null)";
                // Guarded open and execute.
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // On success, sb_t1 exists and is empty.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The log tag names this method, which is the only way the log tells sb_t1
                    // apart from sb_t2.
                    exlog.InsException("SBInstallDAO.cs CreateTableT1", ex.Message);
                    // CreateTableT2 uses the same text, so the message alone does not show which
                    // of the two tables failed.
                    trinfo.StrException = "创建备用表异常。";
                    return trinfo;
                }
            }
            // Reached only after the CREATE completed.
            return trinfo;
        }
        /// <summary>
        /// 创建备用T2表。
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo CreateTableT2()
        {
            // Fresh result object for the sb_t2 step.
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // Bound to conn like the others.
                SqlCommand cmd = conn.CreateCommand();
                // Same layout as sb_t1. The two tables can only be told apart by name.
                cmd.CommandText = "CREATE TABLE sb_t2(" +
                    "[id] [int] IDENTITY (1,1) not null primary key, " +
                    "[A1] [nvarchar] (50) null," +
                    "[A2] [nvarchar] (50) null," +
                    "[A3] [nvarchar] (50) null," +
                    "[A4] [nvarchar] (50) null," +
                    "[A5] [nvarchar] (50) null," +
                    "[A6] [nvarchar] (50) null, " +
                    "[A7] [nvarchar] (50) null," +
                    "[A8] [nvarchar] (50) null," +
                    "[A9] [nvarchar] (50) null," +
                    "[A10] [nvarchar] (50) null," +
                    "[A11] [nvarchar] (50) null," +
                    "[A12] [nvarchar] (50) null)";
                // Guarded open and execute.
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // On success, sb_t2 exists and is empty.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The log tag names this method, unlike the shared message below.
                    exlog.InsException("SBInstallDAO.cs CreateTableT2", ex.Message);
                    // This text matches CreateTableT1's message.
                    trinfo.StrException = "创建备用表异常。";
                    return trinfo;
                }
            }
            // Success path with no message set.
            return trinfo;
        }
        /// <summary>
        /// 报损表增加审批人列（报损查询按审批人筛选时读取 finalchecker、finalchecktime）。
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo AddLossFinalchecker()
        {
            // Fresh result object for the column step, so earlier table results do not show here.
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // Two commands on the same connection, one per added column. Both run after a
                // single Open.
                SqlCommand cmd = conn.CreateCommand();
                // cmd2 shares conn with cmd, so it runs only after the connection is already open.
                SqlCommand cmd2 = conn.CreateCommand();
                cmd.CommandText = "ALTER TABLE sb_loss ADD [finalchecker] [nvarchar] (50) null";
                // Both new columns are nullable. Existing loss rows get NULL in each column, and
                // the ALTER needs no default value.
                cmd2.CommandText = "ALTER TABLE sb_loss ADD [finalchecktime] [datetime] null";
                // A failure in either ALTER reaches the same catch and message.
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // Each ALTER runs on its own with no enclosing transaction. If the second
                    // fails, finalchecker stays on sb_loss, and a later run of this method then
                    // fails at this first statement.
                    cmd.ExecuteNonQuery();
                    // Runs only if the first ALTER succeeded, because an exception there skips
                    // straight to the catch.
                    cmd2.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Logged under this method's tag, which is the only place the log separates
                    // this step from CreateTableLoss.
                    exlog.InsException("SBInstallDAO.cs AddLossFinalchecker", ex.Message);
                    // The caller sees this text for a failure of either ALTER.
                    trinfo.StrException = "创建报损表异常。";
                    return trinfo;
                }
            }
            // Reached only when both columns were added.
            return trinfo;
        }
    }
}
