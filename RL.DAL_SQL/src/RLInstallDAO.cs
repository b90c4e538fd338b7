/*
 * Builds the SQL Server schema for a set of employee-record tables and adds rows to one of them.
 * Each public method opens its own connection using the decrypted connection string and runs one
 * fixed CREATE TABLE statement; the archive table also gets a clustered index. The result comes
 * back in a new TransitInfo. InsFieldName is the only method that writes data: it inserts into
 * rl_fieldname, so CreateTableFfieldName must have succeeded first. Exceptions raised while
 * opening or executing are not rethrown; they are passed to the exception log with a location tag
 * and become a Chinese message on StrException.
 */
using System;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
using System.Data.SqlClient;

namespace RL.DAL_SQL
{
    /// <summary>
    /// HAPPY PRO 数据库实例化使用
    /// </summary>
    public class RLInstallDAO
    {
        /// <summary>
        /// Holds the result of the most recent call only. Every method replaces it with a new
        /// TransitInfo before doing anything, so this initial instance is never returned. Because
        /// it is an instance field, two overlapping calls on the same object would share it.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Receives a location tag and the exception message from every catch branch in this class;
        /// nothing else here uses it.
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();

        /// <summary>
        /// DecryptLsString is called once per method call, so each table or insert gets a
        /// connection string fetched at that moment rather than one cached in this class.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// 创建数据表：存储员工档案中所有主要信息
        /// </summary>
        public TransitInfo CreateTableArchivalData()
        {
            // A fresh result object means a StrException left over from an earlier failed call
            // cannot appear on this call's result. StrException is assigned only in the catch
            // branch, so an object returned without it set means both statements ran.
            trinfo = new TransitInfo();
            // The connection string is fetched, and the SqlConnection is constructed, outside the
            // try block. An exception from DecryptLsString or from a malformed connection string
            // therefore reaches the caller directly and is not logged. The using block disposes
            // the connection on every exit, including the early return in catch.
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // CreateCommand binds the command to this connection, so it runs on the same
                // connection that is opened below.
                SqlCommand cmd = conn.CreateCommand();
                // Only id and A1 are declared not null. Every other column accepts NULL, so a row
                // needs nothing but A1. Each nvarchar width is a hard limit: with SQL Server's
                // default settings, an insert or update with a longer value fails instead of being
                // cut short. For example, an 11-character value for A4 (nvarchar(10)) is rejected.
                // The pic-prefixed columns hold up to 100 characters each. The statement has no
                // existence check, so running it when rl_archivaldata already exists raises an
                // error and ends in the catch branch.
                cmd.CommandText = "CREATE TABLE rl_archivaldata ([id] [int] IDENTITY (1,1) not null , "
                                + "[A1] [nvarchar] (50) not null,"//员工编号
                            + "[A2] [nvarchar] (50) null,"//姓名
                            + "[A3] [nvarchar] (50) null,"//身份证号码
                            + "[A4] [nvarchar] (10) null,"//所属机构
                            + "[A5] [nvarchar] (10) null,"//当前岗位
                            + "[A6] [nvarchar] (10) null,"//职位类别
                            + "[A7] [nvarchar] (50)  null,"//竞业签署
                            + "[A8] [nvarchar] (50)  null,"//员工类别
                            + "[A9] [nvarchar] (10) null,"//社保类别
                            + "[A10] [nvarchar] (10) null,"//性别
                            + "[A11] [nvarchar] (10) null,"//公司名称
                            + "[A12] [nvarchar] (10) null,"//在职状态
                            + "[A13] [nvarchar] (10) null,"//户口性质
                            + "[A14] [nvarchar] (10) null,"//政治面貌
                            + "[A15] [nvarchar] (100)  null,"//籍贯
                            + "[A16] [nvarchar] (10) null,"//民族
                            + "[A17] [nvarchar] (50) null,"//出生日期
                            + "[A18] [nvarchar] (50) null,"//到职时间
                            + "[A19] [nvarchar] (100) null,"//户口所在地
                            + "[A20] [nvarchar] (10) null,"//最新学历
                            + "[A21] [nvarchar] (50) null,"//最高学历
                            + "[A22] [nvarchar] (50) null,"//手机
                            + "[A23] [nvarchar] (10) null,"//毕业院校
                            + "[A24] [nvarchar] (50) null,"//计算机水平
                            + "[A25] [nvarchar] (10) null,"//用工类型 
                            + "[A26] [nvarchar] (50) null,"//离职日期
                            + "[A27] [nvarchar] (50) null,"//通讯地址
                            + "[A28] [nvarchar] (10) null,"//身份证地址
                            + "[A29] [nvarchar] (10) null,"//岗位序列
                            + "[A30] [nvarchar] (10) null,"//岗位类型
                            + "[A31] [nvarchar] (10) null,"//岗位名称
                            + "[A32] [nvarchar] (10) null,"//正级职务
                            + "[A33] [nvarchar] (10) null,"//岗位级别
                            + "[A34] [nvarchar] (10) null,"//最高学校
                            + "[A35] [nvarchar] (10) null,"//电话号码
                            + "[A36] [nvarchar] (50) null,"//邮箱
                            + "[A37] [nvarchar] (10) null,"//所在单位
                            + "[A38] [nvarchar] (50) null,"//计算机其他
                            + "[A39] [nvarchar] (10) null,"//证件类型
                            + "[A40] [nvarchar] (10) null,"//合同类型
                            + "[A41] [nvarchar] (50) null,"//年底考核
                            + "[A42] [nvarchar] (10) null,"//职称类型
                            + "[A43] [nvarchar] (10) null,"//职称名称
                            + "[A44] [nvarchar] (10) null,"//职称级别
                            + "[A45] [nvarchar] (10) null,"//其他信息
                            + "[A46] [nvarchar] (50) null,"//工作简历
                            + "[A47] [nvarchar] (10) null,"//合同单位
                            + "[A48] [nvarchar] (10) null,"//合同编号
                            + "[A49] [nvarchar] (10) null,"//签署时间
                            + "[A50] [nvarchar] (10) null,"//有效日期
                            + "[A51] [nvarchar] (10) null,"//附加条款
                            + "[A52] [nvarchar] (10) null,"//备注
                            + "[A53] [nvarchar] (10) null,"//项目组别
                            + "[A54] [nvarchar] (10) null,"//项目组
                            + "[A55] [nvarchar] (10) null,"//项目名称 
                            + "[A56] [nvarchar] (10) null,"//分配项目日期
                            + "[A57] [nvarchar] (10) null,"//离开项目日期
                            + "[pic] [nvarchar] (100) null,"//照片地址[3寸]
                            + "[pica3a] [nvarchar] (100) null,"//身份证正面[大头照]
                            + "[pica3b] [nvarchar] (100) null,"//身份证反面[大头照]
                            + "[pica20] [nvarchar] (100) null,"//学历证书
                            + "[pica25] [nvarchar] (100) null,"//用工形式
                            + "[pica35] [nvarchar] (100) null,"//公司合同
                            + "[pica47] [nvarchar] (100) null,"//照片[2寸]
                            + "[pica52] [nvarchar] (100) null,"//体检报告
                            + "[pica54] [nvarchar] (100) null"//职业资格证
                            + ")";
                // A second command on the same connection. It must run after the table exists,
                // because it refers to rl_archivaldata by name.
                SqlCommand cmdindex = conn.CreateCommand();
                // The index is clustered but not unique, so two rows can share the same A1 value,
                // and rows are stored in A1 order rather than id order. The id identity column is
                // not declared as a primary key here, which leaves the clustered slot free for
                // this index.
                cmdindex.CommandText = "CREATE CLUSTERED INDEX ix_rl_archivaldata ON rl_archivaldata ([A1]) ";
                try
                {
                    // A SqlConnection created just above always starts Closed, so this check
                    // always passes and Open is always called.
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // The order matters. If the CREATE TABLE fails, control jumps to catch and the
                    // index is never attempted. If the table is created but the index fails, the
                    // table stays in the database without the index, and the call still reports
                    // failure.
                    cmd.ExecuteNonQuery();
                    cmdindex.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The tag text is a fixed label for the log and differs from the method name.
                    // It is the only way to tell which statement failed, because ex.Message is
                    // passed on but the exception itself is not.
                    exlog.InsException("rl_install.cs createTable_archivaldata", ex.Message);
                    // Callers see only this fixed message; the database error text goes only to
                    // the exception log.
                    trinfo.StrException = "创建员工档案记录明细表异常。";
                    // Returning from inside using still disposes the connection. The same object
                    // is reached through the trinfo field until the next call replaces it.
                    return trinfo;
                }
            }
            // Reached only when both statements succeeded. No property is set on the success path,
            // so the object keeps whatever defaults TransitInfo gives it.
            return trinfo;
        }

