/*
 * Creates the tables of the sy_ schema in SQL Server, one public method per table, each sending a
 * single CREATE TABLE statement over a new connection built from the string that
 * configstringDAO.DecryptLsString returns. Every method takes the same path: it replaces the
 * shared trinfo result, builds the command, opens the connection, executes, and returns trinfo. If
 * opening or executing throws, the method passes its own label and the exception message to exlog
 * and stores a fixed message in trinfo.StrException. Callers therefore check that property to
 * detect failure rather than catching an exception. The statements declare no foreign keys, so the
 * methods can run in any order. Each one can succeed only once per database, because CREATE TABLE
 * fails when the table already exists.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace SY.DAL_SQL
{
    /// <summary>
    /// Keeps no schema state between calls. The three fields are shared by every Create method, and
    /// trinfo always holds the result of whichever method ran last.
    /// </summary>
    public class SYInstallDAO
    {
        /// <summary>
        /// Result object handed back by every method. Each call assigns a new instance instead of
        /// changing the old one, so an object a caller kept from an earlier call is not changed by
        /// later calls.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Receives a fixed label and the exception message whenever opening the connection or
        /// running a CREATE TABLE throws inside one of the try blocks.
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// Supplies the connection string. Every method calls it before its try block, so an
        /// exception from this call reaches the caller instead of being turned into
        /// trinfo.StrException.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// 班级 表 创建
        /// </summary>
        public TransitInfo CreateTableClass()
        {
            // A fresh TransitInfo means a successful call never returns a StrException left over
            // from an earlier failed call on this instance.
            trinfo = new TransitInfo();

            // The using block disposes the connection on both return paths, including the early
            // return inside catch. The SqlConnection constructor sits outside the try, so a
            // malformed connection string throws to the caller.
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                // id is IDENTITY(1,1), starting at 1 and rising by 1, but the table gets no
                // primary key or unique constraint. paixu, grade and classname are NOT NULL with
                // no default, so every insert must supply them. classname uses the text type here,
                // while the other tables store classname as int.
                cmd.CommandText = "CREATE TABLE [sy_class] "
                + "([id] [int] IDENTITY(1,1) NOT NULL,[semestername] [nvarchar](50) NULL,[paixu] [int] NOT NULL,"
                + "[grade] [nvarchar](50) NOT NULL,[classname] [text] NOT NULL,"
                + "[A1] [nvarchar](50) NULL,[A2] [nvarchar](50) NULL,[A3] [nvarchar](50) NULL)";
                // Open and ExecuteNonQuery share one try, so a refused connection and a rejected
                // statement lead to the same logged label and the same StrException text.
                try
                {
                    // A newly constructed SqlConnection starts Closed, so this check always passes
                    // here and the connection is opened on every call.
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    // The count returned by ExecuteNonQuery is discarded for this DDL statement.
                    // Success is signalled only by StrException staying unset.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception Ex)
                {
                    // Logs lookups need this fixed label string, because it is what reaches exlog
                    // and it differs from the C# method name.
                    this.exlog.InsException("sy_install.cs createTable_class", Ex.Message);
                    // A second run against the same database also lands here, because SQL Server
                    // refuses to create a table whose name already exists.
                    trinfo.StrException = "创建班级表异常。";

                    return trinfo;
                }

                // Reached only when Open and ExecuteNonQuery both returned without throwing, so
                // the fresh result from the start of the method comes back unchanged.
                return trinfo;
            }
        }
        /// <summary>
        /// 学科 表 创建
        /// </summary>
        public TransitInfo CreateTableCcourse()
        {
            // Replaces the result object set by any earlier call, so no failure message carries
            // over.
            trinfo = new TransitInfo();

            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                // sy_course requires coursename, coursecode, categories and categories0 on every
                // row. The other tables hold coursecode as nullable nvarchar(50) with no foreign
                // key, so their rows can carry a code with no matching sy_course row.
                cmd.CommandText = "CREATE TABLE [sy_course] "
                + "([id] [int] IDENTITY(1,1) NOT NULL,[coursename] [nvarchar](50) NOT NULL,[coursecode] [nvarchar](50) NOT NULL,"
                + "[categories] [nvarchar](50) NOT NULL,[categories0] [nvarchar](50) NOT NULL,"
                + "[A1] [nvarchar](50) NULL,[A2] [nvarchar](50) NULL,[A3] [nvarchar](50) NULL)";
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    // A single statement is sent, so either the whole table is created or nothing
                    // is.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception Ex)
                {
                    // Each method logs under its own label, so the label identifies which table
                    // failed even though every failure follows the same pattern.
                    this.exlog.InsException("sy_install.cs createTable_course", Ex.Message);
                    // Callers receive only this fixed text. The database's own error message goes
                    // to exlog and not to the returned object.
                    trinfo.StrException = "创建学科表异常。";

                    return trinfo;
                }

                return trinfo;
            }
        }
        /// <summary>
        /// 学科年级 表 创建
        /// </summary>
        public TransitInfo CreateTableCourseGrade()
        {
            // Reset first so the catch block below writes into an object that belongs to this call
            // only.
            trinfo = new TransitInfo();

            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                // Every column except id is nullable here. grade is nvarchar(100) against
                // nvarchar(50) in the other tables, so a 60-character grade fits here but not in
                // their grade columns. No space is needed between the bracketed name and the
                // opening parenthesis; SQL Server reads them as separate tokens.
                cmd.CommandText = "CREATE TABLE [sy_coursegrade]"
                    + "([id] [int] IDENTITY(1,1) NOT NULL,[semestername] [nvarchar](50) NULL,[coursecode] [nvarchar](50) NULL,"
                    + "[categories0] [nvarchar](50) NULL,[categories] [nvarchar](50) NULL,[grade] [nvarchar](100) NULL,[managerid] [nvarchar](50) NULL,[managername] [nvarchar](50) NULL,[labname] [nvarchar](100) NULL,"
                    + "[A1] [nvarchar](50) NULL,[A2] [nvarchar](50) NULL,[A3] [nvarchar](50) NULL) ";
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    // Sent as plain text with no parameters, because the statement contains only
                    // fixed identifiers and types.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception Ex)
                {
                    // The label matches the table being created, which helps when several install
                    // steps fail in one run.
                    this.exlog.InsException("sy_install.cs createTable_coursegrade", Ex.Message);
                    trinfo.StrException = "创建学科年级表异常。";

                    return trinfo;
                }

                return trinfo;
            }
        }
        /// <summary>
        /// 实验室 表 创建
        /// </summary>
        public TransitInfo CreateTableLab()
        {
            // Fresh result for this call; the field keeps pointing at it until the next Create
            // method runs.
            trinfo = new TransitInfo();

            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                // labname is nvarchar(50) here but nvarchar(100) in sy_coursegrade, so lab names
                // longer than 50 characters can exist there but not here. days and labclassnum are
                // plain strings; any list or number format inside them comes from the code that
                // writes them, not from the schema.
                cmd.CommandText = "CREATE TABLE [sy_lab]"
                    + "([id] [int] IDENTITY(1,1) NOT NULL,[labname][nvarchar](50) NULL,"
                    + "[categories] [nvarchar] (50) NULL,"
                    + "[labmanagerid] [nvarchar] (50) NULL,[labmanagername] [nvarchar] (50) NULL,"
                    + "[days] [nvarchar] (200) NULL,"
                    + "[labclassnum] [nvarchar] (100) NULL,"
                    + "[A1] [nvarchar] (50) NULL,[A2] [nvarchar] (50) NULL,[A3] [nvarchar] (50) NULL)";
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    // A failure here leaves no partial table, so the method can simply be called
                    // again after the cause is removed.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception Ex)
                {
                    this.exlog.InsException("sy_install.cs createTable_lab", Ex.Message);
                    // Returned without rethrowing. A caller that ignores StrException will
                    // continue as if sy_lab exists.
                    trinfo.StrException = "创建实验室表异常。";

                    return trinfo;
                }

                return trinfo;
            }
        }
        /// <summary>
        /// 实验室课表 表 创建
        /// </summary>
        public TransitInfo CreateTableLabPlan()
        {
            // Same reset-then-create pattern as the other methods; the result object is new for
            // every call.
            trinfo = new TransitInfo();

            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                // labdate uses the date type, which stores no time of day, while pingjiadate is
                // datetime. The date type needs SQL Server 2008 or later; on an older server this
                // statement fails and the method returns its error message. planid and classid are
                // nullable int columns with no declared link to any table.
                cmd.CommandText = "CREATE TABLE [sy_labplan]"
                    + "([id] [int] IDENTITY(1,1) NOT NULL,"
                    + "[planid][int] NULL,[labname] [nvarchar] (50) NULL,[labdate] [date] NULL,"
                    + "[classid] [int] NULL,[pingjia_zhu] [nvarchar] (50) NULL,[pingjia_bei] [nvarchar] (50) NULL,"
                    + "[pingjia_hao] [nvarchar] (50) NULL,[pingjiadate] [datetime] NULL,[A1] [nvarchar] (50) NULL,"
                    + "[A2] [nvarchar] (50) NULL,"
                    + "[A3] [nvarchar] (50) NULL) ";
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    // The connection is opened immediately before this call and disposed right
                    // after the using block ends, so no connection outlives the method.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception Ex)
                {
                    this.exlog.InsException("sy_install.cs createTable_labplan", Ex.Message);
                    // The returned text names a list table, although the table created is
                    // sy_labplan. Use the exlog label, which names labplan, to identify the step.
                    trinfo.StrException = "创建实验室清单表异常。";

                    return trinfo;
                }

                return trinfo;
            }
        }
        /// <summary>
        /// 实验室课表变更 表 创建
        /// </summary>
        public TransitInfo CreateTableLabPlanChange()
        {
            // New result object; the earlier one is left untouched for any caller that still holds
            // it.
            trinfo = new TransitInfo();

            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                // classname is int here, as in sy_plan and sy_plancheck. The checked, checknote,
                // managerid, managername and checkdate columns repeat the set in sy_plancheck, so
                // both tables can record the same kind of approval fields.
                cmd.CommandText = "CREATE TABLE [sy_labplanchange]"
                    + "([id] [int] IDENTITY(1,1) NOT NULL,"
                    + "[labname][nvarchar](50) NULL,[labdate] [date] NULL,"
                    + "[classid] [int] NULL,[categories] [nvarchar] (50) NULL,"
                    + "[coursecode] [nvarchar] (50) NULL,"
                    + "[grade] [nvarchar] (50) NULL,"
                    + "[classname] [int] NULL,[teacher] [nvarchar] (50) NULL,[planid] [int] NULL,[title] [nvarchar] (50) NULL,"
                    + "[checked] [nvarchar] (50) NULL,[checknote] [nvarchar] (200) NULL,[managerid] [nvarchar] (50) NULL,[managername] [nvarchar] (50) NULL,"
                    + "[checkdate] [datetime] NULL,[A1] [nvarchar] (50) NULL,"
                    + "[A2] [nvarchar] (50) NULL,"
                    + "[A3] [nvarchar] (50) NULL) ";
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    // The call blocks until SQL Server finishes the DDL or the command timeout
                    // expires; a timeout throws into the catch below.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception Ex)
                {
                    // The label distinguishes this change table from sy_labplan, whose label
                    // differs only by its suffix.
                    this.exlog.InsException("sy_install.cs createTable_labplanchange", Ex.Message);
                    trinfo.StrException = "创建实验变更表异常。";

                    return trinfo;
                }

                return trinfo;
            }
        }
        /// <summary>
        /// 实验清单 表 创建
        /// </summary>
        public TransitInfo CreateTablePlan()
        {
            // Reset so this call's outcome is judged only by what happens below.
            trinfo = new TransitInfo();

            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                // sycontents, syzhunbei, syattachment and syattachment_bbs use the text type. SQL
                // Server does not allow text in ORDER BY or in = comparisons, so queries on these
                // columns must use LIKE or cast them first. classdate is date and holds no time.
                cmd.CommandText = "CREATE TABLE [sy_plan]"
                    + "([id] [int] IDENTITY(1,1) NOT NULL,"
                    + "[paixu][int] NULL,"
                    + "[semestername] [nvarchar] (100) NULL,[coursecode] [nvarchar] (50) NULL,[grade] [nvarchar] (50) NULL,"
                    + "[classname] [int] NULL,[teacherid] [nvarchar] (50) NULL,[teachername] [nvarchar] (50) NULL,"
                    + "[planname] [nvarchar] (100) NULL,[state] [nvarchar] (50) NULL,[sycontents] [text] NULL,"
                    + "[syzhunbei] [text] NULL,"
                    + "[syattachment] [text] NULL,"
                    + "[syattachment_bbs] [text] NULL,"
                    + "[classdate] [date] NULL,[classid] [int] NULL,[att] [nvarchar] (200) NULL,[A1] [nvarchar] (50) NULL,"
                    + "[A2] [nvarchar] (50) NULL,"
                    + "[A3] [nvarchar] (50) NULL)";
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    // Nothing is read back. Whether the table was created is shown only by the
                    // absence of an exception.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception Ex)
                {
                    // Failure information is split: the database message goes to exlog, and the
                    // fixed summary goes to the caller.
                    this.exlog.InsException("sy_install.cs createTable_plan", Ex.Message);
                    trinfo.StrException = "创建实验清单表异常。";

                    return trinfo;
                }

                return trinfo;
            }
        }
        /// <summary>
        /// 集体备课 表 创建
        /// </summary>
        public TransitInfo CreateTablePlanbbs()
        {
            // A fresh result object, as in every method of this class.
            trinfo = new TransitInfo();

            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                // planstar, planend and sendtime are datetime, so they keep the time of day,
                // unlike the date columns in sy_plan. allteachername is nvarchar(200), and
                // mainteacherid with mainteachername store the single named teacher alongside it.
                cmd.CommandText = "CREATE TABLE [sy_planbbs] "
                    + "([id] [int] IDENTITY(1,1) NOT NULL,"
                    + "[paixu][int] NULL,[semestername] [nvarchar] (100) NULL,[coursecode] [nvarchar] (50) NULL,"
                    + "[grade] [nvarchar] (50) NULL,[planname] [nvarchar] (100) NULL,"
                    + "[sycontents] [text] NULL,[syzhunbei] [text] NULL,[syattachment] [text] NULL,"
                    + "[att] [nvarchar] (200) NULL,"
                    + "[planstar] [datetime] NULL,"
                    + "[planend] [datetime] NULL,"
                    + "[state] [nvarchar] (50) NULL,"
                    + "[sendtime] [datetime] NULL,"
                    + "[allteachername] [nvarchar] (200) NULL,"
                    + "[mainteacherid] [nvarchar] (50) NULL,"
                    + "[mainteachername] [nvarchar] (50) NULL,"
                    + "[A1] [nvarchar] (50) NULL,"
                    + "[A2] [nvarchar] (50) NULL,"
                    + "[A3] [nvarchar] (50) NULL) ";
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    // Runs once per call. A second call on a database that already has sy_planbbs
                    // throws and is caught below.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception Ex)
                {
                    this.exlog.InsException("sy_install.cs createTable_planbbs", Ex.Message);
                    // The text omits the word for table, unlike the other messages. Callers that
                    // match on message text must use it exactly as written.
                    trinfo.StrException = "创建集体备课异常。";

                    return trinfo;
                }

                return trinfo;
            }
        }
        /// <summary>
        /// 实验室清单审核 表 创建
        /// </summary>
        public TransitInfo CreateTablePlanCheck()
        {
            // Resets the result before any database work.
            trinfo = new TransitInfo();

            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                // Holds approval data per semester, course, grade and class. checked is free text
                // nvarchar(50), so the values that mean approved or rejected are set by the
                // writing code, not by a constraint.
                cmd.CommandText = "CREATE TABLE [sy_plancheck]"
                    + "([id] [int] IDENTITY(1,1) NOT NULL,"
                    + "[categories][nvarchar](50) NULL,"
                    + "[semestername] [nvarchar] (50) NULL,[coursecode] [nvarchar] (50) NULL,"
                    + "[grade] [nvarchar] (50) NULL,[classname] [int] NULL,[checked] [nvarchar] (50) NULL,"
                    + "[checknote] [nvarchar] (200) NULL,[managerid] [nvarchar] (50) NULL,[managername] [nvarchar] (50) NULL,"
                    + "[checkdate] [datetime] NULL,[A1] [nvarchar] (50) NULL,"
                    + "[A2] [nvarchar] (50) NULL,"
                    + "[A3] [nvarchar] (50) NULL) ";
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    // The table is created with default settings for schema and collation, taken
                    // from the connection's login and database.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception Ex)
                {
                    // Logged under the plancheck label before the fixed summary is stored.
                    this.exlog.InsException("sy_install.cs createTable_plancheck", Ex.Message);
                    trinfo.StrException = "创建实验审核表异常。";

                    return trinfo;
                }

                return trinfo;
            }
        }

        /// <summary>
        /// 学期 表 创建
        /// </summary>
        public TransitInfo CreateTableSemester()
        {
            // The field now refers to a new object; any reference returned by an earlier call
            // keeps its old state.
            trinfo = new TransitInfo();

            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                // classnum is a nullable int and state is free text, so nothing in the schema
                // limits how many rows are marked current or what state values mean.
                cmd.CommandText = "CREATE TABLE [sy_semester]"
                    + "([id] [int] IDENTITY(1,1) NOT NULL,"
                    + "[semestername][nvarchar](50) NULL,"
                    + "[classnum] [int] NULL,"
                    + "[state] [nvarchar] (50) NULL,"
                    + "[A1] [nvarchar] (50) NULL,"
                    + "[A2] [nvarchar] (50) NULL,"
                    + "[A3] [nvarchar] (50) NULL) ";
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    // On success control falls through to the return after the try/catch.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception Ex)
                {
                    // The exception is handled here and not rethrown, so the caller's control flow
                    // continues normally.
                    this.exlog.InsException("sy_install.cs createTable_semester", Ex.Message);
                    trinfo.StrException = "创建学期表异常。";

                    return trinfo;
                }

                return trinfo;
            }
        }
        /// <summary>
        /// 计划总结 表 创建
        /// </summary>
        public TransitInfo CreateTableSemesterPlan()
        {
            // Fresh result, so a previous call's StrException does not leak into this one.
            trinfo = new TransitInfo();

            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                // The column list is the same as sy_suibi except that plandate is date here and
                // datetime there, so code that copies rows between the two tables drops the time
                // of day in this direction.
                cmd.CommandText = "CREATE TABLE [sy_semester_plan]"
                    + "([id] [int] IDENTITY(1,1) NOT NULL,[categories][nvarchar](50) NULL,"
                    + "[semestername] [nvarchar] (100) NULL,[coursecode] [nvarchar] (50) NULL,"
                    + "[grade] [nvarchar] (50) NULL,[classname] [int] NULL,[plandate] [date] NULL,[sytitle] [nvarchar] (100) NULL,"
                    + "[sycontents] [text] NULL,[teacherid] [nvarchar] (50) NULL,"
                    + "[teachername] [nvarchar] (50) NULL,[sourceid] [int] NULL,[state] [nvarchar] (50) NULL,"
                    + "[A1] [nvarchar] (50) NULL,"
                    + "[A2] [nvarchar] (50) NULL,"
                    + "[A3] [nvarchar] (50) NULL) ";
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    // Executed on the connection opened just above. The command has no
                    // transaction, and SQL Server commits this DDL on its own.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception Ex)
                {
                    // The label matches the underscored table name.
                    this.exlog.InsException("sy_install.cs createTable_semester_plan", Ex.Message);
                    trinfo.StrException = "创建计划总结表异常。";

                    return trinfo;
                }

                return trinfo;
            }
        }
        /// <summary>
        /// 随笔 表 创建
        /// </summary>
        public TransitInfo CreateTableSuibi()
        {
            // New result object for this call.
            trinfo = new TransitInfo();

            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                // Identical columns to sy_semester_plan except that plandate is datetime. sourceid
                // is a nullable int with no declared reference to any table.
                cmd.CommandText = "CREATE TABLE [sy_suibi] "
                    + "([id] [int] IDENTITY(1,1) NOT NULL,[categories][nvarchar](50) NULL,"
                    + "[semestername] [nvarchar] (100) NULL,[coursecode] [nvarchar] (50) NULL,"
                    + "[grade] [nvarchar] (50) NULL,[classname] [int] NULL,[plandate] [datetime] NULL,[sytitle] [nvarchar] (100) NULL,"
                    + "[sycontents] [text] NULL,[teacherid] [nvarchar] (50) NULL,"
                    + "[teachername] [nvarchar] (50) NULL,[sourceid] [int] NULL,[state] [nvarchar] (50) NULL,"
                    + "[A1] [nvarchar] (50) NULL,"
                    + "[A2] [nvarchar] (50) NULL,"
                    + "[A3] [nvarchar] (50) NULL) ";
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    // Any SQL error, including an existing sy_suibi table, throws from here into
                    // the catch.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception Ex)
                {
                    // The label identifies the suibi step in the exlog record.
                    this.exlog.InsException("sy_install.cs createTable_suibi", Ex.Message);
                    trinfo.StrException = "创建随笔表异常。";

                    return trinfo;
                }

                return trinfo;
            }
        }
        /// <summary>
        /// 备用 表 创建
        /// </summary>
        public TransitInfo CreateTableSyT1()
        {
            // Reset as in every other method.
            trinfo = new TransitInfo();

            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                // The @ prefix applies only to this first literal, and the table name is not
                // bracketed. That works because sy_t1 is a valid regular identifier. A1 to A12 are
                // twelve nullable nvarchar(50) columns with no fixed meaning in the schema.
                cmd.CommandText = @"CREATE TABLE sy_t1"
                    + "([id] [int] IDENTITY(1,1) NOT NULL,[A1][nvarchar](50) NULL,"
                    + "[A2] [nvarchar] (50) NULL,[A3] [nvarchar] (50) NULL,[A4] [nvarchar] (50) NULL,"
                    + "[A5] [nvarchar] (50) NULL,[A6] [nvarchar] (50) NULL,[A7] [nvarchar] (50) NULL,"
                    + "[A8] [nvarchar] (50) NULL,[A9] [nvarchar] (50) NULL,[A10] [nvarchar] (50) NULL,"
                    + "[A11] [nvarchar] (50) NULL,[A12] [nvarchar] (50) NULL) ";
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    // Like the other tables, this one gets an identity id but no primary key.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception Ex)
                {
                    // The label is the only way to tell this failure from one in CreateTableSyT2,
                    // because both return the same StrException text.
                    this.exlog.InsException("sy_install.cs createTable_syT1", Ex.Message);
                    trinfo.StrException = "创建备用表异常。";

                    return trinfo;
                }

                return trinfo;
            }
        }
        /// <summary>
        /// 备用 表 创建
        /// </summary>
        public TransitInfo CreateTableSyT2()
        {
            // Fresh result object for the second spare table.
            trinfo = new TransitInfo();

            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                // Same definition as sy_t1 except the name, so rows can be moved between the two
                // tables column for column.
                cmd.CommandText = @"CREATE TABLE sy_t2"
                    + "([id] [int] IDENTITY(1,1) NOT NULL,[A1][nvarchar](50) NULL,"
                    + "[A2] [nvarchar] (50) NULL,[A3] [nvarchar] (50) NULL,[A4] [nvarchar] (50) NULL,"
                    + "[A5] [nvarchar] (50) NULL,[A6] [nvarchar] (50) NULL,[A7] [nvarchar] (50) NULL,"
                    + "[A8] [nvarchar] (50) NULL,[A9] [nvarchar] (50) NULL,[A10] [nvarchar] (50) NULL,"
                    + "[A11] [nvarchar] (50) NULL,[A12] [nvarchar] (50) NULL) ";
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    // Executed independently of sy_t1. Either spare table can exist without the
                    // other.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception Ex)
                {
                    this.exlog.InsException("sy_install.cs createTable_syT2", Ex.Message);
                    // Same text as CreateTableSyT1; check the exlog label to see which spare table
                    // failed.
                    trinfo.StrException = "创建备用表异常。";

                    return trinfo;
                }

                return trinfo;
            }
        }
        /// <summary>
        /// 业务督查 表 创建
        /// </summary>
        public TransitInfo CreateTableTeacherCheck()
        {
            // Reset before building the statement.
            trinfo = new TransitInfo();

            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                // The semester column is named semester here, not semestername as in the other
                // tables, so queries joining on semester must use both names. score is float, an
                // approximate type, so exact equality tests on it can miss values such as 0.1
                // sums.
                cmd.CommandText = "CREATE TABLE [sy_teachercheck] "
                    + "([id] [int] IDENTITY(1,1) NOT NULL,[semester][nvarchar](50) NULL,"
                    + "[coursecode] [nvarchar] (50) NULL,[checkdate] [date] NULL,[teacherid] [nvarchar] (50) NULL,"
                    + "[teachername] [nvarchar] (50) NULL,[categories] [nvarchar] (50) NULL,[process] [text] NULL,"
                    + "[score] [float] NULL,[checknote] [text] NULL,[checkerid] [nvarchar] (50) NULL,"
                    + "[checkername] [nvarchar] (50) NULL,[A1] [nvarchar] (50) NULL,"
                    + "[A2] [nvarchar] (50) NULL,"
                    + "[A3] [nvarchar] (50) NULL) ";
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    // Creates the table in one statement; there is no separate step for indexes or
                    // constraints.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception Ex)
                {
                    // Logged under the teachercheck label.
                    this.exlog.InsException("sy_install.cs createTable_teachercheck", Ex.Message);
                    trinfo.StrException = "创建业务督查表异常。";

                    return trinfo;
                }

                return trinfo;
            }
        }
        /// <summary>
        /// 任课 表 创建
        /// </summary>
        public TransitInfo CreateTableTeacherClass()
        {
            // Last of the creators; it follows the same reset, execute and return sequence as the
            // others.
            trinfo = new TransitInfo();

            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                // The class number column is named class here, as an int, rather than classname. A
                // row with checked left NULL is accepted, because every column except id is
                // nullable.
                cmd.CommandText = "CREATE TABLE [sy_teacherclass]"
                    + "([id] [int] IDENTITY(1,1) NOT NULL,[semestername][nvarchar](50) NULL,[coursecode] [nvarchar] (50) NULL,"
                    + "[grade] [nvarchar] (50) NULL,[class] [int] NULL,[teacherid] [nvarchar] (50) NULL,[teachername] [nvarchar] (50) NULL,"
                    + "[checked] [nvarchar] (50) NULL,"
                    + "[A1] [nvarchar] (50) NULL,"
                    + "[A2] [nvarchar] (50) NULL,"
                    + "[A3] [nvarchar] (50) NULL)";
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    // If sy_teacherclass already exists, this throws and the method reports the
                    // fixed failure message instead of treating the existing table as success.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception Ex)
                {
                    // Logged with the teacherclass label before the summary is stored for the
                    // caller.
                    this.exlog.InsException("sy_install.cs createTable_teacherclass", Ex.Message);
                    trinfo.StrException = "创建任课表异常。";

                    return trinfo;
                }
                // Reached only when no exception was thrown, so the returned object carries no
                // StrException set by this call.
                return trinfo;
            }
        }
    }
}
