/*
 * Reads and writes the sb_categories table, where each row carries an id, a name (categories), a
 * number and a type. Every method gets the connection string from configstringDAO, opens its own
 * SqlConnection inside a using block, runs one parameterized statement and disposes the connection
 * before returning. Writes report through a TransitInfo (rows affected, or an error text in
 * StrException), and list queries report through a DataSetInfo. Scalar lookups return a plain
 * value that falls back to 0 or an empty string. Exceptions raised while opening or executing are
 * logged through exlog with a file and method label and are not rethrown. Update and delete
 * address a row by id, while the name and type lookups and the single-row query address it by
 * number.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace SB.DAL_SQL
{
    public class SBCategoriesDAO
    {
        /// <summary>
        /// Only SelectConn reads this field, passing mg.Cu() as the IFormatProvider argument of
        /// Convert.ToInt16. Rows converts without it.
        /// </summary>
        readonly GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// Each write method assigns a new TransitInfo here before using it, so SuccessRows or
        /// StrException from an earlier call on this instance cannot appear in the new result.
        /// </summary>
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Follows the same pattern as trinfo for the three DataSet queries: it is reassigned at
        /// the top of each one, then given either Ds or StrException.
        /// </summary>
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Every catch block in this class sends it a "file method" label together with the
        /// exception message.
        /// </summary>
        readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();
        readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();

        //插入类别
        public GARTATRO.Model.TransitInfo InsCategories(string strCategories, string strNumber, string strType)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            // The connection string is fetched again on every call rather than cached, so each
            // method uses whatever configstringDAO returns at that moment.
            string strsqlconn = configstringDAO.DecryptLsString();
            using (SqlConnection sqlconn = new SqlConnection(strsqlconn))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                // Nothing here checks for an existing name or number. Rows reports whether either
                // one is already present, so a caller that needs uniqueness has to ask it before
                // inserting.
                sqlcmd.CommandText = "INSERT INTO sb_categories (categories,number,type) VALUES (@categories,@number,@type)";
                sqlcmd.Parameters.AddWithValue("@categories", strCategories);
                sqlcmd.Parameters.AddWithValue("@number", strNumber);
                sqlcmd.Parameters.AddWithValue("@type", strType);

                try
                {
                    // A connection created just above always starts Closed, so this check always
                    // leads to Open here.
                    if (sqlconn.State == ConnectionState.Closed) sqlconn.Open();
                    // ExecuteNonQuery returns the number of affected rows, which is 1 for a
                    // successful single-row insert.
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // On failure SuccessRows keeps whatever value a new TransitInfo starts with
                    // and StrException is set, so callers tell failure apart by StrException.
                    // Returning from inside the using block still disposes the connection.
                    exlog.InsException("SBCategoriesDAO.cs InsCategories", ex.Message);
                    trinfo.StrException = "插入类别异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //修改类别
        public GARTATRO.Model.TransitInfo UpdateCategories(string Id, string Categories, string Type)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            string strsqlconn = configstringDAO.DecryptLsString();
            using (SqlConnection sqlconn = new SqlConnection(strsqlconn))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                // Rows are addressed by id here, while the lookups below address them by number.
                // The number column is not updated, so a category keeps the number it was inserted
                // with.
                sqlcmd.CommandText = "UPDATE sb_categories SET categories=@categories,type=@type where id=@id";
                sqlcmd.Parameters.AddWithValue("@categories", Categories);
                sqlcmd.Parameters.AddWithValue("@id", Id);
                sqlcmd.Parameters.AddWithValue("@type", Type);

                try
                {
                    if (sqlconn.State == ConnectionState.Closed) sqlconn.Open();
                    // When no row has that id the result is 0. This is not treated as an error, so
                    // StrException stays unset.
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBCategoriesDAO.cs UpdateCategories", ex.Message);
                    trinfo.StrException = "修改类别异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //删除类别
        public GARTATRO.Model.TransitInfo DelCategories(string Id)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            string strsqlconn = configstringDAO.DecryptLsString();
            using (SqlConnection sqlconn = new SqlConnection(strsqlconn))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                // T-SQL accepts DELETE without FROM. Only rows whose id equals the argument are
                // removed.
                sqlcmd.CommandText = "DELETE sb_categories where id=@id";
                sqlcmd.Parameters.AddWithValue("@id", Id);

                try
                {
                    if (sqlconn.State == ConnectionState.Closed) sqlconn.Open();
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBCategoriesDAO.cs DelCategories", ex.Message);
                    trinfo.StrException = "删除类别异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //查寻行数
        public int Rows(string strCategories, string strNumber)
        {
            int iRows = 0;
            string strsqlconn = configstringDAO.DecryptLsString();
            using (SqlConnection conn = new SqlConnection(strsqlconn))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Counts rows where either the name or the number matches, so a nonzero result
                // means at least one of the two is taken. Example: with rows ('A','05') and
                // ('B','07'), asking for 'A' and '07' returns 2, and asking for 'C' and '09'
                // returns 0.
                cmd.CommandText = "select count(*) from sb_categories where categories=@strCategories OR number=@number";
                cmd.Parameters.AddWithValue("@strCategories", strCategories);
                cmd.Parameters.AddWithValue("@number", strNumber);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    // count(*) always yields one row, so obj is non-null whenever the query
                    // succeeds.
                    object obj = cmd.ExecuteScalar();
                    if (obj != null)
                    {
                        // Convert.ToInt16 takes values up to 32767. A larger count throws and is
                        // handled by the catch, which leaves iRows at 0.
                        iRows = Convert.ToInt16(obj);
                    }
                }
                catch (Exception ex)
                {
                    // Unlike the other methods, this catch has no return. Control falls through to
                    // return iRows, which is still 0.
                    exlog.InsException("SBCategoriesDAO.cs Rows", ex.Message);
                }
            }
            return iRows;
        }

        //查询其他记录中同名类别的数量
        public int SelectConn(string Categories, string Id)
        {
            int intconn = 0;
            trinfo = new GARTATRO.Model.TransitInfo();
            string strsqlconn = configstringDAO.DecryptLsString();
            using (SqlConnection sqlconn = new SqlConnection(strsqlconn))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                // Excludes the row being edited. Renaming a category to its own current name
                // therefore counts 0, while a name held by any other row counts at least 1.
                // UpdateCategories does no name check of its own, so a result of 0 is the
                // condition under which that update adds no duplicate name.
                sqlcmd.CommandText = "select count(*) from sb_categories where categories=@strCategories AND id!=@id";
                sqlcmd.Parameters.AddWithValue("@strCategories", Categories);
                sqlcmd.Parameters.AddWithValue("@id", Id);
                sqlcmd.CommandType = CommandType.Text;

                try
                {
                    if (sqlconn.State == ConnectionState.Closed) sqlconn.Open();
                    object obj = sqlcmd.ExecuteScalar();
                    if (obj != null)
                    {
                        intconn = Convert.ToInt16(obj, mg.Cu());
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBCategoriesDAO.cs SelectConn", ex.Message);
                    // A failed query reports 0, the same value as "no other row has this name".
                    return 0;
                }
            }
            return intconn;
        }

        //从 CategoriesId 获取名称
        public string GetCategoriesName(string CategoriesId)
        {
            string strname = string.Empty;
            string strsqlconn = configstringDAO.DecryptLsString();
            using (SqlConnection conn = new SqlConnection(strsqlconn))
            {
                SqlCommand cmd = conn.CreateCommand();
                // ExecuteScalar yields the first column of the first row. If several rows share
                // this number, the row used is not fixed because there is no ORDER BY.
                cmd.CommandText = "select categories from sb_categories where number=@number";
                cmd.Parameters.AddWithValue("@number", CategoriesId);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    object obj = cmd.ExecuteScalar();
                    // When no row matches, obj is null and the method returns an empty string. A
                    // NULL column value comes back as DBNull, whose ToString is also empty.
                    if (obj != null)
                    {
                        strname = obj.ToString();
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBCategoriesDAO.cs GetCategoriesName", ex.Message);
                    return strname;
                }
            }
            return strname;
        }

        //从 Categories 获取Id
        public string GetCategorieId(string Categories)
        {
            string strname = string.Empty;
            string strsqlconn = configstringDAO.DecryptLsString();
            using (SqlConnection conn = new SqlConnection(strsqlconn))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Works the reverse way from GetCategoriesName: a name goes in and a number comes
                // out. The result is the same empty string when nothing matches or the query
                // fails.
                cmd.CommandText = "select number from sb_categories where categories=@categories";
                cmd.Parameters.AddWithValue("@categories", Categories);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    object obj = cmd.ExecuteScalar();
                    if (obj != null)
                    {
                        strname = obj.ToString();
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBCategoriesDAO.cs GetCategorieId", ex.Message);
                    return strname;
                }
            }
            return strname;
        }
        //从 CategoriesId 获取类型
        public string GetType(string CategoriesId)
        {
            // Takes a string argument, so it overloads object.GetType rather than hiding it; a
            // call with no arguments still returns the runtime type.
            string strname = string.Empty;
            string strsqlconn = configstringDAO.DecryptLsString();
            using (SqlConnection conn = new SqlConnection(strsqlconn))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Looks the row up by number, as GetCategoriesName does, and returns the type
                // column as text.
                cmd.CommandText = "select type from sb_categories where number=@number";
                cmd.Parameters.AddWithValue("@number", CategoriesId);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    object obj = cmd.ExecuteScalar();
                    if (obj != null)
                    {
                        strname = obj.ToString();
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBCategoriesDAO.cs GetType", ex.Message);
                    return strname;
                }
            }
            return strname;
        }

        //查询类别列表
        public GARTATRO.Model.DataSetInfo SelectCategories()
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            string strsqlconn = configstringDAO.DecryptLsString();
            using (SqlConnection sqlconn = new SqlConnection(strsqlconn))
            {
                // Fill opens a closed connection itself and closes it again afterwards, which is
                // why the DataSet methods have no explicit Open. Rows come back ordered by number.
                SqlDataAdapter da = new SqlDataAdapter("select * from [sb_categories]  Order by number",
                    sqlconn);
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    // Ds is set only on success. On failure the caller gets StrException and
                    // whatever Ds a new DataSetInfo starts with.
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBCategoriesDAO.cs SelectCategories", ex.Message);
                    dsinfo.StrException = "查询类别名称异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //按类型查询类别列表
        public GARTATRO.Model.DataSetInfo SelectCategoriesType(string strType)
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            string strsqlconn = configstringDAO.DecryptLsString();
            using (SqlConnection sqlconn = new SqlConnection(strsqlconn))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                // CommandType is left at its default, Text. Only exact matches on type are
                // returned, ordered by number.
                sqlcmd.CommandText = "select * from [sb_categories] where type=@type Order by number";
                sqlcmd.Parameters.AddWithValue("@type", strType);

                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                // The adapter runs the parameterized command assigned here, and Fill uses the
                // command's own sqlconn.
                sda.SelectCommand = sqlcmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBCategoriesDAO.cs SelectCategoriesType", ex.Message);
                    dsinfo.StrException = "查询类别名称异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //查询一个类别
        public GARTATRO.Model.DataSetInfo SelectCategories(string CategoriesId)
        {
            // This overload is keyed by number, not by id. When nothing matches, the DataSet holds
            // an empty table, and this is not reported as an error.
            dsinfo = new GARTATRO.Model.DataSetInfo();
            string strsqlconn = configstringDAO.DecryptLsString();
            using (SqlConnection sqlconn = new SqlConnection(strsqlconn))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandText = "select * from [sb_categories] where number=@number";
                sqlcmd.Parameters.AddWithValue("@number", CategoriesId);

                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = sqlcmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    // Uses the same log label and message as the parameterless SelectCategories,
                    // so log entries alone do not show which overload failed.
                    exlog.InsException("SBCategoriesDAO.cs SelectCategories", ex.Message);
                    dsinfo.StrException = "查询类别名称异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
    }
}
