/*
 * Reads and writes rows of the rl_otherinfo table, each keyed by the staff number in column A1.
 * Each method opens its own connection from the decrypted string that configstringDAO supplies.
 * Each method reports failure in the same way: it logs the exception message through exlog and
 * returns a DataSetInfo or TransitInfo whose StrException holds a short Chinese message.
 * SelectListA1(string) first asks RLProjectBDAO for the list of stored fields and builds its
 * column list from it. The update methods build SET clauses from caller-supplied column names and
 * pass the values as parameters.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
using System.Text;
namespace RL.DAL_SQL
{
public class RlOtherInfoDAO
{
/// <summary>
/// Shared result holder for the write methods; each of them replaces it with a new instance at its
/// start, so no earlier result carries over.
/// </summary>
private TransitInfo trinfo = new TransitInfo();
/// <summary>
/// Shared result holder for the query methods, likewise replaced at the start of each call.
/// </summary>
private DataSetInfo dsinfo = new DataSetInfo();
private readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();
private readonly RLProjectBDAO rl_projectDAO = new RLProjectBDAO();
private readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();
/// <summary>
/// 根据工号查询列表 字段名前面带汉字
/// </summary>
/// <param name="strA1"></param>
/// <returns></returns>
public DataSetInfo SelectListA1(string strA1)
{
    dsinfo = new DataSetInfo();
    // The connection is never opened here because SqlDataAdapter.Fill opens a closed connection
    // and closes it again afterwards.
    using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
    {
        //因为存储列表 所以查询列表时 左边汉字右边数据
        dsinfo = rl_projectDAO.SelectFieldList();

        if (dsinfo.StrException != null)
        {
            return dsinfo;
        }
        DataTable dt = dsinfo.Ds.Tables[0];
        StringBuilder strColumnsname = new StringBuilder();
        // With no field rows, no query runs and the field-list DataSet itself is returned.
        if (dt.Rows.Count > 0)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Each row adds ",name", for example ",A5,A6", and the leading comma is trimmed
                // off below.
                strColumnsname.Append("," + dt.Rows[i]["columnname"]);
            }
            SqlCommand cmd = conn.CreateCommand();
            cmd.CommandText = "select " + strColumnsname.ToString().TrimStart(',') + " from rl_otherinfo  where A1=@A1";
            cmd.Parameters.AddWithValue("@A1", strA1);
            SqlDataAdapter da = new SqlDataAdapter();
            DataSet ds = new DataSet();
            da.SelectCommand = cmd;
            try
            {
                da.Fill(ds);
            }
            catch (Exception ex)
            {
                exlog.InsException("rl_otherinfoDAO.cs selectListA1", ex.Message);
                dsinfo.StrException = "查询其他信息异常。";
                return dsinfo;
            }
            // Cloning before the renaming loop keeps a schema-only copy with the database column
            // names, shipped as the "dtcolumns" table next to the data.
            DataTable dtColName = ds.Tables[0].Clone();
            dtColName.TableName = "dtcolumns";
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Renaming goes by position, so column i of the result must match row i of the
                // field list; this holds because the SELECT list was built in that same row order.
                ds.Tables[0].Columns[i].ColumnName = dt.Rows[i]["project"].ToString();
            }
            ds.Tables.Add(dtColName);
            dsinfo.Ds = ds;
        }
    }
    return dsinfo;
}

/// <summary>
/// Returns every staff number in rl_otherinfo, with no filter.
/// </summary>
public DataSetInfo SelectListA1()
{
    dsinfo = new DataSetInfo();
    using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
    {
        try
        {
            SqlDataAdapter da = new SqlDataAdapter("select A1 from rl_otherinfo ", conn);
            DataSet ds = new DataSet();
            da.Fill(ds);
            dsinfo.Ds = ds;
            return dsinfo;
        }
        catch (Exception ex)
        {
            exlog.InsException("rl_otherinfoDAO.cs selectListA1", ex.Message);
            dsinfo.StrException = "查询数据异常。";
            return dsinfo;
        }
    }
}


/// <summary>
/// strColumnsName is a '|'-separated list of column names, and strColumns holds the values for
/// those columns in the same order.
/// </summary>
public TransitInfo EditOtherInfo(string strA1, string strColumnsName, string[] strColumns)
{
    trinfo = new TransitInfo();
    string[] arrColumnsName = strColumnsName.Split('|');
    // A count mismatch stops the method before any SQL is built, and no row is touched.
    if (arrColumnsName.Length != strColumns.Length)
    {
        trinfo.StrException = "数据项目有误。";
        return trinfo;
    }
    StringBuilder strUpdate = new StringBuilder();
    for (int i = 0; i < arrColumnsName.Length; i++)
    {
        // For "A5|A6" this builds "A5=@col0,A6=@col1,", and the trailing comma is trimmed when the
        // command text is set.
        strUpdate.Append(arrColumnsName[i] + "=@col" + i + ",");
    }
    using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
    {
        SqlCommand cmd = conn.CreateCommand();
        cmd.CommandType = CommandType.Text;
        cmd.CommandText = "UPDATE rl_otherinfo SET " + strUpdate.ToString().TrimEnd(',') + " WHERE A1=@A1";
        cmd.Parameters.AddWithValue("@A1", strA1);
        for (int i = 0; i < arrColumnsName.Length; i++)
        {
            // A null value is stored as an empty string rather than as DBNull.
            cmd.Parameters.AddWithValue("@col" + i, strColumns[i] ?? string.Empty);
        }
        try
        {
            // ExecuteNonQuery needs an open connection, unlike the adapter-based queries.
            if (conn.State == ConnectionState.Closed)
            {
                conn.Open();
            }
            // SuccessRows is the number of rows matched by A1, so 0 means no row has that staff
            // number.
            trinfo.SuccessRows = cmd.ExecuteNonQuery();
        }
        catch (Exception ex)
        {
            exlog.InsException("rl_otherinfoDAO.cs editOtherinfo", ex.Message);
            trinfo.StrException = "修改所属机构异常。";
            return trinfo;
        }
    }
    return trinfo;
}

        /// <summary>
        /// 条件查询
        /// </summary>
        /// <param name="strTiaojian"></param>
        /// <param name="strXiangmu"></param>
        /// <param name="strZaizhiId"></param>
        /// <returns></returns>
public DataSetInfo SelectListTiaojian(string strTiaojian, string strXiangmu, string strZaizhiId)
{
    dsinfo = new DataSetInfo();
    using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
    {
        SqlCommand cmd = conn.CreateCommand();
        // SqlTiaojian receives cmd while the text is still being built, and @A34 is added only
        // after the text is set.
        cmd.CommandText = "select rl_otherinfo.id,rl_otherinfo.A1,rl_archivaldata.A2,rl_archivaldata.A3 " + RlArchivalDataDAO.SqlXiangmu(strXiangmu, "rl_otherinfo.") + " from rl_otherinfo "
            + " LEFT OUTER join rl_archivaldata ON rl_otherinfo.A1 =rl_archivaldata.A1 where " + RlArchivalDataDAO.SqlTiaojian(cmd, strTiaojian, "rl_otherinfo.") + " AND rl_archivaldata.A34=@A34 order by rl_otherinfo.A1";
        cmd.Parameters.AddWithValue("@A34", strZaizhiId);
        SqlDataAdapter da = new SqlDataAdapter();
        DataSet ds = new DataSet();
        da.SelectCommand = cmd;
        try
        {
            da.Fill(ds);
            dsinfo.Ds = ds;
            
            return dsinfo;
        }
        catch (Exception ex)
        {
            exlog.InsException("rl_otherinfoDAO.cs selectList_tiaojian", ex.Message);
            dsinfo.StrException = "查询数据异常。";
            return dsinfo;
        }
    }
}

/// <summary>
/// Same as the overload above, but without the A34 condition.
/// </summary>
public DataSetInfo SelectListTiaojian(string strTiaojian, string strXiangmu)
{
    dsinfo = new DataSetInfo();
    using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
    {
        SqlCommand cmd = conn.CreateCommand();
        cmd.CommandText = "select rl_otherinfo.id,rl_otherinfo.A1,rl_archivaldata.A2,rl_archivaldata.A3 " + RlArchivalDataDAO.SqlXiangmu(strXiangmu, "rl_otherinfo.") + " from rl_otherinfo "
            + " LEFT OUTER join rl_archivaldata ON rl_otherinfo.A1 =rl_archivaldata.A1 where " + RlArchivalDataDAO.SqlTiaojian(cmd, strTiaojian, "rl_otherinfo.") + " order by rl_otherinfo.A1";
        SqlDataAdapter da = new SqlDataAdapter();
        DataSet ds = new DataSet();
        da.SelectCommand = cmd;
        try
        {
            da.Fill(ds);
            dsinfo.Ds = ds;

            return dsinfo;
        }
        catch (Exception ex)
        {
            exlog.InsException("rl_otherinfoDAO.cs selectList_tiaojian", ex.Message);
            dsinfo.StrException = "查询数据异常。";
            return dsinfo;
        }
    }
}
/// <summary>
/// Inserts a row that holds only the staff number. Other columns get whatever defaults the table
/// defines.
/// </summary>
public TransitInfo InsStaff(string strA1)
{
    trinfo = new TransitInfo();
    using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
    {
        SqlCommand cmd = conn.CreateCommand();
        cmd.CommandType = CommandType.Text;
        cmd.CommandText = "INSERT INTO  rl_otherinfo (A1) VALUES(@A1)";
        cmd.Parameters.AddWithValue("@A1", strA1);

        try
        {
            if (conn.State == ConnectionState.Closed)
            {
                conn.Open();
            }
            trinfo.SuccessRows = cmd.ExecuteNonQuery();
        }
        catch (Exception ex)
        {
            exlog.InsException("rl_otherinfoDAO.cs insstaff", ex.Message);
            trinfo.StrException = "添加数据异常。";
            return trinfo;
        }
    }
    return trinfo;
}
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="strA1"></param>
        /// <returns></returns>
public TransitInfo DelStaff(string strA1)
{
    trinfo = new TransitInfo();
    using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
    {
        SqlCommand cmd = conn.CreateCommand();
        cmd.CommandType = CommandType.Text;
        cmd.CommandText = "DELETE rl_otherinfo WHERE A1=@A1";
        cmd.Parameters.AddWithValue("@A1", strA1);
        try
        {
            if (conn.State == ConnectionState.Closed)
            {
                conn.Open();
            }
            trinfo.SuccessRows = cmd.ExecuteNonQuery();
        }
        catch (Exception ex)
        {
            exlog.InsException("rl_otherinfoDAO.cs delstaff", ex.Message);
            trinfo.StrException = "删除数据异常。";
            return trinfo;
        }
    }
    return trinfo;
}
/// <summary>
/// 根据工号指定修改某列值
/// </summary>
/// <param name="strStaffnumber"></param>
/// <param name="strProjetid"></param>
/// <param name="strProjectcontentid"></param>
/// <returns></returns>
public TransitInfo UpdateStaff(string strStaffnumber, string strProjetid, string strProjectcontentid)
{
    trinfo = new TransitInfo();
    using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
    {
        SqlCommand cmd = conn.CreateCommand();
        cmd.CommandType = CommandType.Text;
        // The column name is wrapped in brackets, and any ']' in it is doubled so the name stays
        // one identifier. For example, "a]b" becomes "[a]]b]", and a null name becomes "[]".
        cmd.CommandText = "UPDATE rl_otherinfo SET [" + (strProjetid ?? string.Empty).Replace("]", "]]") + "]=@strProjectcontentid WHERE A1=@A1";
        cmd.Parameters.AddWithValue("@A1", strStaffnumber);
        cmd.Parameters.AddWithValue("@strProjectcontentid", strProjectcontentid);
        try
        {
            if (conn.State == ConnectionState.Closed)
            {
                conn.Open();
            }
            trinfo.SuccessRows = cmd.ExecuteNonQuery();
        }
        catch (Exception ex)
        {
            exlog.InsException("rl_otherinfoDAO.cs update_Staff", ex.Message);
            trinfo.StrException = "更新数据异常。";
            return trinfo;
        }
    }
    return trinfo;
}
        /// <summary>
        /// 根据工号更新所有
        /// </summary>
        /// <param name="arrA"></param>
        /// <param name="arrStrA"></param>
        /// <returns></returns>
public TransitInfo UpdateAll(string[] arrA, string[] arrStrA)
{
    trinfo = new TransitInfo();
    StringBuilder strCol = new StringBuilder();
    // When the lengths differ or arrA is empty, no SQL runs and a fresh result with nothing set is
    // returned.
    if (arrA.Length != 0 && arrA.Length == arrStrA.Length)
    {
        // The loop covers indexes 1 to Length-2, and the last pair is appended without a trailing
        // comma. For {A1, B, C} the result is "B=@val1,C=@val2".
        for (int i = 1; i < arrA.Length - 1; i++)
        {
            strCol.Append(arrA[i] + "=@val" + i + ",");
        }
        strCol.Append(arrA[arrA.Length - 1] + "=@val" + (arrA.Length - 1));
        using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
        {
            SqlCommand cmd = conn.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "UPDATE rl_otherinfo SET " + strCol.ToString() + " WHERE A1=@A1";
            cmd.Parameters.AddWithValue("@A1", arrStrA[0]);
            for (int i = 1; i < arrA.Length - 1; i++)
            {
                cmd.Parameters.AddWithValue("@val" + i, arrStrA[i] ?? string.Empty);
            }
            // Parameter numbers follow the array indexes, so @valN always carries arrStrA[N], and
            // a null value is stored as an empty string.
            cmd.Parameters.AddWithValue("@val" + (arrA.Length - 1), arrStrA[arrA.Length - 1] ?? string.Empty);
            try
            {
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                trinfo.SuccessRows = cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // The log tag names rl_archivaldataDAO even though this method updates
                // rl_otherinfo, so search the exception log by that tag.
                exlog.InsException("rl_archivaldataDAO.cs update_all", ex.Message);
                trinfo.StrException = "更新数据异常。";
                return trinfo;

            }
        }
    }
    return trinfo;
}
    }
}
