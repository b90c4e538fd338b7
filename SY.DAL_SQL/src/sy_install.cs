/*
 * Creates the application's SQL Server tables, one per public method, each method sending a single
 * fixed CREATE TABLE statement over its own connection. Every method follows the same path: it
 * puts a new transitinfo into the shared trinfo field, decrypts the "lsstring" connection string
 * through configstringDAO, opens the connection, runs the statement and returns trinfo. A failure
 * while opening or executing is caught, logged through exlog with a "file method" tag, and
 * reported to the caller only by setting strException to a fixed per-table message. None of the
 * statements declares a key or a reference to another table, so the methods can run in any order;
 * callers must check strException after each call.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;

using GARTATRO.Model;
namespace SY.DAL_SQL
{
    /// <summary>
    /// Callers construct one instance and call whichever createTable_ methods they need. Each call
    /// returns its own new transitinfo, so results the caller already holds are not changed by
    /// later calls.
    /// </summary>
    public class sy_install
    {
        /// <summary>
        /// Every method assigns a new transitinfo here before doing anything else, so the object
        /// made by this initializer is never returned by the methods shown.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();       
        /// <summary>
        /// Each catch block passes this logger a tag naming the file and the method, plus the
        /// exception's Message. The method then returns normally rather than rethrowing.
        /// </summary>
        ls_exception exlog = new ls_exception();
        /// <summary>
        /// Every method passes the raw "lsstring" connection string from the configuration file
        /// through Decryplssting before building a SqlConnection. The configured value is never
        /// used as it stands.
        /// </summary>
        ls_configstring configstringDAO = new ls_configstring();
        #region  ----创建数据表
        /// <summary>
        /// Creates sy_semester. The id column is IDENTITY(1,1), so the first row gets 1 and each
        /// later insert adds 1; every other column accepts NULL. No primary key or unique
        /// constraint is declared here or in any other table in this class.
        /// </summary>
        public transitinfo createTable_semester()
        {
            // A fresh result object means that a strException set by an earlier call on this
            // instance cannot leak into this call's result.
            trinfo = new transitinfo();
            // If the "lsstring" entry is missing, the ConnectionStrings indexer yields null and
            // reading ConnectionString throws here, outside the try; that exception, like any
            // thrown by Decryplssting, reaches the caller without being logged. The using block
            // disposes the connection on every exit, including the return inside catch.
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // CreateCommand binds the command to con, so no Connection property has to be set
                // before it runs.
                SqlCommand myCommand = con.CreateCommand();
                // The statement is built from string literals only, so no caller input reaches the
                // SQL. Pieces such as [semestername][nvarchar](50) parse without a space because
                // the brackets delimit each identifier. If sy_semester already exists, SQL Server
                // rejects the statement and control passes to the catch below.
                myCommand.CommandText = "CREATE TABLE [sy_semester]" + //安装时需要
                    "([id] [int] IDENTITY(1,1) NOT NULL," +
                    "[semestername][nvarchar](50) NULL," +
                    "[classnum] [int] NULL," +
                    "[state] [nvarchar] (50) NULL," +
                    "[A1] [nvarchar] (50) NULL," +
                    "[A2] [nvarchar] (50) NULL," +
                    "[A3] [nvarchar] (50) NULL) ";

                // The open is inside the try, so an unreachable server, a rejected login or a
                // missing database is reported the same way as a failed CREATE.
                try
                {
                    // A connection created a moment earlier is always Closed, so this test always
                    // leads to Open here.
                    if (con.State == ConnectionState.Closed) con.Open();
                    // For DDL the row count returned by ExecuteNonQuery is -1 and is discarded;
                    // reaching the next line means the table now exists with this layout.
                    myCommand.ExecuteNonQuery();
                }
                catch (Exception exp)
                {
                    // Only the Message is logged, not the exception type or stack, so this tag is
                    // the only record of which statement failed.
                    exlog.insexception("sy_install.cs createTable_semester", exp.Message);
                    // Success and failure return the same type. The caller tells them apart only
                    // by strException: on success it keeps transitinfo's default, and on failure
                    // it holds this fixed text, while the server's own error text goes only to the
                    // log.
                    trinfo.strException = "创建学期表异常。";
                    return trinfo;
                }
                // Reached only when both the open and the CREATE succeeded, with strException left
                // untouched.
                return trinfo;
            }
        }

        /// <summary>
        /// Creates sy_class. Unlike the semester table, it makes paixu, grade and classname NOT
        /// NULL, so a later insert that omits any of the three is rejected by the server.
        /// </summary>
        public transitinfo createTable_class()
        {
            trinfo = new transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand myCommand = con.CreateCommand();
                // classname uses the legacy text type, which SQL Server does not allow in =
                // comparisons or ORDER BY. sy_class refers to a semester only through the
                // semestername string, and the schema does not check that the name exists in
                // sy_semester.
                myCommand.CommandText = "CREATE TABLE [sy_class] " + //安装时需要
                                        "([id] [int] IDENTITY(1,1) NOT NULL," +
                                        "[semestername] [nvarchar](50) NULL," +
                                        "[paixu] [int] NOT NULL," +
                                        "[grade] [nvarchar](50) NOT NULL," +
                                        "[classname] [text] NOT NULL," +
                                        "[A1] [nvarchar](50) NULL," +
                                        "[A2] [nvarchar](50) NULL," +
                                        "[A3] [nvarchar](50) NULL)";
                try
                {
                    if (con.State == ConnectionState.Closed) con.Open();
                    myCommand.ExecuteNonQuery();
                }
                catch (Exception exp)
                {
                    // The tag and message follow the same pattern as in createTable_semester, so
                    // log entries can be traced back to this method.
                    exlog.insexception("sy_install.cs createTable_class", exp.Message);
                    trinfo.strException = "创建班级表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        /// <summary>
        /// Creates sy_course. coursename, coursecode, categories and categories0 are all NOT NULL,
        /// so a course row cannot be stored without both category values.
        /// </summary>
        public transitinfo createTable_course()
        {
            trinfo = new transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand myCommand = con.CreateCommand();
                // coursecode is plain nvarchar(50) with no unique constraint, so two rows with the
                // same code can both be inserted. The other tables refer to courses only through
                // this code string, not through id.
                myCommand.CommandText = "CREATE TABLE [sy_course] " + //安装时需要
                                        "([id] [int] IDENTITY(1,1) NOT NULL," +
                                        "[coursename] [nvarchar](50) NOT NULL," +
                                        "[coursecode] [nvarchar](50) NOT NULL," +
                                        "[categories] [nvarchar](50) NOT NULL," +
                                        "[categories0] [nvarchar](50) NOT NULL," +
                                        "[A1] [nvarchar](50) NULL," +
                                        "[A2] [nvarchar](50) NULL," +
                                        "[A3] [nvarchar](50) NULL)";
                try
                {
                    if (con.State == ConnectionState.Closed) con.Open();
                    myCommand.ExecuteNonQuery();
                }
                catch (Exception exp)
                {
                    exlog.insexception("sy_install.cs createTable_course", exp.Message);
                    trinfo.strException = "创建学科表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        /// <summary>
        /// Creates sy_coursegrade. Every column except id is nullable, and grade is nvarchar(100),
        /// twice the length that grade has in the other tables.
        /// </summary>
        public transitinfo createTable_coursegrade()
        {
            trinfo = new transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand myCommand = con.CreateCommand();
                // Text longer than 50 characters fits in this table's grade column but would be
                // rejected when copied into the nvarchar(50) grade columns elsewhere.
                myCommand.CommandText = "CREATE TABLE [sy_coursegrade]"+//安装时需要
                    "([id] [int] IDENTITY(1,1) NOT NULL," +
                    "[semestername] [nvarchar](50) NULL," +
                    "[coursecode] [nvarchar](50) NULL," +
                    "[categories0] [nvarchar](50) NULL," +
                    "[categories] [nvarchar](50) NULL," +
                    "[grade] [nvarchar](100) NULL,"+
                    "[managerid] [nvarchar](50) NULL,"+
                    "[managername] [nvarchar](50) NULL,"+
                    "[labname] [nvarchar](100) NULL,"+
                    "[A1] [nvarchar](50) NULL," +
                    "[A2] [nvarchar](50) NULL," +
                    "[A3] [nvarchar](50) NULL) ";

                try
                {
                    if (con.State == ConnectionState.Closed) con.Open();
                    myCommand.ExecuteNonQuery();
                }
                catch (Exception exp)
                {
                    exlog.insexception("sy_install.cs createTable_coursegrade", exp.Message);
                    trinfo.strException = "创建学科年级表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        /// <summary>
        /// Creates sy_labplanchange. labdate is date, so it stores no time of day, while checkdate
        /// is datetime. classid, planid and classname are int, so here a class is identified by a
        /// number rather than by the text classname used in sy_class.
        /// </summary>
        public transitinfo createTable_labplanchange()
        {
            trinfo = new transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand myCommand = con.CreateCommand();
                myCommand.CommandText = "CREATE TABLE [sy_labplanchange]" +//安装时需要
                    "([id] [int] IDENTITY(1,1) NOT NULL," +
                    "[labname][nvarchar](50) NULL," +
                    "[labdate] [date] NULL," +
                    "[classid] [int] NULL," +
                    "[categories] [nvarchar] (50) NULL," +
                    "[coursecode] [nvarchar] (50) NULL," +
                    "[grade] [nvarchar] (50) NULL," +
                    "[classname] [int] NULL," +
                    "[teacher] [nvarchar] (50) NULL," +
                    "[planid] [int] NULL," +
                    "[title] [nvarchar] (50) NULL," +
                    "[checked] [nvarchar] (50) NULL," +
                    "[checknote] [nvarchar] (200) NULL," +
                    "[managerid] [nvarchar] (50) NULL," +
                    "[managername] [nvarchar] (50) NULL," +
                    "[checkdate] [datetime] NULL," +
                    "[A1] [nvarchar] (50) NULL," +
                    "[A2] [nvarchar] (50) NULL," +
                    "[A3] [nvarchar] (50) NULL) ";

                try
                {
                    if (con.State == ConnectionState.Closed) con.Open();
                    myCommand.ExecuteNonQuery();
                }
                catch (Exception exp)
                {
                    // As with every method here, a failure leaves the table absent; a second call
                    // after fixing the cause can succeed, because nothing was created.
                    exlog.insexception("sy_install.cs createTable_labplanchange", exp.Message);
                    trinfo.strException = "创建实验变更表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        /// <summary>
        /// Creates sy_plancheck. It has the same checked, checknote, managerid, managername and
        /// checkdate columns as sy_labplanchange, but identifies what is checked by categories,
        /// semester, course, grade and class number rather than by lab and date.
        /// </summary>
        public transitinfo createTable_plancheck()
        {
            trinfo = new transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand myCommand = con.CreateCommand();
                // checked is free text (nvarchar(50)) rather than a bit, so whatever values mark a
                // check are decided by the code that writes them.
                myCommand.CommandText = "CREATE TABLE [sy_plancheck]" +//安装时需要
                    "([id] [int] IDENTITY(1,1) NOT NULL," +
                    "[categories][nvarchar](50) NULL," +
                    "[semestername] [nvarchar] (50) NULL," +
                    "[coursecode] [nvarchar] (50) NULL," +
                    "[grade] [nvarchar] (50) NULL," +
                    "[classname] [int] NULL," +
                    "[checked] [nvarchar] (50) NULL," +
                    "[checknote] [nvarchar] (200) NULL," +
                    "[managerid] [nvarchar] (50) NULL," +
                    "[managername] [nvarchar] (50) NULL," +
                    "[checkdate] [datetime] NULL," +
                    "[A1] [nvarchar] (50) NULL," +
                    "[A2] [nvarchar] (50) NULL," +
                    "[A3] [nvarchar] (50) NULL) ";

                try
                {
                    if (con.State == ConnectionState.Closed) con.Open();
                    myCommand.ExecuteNonQuery();
                }
                catch (Exception exp)
                {
                    exlog.insexception("sy_install.cs createTable_plancheck", exp.Message);
                    trinfo.strException = "创建实验审核表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        /// <summary>
        /// Creates sy_lab. days (nvarchar(200)) and labclassnum (nvarchar(100)) are free text, so
        /// any structure inside them is left to the code that reads and writes them.
        /// </summary>
        public transitinfo createTable_lab()
        {
            trinfo = new transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand myCommand = con.CreateCommand();
                // labmanagerid is nvarchar, like the other person-id columns in these tables, so a
                // manager id is stored and compared as a string.
                myCommand.CommandText = "CREATE TABLE [sy_lab]" + //安装时需要
                    "([id] [int] IDENTITY(1,1) NOT NULL," +
                    "[labname][nvarchar](50) NULL," +
                    "[categories] [nvarchar] (50) NULL," +
                    "[labmanagerid] [nvarchar] (50) NULL," +
                    "[labmanagername] [nvarchar] (50) NULL," +
                    "[days] [nvarchar] (200) NULL," +
                    "[labclassnum] [nvarchar] (100) NULL," +
                    "[A1] [nvarchar] (50) NULL," +
                    "[A2] [nvarchar] (50) NULL," +
                    "[A3] [nvarchar] (50) NULL)";

                try
                {
                    if (con.State == ConnectionState.Closed) con.Open();
                    myCommand.ExecuteNonQuery();
                }
                catch (Exception exp)
                {
                    exlog.insexception("sy_install.cs createTable_lab", exp.Message);
                    trinfo.strException = "创建实验室表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        

        /// <summary>
        /// Creates sy_plan with 20 columns including id. sycontents, syzhunbei, syattachment and
        /// syattachment_bbs are unbounded text columns, while att is capped at 200 characters and
        /// classdate keeps only the date.
        /// </summary>
        public transitinfo createTable_plan()
        {

            trinfo = new transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand myCommand = con.CreateCommand();
                // paixu is nullable here, unlike in sy_class, so rows without an ordering value
                // are accepted.
                myCommand.CommandText = "CREATE TABLE [sy_plan]" +//安装时需要
                    "([id] [int] IDENTITY(1,1) NOT NULL," +
                    "[paixu][int] NULL," +
                    "[semestername] [nvarchar] (100) NULL," +
                    "[coursecode] [nvarchar] (50) NULL," +
                    "[grade] [nvarchar] (50) NULL," +
                    "[classname] [int] NULL," +
                    "[teacherid] [nvarchar] (50) NULL," +
                    "[teachername] [nvarchar] (50) NULL," +
                    "[planname] [nvarchar] (100) NULL," +
                    "[state] [nvarchar] (50) NULL," +
                    "[sycontents] [text] NULL," +
                    "[syzhunbei] [text] NULL," +
                    "[syattachment] [text] NULL," +
                    "[syattachment_bbs] [text] NULL," +
                    "[classdate] [date] NULL," +
                    "[classid] [int] NULL," +
                    "[att] [nvarchar] (200) NULL," +
                    "[A1] [nvarchar] (50) NULL," +
                    "[A2] [nvarchar] (50) NULL," +
                    "[A3] [nvarchar] (50) NULL)";

                try
                {
                    if (con.State == ConnectionState.Closed) con.Open();
                    myCommand.ExecuteNonQuery();
                }
                catch (Exception exp)
                {
                    exlog.insexception("sy_install.cs createTable_plan", exp.Message);
                    trinfo.strException = "创建实验清单表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        /// <summary>
        /// Creates sy_teachercheck. Its semester column is named semester rather than semestername,
        /// so queries that match it against other tables must use that name. score is float, an
        /// approximate type, so stored values may not compare exactly equal to the decimals
        /// written.
        /// </summary>
        public transitinfo createTable_teachercheck()
        {
            trinfo = new transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand myCommand = con.CreateCommand();
                // process and checknote are text columns, so the length limits that apply to
                // checknote elsewhere (nvarchar(200)) do not apply here.
                myCommand.CommandText = "CREATE TABLE [sy_teachercheck] " +//安装时需要
                    "([id] [int] IDENTITY(1,1) NOT NULL," +
                    "[semester][nvarchar](50) NULL," +
                    "[coursecode] [nvarchar] (50) NULL," +
                    "[checkdate] [date] NULL," +
                    "[teacherid] [nvarchar] (50) NULL," +
                    "[teachername] [nvarchar] (50) NULL," +
                    "[categories] [nvarchar] (50) NULL," +
                    "[process] [text] NULL," +
                    "[score] [float] NULL," +
                    "[checknote] [text] NULL," +
                    "[checkerid] [nvarchar] (50) NULL," +
                    "[checkername] [nvarchar] (50) NULL," +
                    "[A1] [nvarchar] (50) NULL," +
                    "[A2] [nvarchar] (50) NULL," +
                    "[A3] [nvarchar] (50) NULL) ";

                try
                {
                    if (con.State == ConnectionState.Closed) con.Open();
                    myCommand.ExecuteNonQuery();
                }
                catch (Exception exp)
                {
                    exlog.insexception("sy_install.cs createTable_teachercheck", exp.Message);
                    trinfo.strException = "创建业务督查表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        /// <summary>
        /// Creates sy_labplan. It pairs a planid and a classid with a lab name and a date, and adds
        /// three pingjia_ text columns plus the datetime pingjiadate; the schema enforces none of
        /// these links.
        /// </summary>
        public transitinfo createTable_labplan()
        {

            trinfo = new transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand myCommand = con.CreateCommand();
                myCommand.CommandText = "CREATE TABLE [sy_labplan]" +//安装时需要
                    "([id] [int] IDENTITY(1,1) NOT NULL," +
                    "[planid][int] NULL," +
                    "[labname] [nvarchar] (50) NULL," +
                    "[labdate] [date] NULL," +
                    "[classid] [int] NULL," +
                    "[pingjia_zhu] [nvarchar] (50) NULL," +
                    "[pingjia_bei] [nvarchar] (50) NULL," +
                    "[pingjia_hao] [nvarchar] (50) NULL," +
                    "[pingjiadate] [datetime] NULL," +
                    "[A1] [nvarchar] (50) NULL," +
                    "[A2] [nvarchar] (50) NULL," +
                    "[A3] [nvarchar] (50) NULL) ";
                try
                {
                    if (con.State == ConnectionState.Closed) con.Open();
                    myCommand.ExecuteNonQuery();
                }
                catch (Exception exp)
                {
                    exlog.insexception("sy_install.cs createTable_labplan", exp.Message);
                    trinfo.strException = "创建实验室清单表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        /// <summary>
        /// Creates sy_teacherclass. The class number column is named class (int) here, whereas the
        /// plan tables call it classname.
        /// </summary>
        public transitinfo createTable_teacherclass()
        {
            trinfo = new transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand myCommand = con.CreateCommand();
                myCommand.CommandText = "CREATE TABLE [sy_teacherclass]" +//安装时需要
                    "([id] [int] IDENTITY(1,1) NOT NULL," +
                    "[semestername][nvarchar](50) NULL," +
                    "[coursecode] [nvarchar] (50) NULL," +
                    "[grade] [nvarchar] (50) NULL," +
                    "[class] [int] NULL," +
                    "[teacherid] [nvarchar] (50) NULL," +
                    "[teachername] [nvarchar] (50) NULL," +
                    "[checked] [nvarchar] (50) NULL," +
                    "[A1] [nvarchar] (50) NULL," +
                    "[A2] [nvarchar] (50) NULL," +
                    "[A3] [nvarchar] (50) NULL)";
                try
                {
                    if (con.State == ConnectionState.Closed) con.Open();
                    myCommand.ExecuteNonQuery();
                }
                catch (Exception exp)
                {
                    // The strException text set on the next line is distinct for each table, so a
                    // caller that runs several methods can tell from the message alone which
                    // creation failed.
                    exlog.insexception("sy_install.cs createTable_teacherclass", exp.Message);
                    trinfo.strException = "创建任课表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        /// <summary>
        /// Creates sy_semester_plan. Its columns match sy_suibi, created next, except that plandate
        /// is date here and datetime there, so a time of day written here is dropped.
        /// </summary>
        public transitinfo createTable_semester_plan()
        {
            trinfo = new transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand myCommand = con.CreateCommand();
                // sourceid is a plain int with no reference constraint, so any number can be
                // stored in it.
                myCommand.CommandText = "CREATE TABLE [sy_semester_plan]" +//安装时需要
                    "([id] [int] IDENTITY(1,1) NOT NULL," +
                    "[categories][nvarchar](50) NULL," +
                    "[semestername] [nvarchar] (100) NULL," +
                    "[coursecode] [nvarchar] (50) NULL," +
                    "[grade] [nvarchar] (50) NULL," +
                    "[classname] [int] NULL," +
                    "[plandate] [date] NULL," +
                    "[sytitle] [nvarchar] (100) NULL," +
                    "[sycontents] [text] NULL," +
                    "[teacherid] [nvarchar] (50) NULL," +
                    "[teachername] [nvarchar] (50) NULL," +
                    "[sourceid] [int] NULL," +
                    "[state] [nvarchar] (50) NULL," +
                    "[A1] [nvarchar] (50) NULL," +
                    "[A2] [nvarchar] (50) NULL," +
                    "[A3] [nvarchar] (50) NULL) ";

                try
                {
                    if (con.State == ConnectionState.Closed) con.Open();
                    myCommand.ExecuteNonQuery();
                }
                catch (Exception exp)
                {
                    exlog.insexception("sy_install.cs createTable_semester_plan", exp.Message);
                    trinfo.strException = "创建计划总结表异常。";
                    return trinfo;
                }
                return trinfo;
            }

        }
        /// <summary>
        /// Creates sy_suibi, with the same column list as sy_semester_plan but a datetime plandate
        /// that keeps the time of day.
        /// </summary>
        public transitinfo createTable_suibi()
        {
            trinfo = new transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand myCommand = con.CreateCommand();
                myCommand.CommandText = "CREATE TABLE [sy_suibi] " +//安装时需要            
                    "([id] [int] IDENTITY(1,1) NOT NULL," +
                    "[categories][nvarchar](50) NULL," +
                    "[semestername] [nvarchar] (100) NULL," +
                    "[coursecode] [nvarchar] (50) NULL," +
                    "[grade] [nvarchar] (50) NULL," +
                    "[classname] [int] NULL," +
                    "[plandate] [datetime] NULL," +
                    "[sytitle] [nvarchar] (100) NULL," +
                    "[sycontents] [text] NULL," +
                    "[teacherid] [nvarchar] (50) NULL," +
                    "[teachername] [nvarchar] (50) NULL," +
                    "[sourceid] [int] NULL," +
                    "[state] [nvarchar] (50) NULL," +
                    "[A1] [nvarchar] (50) NULL," +
                    "[A2] [nvarchar] (50) NULL," +
                    "[A3] [nvarchar] (50) NULL) ";

                try
                {
                    if (con.State == ConnectionState.Closed) con.Open();
                    myCommand.ExecuteNonQuery();
                }
                catch (Exception exp)
                {
                    // On failure the caller receives the same transitinfo object that is now
                    // stored in trinfo, holding the fixed message for this table.
                    exlog.insexception("sy_install.cs createTable_suibi", exp.Message);
                    trinfo.strException = "创建随笔表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        /// <summary>
        /// Creates sy_planbbs. planstar, planend and sendtime are datetime columns, and
        /// allteachername is a single nvarchar(200) string, so everything stored in it must fit
        /// within 200 characters, alongside one mainteacherid and mainteachername pair.
        /// </summary>
        public transitinfo createTable_planbbs()
        {
            trinfo = new transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand myCommand = con.CreateCommand();
                // Unlike sy_plan, this table has no classname, classid or classdate column, so its
                // rows are not tied to a single class.
                myCommand.CommandText = "CREATE TABLE [sy_planbbs] " +  //安装时需要
                    "([id] [int] IDENTITY(1,1) NOT NULL," +
                    "[paixu][int] NULL," +
                    "[semestername] [nvarchar] (100) NULL," +
                    "[coursecode] [nvarchar] (50) NULL," +
                    "[grade] [nvarchar] (50) NULL," +
                    "[planname] [nvarchar] (100) NULL," +
                    "[sycontents] [text] NULL," +
                    "[syzhunbei] [text] NULL," +
                    "[syattachment] [text] NULL," +
                    "[att] [nvarchar] (200) NULL," +
                    "[planstar] [datetime] NULL," +
                    "[planend] [datetime] NULL," +
                    "[state] [nvarchar] (50) NULL," +
                    "[sendtime] [datetime] NULL," +
                    "[allteachername] [nvarchar] (200) NULL," +
                    "[mainteacherid] [nvarchar] (50) NULL," +
                    "[mainteachername] [nvarchar] (50) NULL," +
                    "[A1] [nvarchar] (50) NULL," +
                    "[A2] [nvarchar] (50) NULL," +
                    "[A3] [nvarchar] (50) NULL) ";
                try
                {
                    if (con.State == ConnectionState.Closed) con.Open();
                    myCommand.ExecuteNonQuery();
                }
                catch (Exception exp)
                {
                    exlog.insexception("sy_install.cs createTable_planbbs", exp.Message);
                    trinfo.strException = "创建集体备课异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        //创建备用表
        public transitinfo createTable_syT1()
        {
            // Creates sy_t1 with id and twelve generic nvarchar(50) columns, A1 to A12.
            trinfo = new transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand myCommand = con.CreateCommand();
                // The table name is not bracketed, which works because sy_t1 is a valid plain
                // identifier.
                myCommand.CommandText = "CREATE TABLE sy_t1" +   //安装时需要
                    "([id] [int] IDENTITY(1,1) NOT NULL," +
                    "[A1][nvarchar](50) NULL," +
                    "[A2] [nvarchar] (50) NULL," +
                    "[A3] [nvarchar] (50) NULL," +
                    "[A4] [nvarchar] (50) NULL," +
                    "[A5] [nvarchar] (50) NULL," +
                    "[A6] [nvarchar] (50) NULL," +
                    "[A7] [nvarchar] (50) NULL," +
                    "[A8] [nvarchar] (50) NULL," +
                    "[A9] [nvarchar] (50) NULL," +
                    "[A10] [nvarchar] (50) NULL," +
                    "[A11] [nvarchar] (50) NULL," +
                    "[A12] [nvarchar] (50) NULL) ";

                try
                {
                    if (con.State == ConnectionState.Closed) con.Open();
                    myCommand.ExecuteNonQuery();
                }
                catch (Exception exp)
                {
                    // Log entries from this method carry the tag "ls_install.cs createTable_syT1",
                    // so a log search by this file's name will not find them.
                    exlog.insexception("ls_install.cs createTable_syT1", exp.Message);
                    // createTable_syT1 and createTable_syT2 set the same strException text, so a
                    // caller running both can tell which one failed only by which call returned
                    // the message.
                    trinfo.strException = "创建备用表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        public transitinfo createTable_syT2()
        {
            // Builds sy_t2 with the same layout as sy_t1. The two tables are independent, and
            // either can be created without the other.
            trinfo = new transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand myCommand = con.CreateCommand();
                myCommand.CommandText = "CREATE TABLE sy_t2" +      //安装时需要
                    "([id] [int] IDENTITY(1,1) NOT NULL," +
                    "[A1][nvarchar](50) NULL," +
                    "[A2] [nvarchar] (50) NULL," +
                    "[A3] [nvarchar] (50) NULL," +
                    "[A4] [nvarchar] (50) NULL," +
                    "[A5] [nvarchar] (50) NULL," +
                    "[A6] [nvarchar] (50) NULL," +
                    "[A7] [nvarchar] (50) NULL," +
                    "[A8] [nvarchar] (50) NULL," +
                    "[A9] [nvarchar] (50) NULL," +
                    "[A10] [nvarchar] (50) NULL," +
                    "[A11] [nvarchar] (50) NULL," +
                    "[A12] [nvarchar] (50) NULL) ";

                try
                {
                    if (con.State == ConnectionState.Closed) con.Open();
                    myCommand.ExecuteNonQuery();
                }
                catch (Exception exp)
                {
                    // As with createTable_syT1, the log tag here starts with ls_install.cs.
                    exlog.insexception("ls_install.cs createTable_syT2", exp.Message);
                    trinfo.strException = "创建备用表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        #endregion
    }
}
