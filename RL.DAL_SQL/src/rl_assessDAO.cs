/*
 * Reads and writes rows of the rl_assess table through ADO.NET. Each call opens its own
 * short-lived SqlConnection, built from the lsstring connection string after it passes through
 * configstringDAO.Decryplssting. Lookups fill a DataSet and return it inside a datasetinfo.
 * Insert, count, delete and update return a transitinfo whose rowscount holds the counted or
 * affected rows. The filtered queries share one match on a person text (exact A1 or A2 containing
 * it) and differ only in which conditions on years, A4 and the joined rl_archivaldata.A34 they
 * add. Errors raised while a command runs are caught, logged through exlog and reported through
 * strException rather than thrown.
 */
using System;
using System.Linq;
using GARTATRO.Model;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using GARTATRO.DAL_SQL;

namespace RL.DAL_SQL
{
   /// <summary>
   /// Keeps helper objects as fields and reuses trinfo and dsinfo as result holders. Each call
   /// replaces them with a new instance first, so a returned object is the one the field refers to
   /// only until the next call on the same instance.
   /// </summary>
   public class rl_assessDAO
    {
       /// <summary>
       /// Every method passes the configured lsstring connection string through Decryplssting
       /// before it builds its SqlConnection.
       /// </summary>
       ls_configstring configstringDAO = new ls_configstring();
        mg mg = new mg();
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Receives a location tag and the exception message whenever a command fails; the caller
        /// sees only the fixed text placed in strException.
        /// </summary>
        ls_exception exlog = new ls_exception();
        rl_fielddictDAO rl_fielddictDAO = new rl_fielddictDAO();
        #region 查询
        /// <summary>
        /// 查询考核分数
        /// </summary>
        /// <param name="strA1"></param>
        /// <returns></returns>
        public datasetinfo selectListA1(string strA1)
        {
            // A fresh holder per call, so nothing set by an earlier call on this instance carries
            // over into this result.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter myda = new SqlDataAdapter();
                DataSet myds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                // Returns all columns of every rl_assess row whose A1 equals strA1 exactly, newest
                // years first; no match gives an empty table, not an error.
                cmd.CommandText = "select * from rl_assess  where A1=@A1 Order by [years] desc";
                cmd.Parameters.AddWithValue("@A1", strA1);
                myda.SelectCommand = cmd;
                try
                {
                    // Fill opens the closed connection itself and closes it again, which is why
                    // this method never calls Open; the using block still disposes the connection.
                    myda.Fill(myds);
                    dsinfo.ds = myds;
                }
                catch (Exception ex)
                {
                    // On failure ds is not assigned here, so callers should check strException
                    // before reading ds.
                    exlog.insexception("rl_assessDAO.cs selectListA1", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            // Reached on success; ds holds the filled DataSet, with one table for the single
            // SELECT.
            return dsinfo;
        }

       /// <summary>
       /// 添加考核数据
       /// </summary>
       /// <param name="strA1"></param>
       /// <param name="strYears"></param>
       /// <param name="strAssess"></param>
       /// <returns></returns>
        public transitinfo ins_assess(string strA1,string strA2, string strA4, string strYears, string strAssess)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Inserts one row and does no existence check; a caller wanting one row per A1 and
                // years pair can first call selectrows, which counts them.
                cmd.CommandText = "INSERT INTO rl_assess([A1],[A2],[A4],[years],[assess]) VALUES (@A1,@A2,@A4,@years,@assess)";
                cmd.Parameters.AddWithValue("@A1", strA1);
                cmd.Parameters.AddWithValue("@A2", strA2);
                cmd.Parameters.AddWithValue("@A4", strA4);
                // years and assess are sent as strings, and SQL Server converts them to the column
                // types; a value it cannot convert raises an error that lands in the catch below.
                cmd.Parameters.AddWithValue("@years", strYears);
                cmd.Parameters.AddWithValue("@assess", strAssess);
                try
                {
                    // The connection was just created, so it is closed and gets opened here;
                    // ExecuteNonQuery, unlike Fill, needs an open connection.
                    if (conn .State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // rowscount is 1 after a successful insert of the single VALUES row.
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_assessDAO.cs ins_assess", ex.Message);
                    // rowscount is not set on this path, so strException is the signal that the
                    // insert failed.
                    trinfo.strException = "添加考核数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 查询[A1] [years] 是否已存在
        /// </summary>
        /// <param name="strA1"></param>
        /// <param name="strYears"></param>
        /// <returns></returns>
        public transitinfo selectrows(string strA1, string strYears)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // count(*) always returns exactly one row, so ExecuteScalar yields the number of
                // rows with this A1 and years pair, or 0 when none exist.
                cmd.CommandText = "select count(*) from rl_assess where  [A1]=@A1 AND [years]=@years";
                cmd.Parameters.AddWithValue("@A1", strA1);
                cmd.Parameters.AddWithValue("@years", strYears);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // Here rowscount means rows found, not rows changed; for example, two stored
                    // rows for the pair give rowscount 2.
                    trinfo.rowscount = Convert.ToInt32(cmd.ExecuteScalar(), mg.cu());  
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_assessDAO.cs selectrows", ex.Message);
                    trinfo.strException = "查询数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion
        #region 删除
       /// <param name="strA1"></param>
       /// <param name="strYears"></param>
       /// <returns></returns>
        public transitinfo delassess(string strA1, string strYears)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;  //采用SQL语句
                // Removes every row with the given A1 and years, so all duplicates of the pair go
                // together; rowscount is the number deleted, or 0 when the pair was absent.
                cmd.CommandText = "DELETE rl_assess  where  [A1]=@A1 AND [years]=@years";
                cmd.Parameters.AddWithValue("@A1", strA1);
                cmd.Parameters.AddWithValue("@years", strYears);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // A successful delete of nothing still returns normally with rowscount 0 and
                    // no strException.
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_assessDAO.cs delassess", ex.Message);
                    trinfo.strException = "删除数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion
        #region 更新
       /// <summary>
       /// 更新考核数据
       /// </summary>
       /// <param name="strA1"></param>
       /// <param name="strYears"></param>
       /// <param name="strAssess"></param>
       /// <returns></returns>
        public transitinfo updateAssess(string strA1, string strYears, string strAssess)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;  //采用SQL语句
                // Only assess changes, and A2 and A4 keep their stored values. Every row sharing
                // the A1 and years pair gets the same new assess. rowscount 0 means nothing
                // matched, and in that case no row is created.
                cmd.CommandText = "UPDATE rl_assess SET assess=@assess where  [A1]=@A1 AND [years]=@years";
                cmd.Parameters.AddWithValue("@A1", strA1);
                cmd.Parameters.AddWithValue("@years", strYears);
                cmd.Parameters.AddWithValue("@assess", strAssess);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // rowscount is the number of rows updated, so callers can tell an update from
                    // a miss without reading the table again.
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_assessDAO.cs updateAssess", ex.Message);
                    trinfo.strException = "更新数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion
        #region 包含年份
        /// <summary>
        /// 包含年份通用
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="departmentId"></param>
        /// <param name="strYears"></param>
        /// <param name="strZaizhiId"></param>
        /// <returns></returns>
        public datasetinfo selectList(string strStaff, string departmentId,string strYears,string strZaizhiId)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter myda = new SqlDataAdapter();
                DataSet myds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                // The person match is exact on A1 or a substring on A2; for example, strStaff "12"
                // matches A1 "12" and any A2 containing "12". Because the left-joined A34 is
                // compared with =, assess rows without a matching archival row (A34 NULL) are
                // dropped, so the join acts as an inner join here.
                cmd.CommandText = "select rl_assess.* " +
                    "from rl_assess left join rl_archivaldata on rl_assess.A1= rl_archivaldata.A1 " +
                    "where (rl_assess.A1=@A1 OR rl_assess.A2 LIKE @A2) AND rl_assess.years=@years AND rl_assess.A4=@A4 AND rl_archivaldata.A34=@A34 Order by rl_assess.years desc";
                cmd.Parameters.AddWithValue("@A1", strStaff);
                // An empty strStaff gives the pattern %%, which matches every non-null A2, leaving
                // only the other conditions to filter. Any % or _ typed inside strStaff acts as a
                // LIKE wildcard. A null strStaff makes @A1 a parameter with no value, which SQL
                // Server rejects, ending in the catch.
                cmd.Parameters.AddWithValue("@A2", "%"+strStaff+"%");
                cmd.Parameters.AddWithValue("@years", strYears);
                cmd.Parameters.AddWithValue("@A4", departmentId);
                cmd.Parameters.AddWithValue("@A34", strZaizhiId);  
                myda.SelectCommand = cmd;
                try
                {
                    myda.Fill(myds);
                    dsinfo.ds = myds;
                }
                catch (Exception ex)
                {
                    // This log tag is shared by the other filtered queries below, so the log text
                    // alone does not tell which of them failed.
                    exlog.insexception("rl_assessDAO.cs selectList_tiaojian", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询工作证-无职位
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="departmentId"></param>
        /// <param name="strYears"></param>
        /// <returns></returns>
        public datasetinfo selectListYD(string strStaff, string departmentId, string strYears)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter myda = new SqlDataAdapter();
                DataSet myds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                // Same as the four-argument selectList without the A34 condition. Since nothing
                // filters on rl_archivaldata, every matching rl_assess row is kept. An A1 with
                // several archival rows appears once per joined archival row, and the copies look
                // identical because only rl_assess columns are returned.
                cmd.CommandText = "select rl_assess.* " +
                    "from rl_assess left join rl_archivaldata on rl_assess.A1= rl_archivaldata.A1 " +
                    "where (rl_assess.A1=@A1 OR rl_assess.A2 LIKE @A2) AND rl_assess.years=@years AND rl_assess.A4=@A4 Order by rl_assess.years desc";
                cmd.Parameters.AddWithValue("@A1", strStaff);
                cmd.Parameters.AddWithValue("@A2", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@years", strYears);
                cmd.Parameters.AddWithValue("@A4", departmentId);
                // Fill opens and closes the connection, so no explicit Open is needed here.
                myda.SelectCommand = cmd;
                try
                {
                    myda.Fill(myds);
                    dsinfo.ds = myds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_assessDAO.cs selectList_tiaojian", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询工作证-无部门
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="strYears"></param>
        /// <param name="strZaizhiId"></param>
        /// <returns></returns>
        public datasetinfo selectListYZ(string strStaff,  string strYears,  string strZaizhiId)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter myda = new SqlDataAdapter();
                DataSet myds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                // Drops the A4 condition but keeps A34, so every returned row must have a matching
                // archival row whose A34 equals strZaizhiId.
                cmd.CommandText = "select rl_assess.* " +
                    "from rl_assess left join rl_archivaldata on rl_assess.A1= rl_archivaldata.A1 " +
                    "where (rl_assess.A1=@A1 OR rl_assess.A2 LIKE @A2) AND rl_assess.years=@years  AND rl_archivaldata.A34=@A34 Order by rl_assess.years desc";
                cmd.Parameters.AddWithValue("@A1", strStaff);
                cmd.Parameters.AddWithValue("@A2", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@years", strYears);
                cmd.Parameters.AddWithValue("@A34", strZaizhiId);               
                myda.SelectCommand = cmd;
                try
                {
                    myda.Fill(myds);
                    dsinfo.ds = myds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_assessDAO.cs selectList_tiaojian", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 工作证
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="departmentId"></param>
        /// <param name="strZaizhiId"></param>
        /// <returns></returns>
        public datasetinfo selectListDZ(string strStaff, string departmentId,  string strZaizhiId)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter myda = new SqlDataAdapter();
                DataSet myds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                // There is no years condition, so matching rows across all years are returned,
                // newest first; A4 and A34 both still apply.
                cmd.CommandText = "select rl_assess.* " +
                    "from rl_assess left join rl_archivaldata on rl_assess.A1= rl_archivaldata.A1 " +
                    "where (rl_assess.A1=@A1 OR rl_assess.A2 LIKE @A2)  AND rl_assess.A4=@A4 AND rl_archivaldata.A34=@A34 Order by rl_assess.years desc";
                cmd.Parameters.AddWithValue("@A1", strStaff);
                cmd.Parameters.AddWithValue("@A2", "%" + strStaff + "%");
             
                // No @years parameter is added because the query text has no @years placeholder;
                // adding one without the placeholder would have no effect on the query.
                cmd.Parameters.AddWithValue("@A4", departmentId);
                cmd.Parameters.AddWithValue("@A34", strZaizhiId);
                myda.SelectCommand = cmd;
                try
                {
                    myda.Fill(myds);
                    dsinfo.ds = myds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_assessDAO.cs selectList_tiaojian", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        #endregion
        #region 不包含年份

        /// <summary>
        /// 查询工作证-不包含年份-无职位
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="departmentId"></param>
        /// <returns></returns>
        public datasetinfo selectListD(string strStaff, string departmentId)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter myda = new SqlDataAdapter();
                DataSet myds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                // Filters only on the person text and A4. With no condition on the joined table,
                // the left join keeps assess rows that lack an archival record.
                cmd.CommandText = "select rl_assess.* " +
                    "from rl_assess left join rl_archivaldata on rl_assess.A1= rl_archivaldata.A1 " +
                    "where (rl_assess.A1=@A1 OR rl_assess.A2 LIKE @A2) AND rl_assess.A4=@A4  Order by rl_assess.years desc";
                cmd.Parameters.AddWithValue("@A1", strStaff);
                cmd.Parameters.AddWithValue("@A2", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@A4", departmentId);
                myda.SelectCommand = cmd;
                try
                {
                    myda.Fill(myds);
                    dsinfo.ds = myds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_assessDAO.cs selectList_tiaojian", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询工作证-不包含年份-无部门
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="strZaizhiId"></param>
        /// <returns></returns>
        public datasetinfo selectListZ(string strStaff,  string strZaizhiId)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter myda = new SqlDataAdapter();
                DataSet myds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                // Filters only on the person text and A34. The A34 equality excludes assess rows
                // that have no archival record.
                cmd.CommandText = "select rl_assess.* " +
                    "from rl_assess left join rl_archivaldata on rl_assess.A1= rl_archivaldata.A1 " +
                    "where (rl_assess.A1=@A1 OR rl_assess.A2 LIKE @A2)  AND rl_archivaldata.A34=@A34 Order by rl_assess.years desc";
                cmd.Parameters.AddWithValue("@A1", strStaff);
                cmd.Parameters.AddWithValue("@A2", "%" + strStaff + "%");

                cmd.Parameters.AddWithValue("@A34", strZaizhiId);
                myda.SelectCommand = cmd;
                try
                {
                    myda.Fill(myds);
                    dsinfo.ds = myds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_assessDAO.cs selectList_tiaojian", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        #endregion
        #region 不包含人员

        /// <summary>
        /// 包含年份 不包含工作证
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="strYears"></param>
        /// <returns></returns>
        public datasetinfo selectList(string strStaff, string strYears)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter myda = new SqlDataAdapter();
                DataSet myds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                // Person text plus years, with no A4 or A34 condition. The overload is chosen by
                // argument count, so any call with two strings lands here and treats the second as
                // years.
                cmd.CommandText = "select rl_assess.* " +
                    "from rl_assess left join rl_archivaldata on rl_assess.A1= rl_archivaldata.A1 " +
                    "where (rl_assess.A1=@A1 OR rl_assess.A2 LIKE @A2) AND rl_assess.years=@years Order by rl_assess.years desc";
                cmd.Parameters.AddWithValue("@A1", strStaff);
                cmd.Parameters.AddWithValue("@A2", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@years", strYears);
             
                myda.SelectCommand = cmd;
                try
                {
                    myda.Fill(myds);
                    dsinfo.ds = myds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_assessDAO.cs selectList_tiaojian", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 不包含年份 不包含工作证
        /// </summary>
        /// <param name="strStaff"></param>
        /// <returns></returns>
        public datasetinfo selectList(string strStaff)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter myda = new SqlDataAdapter();
                DataSet myds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                // The OR needs no parentheses only because it is the sole condition. If an AND
                // condition is added, the OR must be wrapped, since AND binds tighter than OR and
                // would otherwise attach only to the LIKE side.
                cmd.CommandText = "select rl_assess.* " +
                    "from rl_assess left join rl_archivaldata on rl_assess.A1= rl_archivaldata.A1 " +
                    "where rl_assess.A1=@A1 OR rl_assess.A2 LIKE @A2  Order by rl_assess.years desc";
                cmd.Parameters.AddWithValue("@A1", strStaff);
                // With an empty strStaff this returns every row whose A2 is not null, plus any row
                // whose A1 is empty, across all years.
                cmd.Parameters.AddWithValue("@A2", "%" + strStaff + "%");
           
                myda.SelectCommand = cmd;
                try
                {
                    myda.Fill(myds);
                    dsinfo.ds = myds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_assessDAO.cs selectList_tiaojian", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    // As in every lookup here, ds stays unassigned on failure and strException
                    // carries the fixed message.
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        #endregion

    }
}