        /// <summary>
        /// 创建数据表：人力资源角色权限查看
        /// </summary>
        public TransitInfo CreateTablePostAndDepartment()
        {
            // Same reset-then-report pattern as the archive table, with a single statement and no
            // index.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Declaring id as primary key gives this table SQL Server's default clustered
                // index on id. The second column is named with Chinese text inside square
                // brackets; any later query must quote it the same way. That column is the only
                // data column, and it is required.
                cmd.CommandText = "CREATE TABLE rl_postanddepartment([id] [int] IDENTITY (1,1) not null  primary key, "
                    + "[所属机构] [nvarchar] (50) not null "
                    + ") ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // A rerun against a database that already has rl_postanddepartment fails here,
                    // and the failure is reported through StrException rather than thrown.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_install.cs createTable_postanddepartment", ex.Message);
                    trinfo.StrException = "创建员工档案查询权限表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 创建数据表：存储字段名称(可修改)
        /// </summary>
        public TransitInfo CreateTableFfieldName()
        {
            // Fresh result for this call, so a message from a previous failure is not carried
            // over.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // fieldid holds at most 4 characters, and fieldid and fieldname are both required.
                // No unique constraint or key is declared, so nothing stops two rows from having
                // the same fieldid. A1 to A3 are nullable and are not filled by InsFieldName.
                cmd.CommandText = "CREATE TABLE rl_fieldname([id] [int] IDENTITY (1,1) not null ,"
                                + "[fieldid] [nvarchar] (4) not null ,"
                                + "[fieldname] [nvarchar] (50) not null,"
                            + "[A1] [nvarchar] (50) null,"
                            + "[A2] [nvarchar] (50) null,"
                            + "[A3] [nvarchar] (50) null) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // This must succeed before InsFieldName is called; otherwise each insert fails
                    // because the table does not exist.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_install.cs createTable_fieldname", ex.Message);
                    trinfo.StrException = "创建字段名称表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 向字段名称表中写入数据
        /// </summary>
        /// <returns>和写入日志table异常信息使用同一个对象</returns>
        public TransitInfo InsFieldName(string strFieldid, string strFieldname)
        {
            // Each insert gets its own result object, so a loop of inserts can check each returned
            // StrException separately.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // Only fieldid and fieldname are written. SQL Server generates id, and A1 to A3
                // stay NULL.
                SqlCommand cmd = conn.CreateCommand();
                // Parameters carry the values, so quotes or brackets in the arguments are stored
                // as text and cannot change the statement.
                cmd.CommandText = "INSERT INTO rl_fieldname([fieldid],[fieldname]) VALUES (@fieldid,@fieldname)";
                // A string longer than 4 characters makes the insert fail, because the column is
                // nvarchar(4). For example, "A100" fits but "A1000" does not. An empty string is
                // accepted, since not null only excludes NULL. A null argument is not sent as SQL
                // NULL; the execute fails and ends in the catch branch.
                cmd.Parameters.AddWithValue("@fieldid", strFieldid);
                // fieldname is limited to 50 characters and is required, so the same length and
                // null rules apply as for fieldid.
                cmd.Parameters.AddWithValue("@fieldname", strFieldname);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // A duplicate fieldid is inserted as a separate row, because the table has no
                    // constraint to reject it.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Any failure, including a missing table or a value that is too long, is
                    // logged and turned into the message below. Nothing is thrown to the caller.
                    exlog.InsException("rl_install.cs ins_fieldname", ex.Message);
                    trinfo.StrException = "向字段名称表中写入数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 创建数据表：字段字典
        /// </summary>
        public TransitInfo CreateTableFieldDict()
        {
            // Fresh result so this call's outcome stands alone.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // fieldid here holds up to 10 characters, wider than the 4 allowed in
                // rl_fieldname. fieldid, fielditems and heigherlevelid are all required, so every
                // entry must name a higher-level id even if it is only an empty string. As with
                // the other tables, there is no primary key or unique constraint.
                cmd.CommandText = "CREATE TABLE rl_fielddict ([id] [int] IDENTITY (1,1) not null ,"
                                + "[fieldid] [nvarchar] (10) not null ,"
                                + "[fielditems] [nvarchar] (50) not null,"
                                + "[heigherlevelid] [nvarchar] (50) not null,"
                            + "[A1] [nvarchar] (50) null,"
                            + "[A2] [nvarchar] (50) null,"
                            + "[A3] [nvarchar] (50) null) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // The table is created empty; no method in this class inserts dictionary
                    // entries.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_install.cs createTable_fielddict", ex.Message);
                    trinfo.StrException = "创建字段字典异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// 创建数据表：存储员工考核信息
        /// </summary>
        public TransitInfo CreateTableAssess()
        {
            // Fresh result so a stale message cannot leak in.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // A1, A2 and A4 reuse the archive table's column names and widths, with A4 at 10
                // characters. Here all five identifying columns are required, including years
                // (four characters) and assess (ten), so a row cannot be inserted without a grade.
                // The spare columns here are named B1 to B3, not A1 to A3, because the A names are
                // already used for employee data.
                cmd.CommandText = "CREATE TABLE rl_assess([id] [int] IDENTITY (1,1) not null ,"
                                + "[A1] [nvarchar] (50) not null ,"//员工编号
                                + "[A2] [nvarchar] (50) not null ,"//姓名
                                + "[A4] [nvarchar] (10) not null ,"//部门
                                + "[years] [nvarchar] (4) not null,"//年份
                                + "[assess] [nvarchar] (10) not null,"//考核等级
                            + "[B1] [nvarchar] (50) null,"
                            + "[B2] [nvarchar] (50) null,"
                            + "[B3] [nvarchar] (50) null) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // There is no existence check in the statement, so a second run fails and
                    // reports through StrException.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_install.cs createTable_assess", ex.Message);
                    trinfo.StrException = "创建考核表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 创建数据表：存储劳动合同
        /// </summary>
        public TransitInfo CreateTableContract()
        {
            // Fresh result for this call.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Unlike the other tables, which store dates as nvarchar text, stardate and
                // enddate are real datetime columns and are required. Each inserted contract
                // therefore needs two valid date values. contractid may be NULL, while
                // contractname is required. note allows up to 500 characters, the widest column in
                // this class.
                cmd.CommandText = "CREATE TABLE rl_contract ([id] [int] IDENTITY (1,1) not null ,"
                                + "[staffid] [nvarchar] (50) not null ,"//员工编号
                                + "[staffname] [nvarchar] (50) not null ,"//员工姓名
                                + "[contractname] [nvarchar] (50) not null ,"//合同单位
                                + "[contractid] [nvarchar] (50) null,"//合同编号
                                + "[stardate] [datetime] not null ,"//开始日期
                                + "[enddate] [datetime] not null,"//结束日期
                                + "[note] [nvarchar] (500) null,"//备注
                                + "[year] [nvarchar](50) NULL,"//年份
                                + "[filename][nvarchar](50) NULL,"//文件名
                            + "[A1] [nvarchar] (50) null,"
                            + "[A2] [nvarchar] (50) null,"
                            + "[A3] [nvarchar] (50) null)";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // The result object carries no table details; success is shown only by
                    // StrException not being assigned.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_install.cs createTable_contract", ex.Message);
                    trinfo.StrException = "创建劳动合同记录表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 创建数据表：存储员工工作简历
        /// </summary>
        public TransitInfo CreateTableWorkExperience()
        {
            // Fresh result for this call.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The start and end columns are nvarchar(8) and nullable, so they hold short text
                // rather than dates, and SQL Server does not check their format. The identifying
                // columns A1, A2 and A4 use the same names and widths as the archive table and are
                // required here.
                cmd.CommandText = "CREATE TABLE rl_workexperience([id] [int] IDENTITY (1,1) not null ,"
                                + "[A1] [nvarchar] (50) not null ,"//员工编号
                                + "[A2] [nvarchar] (50) not null ,"//姓名
                                + "[A4] [nvarchar] (10) not null ,"//部门
                                + "[datestar] [nvarchar] (8) null,"//开始年月
                                + "[dateend] [nvarchar] (8) null,"//结束年月
                                + "[workplace] [nvarchar] (50) null,"//工作单位
                                + "[post] [nvarchar] (50) null,"//职务
                                + "[remark] [nvarchar] (50) null,"//备注
                            + "[B1] [nvarchar] (50) null,"
                            + "[B2] [nvarchar] (50) null,"
                            + "[B3] [nvarchar] (50) null) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // A failure leaves no partial table, because this is a single CREATE TABLE
                    // statement.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_install.cs createTable_workexperience", ex.Message);
                    trinfo.StrException = "创建工作简历表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 创建数据表：存储工作简历修改信息
        /// </summary>
        public TransitInfo CreateTableEditWorkExperience()
        {
            // Fresh result for this call.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // This table repeats the work-history columns, but names the identifying columns
                // staffnumber, staffname and department, with the same 50/50/10 widths. The
                // change-tracking columns edittime, checked, manager and managetime are all
                // nullable, so a row can be stored before those values are known. checkedmark
                // allows only two characters, and no other table here has it.
                cmd.CommandText = "CREATE TABLE rl_editworkexperience([id] [int] IDENTITY (1,1) not null ,"
                                + "[staffnumber] [nvarchar] (50) not null ,"
                                + "[staffname] [nvarchar] (50) not null ,"
                                + "[department] [nvarchar] (10) not null ,"
                                + "[datestar] [nvarchar] (8) null,"
                                + "[dateend] [nvarchar] (8) null,"
                                + "[workplace] [nvarchar] (50) null,"
                                + "[post] [nvarchar] (50) null,"
                                + "[remark] [nvarchar] (50) null,"
                                + "[edittime] [datetime] null,"
                                + "[checked] [nvarchar] (50) null ,"
                                + "[manager] [nvarchar] (50)  null ,"
                                + "[managetime] [datetime] null,"
                                + "[checkedmark] [nvarchar] (2)  null ,"
                            + "[A1] [nvarchar] (50) null,"
                            + "[A2] [nvarchar] (50) null,"
                            + "[A3] [nvarchar] (50) null) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // The outcome is reported like the others: the exception is logged with the
                    // tag below, and a fixed message is set on the result.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_install.cs createTable_editworkexperience", ex.Message);
                    trinfo.StrException = "创建工作简历修改表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 创建数据表：存储考核信息修改表
        /// </summary>
        public TransitInfo CreateTableEditAssess()
        {
            // Fresh result for this call.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Unlike rl_assess, years and assess are nullable here. A stored change can
                // therefore leave either one empty, while the three identifying columns stay
                // required. The tracking columns match those of rl_editworkexperience, except that
                // there is no checkedmark.
                cmd.CommandText = "CREATE TABLE rl_editassess([id] [int] IDENTITY (1,1) not null ,"
                                + "[staffnumber] [nvarchar] (50) not null ,"
                                + "[staffname] [nvarchar] (50) not null ,"
                                + "[department] [nvarchar] (10) not null ,"
                                + "[years] [nvarchar] (4) null,"
                                + "[assess] [nvarchar] (10) null,"
                                + "[edittime] [datetime] null,"
                                + "[checked] [nvarchar] (50) null ,"
                                + "[manager] [nvarchar] (50)  null ,"
                                + "[managetime] [datetime] null,"
                            + "[A1] [nvarchar] (50) null,"
                            + "[A2] [nvarchar] (50) null,"
                            + "[A3] [nvarchar] (50) null ) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // A second run fails because the table already exists, and the failure is
                    // reported rather than thrown.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_install.cs createTable_editassess", ex.Message);
                    trinfo.StrException = "创建考核修改表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 创建数据表：存储基本信息修改表
        /// </summary>
        public TransitInfo CreateTableEditArchivalData()
        {
            // Fresh result for this call.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Each project value is paired with a shorter id column: project with projetid,
                // and projectcontent with projectcontentid. The id columns allow 10 characters and
                // the text columns 50 or 100. picname holds up to 50 characters, shorter than the
                // 100 allowed for the pic-prefixed columns in rl_archivaldata.
                cmd.CommandText = "CREATE TABLE rl_editarchivaldata ([id] [int] IDENTITY (1,1) not null ,"
                                + "[staffnumber] [nvarchar] (50) not null ,"
                                + "[staffname] [nvarchar] (50) not null ,"
                                + "[department] [nvarchar] (10) not null ,"
                                + "[project] [nvarchar] (50) null,"
                                + "[projetid] [nvarchar] (10) null,"
                                + "[projectcontent] [nvarchar] (100) null,"
                                + "[projectcontentid] [nvarchar] (10) null,"
                                + "[picname] [nvarchar] (50) null,"
                                + "[edittime] [datetime] null,"
                                + "[checked] [nvarchar] (50) null ,"
                                + "[manager] [nvarchar] (50)  null ,"
                                + "[managetime] [datetime] null,"
                            + "[A1] [nvarchar] (50) null,"
                            + "[A2] [nvarchar] (50) null,"
                            + "[A3] [nvarchar] (50) null) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // Only the table is created; no index or key is added beyond the identity
                    // column.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_install.cs createTable_editarchivaldata", ex.Message);
                    trinfo.StrException = "创建基本信息修改表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 创建数据表：其他信息字段设置
        /// </summary>
        public TransitInfo CreateTableProjectB()
        {
            // Fresh result for this call.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // project is required and columnname is optional, so a row can name a project
                // without a column name. There is no uniqueness rule on either column.
                cmd.CommandText = "CREATE TABLE rl_project_b([id] [int] IDENTITY (1,1) not null ,"
                                + "[project] [nvarchar] (50) not null ,"
                                + "[columnname] [nvarchar] (50) null ,"
                            + "[A1] [nvarchar] (50) null,"
                            + "[A2] [nvarchar] (50) null,"
                            + "[A3] [nvarchar] (50) null) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // The message below calls the table empty because no rows are inserted by this
                    // class.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_install.cs createTable_project_b", ex.Message);
                    trinfo.StrException = "创建其他信息字段设置空表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 创建数据表：存储员工其他信息
        /// </summary>
        public TransitInfo CreateTableOtherInfo()
        {
            // Fresh result for this call.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The smallest data table here: one required A1 and three optional B columns. Its
                // layout matches the B-column convention of rl_assess and rl_workexperience.
                cmd.CommandText = "CREATE TABLE rl_otherinfo([id] [int] IDENTITY (1,1) not null ,"
                                + "[A1] [nvarchar] (50) not null,"
                            + "[B1] [nvarchar] (50) null,"
                            + "[B2] [nvarchar] (50) null,"
                            + "[B3] [nvarchar] (50) null) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // Failure is handled like the other create methods: logged with the tag, and a
                    // fixed message set on the result.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_install.cs createTable_otherinfo", ex.Message);
                    trinfo.StrException = "创建其他信息空表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// 创建数据表：备用表
        /// </summary>
        public TransitInfo CreateTableRlT1()
        {
            // Fresh result for this call.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Every data column is nullable nvarchar(50), so a row with all twelve columns
                // NULL is valid. Only id is filled automatically. Because id is the primary key,
                // it also provides the default clustered index.
                cmd.CommandText = "CREATE TABLE rl_t1([id] [int] IDENTITY (1,1) not null primary key, "
                            + "[A1] [nvarchar] (50) null,"
                            + "[A2] [nvarchar] (50) null,"
                            + "[A3] [nvarchar] (50) null,"
                                + "[A4] [nvarchar] (50) null,"
                            + "[A5] [nvarchar] (50) null,"
                            + "[A6] [nvarchar] (50) null, "
                            + "[A7] [nvarchar] (50) null,"
                            + "[A8] [nvarchar] (50) null,"
                            + "[A9] [nvarchar] (50) null,"
                                + "[A10] [nvarchar] (50) null,"
                            + "[A11] [nvarchar] (50) null,"
                            + "[A12] [nvarchar] (50) null) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // This method and CreateTableRlT2 differ only in table name and log tag, so
                    // the two tables have identical layouts.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Both spare-table methods set the same message, so only the logged tag shows
                    // which of the two failed.
                    exlog.InsException("rl_install.cs createTable_rlT1", ex.Message);
                    trinfo.StrException = "创建备用表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 创建数据表：备用表
        /// </summary>
        public TransitInfo CreateTableRlT2()
        {
            // Fresh result for this call.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Same twelve nullable nvarchar(50) columns and id primary key as rl_t1.
                cmd.CommandText = "CREATE TABLE rl_t2([id] [int] IDENTITY (1,1) not null primary key, "
                            + "[A1] [nvarchar] (50) null,"
                            + "[A2] [nvarchar] (50) null,"
                            + "[A3] [nvarchar] (50) null,"
                                + "[A4] [nvarchar] (50) null,"
                            + "[A5] [nvarchar] (50) null,"
                            + "[A6] [nvarchar] (50) null, "
                            + "[A7] [nvarchar] (50) null,"
                            + "[A8] [nvarchar] (50) null,"
                            + "[A9] [nvarchar] (50) null,"
                                + "[A10] [nvarchar] (50) null,"
                            + "[A11] [nvarchar] (50) null,"
                            + "[A12] [nvarchar] (50) null) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // The table name is fixed in the statement, so rl_t1 and rl_t2 can both exist
                    // side by side.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // This tag is the only difference from the rl_t1 failure path.
                    exlog.InsException("rl_install.cs createTable_rlT2", ex.Message);
                    trinfo.StrException = "创建备用表异常。";
                    return trinfo;
                }
            }
            // Reached only when the CREATE TABLE ran without an exception.
            return trinfo;
        }


    }
}
