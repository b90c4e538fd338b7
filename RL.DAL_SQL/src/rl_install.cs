/*
 * Creates the SQL Server tables for a set of staff records and adds rows to the field-name table,
 * with one public method per table. Every method follows the same path. It replaces trinfo with a
 * new transitinfo, opens a connection built from the decrypted "lsstring" connection string, and
 * runs one command; the archival table method runs two. On an exception it passes a method label
 * and the message to exlog.insexception, sets strException and returns early. ins_fieldname only
 * works after createTable_fieldname has created rl_fieldname. Running a create method again when
 * its table already exists ends in that same error path.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using GARTATRO.DAL_SQL;


namespace RL.DAL_SQL
{
    /// <summary>
    /// Each public method returns a GARTATRO.Model.transitinfo. A caller tells success from failure
    /// only by whether strException was set, because nothing is thrown from inside the try blocks.
    /// </summary>
    public class rl_install
    {
        /// <summary>
        /// Shared result slot. Every method assigns a new transitinfo here before doing anything,
        /// so a returned object always belongs to the call that returned it. The next call on the
        /// same instance replaces the field but leaves the caller's reference alone.
        /// </summary>
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Used only in the catch blocks. Each catch passes it a label of file name plus method
        /// name, and the exception's Message.
        /// </summary>
        private ls_exception exlog = new ls_exception();
        /// <summary>
        /// Turns the stored "lsstring" connection string into the form SqlConnection receives.
        /// Every method calls it this way.
        /// </summary>
        private ls_configstring configstringDAO = new ls_configstring();

        /// <summary>
        /// 创建员工档案表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_Archivaldata()
        {
            // Starts from a fresh transitinfo, so a strException set by an earlier failed call on
            // this instance does not carry into this result.
            trinfo = new GARTATRO.Model.transitinfo();

            // The connection string is built outside the try. If the "lsstring" entry is missing,
            // ConnectionStrings returns null and reading ConnectionString throws. That exception,
            // or one from Decryplssting or the SqlConnection constructor, reaches the caller
            // instead of being turned into strException. The using block disposes the connection
            // on every exit, including the early return in the catch.
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {

                SqlCommand cmd = conn.CreateCommand();
                // The table has the identity id, 57 numbered A columns and 9 pic columns, 67
                // columns in all. Only A1 is NOT NULL, and id is not declared a primary key. The
                // nvarchar sizes cap stored text. For example, A4 is nvarchar(10), so an
                // 11-character value inserted later is rejected by SQL Server under its default
                // settings.
                cmd.CommandText = "CREATE TABLE rl_archivaldata (" +
                                  "[id] [int] IDENTITY (1,1) not null , "
                                                         + "[A1] [nvarchar] (50) not null,"//工号1
                                                         + "[A2] [nvarchar] (50) null,"//姓名2
                                                         + "[A3] [nvarchar] (50) null,"//部门3
                                                         + "[A4] [nvarchar] (10) null,"//性别4
                                                         + "[A5] [nvarchar] (10) null,"//婚姻5
                                                         + "[A6] [nvarchar] (10) null,"//最高学历6
                                                         + "[A7] [nvarchar] (50)  null,"//头衔7
                                                         + "[A8] [nvarchar] (50)  null,"//毕业院校8
                                                         + "[A9] [nvarchar] (10) null,"//读研情况9
                                                         + "[A10] [nvarchar] (10) null,"//外语10
                                                         + "[A11] [nvarchar] (10) null,"//四级11
                                                         + "[A12] [nvarchar] (10) null,"//六级12
                                                         + "[A13] [nvarchar] (10) null,"//八级13
                                                         + "[A14] [nvarchar] (10) null,"//报关证14
                                                         + "[A15] [nvarchar] (100)  null,"//籍贯15
                                                         + "[A16] [nvarchar] (10) null,"//国籍16
                                                         + "[A17] [nvarchar] (50) null,"//身份证17
                                                         + "[A18] [nvarchar] (50) null,"//籍贯所在地18
                                                         + "[A19] [nvarchar] (100) null,"//通讯地址19
                                                         + "[A20] [nvarchar] (10) null,"//通讯地址邮编20
                                                         + "[A21] [nvarchar] (50) null,"//办公电话21
                                                         + "[A22] [nvarchar] (50) null,"//私人电话22
                                                         + "[A23] [nvarchar] (10) null,"//公司23
                                                         + "[A24] [nvarchar] (50) null,"//职位24
                                                         + "[A25] [nvarchar] (10) null,"//副工程师25
                                                         + "[A26] [nvarchar] (50) null,"//工程师26
                                                         + "[A27] [nvarchar] (50) null,"//高工27
                                                         + "[A28] [nvarchar] (10) null,"//劳动合同28
                                                         + "[A29] [nvarchar] (10) null,"//劳动合同次数29
                                                         + "[A30] [nvarchar] (10) null,"//是否返聘30
                                                         + "[A31] [nvarchar] (10) null,"//政治面貌31
                                                         + "[A32] [nvarchar] (10) null,"//住房公积金32
                                                         + "[A33] [nvarchar] (10) null,"//员工厨房支付33
                                                         + "[A34] [nvarchar] (10) null,"//五险一金代缴34
                                                         + "[A35] [nvarchar] (10) null,"//是否月结35
                                                         + "[A36] [nvarchar] (50) null,"//银行卡账号36
                                                         + "[A37] [nvarchar] (10) null,"//性质37
                                                         + "[A38] [nvarchar] (50) null,"//一代证38
                                                         + "[A39] [nvarchar] (10) null,"//入职时间39
                                                         + "[A40] [nvarchar] (10) null,"//工龄40
                                                         + "[A41] [nvarchar] (50) null,"//厂龄41
                                                         + "[A42] [nvarchar] (10) null,"//累计工龄42
                                                         + "[A43] [nvarchar] (10) null,"//离职时间43
                                                         + "[A44] [nvarchar] (10) null,"//离职原因44
                                                         + "[A45] [nvarchar] (10) null,"//离职去向45
                                                         + "[A46] [nvarchar] (50) null,"//电子邮箱46
                                                         + "[A47] [nvarchar] (10) null,"//工作年限47
                                                         + "[A48] [nvarchar] (10) null,"//财务状况48
                                                         + "[A49] [nvarchar] (10) null,"//右眼49
                                                         + "[A50] [nvarchar] (10) null,"//左眼50
                                                         + "[A51] [nvarchar] (10) null,"//色盲51
                                                         + "[A52] [nvarchar] (10) null,"//辐照工作5年以上52
                                                         + "[A53] [nvarchar] (10) null,"//退休返聘53
                                                         + "[A54] [nvarchar] (10) null,"//婚假54
                                                         + "[A55] [nvarchar] (10) null,"//年休假55
                                                         + "[A56] [nvarchar] (10) null,"//产假56
                                                         + "[A57] [nvarchar] (10) null,"//丧假57
                                                         + "[pic] [nvarchar] (100) null,"//照片
                                                         + "[pica3a] [nvarchar] (100) null,"//A3a
                                                         + "[pica3b] [nvarchar] (100) null,"//A3b
                                                         + "[pica20] [nvarchar] (100) null,"//A20
                                                         + "[pica25] [nvarchar] (100) null,"//A25
                                                         + "[pica35] [nvarchar] (100) null,"//A35
                                                         + "[pica47] [nvarchar] (100) null,"//A47
                                                         + "[pica52] [nvarchar] (100) null,"//A52
                                                         + "[pica54] [nvarchar] (100) null"//A54
                                                         + ")";


                // A second command on the same connection. It can only succeed after cmd has
                // created rl_archivaldata, so the order of the two ExecuteNonQuery calls below
                // matters.
                SqlCommand cmdindex = conn.CreateCommand();
                // Since the table has no primary key, nothing already owns the clustered index,
                // and rows get physically ordered by A1. The index is not UNIQUE, so two rows with
                // the same A1 are both accepted.
                cmdindex.CommandText = "CREATE CLUSTERED INDEX ix_rl_archivaldata ON rl_archivaldata ([A1]) ";

                try
                {
                    // A newly constructed SqlConnection is in the Closed state, so this test
                    // passes and Open runs. Open is inside the try, so a connection failure is
                    // reported through strException.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // If CREATE TABLE throws, for example because rl_archivaldata already exists,
                    // control jumps to the catch and the index command never runs.
                    cmd.ExecuteNonQuery();
                    // There is no transaction. If this index command fails, the table created just
                    // before stays in the database while the method still reports failure.
                    cmdindex.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The label names this file and method so that the logged message can be
                    // traced to this step. The same catch covers both the table and the index
                    // command.
                    exlog.insexception("rl_install.cs createTable_archivaldata", ex.Message);
                    // The failure text is fixed. The specific SQL error text reaches only exlog,
                    // not the caller.
                    trinfo.strException = "创建员工档案记录明细表异常。";
                    // Returns from inside the using, which still disposes the connection.
                    return trinfo;
                }



            }

            // Reached only when both commands ran. strException keeps whatever value the
            // transitinfo constructor gave it.
            return trinfo;
        }

        /// <summary>
        /// 创建员工档案查询权限表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_postanddepartment()
        {
            // Same pattern as the archival table: a fresh result, a connection from the decrypted
            // "lsstring" string, one CREATE TABLE, and a failure message on error.
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {

                SqlCommand cmd = conn.CreateCommand();
                // Unlike the archival table, id here is the primary key, which by SQL Server
                // default also gives the table its clustered index. The single data column is NOT
                // NULL, so each row must carry a value. The bracket quoting on its non-ASCII name
                // is kept in any later query that refers to it.
                cmd.CommandText = "CREATE TABLE rl_postanddepartment("
                                                         + "[id] [int] IDENTITY (1,1) not null  primary key, "
                                                         + "[所属机构] [nvarchar] (50) not null "
                                                         + ") ";


                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // An existing rl_postanddepartment makes this throw, and the method reports it
                    // through strException rather than treating the table as already set up.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Only the method label differs from the other catch blocks; the logging call
                    // and the early return are the same.
                    exlog.insexception("rl_install.cs createTable_postanddepartment", ex.Message);
                    trinfo.strException = "创建员工档案查询权限表异常。";
                    return trinfo;
                }



            }

            return trinfo;
        }

        /// <summary>
        /// 创建字段名称表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_fieldname()
        {
            // Creates the table that ins_fieldname writes into, so this call must succeed before
            // ins_fieldname can insert rows.
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {

                SqlCommand cmd = conn.CreateCommand();
                // fieldid is nvarchar(4), so an id of five or more characters passed to
                // ins_fieldname is rejected on insert. fieldid and fieldname are NOT NULL. The A1
                // to A3 columns accept nulls, which lets ins_fieldname leave them out of its
                // INSERT.
                cmd.CommandText = "CREATE TABLE rl_fieldname("
                                                 + "[id] [int] IDENTITY (1,1) not null ,"//自增加编号
                                                 + "[fieldid] [nvarchar] (4) not null ,"//字段ID
                                                 + "[fieldname] [nvarchar] (50) not null,"//字段名称
                                                 + "[A1] [nvarchar] (50) null,"
                                                 + "[A2] [nvarchar] (50) null,"
                                                 + "[A3] [nvarchar] (50) null) ";

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // No index or key is created for rl_fieldname. Duplicate fieldid values are
                    // therefore accepted by later inserts.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // A failure here also means any later ins_fieldname call fails, since its
                    // target table does not exist.
                    exlog.insexception("rl_install.cs createTable_fieldname", ex.Message);
                    trinfo.strException = "创建字段名称表异常。";
                    return trinfo;
                }



            }

            return trinfo;
        }

        /// <summary>
        /// 创建系统。字段名称维护
        /// </summary>
        /// <param name="strFieldid"></param>
        /// <param name="strFieldname"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo ins_fieldname(string strFieldid,string strFieldname)
        {
            // Adds one row per call; no loop or batch. A caller that loads many field names calls
            // this once per name, and each call opens and disposes its own connection.
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {

                SqlCommand cmd = conn.CreateCommand();

                // Only fieldid and fieldname are listed. id is filled by IDENTITY, and A1 to A3
                // stay NULL because their columns allow it.
                cmd.CommandText = "INSERT INTO rl_fieldname([fieldid],[fieldname]) VALUES (@fieldid,@fieldname)";

                // AddWithValue infers an nvarchar parameter from the string, so the value is sent
                // as data and not spliced into the SQL text. If strFieldid is null, the parameter
                // has no value, the command fails and the catch reports it.
                cmd.Parameters.AddWithValue("@fieldid", strFieldid);
                // A null or too-long strFieldname fails the same way against the NOT NULL
                // nvarchar(50) column and ends in the catch with strException set.
                cmd.Parameters.AddWithValue("@fieldname", strFieldname);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // One ExecuteNonQuery per call. A failed insert leaves no partial row, and
                    // earlier successful calls are not undone.
                    cmd.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    // The logged label for this method starts with "ls_install.cs" rather than the
                    // "rl_install.cs" used by most methods here. Search the log with that exact
                    // text.
                    exlog.insexception("ls_install.cs ins_fieldname", ex.Message);
                    trinfo.strException = "向字段名称表中写入数据异常。";
                    return trinfo;
                }
            }
            // Success means exactly one row was inserted. The returned transitinfo carries no row
            // count or new id.
            return trinfo;

        }

        /// <summary>
        /// 创建字段字典表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_fielddict()
        {
            // Same single-command pattern, creating rl_fielddict with no key or index.
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {

                SqlCommand cmd = conn.CreateCommand();
                // fieldid here is nvarchar(10), wider than the nvarchar(4) fieldid in
                // rl_fieldname. Any value stored in rl_fieldname fits this column, but not the
                // reverse. heigherlevelid is NOT NULL, so every row, including a top-level one,
                // has to store some value in it.
                cmd.CommandText = "CREATE TABLE rl_fielddict ("
                                                 + "[id] [int] IDENTITY (1,1) not null ,"//自增加编号
                                                 + "[fieldid] [nvarchar] (10) not null ,"//字段ID
                                                 + "[fielditems] [nvarchar] (50) not null,"//字段名称
                                                 + "[heigherlevelid] [nvarchar] (50) not null,"//所属上级
                                                 + "[A1] [nvarchar] (50) null,"
                                                 + "[A2] [nvarchar] (50) null,"
                                                 + "[A3] [nvarchar] (50) null) ";

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // An existing rl_fielddict makes this throw, and the failure is reported
                    // rather than skipped.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_install.cs createTable_fielddict", ex.Message);
                    // The caller gets only this fixed text; the SQL Server error message goes to
                    // exlog.
                    trinfo.strException = "创建字段字典异常。";
                    return trinfo;
                }



            }

            return trinfo;
        }

        /// <summary>
        /// 创建考核空表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_assess()
        {
            // Same pattern, creating rl_assess with no key or index.
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {

                SqlCommand cmd = conn.CreateCommand();
                // There is no A3 column; after A2 the next is A4. A1, A2, A4, years and assess are
                // all NOT NULL, so an insert must supply each. years is nvarchar(4), so a
                // five-character year value is rejected.
                cmd.CommandText = "CREATE TABLE rl_assess("
                                                 + "[id] [int] IDENTITY (1,1) not null ,"
                                                 + "[A1] [nvarchar] (50) not null ,"//工号
                                                 + "[A2] [nvarchar] (50) not null ,"//姓名
                                                 + "[A4] [nvarchar] (10) not null ,"//部门
                                                 + "[years] [nvarchar] (4) not null,"//年份
                                                 + "[assess] [nvarchar] (10) not null,"//考核情况
                                                 + "[B1] [nvarchar] (50) null,"
                                                 + "[B2] [nvarchar] (50) null,"
                                                 + "[B3] [nvarchar] (50) null) ";

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // Nothing ties rl_assess rows to rl_archivaldata. The shared A1 naming is all
                    // that links them, and no foreign key is created.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_install.cs createTable_assess", ex.Message);
                    // The method returns here with strException set; the connection is disposed by
                    // the using.
                    trinfo.strException = "创建考核表异常。";
                    return trinfo;
                }



            }

            return trinfo;
        }

        /// <summary>
        /// 劳动合同记录表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_contract()
        {
            // Same pattern, creating rl_contract.
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {

                SqlCommand cmd = conn.CreateCommand();
                // stardate and enddate are datetime, not text, so later inserts must give values
                // SQL Server can convert to datetime or they fail. Both are NOT NULL. The table
                // does not check that enddate is after stardate. note allows up to 500 characters,
                // the widest column in this file.
                cmd.CommandText = "CREATE TABLE rl_contract (" 
                                                 + "[id] [int] IDENTITY (1,1) not null ,"
                                                 + "[staffid] [nvarchar] (50) not null ,"//员工工号
                                                 + "[staffname] [nvarchar] (50) not null ,"//员工姓名
                                                 + "[contractname] [nvarchar] (50) not null ,"//合同名称
                                                 + "[contractid] [nvarchar] (50) null,"//合同编号
                                                 + "[stardate] [datetime] not null ,"//合同生效日期
                                                 + "[enddate] [datetime] not null,"//合同到期日期
                                                 + "[note] [nvarchar] (500) null,"//备注
                                                 + "[year] [nvarchar](50) NULL,"//记录年份
                                                 + "[filename][nvarchar](50) NULL,"//文件名
                                                 + "[A1] [nvarchar] (50) null,"
                                                 + "[A2] [nvarchar] (50) null,"
                                                 + "[A3] [nvarchar] (50) null)";

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // No index is created, and rl_contract has no primary key.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_install.cs createTable_contract", ex.Message);
                    // As elsewhere, the fixed message replaces the SQL error for the caller.
                    trinfo.strException = "创建劳动合同记录表异常。";
                    return trinfo;
                }



            }

            return trinfo;
        }

        /// <summary>
        /// 创建工作简历记录表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_workexperience()
        {
            // Same pattern, creating rl_workexperience, which uses the same A1, A2 and A4 NOT NULL
            // trio as rl_assess.
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {

                SqlCommand cmd = conn.CreateCommand();
                // datestar and dateend are nvarchar(8) text, not date types. Sorting or comparing
                // them in SQL therefore compares strings character by character. Anything longer
                // than 8 characters is rejected.
                cmd.CommandText = "CREATE TABLE rl_workexperience("
                                                 + "[id] [int] IDENTITY (1,1) not null ,"//自增加编号
                                                 + "[A1] [nvarchar] (50) not null ,"//工号
                                                 + "[A2] [nvarchar] (50) not null ,"//姓名
                                                 + "[A4] [nvarchar] (10) not null ,"//部门
                                                 + "[datestar] [nvarchar] (8) null,"
                                                 + "[dateend] [nvarchar] (8) null,"
                                                 + "[workplace] [nvarchar] (50) null,"
                                                 + "[post] [nvarchar] (50) null,"
                                                 + "[remark] [nvarchar] (50) null,"
                                                 + "[B1] [nvarchar] (50) null,"
                                                 + "[B2] [nvarchar] (50) null,"
                                                 + "[B3] [nvarchar] (50) null) ";

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // A failure leaves any tables created by earlier calls in place; each method
                    // stands alone.
                    exlog.insexception("rl_install.cs createTable_workexperience", ex.Message);
                    trinfo.strException = "创建工作简历表异常。";
                    return trinfo;
                }



            }

            return trinfo;
        }

        /// <summary>
        /// 创建工作简历修改记录表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_editworkexperience()
        {
            // Same pattern, creating rl_editworkexperience.
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {

                SqlCommand cmd = conn.CreateCommand();
                // Holds the same kind of fields as rl_workexperience under different column names
                // (staffnumber, staffname, department instead of A1, A2, A4), plus review columns.
                // Code moving rows between the two tables has to map those names. checkedmark is
                // only nvarchar(2). The edit and review times are datetime and allow NULL.
                cmd.CommandText = "CREATE TABLE rl_editworkexperience("
                                                 + "[id] [int] IDENTITY (1,1) not null ,"//自增加编号
                                                 + "[staffnumber] [nvarchar] (50) not null ,"//工号
                                                 + "[staffname] [nvarchar] (50) not null ,"//姓名
                                                 + "[department] [nvarchar] (10) not null ,"//部门 
                                                 + "[datestar] [nvarchar] (8) null," //时间起所属当年年度
                                                 + "[dateend] [nvarchar] (8) null,"//时间止
                                                 + "[workplace] [nvarchar] (50) null,"//工作单位
                                                 + "[post] [nvarchar] (50) null,"//岗位
                                                 + "[remark] [nvarchar] (50) null,"//备注 
                                                 + "[edittime] [datetime] null,"//修改时间
                                                 + "[checked] [nvarchar] (50) null ,"//审核人
                                                 + "[manager] [nvarchar] (50)  null ,"//管理人
                                                 + "[managetime] [datetime] null,"//管理人处理时间
                                                 + "[checkedmark] [nvarchar] (2)  null ,"//审核情况
                                                 + "[A1] [nvarchar] (50) null,"
                                                 + "[A2] [nvarchar] (50) null,"
                                                 + "[A3] [nvarchar] (50) null) ";

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The caller sees only this fixed text; details go to exlog.
                    exlog.insexception("rl_install.cs createTable_editworkexperience", ex.Message);
                    trinfo.strException = "创建工作简历修改表异常。";
                    return trinfo;
                }



            }

            return trinfo;
        }

        /// <summary>
        /// 创建考核修改表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_editassess()
        {
            // Same pattern, creating rl_editassess.
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {

                SqlCommand cmd = conn.CreateCommand();
                // years and assess have the same sizes as in rl_assess, but here they allow NULL
                // where rl_assess requires them. A row copied from this table into rl_assess fails
                // if either is NULL.
                cmd.CommandText = "CREATE TABLE rl_editassess("
                                                 + "[id] [int] IDENTITY (1,1) not null ,"//自增加编号
                                                 + "[staffnumber] [nvarchar] (50) not null ,"//工号
                                                 + "[staffname] [nvarchar] (50) not null ,"//姓名
                                                 + "[department] [nvarchar] (10) not null ,"//部门
                                                 + "[years] [nvarchar] (4) null,"//考核年份
                                                 + "[assess] [nvarchar] (10) null,"//考核情况
                                                 + "[edittime] [datetime] null,"//修改时间
                                                 + "[checked] [nvarchar] (50) null ,"//审核人
                                                 + "[manager] [nvarchar] (50)  null ,"//管理人
                                                 + "[managetime] [datetime] null,"//管理人处理时间
                                                 + "[A1] [nvarchar] (50) null,"
                                                 + "[A2] [nvarchar] (50) null,"
                                                 + "[A3] [nvarchar] (50) null" //管理人处理情况
                                                 +" ) ";

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The early return here disposes the connection through the using, as in every
                    // other method.
                    exlog.insexception("rl_install.cs createTable_editassess", ex.Message);
                    trinfo.strException = "创建考核修改表异常。";
                    return trinfo;
                }



            }

            return trinfo;
        }

        /// <summary>
        /// 创建员工基本信息修改表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_editarchivaldata()
        {
            // Same pattern, creating rl_editarchivaldata.
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {

                SqlCommand cmd = conn.CreateCommand();
                // Each row records one changed item, identified by project and content ids, rather
                // than a full copy of the 67-column archival row. Applying a change therefore
                // needs the ids mapped to an rl_archivaldata column. projetid and projectcontentid
                // are nvarchar(10), and picname is nvarchar(50), narrower than the nvarchar(100)
                // pic columns of rl_archivaldata.
                cmd.CommandText = "CREATE TABLE rl_editarchivaldata ("
                                                 + "[id] [int] IDENTITY (1,1) not null ,"//自增加编号
                                                 + "[staffnumber] [nvarchar] (50) not null ,"//工号
                                                 + "[staffname] [nvarchar] (50) not null ,"//姓名
                                                 + "[department] [nvarchar] (10) not null ,"//部门
                                                 + "[project] [nvarchar] (50) null,"//项目
                                                 + "[projetid] [nvarchar] (10) null,"//项目编号
                                                 + "[projectcontent] [nvarchar] (100) null,"//项目内容
                                                 + "[projectcontentid] [nvarchar] (10) null,"//项目内容编号
                                                 + "[picname] [nvarchar] (50) null,"//图片名称
                                                 + "[edittime] [datetime] null,"//修改时间
                                                 + "[checked] [nvarchar] (50) null ,"//审核人
                                                 + "[manager] [nvarchar] (50)  null ,"//管理人
                                                 + "[managetime] [datetime] null," //管理人处理时间 
                                                 + "[A1] [nvarchar] (50) null,"
                                                 + "[A2] [nvarchar] (50) null,"
                                                 + "[A3] [nvarchar] (50) null) ";  //管理人处理情况

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The caller gets only this fixed text; the SQL error goes to exlog.
                    exlog.insexception("rl_install.cs createTable_editarchivaldata", ex.Message);
                    trinfo.strException = "创建基本信息修改表异常。";
                    return trinfo;
                }



            }

            return trinfo;
        }

        /// <summary>
        /// 创建其他信息设置表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_project_b()
        {
            // Same pattern, creating rl_project_b.
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {

                SqlCommand cmd = conn.CreateCommand();
                // project is the only NOT NULL data column. columnname may be NULL, so a row can
                // name a project without naming a column.
                cmd.CommandText = "CREATE TABLE rl_project_b("
                    + "[id] [int] IDENTITY (1,1) not null ,"//自增加编号
                    + "[project] [nvarchar] (50) not null ," //项目
                    + "[columnname] [nvarchar] (50) null ,"//列名
                    + "[A1] [nvarchar] (50) null,"
                    + "[A2] [nvarchar] (50) null,"
                    + "[A3] [nvarchar] (50) null) ";

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The caller gets only this fixed text; the SQL error goes to exlog.
                    exlog.insexception("rl_install.cs createTable_project_b", ex.Message);
                    trinfo.strException = "创建其他信息字段设置空表异常。";
                    return trinfo;
                }

            }           

            return trinfo;
        }

        /// <summary>
        /// 创建其他信息空表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_otherinfo()
        {
            // Same pattern, creating rl_otherinfo.
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {

                SqlCommand cmd = conn.CreateCommand();
                // Only A1 is required. B1 to B3 are the sole other data columns, so each row holds
                // at most three values beside A1.
                cmd.CommandText = "CREATE TABLE rl_otherinfo("
                    + "[id] [int] IDENTITY (1,1) not null ,"//自增加编号
                    + "[A1] [nvarchar] (50) not null,"
                    + "[B1] [nvarchar] (50) null,"
                    + "[B2] [nvarchar] (50) null,"
                    + "[B3] [nvarchar] (50) null) ";

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmd.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    // The caller gets only this fixed text; the SQL error goes to exlog.
                    exlog.insexception("rl_install.cs createTable_otherinfo", ex.Message);
                    trinfo.strException = "创建其他信息空表异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <summary>
        /// 创建备用表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_rlT1()
        {
            // Creates rl_t1. Its layout matches rl_t2 exactly; only the table name and the log
            // label differ.
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {

                SqlCommand cmd = conn.CreateCommand();
                // id is the primary key, and all twelve A columns are nullable nvarchar(50), so a
                // row with only an id is accepted.
                cmd.CommandText = "CREATE TABLE rl_t1("
                                                + "[id] [int] IDENTITY (1,1) not null primary key, "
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
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Logged under "ls_install.cs" like ins_fieldname, not "rl_install.cs".
                    exlog.insexception("ls_install.cs createTable_rlT1", ex.Message);
                    trinfo.strException = "创建备用表异常。";
                    return trinfo;
                }
                // This return sits inside the using, unlike most methods here. The result is the
                // same: the connection is disposed as the method exits.
                return trinfo;
            }
        }

        /// <summary>
        /// 创建备用表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_rlT2()
        {
            // Same pattern as createTable_rlT1, targeting rl_t2.
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {

                SqlCommand cmd = conn.CreateCommand();
                // Same columns and constraints as rl_t1. Changing one of the two tables does not
                // change the other.
                cmd.CommandText = "CREATE TABLE rl_t2("
                                                + "[id] [int] IDENTITY (1,1) not null primary key, "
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
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Logged under "ls_install.cs", matching createTable_rlT1.
                    exlog.insexception("ls_install.cs createTable_rlT2", ex.Message);
                    trinfo.strException = "创建备用表异常。";
                    return trinfo;
                }
                // Returns from inside the using; the connection is disposed on exit.
                return trinfo;
            }
        }


    }
}
