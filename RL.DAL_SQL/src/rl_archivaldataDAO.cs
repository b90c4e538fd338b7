/*
 * Reads and writes rows of the rl_archivaldata table, where column A1 identifies a staff record,
 * with one SQL Server round trip per public method. Each method takes the 'lsstring' connection
 * string from configuration, passes it through configstringDAO.Decryplssting, opens a new
 * SqlConnection in a using block and runs a single command. Queries return a datasetinfo whose ds
 * holds the filled DataSet. Writes return a transitinfo carrying the affected-row count. If the
 * database call throws, the message goes to exlog.insexception under a file-and-method tag, and
 * the caller gets the result object with a fixed strException text instead of data.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using GARTATRO.Model;
namespace RL.DAL_SQL
{
    /// <summary>
    /// Query methods return datasetinfo and write methods return transitinfo. Callers tell success
    /// from failure by checking strException, because an exception raised while the command runs is
    /// caught and never leaves the method.
    /// </summary>
    public class rl_archivaldataDAO
    {
        /// <summary>
        /// Holds the latest query result. Every query method assigns a new datasetinfo here before
        /// doing anything else, so an object handed back earlier is never changed by a later call.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Follows the same pattern as dsinfo for the write methods: it is replaced by a new
        /// transitinfo at the start of each update, insert or delete.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Every catch block below passes it a tag of the form 'rl_archivaldataDAO.cs methodName'
        /// together with the exception message.
        /// </summary>
        private GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception(); // 错误信息记录方法
        //数据库连接
        private GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();
        //查询
        public datasetinfo selectList(string strStaff, string strDepartment, string strZaizhi)
        {
            // Returns the listing columns for staff matching strStaff who also match both the A4
            // value and the A34 value exactly.
            dsinfo = new datasetinfo();
            // The config lookup and the Decryplssting call sit outside the try. A missing
            // 'lsstring' entry or a failure in that call therefore propagates to the caller rather
            // than being logged and reported through strException.
            string connectionString = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                // 创建一个DataAdapter和DataSet
                SqlDataAdapter da = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                // CreateCommand binds the command to conn, and the adapter uses that connection
                // when it fills the DataSet.
                SqlCommand cmd = conn.CreateCommand();
                // A row matches the staff text if A1 equals it exactly or A2 contains it. The
                // square brackets only quote column names. Rows come back ordered by id.
                cmd.CommandText = "select id,A1,A2,A3,A4,A5,A8,A33 from rl_archivaldata "
                    + " where ([A1]=@staffid OR [A2] LIKE @staff) AND [A4]=@A4 AND [A34]=@A34 "
                    + "order by [id]";
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                // The search text is wrapped in % so it can match anywhere in A2: 'Li' becomes
                // '%Li%'. Any % or _ inside strStaff also act as LIKE wildcards, and an empty
                // strStaff gives '%%', which matches every non-null A2.
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@A4", strDepartment);
                cmd.Parameters.AddWithValue("@A34", strZaizhi);
                da.SelectCommand = cmd;
                try
                {
                    // Fill opens the closed connection itself and returns it to the closed state
                    // after reading, so no explicit Open is needed here, unlike the write methods.
                    da.Fill(ds);
                    dsinfo.ds = ds;
           
                }
                catch (Exception e)
                {
                    
                     //抛出异常信息，供WebService记录之用
                    exlog.insexception("rl_archivaldataDAO.cs selectList",e.Message);
                    // On failure ds is left unset, so callers must check strException before
                    // reading ds.
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        
        //查询(1)
        public datasetinfo selectList(string strStaff)
        {
            // Runs the same listing as the filtered overload but keeps only the A1/A2 staff match,
            // so rows with any A4 and any A34 value are returned.
            dsinfo = new datasetinfo();
            string connectionString = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                // 创建一个DataAdapter和DataSet
                SqlDataAdapter da = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select id,A1,A2,A3,A4,A5,A8,A33 from rl_archivaldata "
                    + " where ([A1]=@staffid OR [A2] LIKE @staff) order by [id]";
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception e)
                {
                    
                    //抛出异常信息，供WebService记录之用
                    exlog.insexception("rl_archivaldataDAO.cs selectList", e.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //按职称查询
        public datasetinfo selectListZaizhi(string strStaff, string strZaizhi)
        {
            // Narrows the staff match by an exact A34 value only; A4 is not filtered.
            dsinfo = new datasetinfo();
            string connectionString = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                // 创建一个DataAdapter和DataSet
                SqlDataAdapter da = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select id,A1,A2,A3,A4,A5,A8,A33 from rl_archivaldata "
                    + " where ([A1]=@staffid OR [A2] LIKE @staff) AND [A34]=@A34 order by [id]";
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@A34", strZaizhi); 
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception e)
                {

                    //抛出异常信息，供WebService记录之用
                    exlog.insexception("rl_archivaldataDAO.cs selectList", e.Message);
                    // The log tag here reads selectList, so entries from this method appear under
                    // the same name as the two selectList overloads.
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //按部门单位查询
        public datasetinfo selectListDepart(string strStaff, string strDepartment)
        {
            // Narrows the staff match by an exact A4 value only; A34 is not filtered.
            dsinfo = new datasetinfo();
            string connectionString = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                // 创建一个DataAdapter和DataSet
                SqlDataAdapter da = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select id,A1,A2,A3,A4,A5,A8,A33 from rl_archivaldata "
                    + " where ([A1]=@staffid OR [A2] LIKE @staff) AND [A4]=@A4 order by [id]";
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@A4", strDepartment);
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;

                }
                catch (Exception e)
                {

                    //抛出异常信息，供WebService记录之用
                    exlog.insexception("rl_archivaldataDAO.cs selectList", e.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        //查询（统计）
        public datasetinfo selectList_tiaojian(string strTiaojian, string strXiangmu)
        {
            // Builds the extra select columns from strXiangmu and the where clause from
            // strTiaojian through RlArchivalDataDAO helpers. The result always lists A1 and A2
            // first and is sorted by A1.
            dsinfo = new datasetinfo();
            string connectionString = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                // 创建一个DataAdapter和DataSet
                try
                {
                    
                    // The adapter is created with empty command text on this connection so that
                    // its SelectCommand exists before the helpers run. SqlTiaojian is handed that
                    // command while the where clause is being built.
                    SqlDataAdapter da = new SqlDataAdapter("", conn);
                    // The helpers' return values are joined straight into the SQL text.
                    // SqlXiangmu's text must follow 'A1,A2' directly in the select list, and
                    // SqlTiaojian's text must form the whole condition after 'where'.
                    da.SelectCommand.CommandText = "select A1,A2 " + RlArchivalDataDAO.SqlXiangmu(strXiangmu, "") + " from rl_archivaldata "
                      + " where " + RlArchivalDataDAO.SqlTiaojian(da.SelectCommand, strTiaojian, "") + "  order by [A1]";
                    System.Data.DataSet ds = new System.Data.DataSet();
                    // Unlike the other queries, the adapter and command are built inside the try,
                    // so errors raised by the helpers are also logged and reported through
                    // strException.
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception e)
                {
                    //抛出异常信息，供WebService记录之用
                    exlog.insexception("rl_archivaldataDAO.cs selectList_tiaojian", e.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        //按A1查询
        public datasetinfo selectListA1(string strA1)
        {
            // Returns every column of the rows whose A1 equals strA1. No order is applied, and
            // more than one row comes back if A1 values repeat.
            dsinfo = new datasetinfo();
            string connectionString = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                // 创建一个DataAdapter和DataSet
                SqlDataAdapter da = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from rl_archivaldata "
                    + " where A1=@A1";
                cmd.Parameters.AddWithValue("@A1", strA1);
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception e)
                {

                    //抛出异常信息，供WebService记录之用
                    exlog.insexception("rl_archivaldataDAO.cs selectListA1", e.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        //查询所有工号
        public datasetinfo selectListA1()
        {
            // Lists only the A1 column of every row, with no filter and no order.
            dsinfo = new datasetinfo();
            string connectionString = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                // 创建一个DataAdapter和DataSet
                try
                {
                    SqlDataAdapter da = new SqlDataAdapter("select A1 from rl_archivaldata ", conn);
                    System.Data.DataSet ds = new System.Data.DataSet();
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception e)
                {

                    //抛出异常信息，供WebService记录之用
                    exlog.insexception("rl_archivaldataDAO.cs selectListA1", e.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        //更新基本信息
        public transitinfo update_jiben(string A1, string A2, string A3, string A4, string A5, string A6,
            string A7, string A8, string A9, string A10, string A11, string A12, string A13, string A14,
            string A15, string A16, string A17, string A18, string A19,string pic,string pica3a,string pica3b)
        {
            // Overwrites the columns A2 to A19 plus pic, pica3a and pica3b in the row whose A1
            // matches. Every listed column is set, so a caller must pass the current values for
            // fields it does not mean to change.
            trinfo = new transitinfo();
            string connectionString = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = System.Data.CommandType.Text;
                comm.CommandText = "UPDATE rl_archivaldata SET A2=@A2,A3=@A3,A4=@A4,A5=@A5,A6=@A6,A7=@A7,A8=@A8,A9=@A9,A10=@A10,A11=@A11,A12=@A12,"
                    + "A13=@A13,A14=@A14,A15=@A15,A16=@A16,A17=@A17,A18=@A18,A19=@A19,pic=@pic,pica3a=@pica3a,pica3b=@pica3b WHERE A1=@A1";
                // Parameters are matched by name, so their order need not follow the SET clause.
                // AddWithValue infers each parameter's type from its string argument. A null
                // argument is not sent as SQL NULL: ADO.NET reports the parameter as not supplied,
                // and the update ends in the catch block.
                comm.Parameters.AddWithValue("@A1", A1);
                comm.Parameters.AddWithValue("@A2", A2);
                comm.Parameters.AddWithValue("@A3", A3);
                comm.Parameters.AddWithValue("@A4", A4);
                comm.Parameters.AddWithValue("@A5", A5);
                comm.Parameters.AddWithValue("@A6", A6);
                comm.Parameters.AddWithValue("@A7", A7);
                comm.Parameters.AddWithValue("@A8", A8);
                comm.Parameters.AddWithValue("@A9", A9);
                comm.Parameters.AddWithValue("@A10", A10);
                comm.Parameters.AddWithValue("@A11", A11);
                comm.Parameters.AddWithValue("@A12", A12);
                comm.Parameters.AddWithValue("@A13", A13);
                comm.Parameters.AddWithValue("@A14", A14);
                comm.Parameters.AddWithValue("@A15", A15);
                comm.Parameters.AddWithValue("@A16", A16);
                comm.Parameters.AddWithValue("@A17", A17);
                comm.Parameters.AddWithValue("@A18", A18);
                comm.Parameters.AddWithValue("@A19", A19);
                comm.Parameters.AddWithValue("@pic", pic);
                comm.Parameters.AddWithValue("@pica3a", pica3a);
                comm.Parameters.AddWithValue("@pica3b", pica3b);
                try
                {
                    // A newly created connection is always closed, so this check always opens it;
                    // the using block closes it again afterwards.
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    // rowscount is 0 when no row has that A1, and greater than 1 if A1 values
                    // repeat.
                    trinfo.rowscount = comm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    //抛出异常信息，供WebService记录之用
                    exlog.insexception("rl_archivaldataDAO.cs update_jiben", e.Message);
                    trinfo.strException = "更新数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        //更新学历信息
        public transitinfo update_xueli(string A1, string A20, string A21, string A22, string A23, string A24, string A25,
            string A26, string A27, string A28,string pica20,string pica25)
        {
            // Follows the same pattern as update_jiben for columns A20 to A28 plus pica20 and
            // pica25, again keyed by A1.
            trinfo = new transitinfo();
            string connectionString = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = System.Data.CommandType.Text;
                comm.CommandText = "UPDATE rl_archivaldata SET A20=@A20,A21=@A21, A22=@A22,A23=@A23,A24=@A24,"
                    + "A25=@A25,A26=@A26,A27=@A27,A28=@A28,pica20=@pica20,pica25=@pica25 WHERE A1=@A1";
                comm.Parameters.AddWithValue("@A1", A1);
                comm.Parameters.AddWithValue("@A20", A20);
                comm.Parameters.AddWithValue("@A21", A21);
                comm.Parameters.AddWithValue("@A22", A22);
                comm.Parameters.AddWithValue("@A23", A23);
                comm.Parameters.AddWithValue("@A24", A24);
                comm.Parameters.AddWithValue("@A25", A25);
                comm.Parameters.AddWithValue("@A26", A26);
                comm.Parameters.AddWithValue("@A27", A27);
                comm.Parameters.AddWithValue("@A28", A28);
                comm.Parameters.AddWithValue("@pica20", pica20);
                comm.Parameters.AddWithValue("@pica25", pica25);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    trinfo.rowscount = comm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    //抛出异常信息，供WebService记录之用
                    exlog.insexception("rl_archivaldataDAO.cs update_xueli", e.Message);
                    trinfo.strException = "更新数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        //工作经历
        public transitinfo update_gongzuo(string A1, string A29, string A30, string A31, string A32, string A33, string A34,
            string A35, string A36, string A37, string A38, string A39, string A40, string A41, string A42, string A43,
            string A44, string A45, string A46,string pica35)
        {
            // Follows the same pattern for columns A29 to A46 plus pica35. This includes A33,
            // which the listing queries return, and A34, which some of them filter on.
            trinfo = new transitinfo();
            string connectionString = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = System.Data.CommandType.Text;
                comm.CommandText = "UPDATE rl_archivaldata SET A29=@A29,A30=@A30,A31=@A31, A32=@A32,A33=@A33,A34=@A34,"
                    + "A35=@A35,A36=@A36,A37=@A37,A38=@A38,A39=@A39,A40=@A40,A41=@A41,A42=@A42,A43=@A43,A44=@A44,A45=@A45,A46=@A46,pica35=@pica35 WHERE A1=@A1";
                comm.Parameters.AddWithValue("@A1", A1);
                comm.Parameters.AddWithValue("@A29", A29);
                comm.Parameters.AddWithValue("@A30", A30);
                comm.Parameters.AddWithValue("@A31", A31);
                comm.Parameters.AddWithValue("@A32", A32);
                comm.Parameters.AddWithValue("@A33", A33);
                comm.Parameters.AddWithValue("@A34", A34);
                comm.Parameters.AddWithValue("@A35", A35);
                comm.Parameters.AddWithValue("@A36", A36);
                comm.Parameters.AddWithValue("@A37", A37);
                comm.Parameters.AddWithValue("@A38", A38);
                comm.Parameters.AddWithValue("@A39", A39);
                comm.Parameters.AddWithValue("@A40", A40);
                comm.Parameters.AddWithValue("@A41", A41);
                comm.Parameters.AddWithValue("@A42", A42);
                comm.Parameters.AddWithValue("@A43", A43);
                comm.Parameters.AddWithValue("@A44", A44);
                comm.Parameters.AddWithValue("@A45", A45);
                comm.Parameters.AddWithValue("@A46", A46);
                comm.Parameters.AddWithValue("@pica35", pica35);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    trinfo.rowscount = comm.ExecuteNonQuery();
                }
                catch (Exception e)
                {

                    //抛出异常信息，供WebService记录之用
                    exlog.insexception("rl_archivaldataDAO.cs update_gongzuo", e.Message);
                    trinfo.strException = "更新数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        
        //初始化职称信息
        public transitinfo update_zhicheng(string A1, string A47, string A48, string A49, string A50, string A51, string A52,
            string A53, string A54, string A55, string A56, string A57, string pica47, string pica52, string pica54)
        {
            // Follows the same pattern for columns A47 to A57 plus pica47, pica52 and pica54.
            trinfo = new transitinfo();
            string connectionString = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = System.Data.CommandType.Text;
                comm.CommandText = "UPDATE rl_archivaldata SET A47=@A47,A48=@A48,A49=@A49,A50=@A50,A51=@A51,A52=@A52,"
                    + "A53=@A53,A54=@A54,A55=@A55,A56=@A56,A57=@A57,pica47=@pica47,pica52=@pica52,pica54=@pica54 WHERE A1=@A1";
                comm.Parameters.AddWithValue("@A1", A1);
                comm.Parameters.AddWithValue("@A47", A47);
                comm.Parameters.AddWithValue("@A48", A48);
                comm.Parameters.AddWithValue("@A49", A49);
                comm.Parameters.AddWithValue("@A50", A50);
                comm.Parameters.AddWithValue("@A51", A51);
                comm.Parameters.AddWithValue("@A52", A52);
                comm.Parameters.AddWithValue("@A53", A53);
                comm.Parameters.AddWithValue("@A54", A54);
                comm.Parameters.AddWithValue("@A55", A55);
                comm.Parameters.AddWithValue("@A56", A56);
                comm.Parameters.AddWithValue("@A57", A57);
                comm.Parameters.AddWithValue("@pica47", pica47);
                comm.Parameters.AddWithValue("@pica52", pica52);
                comm.Parameters.AddWithValue("@pica54", pica54);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    trinfo.rowscount = comm.ExecuteNonQuery();
                }
                catch (Exception e)
                {

                    //抛出异常信息，供WebService记录之用
                    exlog.insexception("rl_archivaldataDAO.cs update_zhicheng", e.Message);
                    trinfo.strException = "更新数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
      
        //初始化人员
        public transitinfo update_Staff(string strStaffnumber, string strProjetid, string strProjectcontentid)
        {
            // Sets the single column named by strProjetid to strProjectcontentid in the row where
            // A1 equals strStaffnumber.
            trinfo = new transitinfo();
            string connectionString = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = System.Data.CommandType.Text;
                // A column name cannot be passed as a SQL parameter, so it is written into the
                // text. Null becomes empty, every ] is doubled and the result is wrapped in
                // brackets: 'A5' yields [A5] and 'x]y' yields [x]]y]. The value itself still
                // travels as a parameter.
                comm.CommandText = "UPDATE rl_archivaldata SET [" + (strProjetid ?? "").Replace("]", "]]") + "]=@strProjectcontentid WHERE A1=@A1";
                comm.Parameters.AddWithValue("@A1", strStaffnumber);
                comm.Parameters.AddWithValue("@strProjectcontentid", strProjectcontentid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    trinfo.rowscount = comm.ExecuteNonQuery();
                }
                catch (Exception e)
                {

                    //抛出异常信息，供WebService记录之用
                    exlog.insexception("rl_archivaldataDAO.cs update_Staff", e.Message);
                    trinfo.strException = "更新数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        //增加人员
        public transitinfo insstaff(string strA1, string strA2, string strA4, string strA34)
        {
            // Inserts a row with only A1, A2, A4 and A34 supplied. The remaining columns take
            // whatever the table gives them, and the update methods can fill them later by A1.
            trinfo = new transitinfo();
            string connectionString = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = System.Data.CommandType.Text;
                comm.CommandText = "INSERT INTO  rl_archivaldata (A1,A2,A4,A34) VALUES(@A1,@A2,@A4,@A34)";
                comm.Parameters.AddWithValue("@A1", strA1);
                comm.Parameters.AddWithValue("@A2", strA2);
                comm.Parameters.AddWithValue("@A4", strA4);
                comm.Parameters.AddWithValue("@A34", strA34);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    // The count goes into rowsnum here rather than rowscount as in the update
                    // methods; a successful insert gives 1.
                    trinfo.rowsnum = comm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    //抛出异常信息，供WebService记录之用
                    exlog.insexception("rl_archivaldataDAO.cs insstaff", e.Message);
                    trinfo.strException = "添加数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        //删除一个人员
        public transitinfo delstaff(string strA1)
        {
            // Removes every row whose A1 equals strA1.
            trinfo = new transitinfo();
            string connectionString = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = System.Data.CommandType.Text;
                comm.CommandText = "DELETE rl_archivaldata WHERE A1=@A1";
                comm.Parameters.AddWithValue("@A1", strA1);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    // As in insstaff, the count goes into rowsnum; 0 means no row had that A1.
                    trinfo.rowsnum = comm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    //抛出异常信息，供WebService记录之用
                    exlog.insexception("rl_archivaldataDAO.cs delstaff", e.Message);
                    trinfo.strException = "删除数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //更新任意项
        public transitinfo update_all(string[] arrA,string[] arrStrA)
        {
            // Updates chosen columns of one row. arrA holds column names and arrStrA holds the
            // matching values at the same indexes. arrStrA[0] is also the A1 key that selects the
            // row.
            trinfo = new transitinfo();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // If arrA is empty or the two arrays differ in length, the method does no work and
            // returns a transitinfo with nothing set, not even strException.
            if (arrA.Length != 0 && arrA.Length == arrStrA.Length)
            {
                // The loop starts at 1 and stops before the last index, which is appended after
                // the loop without a trailing comma. With arrA = {"A1","A2","A5"} the clause
                // becomes [A2]=@p1,[A5]=@p2. With a single entry the loop does nothing and the
                // clause sets arrA[0] to @p0.
                for (int i = 1; i < arrA.Length - 1; i++)
                {
                    // Column names are quoted as in update_Staff: null becomes empty and each ] is
                    // doubled inside the brackets.
                    sb.Append("[" + (arrA[i] ?? "").Replace("]", "]]") + "]=@p" + i + ",");
                }
                sb.Append("[" + (arrA[arrA.Length - 1] ?? "").Replace("]", "]]") + "]=@p" + (arrA.Length - 1));
                string connectionString = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    SqlCommand comm = conn.CreateCommand();
                    comm.CommandType = System.Data.CommandType.Text;
                    comm.CommandText = "UPDATE rl_archivaldata SET "+sb.ToString()+" WHERE A1=@A1";
                    // @A1 takes arrStrA[0], which decides the target row.
                    comm.Parameters.AddWithValue("@A1", arrStrA[0]);
                    for (int i = 0; i < arrA.Length; i++)
                    {
                        // Adds one parameter per index, including 0. Null values are sent as empty
                        // strings rather than SQL NULL, so none is reported as missing.
                        comm.Parameters.AddWithValue("@p" + i, arrStrA[i] ?? "");
                    }
                    try
                    {
                        if (conn.State == ConnectionState.Closed)
                            conn.Open();
                        trinfo.rowscount = comm.ExecuteNonQuery();
                    }
                    catch (Exception e)
                    {

                        //抛出异常信息，供WebService记录之用
                        exlog.insexception("rl_archivaldataDAO.cs update_all", e.Message);
                        trinfo.strException = "更新数据异常。";
                        return trinfo;
                    }
                }
            }
            return trinfo;
        }
        //读取照片
        public datasetinfo selecPhotoA1(string strA1)
        {
            // Reads all columns of the rows whose A1 equals strA1, the same query as
            // selectListA1(string). The pic-prefixed columns written by the update methods are
            // among them.
            dsinfo = new datasetinfo();
            string connectionString = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                // 创建一个DataAdapter和DataSet
                SqlDataAdapter da = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from rl_archivaldata "
                    + " where A1=@A1";
                cmd.Parameters.AddWithValue("@A1", strA1);
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception e)
                {

                    //抛出异常信息，供WebService记录之用
                    exlog.insexception("rl_archivaldataDAO.cs selecPhotoA1", e.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
    }
    
}
