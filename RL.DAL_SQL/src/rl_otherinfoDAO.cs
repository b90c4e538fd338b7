/*
 * Reads and writes the rl_otherinfo table, whose rows are keyed by the A1 column, on SQL Server
 * through ADO.NET. Each method builds its own SqlConnection from the "lsstring" connection string
 * after passing it through Decryplssting, then runs one command. It reports back through a
 * datasetinfo or transitinfo: on success it returns the data or the affected-row count, and on
 * failure it logs the exception message through ls_exception and sets a fixed message in
 * strException. Column names for reads come from rl_projectB_DAO.selectFieldList, and for updates
 * they come from the caller; the values this class binds itself are passed as SQL parameters. The
 * filtered queries join rl_archivaldata on A1 and build their extra select-list and where-clause
 * text with RlArchivalDataDAO helpers.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Configuration;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;


namespace RL.DAL_SQL
{
    public class rl_otherinfoDAO
    {
        /// <summary>
        /// trinfo and dsinfo hold the result of the latest call. Every method assigns a new
        /// instance before using them, so an object already returned is not changed by a later
        /// call.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        ls_exception exlog = new ls_exception();
        rl_projectB_DAO rl_projectDAO = new rl_projectB_DAO();
        /// <summary>
        /// Turns the stored "lsstring" connection string into the one each SqlConnection is built
        /// from.
        /// </summary>
        ls_configstring configstringDAO = new ls_configstring();

        /// <summary>
        /// 按人员编号查询其他信息
        /// </summary>
        /// <param name="strA1"></param>
        /// <returns></returns>
        public datasetinfo selectListA1(string strA1)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // The new dsinfo made above is replaced by the field-list result. Its first table
                // has one row per column, with "columnname" holding the database column and
                // "project" the display name. If that lookup failed, its error is returned
                // unchanged.
                dsinfo = rl_projectDAO.selectFieldList();
                if (dsinfo.strException != null)
                    return dsinfo;
                DataTable dt_columns = dsinfo.ds.Tables[0];

                StringBuilder sb = new StringBuilder();

                // When the field list has no rows, no query runs and the field-list result itself
                // is returned, so its Tables[0] holds field definitions, not data.
                if (dt_columns.Rows.Count > 0)
                {
                    for (int i = 0; i < dt_columns.Rows.Count; i++)
                    {
                        // Rows "B1" and "B2" give ",B1,B2"; TrimStart then removes the leading
                        // comma, giving "select B1,B2 from rl_otherinfo where A1=@A1".
                        sb.Append("," + dt_columns.Rows[i]["columnname"].ToString());
                    }

                    // The connection is never opened explicitly, because SqlDataAdapter.Fill opens
                    // a closed connection and closes it again afterwards.
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "select " + sb.ToString().TrimStart(',') + " from rl_otherinfo  where A1=@A1";
                    cmd.Parameters.AddWithValue("@A1", strA1);

                    SqlDataAdapter da = new SqlDataAdapter();
                    DataSet ds = new DataSet();
                    da.SelectCommand = cmd; 
                    try
                    {
                        da.Fill(ds);
                    }
                    catch (Exception ee)
                    {
                        exlog.insexception("rl_otherinfoDAO.cs selectListA1", ee.Message);
                        dsinfo.strException = "查询其他信息异常。";
                        return dsinfo;
                    }
                    
                    //加一行去解决返回的dataseet列名错乱问题
                    DataTable dttc = ds.Tables[0].Clone();
                    dttc.TableName = "dtcolumns";

                    for (int i = 0; i < dt_columns.Rows.Count; i++)
                    {
                        // Result column i matches field row i because the select list was built in
                        // the same row order. If two rows share the same project text, the rename
                        // throws, and this loop is outside the try.
                        ds.Tables[0].Columns[i].ColumnName = dt_columns.Rows[i]["project"].ToString(); //修改列名
                    }
                    ds.Tables.Add(dttc);
                    dsinfo.ds = ds;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询人员编号列表
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectListA1()
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                try
                {
                    // Returns every A1 value in the table, unfiltered and in no set order.
                    SqlDataAdapter da = new SqlDataAdapter("select A1 from rl_otherinfo ",  conn);
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ee)
                {
                    exlog.insexception("rl_otherinfoDAO.cs selectListA1", ee.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 编辑其他信息
        /// </summary>
        /// <param name="strA1"></param>
        /// <param name="strColumnsName"></param>
        /// <param name="strColumns"></param>
        /// <returns></returns>
        public transitinfo editOtherinfo(string strA1, string strColumnsName,string [] strColumns)
        {
            trinfo = new transitinfo();

            // For example, "B1|B2" with values ["x", null] gives "B1=@col0,B2=@col1,", and the
            // trailing comma is trimmed when the command text is built.
            string [] sColumnsName = strColumnsName.Split('|');
            // A count mismatch returns before any connection is made, so nothing is written.
            if( sColumnsName.Length != strColumns.Length)
                { 
                    trinfo.strException = "数据项目有误。";
                    return trinfo;
                }
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < sColumnsName.Length; i++)
            {
               sb.Append( sColumnsName[i] + "=@col" + i + "," ) ;    
            }


            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = "UPDATE rl_otherinfo SET " + sb.ToString().TrimEnd(',') + " WHERE A1=@A1";
                cmd.Parameters.AddWithValue("@A1", strA1);
                for (int i = 0; i < sColumnsName.Length; i++)
                {
                    // A null value is bound as an empty string, so that column is set to '' rather
                    // than NULL.
                    cmd.Parameters.AddWithValue("@col" + i, strColumns[i] ?? string.Empty);
                }
                try
                {
                    // The connection is new and therefore closed here. Opening it inside the try
                    // means a failed open is logged and reported the same way as a failed update.
                    if (conn.State == System.Data.ConnectionState.Closed) conn.Open();
                    // rowsnum is the number of rows matching A1; 0 means no row had that number,
                    // which is not treated as an error.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ee)
                {
                    exlog.insexception("rl_otherinfoDAO.cs editOtherinfo", ee.Message);
                    trinfo.strException = "修改所属机构异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 按 条件,查询其他信息
        /// </summary>
        /// <param name="strTiaojian">条件</param>
        /// <param name="strXiangmu">指定查询项目</param>
        /// <param name="strZaizhiId">指定机构，不指定 为空格</param>
        /// <returns></returns>
        public datasetinfo selectList_tiaojian(string strTiaojian, string strXiangmu, string strZaizhiId)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            { 
                SqlCommand cmd = conn.CreateCommand();
                // The left join keeps rl_otherinfo as the driving table. However, a row with no
                // rl_archivaldata match has a NULL A34, so the A34 equality filter drops it.
                // SqlTiaojian is given cmd before @A34 is added.
                cmd.CommandText = "select rl_otherinfo.id,rl_otherinfo.A1,rl_archivaldata.A2,rl_archivaldata.A3 " + RlArchivalDataDAO.SqlXiangmu(strXiangmu, "rl_otherinfo.") + " from rl_otherinfo  LEFT OUTER join rl_archivaldata ON rl_otherinfo.A1 =rl_archivaldata.A1 where " + RlArchivalDataDAO.SqlTiaojian(cmd, strTiaojian, "rl_otherinfo.") + " AND rl_archivaldata.A34=@A34 order by rl_otherinfo.A1";
                cmd.Parameters.AddWithValue("@A34", strZaizhiId);

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ee)
                {
                    exlog.insexception("rl_otherinfoDAO.cs selectList_tiaojian", ee.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按 条件,查询其他信息
        /// </summary>
        /// <param name="strTiaojian"></param>
        /// <param name="strXiangmu"></param>
        /// <returns></returns>
        public datasetinfo selectList_tiaojian(string strTiaojian, string strXiangmu)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Without the A34 filter, rows with no rl_archivaldata match are kept, with NULL
                // A2 and A3. Results are ordered by A1.
                cmd.CommandText = "select rl_otherinfo.id,rl_otherinfo.A1,rl_archivaldata.A2,rl_archivaldata.A3 " + RlArchivalDataDAO.SqlXiangmu(strXiangmu, "rl_otherinfo.") + " from rl_otherinfo  LEFT OUTER join rl_archivaldata ON rl_otherinfo.A1 =rl_archivaldata.A1 where " + RlArchivalDataDAO.SqlTiaojian(cmd, strTiaojian, "rl_otherinfo.") + " order by rl_otherinfo.A1";
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ee)
                {
                    exlog.insexception("rl_otherinfoDAO.cs selectList_tiaojian", ee.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

    /// <summary>
    /// 添加人员其他信息
    /// </summary>
    /// <param name="strA1"></param>
    /// <returns></returns>
        public transitinfo insstaff(string strA1)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // Only A1 is supplied, so every other column gets whatever the table assigns on
                // insert; editOtherinfo, update_Staff or update_all can fill those columns later.
                cmd.CommandText = "INSERT INTO  rl_otherinfo (A1) VALUES(@A1)";
                cmd.Parameters.AddWithValue("@A1", strA1);
                
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) conn.Open();
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ee)
                {
                    exlog.insexception("rl_otherinfoDAO.cs insstaff", ee.Message);
                    trinfo.strException = "添加数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 删除人员其他信息
        /// </summary>
        /// <param name="strA1"></param>
        /// <returns></returns>
        public transitinfo delstaff(string strA1)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // In T-SQL, FROM is optional here. Every row with this A1 is removed, and rowsnum
                // is 0 if there was none.
                cmd.CommandText = "DELETE rl_otherinfo WHERE A1=@A1";
                cmd.Parameters.AddWithValue("@A1", strA1);

                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) conn.Open();
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ee)
                {
                    exlog.insexception("rl_otherinfoDAO.cs delstaff", ee.Message);
                    trinfo.strException = "删除数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
 

        /// <summary>
        /// 更新人员编号项目内容
        /// </summary>
        /// <param name="strStaffnumber"></param>
        /// <param name="strProjetid">项目英文ID</param>
        /// <param name="strProjectcontentid">项目内容 (ID)</param>
        /// <returns></returns>
        public transitinfo update_Staff(string strStaffnumber, string strProjetid, string strProjectcontentid)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // The column name is bracket-quoted with each "]" doubled, so "B]1" becomes
                // "[B]]1]" and is read as one identifier. A null id becomes "[]".
                cmd.CommandText = "UPDATE rl_otherinfo SET [" + (strProjetid ?? string.Empty).Replace("]", "]]") + "]=@strProjectcontentid WHERE A1=@A1";
                cmd.Parameters.AddWithValue("@A1", strStaffnumber);
                cmd.Parameters.AddWithValue("@strProjectcontentid", strProjectcontentid);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) conn.Open();
                    // This method stores the count in rowscount, while editOtherinfo, insstaff and
                    // delstaff use rowsnum, so callers must read the field that matches the method
                    // they called.
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception ee)
                {
                    exlog.insexception("rl_otherinfoDAO.cs update_Staff", ee.Message);
                    trinfo.strException = "更新数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// 更新其他信息
        /// </summary>
        /// <param name="arrA"></param>
        /// <param name="arrStrA"></param>
        /// <returns></returns>
        public transitinfo update_all(string[] arrA, string[] arrStrA)
        {
            trinfo = new transitinfo();
            StringBuilder strsb = new StringBuilder();
            // arrA holds column names and arrStrA the matching values. If the arrays are empty or
            // their lengths differ, trinfo is returned with neither a count nor an exception set.
            if (arrA.Length != 0 && arrA.Length == arrStrA.Length)
            {
                // With arrA = ["strStaffnumber","B1","B2"], this loop adds "B1=@v1,", and the line
                // after it adds "B2=@v2" without a trailing comma.
                for (int i = 1; i < arrA.Length - 1; i++)//从下标1开始，因为arrA[0] = "strStaffnumber"。
                {
                    strsb.Append(arrA[i] + "=@v" + i + ",");
                }
                strsb.Append(arrA[arrA.Length - 1] + "=@v" + (arrA.Length - 1));
                using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.CommandText = "UPDATE rl_otherinfo SET " + strsb.ToString() + " WHERE A1=@A1";
                    // Slot 0 is the key: arrStrA[0] supplies the A1 value, and arrA[0] is never
                    // used as a column name.
                    cmd.Parameters.AddWithValue("@A1", arrStrA[0]);
                    for (int i = 1; i < arrA.Length - 1; i++)
                    {
                        // Parameter indexes match the name indexes used in the SET text. Null
                        // values are bound as empty strings, as in editOtherinfo.
                        cmd.Parameters.AddWithValue("@v" + i, arrStrA[i] ?? string.Empty);
                    }
                    cmd.Parameters.AddWithValue("@v" + (arrA.Length - 1), arrStrA[arrA.Length - 1] ?? string.Empty);
                    try
                    {
                        if (conn.State == System.Data.ConnectionState.Closed) conn.Open();
                        trinfo.rowscount = cmd.ExecuteNonQuery();
                    }
                    catch (Exception ee)
                    {
                        exlog.insexception("rl_archivaldataDAO.cs update_all", ee.Message);
                        trinfo.strException = "更新数据异常。";
                        return trinfo;
                    }
                }
            }
            return trinfo;
        }
    }
}
